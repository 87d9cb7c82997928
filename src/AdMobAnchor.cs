using UnityEngine;

// An ad anchor represents a screen position which has an ad
// displayed over it. While an anchor is enabled, it is counted
// in ADManager.AdMobAnchors.
public class AdMobAnchor : MonoBehaviour
{
	// MonoBehaviour Methods

	void OnEnable ()
	{
		// Paired with the decrement in OnDisable, so the count equals the number of enabled
		// anchors.
		ADManager.AdMobAnchors++;
	}

	void OnDisable ()
	{
		ADManager.AdMobAnchors--;
	}
}
