using UnityEngine;

/// <summary>
/// An empty component whose Start and Update methods do nothing at all.
/// </summary>
public class PlaySoundOnClickScript : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
