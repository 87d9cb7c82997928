/*
 * Each frame, detects entry to and exit from the store UI state and, on exit, requests ad content
 * unless DoShop ran during that visit.
 */
using UnityEngine;
using Lanbenex;

public class ShoppingMonitor : MonoBehaviour {

	bool shopping = false;

	static bool noShop = false;

	public static void DoShop()
	{
		noShop = false;
	}

	void Update () {
		bool InStore = UIManager.Instance.currentState is StoreUIState;
		if (InStore && !shopping) {
			shopping = true;
			// Armed on entry; DoShop clears it, so a purchase suppresses the exit request.
			noShop = true;
		}

		if (!InStore && shopping) {
			shopping = false;
			if (noShop) {
				ADManager.Singleton.PlayHavenRequestContent("store_exit_without_purchase");
				noShop = false;
			}
		}
	}
}
