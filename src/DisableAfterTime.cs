/*
 * Deactivates the object and its children disableAfter seconds after each time the object is
 * enabled.
 */
using UnityEngine;
using System.Collections;

public class DisableAfterTime : MonoBehaviour 
{
	public float disableAfter;
	
    void OnEnable()
    {
        // The coroutine is started by name, so StopCoroutine can stop it with the same string.
        StartCoroutine("DisableGameObject");	
    }
    
    IEnumerator DisableGameObject()
    {
        yield return new WaitForSeconds( disableAfter );
        gameObject.SetActiveRecursively( false );
	}

}
