using UnityEngine;

/// <summary>
/// Receives OnClick, but its handler is empty, so clicks have no effect.
/// </summary>
public class PlaySoundScript : MonoBehaviour 
{
	void OnClick()
	{
	}
}
