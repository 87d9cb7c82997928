/*
 * Spawns a copy of a prefab five units above the origin each time the left mouse button is pressed
 * and then released.
 */
using UnityEngine;

public class CreateOnClick : MonoBehaviour 
{
	public GameObject prefabToInitialize;
	public Camera mainCamera;
	
	public bool wasClicked = false;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( Input.GetKeyDown ( KeyCode.Mouse0 ) )
		{
			wasClicked = true;
		}
		else 
			if( Input.GetKeyUp ( KeyCode.Mouse0 ) )
		{
			
			// wasClicked is set only by a press, so a release without a press seen here spawns
			// nothing.
			if( wasClicked == true )
			{
				GameObject newObj = Instantiate ( prefabToInitialize, Vector3.zero, Quaternion.identity ) as GameObject;
				newObj.transform.position = new Vector3 ( 0.0f, 5.0f, 0.0f );
			}
			
			wasClicked = false;
		}
	}
}
