// Stand-in for NGUI's NGUITools: activation helper.
using UnityEngine;

public static class NGUITools
{
	// Activating an object whose children are all inactive activates them too (and so on down).
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActive(state);
		if (state) ActivateChildren(go.transform);
	}

	static void ActivateChildren(Transform t)
	{
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; i++)
		{
			t.GetChild(i).gameObject.SetActive(true);
			ActivateChildren(t.GetChild(i));
		}
	}
}
