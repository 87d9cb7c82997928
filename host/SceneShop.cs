using System.Collections.Generic;
using Lanbenex;
using UnityEngine;
using static Build;

// The store screen's coin packs: the product ids the store is asked for, the coins of each pack, one button and price per pack, restore;
// its tab swaps the packs for the Earn Coins panel.
public static partial class GameScene
{
    public static readonly string[] PackIds = { "coins_pack_1", "coins_pack_2", "coins_pack_3", "coins_pack_4" };
    public static readonly int[] PackCoins = { 5000, 12000, 30000, 75000 };

    static void Shop(StoreUIState s, Dictionary<string, GameObject> b)
    {
        var store = Obj("Store", s.gameObject);
        var earn = Obj("EarnCoins", s.gameObject, false);
        Set(s, "Store", store, "EarnCoins", earn);
        Tab(b["OnToggleValueChange"], store, earn);
        PluginsManager.StoreKitKeys = PackIds;
        DataManager.Instance.StoreKitPackagesCoins = PackCoins;
        var labels = new UILabel[PackIds.Length];
        for (int i = 0; i < labels.Length; i++)
        {
            int index = i + 1;
            var pack = Button(store, "CoinsPackage" + index, () => DataManager.Instance.StoreKitPackagePurchase(index));
            labels[i] = Obj("PackPrice" + index, pack).AddComponent<UILabel>();
        }
        var panel = store.Add<StorePackagesPanel>("PackagesPriceLable", labels);
        Button(store, "OnRestoreClicked", panel.OnRestoreClicked);
    }
}
