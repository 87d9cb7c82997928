/*
 * Keeps this object alive across scene loads by marking it in Awake.
 */
using UnityEngine;

public class DontDestoryScript : MonoBehaviour 
{
	private void Awake () 
	{
        DontDestroyOnLoad(gameObject);    
	}
}
