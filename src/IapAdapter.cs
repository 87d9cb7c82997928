using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Joins the store calls of the game to the billing service: prices fill the coin packs, and a
/// paid purchase adds the pack's coins.
/// </summary>
public static class IapAdapter
{
	public static void RequestProducts(string[] productIds)
	{
		string[] ids = productIds ?? new string[0];
		BillingService.RequestProducts(ids, delegate(Dictionary<string, string> prices) {
			StorePackagesData[] packages = new StorePackagesData[Mathf.Min(ids.Length, 6)];
			for (int i = 0; i < packages.Length; i++) {
				string price;
				packages[i] = new StorePackagesData();
				packages[i].ID = packages[i].Title = ids[i];
				packages[i].price = prices.TryGetValue(ids[i], out price) ? price : " ";
			}
			DataManager.Instance.packagesPricesData = packages;
		});
	}

	public static void Purchase(string productId)
	{
		BillingService.Purchase(productId, delegate(string id, bool paid) {
			Debug.Log("IapAdapter: " + id + (paid ? " paid" : " not paid"));
			if (paid)
				Deliver(id);
		});
	}

	public static void Restore()
	{
		BillingService.RestoreTransactions(delegate(string[] ids) {
			foreach (string id in ids)
				Deliver(id);
		});
	}

	/// <summary>
	/// Adds the coins of the pack in the same slot as the product; the purchase counts as shopping.
	/// </summary>
	static void Deliver(string productId)
	{
		ShoppingMonitor.DoShop();
		StorePackagesData[] packages = DataManager.Instance.packagesPricesData;
		int[] coins = DataManager.Instance.StoreKitPackagesCoins;
		for (int i = 0; i < packages.Length; i++) {
			if (packages[i].ID == productId && coins != null && i < coins.Length)
				DataManager.Instance.DecreaseCoins(-coins[i]);
		}
	}
}
