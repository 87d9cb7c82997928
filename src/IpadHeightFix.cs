using UnityEngine;

///<summary>
/// IPad Height Fix!!
///</summary>
public class IPADHeightFix : MonoBehaviour {
	
	void Awake()
	{
		// At a screen height of 2048 pixels, the UIRoot on this object is capped at half of that,
		// 1024.
		if(Screen.height == 2048)
		{
			this.GetComponent<UIRoot>().maximumHeight = 1024;
		}
	}
}
