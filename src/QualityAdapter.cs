/*
 * Its Awake method has an empty body, so the component does nothing.
 */
using UnityEngine;

public class QualityAdapter : MonoBehaviour
{
	void Awake () {
	}
}
