/*
 * Builds the older MenuManager menus under one inactive root: a shared objective row template,
 * four menus whose buttons come from reflection over their own "...Clicked" methods, and a
 * yes/no/OK popup. OldMenu returns those buttons in a dictionary keyed by method name, and
 * BuildMenus looks buttons up in it to label them, set them into fields or move the coin packs
 * into the shop's grid. The root is activated only after every field and the MenuManager's
 * popupRef are set, so Unity defers the components' Awake until the hierarchy is complete.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Build;

// The old menus under MenuManager (main, objectives, objectives completed, the coin shop) and their popup,
// each with one button per "...Clicked" handler, which the NGUI wiring reaches by message.
public static partial class GameScene
{
    static void BuildMenus()
    {
        var root = Obj("Menus", null, false);
        // Prefabs is made inactive and never activated, so the objective row stays hidden as a
        // template that both objectives menus receive as objectivePrefab.
        var prefabs = Obj("Prefabs", root, false);
        var row = Obj("Objective", prefabs);
        row.AddComponent<UIDragScrollView>();
        var earned = Obj("Earned", row).AddComponent<UILabel>();
        earned.text = "Earned";
        Fill(row.Add<ConditionBasedObjectEnablerScript>("trueEnablerObject", earned));

        var main = OldMenu<MainMenuScript>(root, out var b);
        // This is an indexer lookup, so a menu type without a non-public parameterless
        // MoreCoinsClicked method throws KeyNotFoundException here.
        var apps = b["MoreCoinsClicked"];
        Set(main, "MoreCoinsButton", apps.AddComponent<UIImageButton>(), "moreAppLable", Obj("moreAppLable", apps).AddComponent<UILabel>());

        var objectives = OldMenu<ObjectivesMenuScript>(root, out b);
        Set(objectives, "objectivePrefab", row);
        List(objectives, "scrollMenu", "objectiveParent");

        var completed = OldMenu<ObjectivesCompletedMenuScript>(root, out b);
        Set(completed, "objectivePrefab", row);
        List(completed, "scrollMenu", "objectiveParent");
        foreach (var f in new[] { "nextObjectiveTitle", "nextObjectiveDetail", "multipler" })
            Set(completed, f, Text(completed.gameObject, f));

        var shop = OldMenu<MoreCoinMenuScript>(root, out b);
        var grid = List(shop, "moreMenuScroll", "moreScrollUIGrid");
        var prices = new UILabel[4];
        for (int i = 0; i < prices.Length; i++)
        {
            // Keys run from CoinsPackage1Clicked to CoinsPackage4Clicked, so prices[0] is the
            // label of package 1; each pack button is moved from the menu into the grid.
            var pack = b["CoinsPackage" + (i + 1) + "Clicked"];
            pack.transform.parent = grid.transform;
            prices[i] = Obj("price", pack).AddComponent<UILabel>();
        }
        // The two social packs are moved into the same grid as the coin packs.
        b["FacebookPackageClicked"].transform.parent = grid.transform;
        b["TweetPackageClicked"].transform.parent = grid.transform;
        Set(shop, "PackagesPriceLable", prices, "FacebookPackage", b["FacebookPackageClicked"], "TwitterPackage", b["TweetPackageClicked"],
            "FreeOfferTitle", Obj("FreeOfferTitle", shop.gameObject), "coinsCounter", Text(shop.gameObject, "coinsCounter"));

        var popup = Obj("Popup", root, false).AddComponent<PopUpMenuScript>();
        var yesNo = Obj("yesNoButtons", popup.gameObject);
        Set(popup, "yesNoButtons", yesNo, "okButton", Button(popup.gameObject, "OK", popup.YesClicked),
            "yesLabel", Obj("yesLabel", Button(yesNo, "YesClicked", popup.YesClicked)).AddComponent<UILabel>(),
            "noLabel", Obj("noLabel", Button(yesNo, "NoClicked", popup.NoClicked)).AddComponent<UILabel>());
        Fill(popup);
        Set(root.AddComponent<MenuManager>(), "popupRef", popup);
        root.SetActive(true);
    }

    // A menu with a tween that calls TweenFinished and a button per handler; those outside its list tween in when it opens.
    static T OldMenu<T>(GameObject root, out Dictionary<string, GameObject> buttons) where T : Menu
    {
        var menu = Obj(typeof(T).Name, root).AddComponent<T>();
        var tween = menu.gameObject.Tween<TweenScale>(0.3f);
        EventDelegate.Add(tween.onFinished, () => menu.SendMessage("TweenFinished"));
        // DeclaredOnly skips handlers inherited from a base class, so only methods declared on T
        // get a button; each click sends that method's own name back to the menu.
        buttons = typeof(T).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            .Where(m => m.Name.EndsWith("Clicked") && m.GetParameters().Length == 0)
            .ToDictionary(m => m.Name, m => Button(menu.gameObject, m.Name, () => menu.SendMessage(m.Name)));
        // GetField without flags finds only a public field; when it exists it gets a 0.2 s scale
        // tween per button, leaving out buttons whose object names contain "Package".
        var field = typeof(T).GetField("AllMenuButtons");
        if (field != null)
            field.SetValue(menu, buttons.Values.Where(go => !go.name.Contains("Package")).Select(go => (UITweener)go.Tween<TweenScale>(0.2f)).ToArray());
        return menu;
    }

    // A scroll view holding a grid, set into the menu's two fields; the list starts below the menu's origin.
    static UIGrid List(Menu menu, string scroll, string grid)
    {
        var view = Obj("Scroll", menu.gameObject).AddComponent<UIScrollView>();
        view.transform.localPosition = new Vector3(0, -40, 0);
        var g = Obj("Grid", view.gameObject).Add<UIGrid>("arrangement", UIGrid.Arrangement.Vertical, "cellHeight", 100f);
        Set(menu, scroll, view, grid, g);
        return g;
    }
}
