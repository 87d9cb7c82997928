using UnityEngine;

/// <summary>
/// Sets the object's x and y scale to the screen's pixel size once in Awake, keeping z.
/// </summary>
public class ScaleToScreenSizeScript : MonoBehaviour 
{
	void Awake() 
	{
		gameObject.transform.localScale = new Vector3(Screen.width, Screen.height, gameObject.transform.localScale.z);	
	}
}
