using UnityEngine;

/// <summary>
/// On/off button visual: shows the "on" object or the "off" object.
/// </summary>
public class onOffScript : MonoBehaviour
{
	public GameObject onObject;
	public GameObject offObject;
	private bool _onOffStatus;

	public bool onOffStatus {
		get { return _onOffStatus; }
		set {
			_onOffStatus = value;
			if (onObject)
				NGUITools.SetActive(onObject, value);
			if (offObject)
				NGUITools.SetActive(offObject, !value);
		}
	}
}
