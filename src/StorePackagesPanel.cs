using UnityEngine;

/// <summary>
/// Coin packs of the store screen: each time the panel shows it shows one price per pack from the
/// products asked for at start; a pack with no price is hidden.
/// </summary>
public class StorePackagesPanel : MonoBehaviour {
	public UILabel[] PackagesPriceLable;

	void OnEnable() {
		StorePackagesData[] packages = DataManager.Instance.packagesPricesData;
		for (int i = 0; i < PackagesPriceLable.Length; i++) {
			bool offered = i < packages.Length && packages[i].price != " ";
			NGUITools.SetActive(PackagesPriceLable[i].transform.parent.gameObject, offered);
			if (offered)
				PackagesPriceLable[i].text = packages[i].price;
		}
	}

	public void OnRestoreClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		PluginsManager.RestoreStoreKitTransactions();
	}
}
