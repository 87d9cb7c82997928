using UnityEngine;

/// <summary>
/// Spins about local Y at rotSpeed degrees per second, whatever the frame rate.
/// </summary>
public class Rotate : MonoBehaviour
{
	// speed of rotation
	public int rotSpeed;

	/*
	 * Use this for initialization
	 */
	void Start () 
	{
		
	}
	
	/*
	 * Update is called once per frame
	 */
	void Update () 
	{
	
		// rotate the object at a constant rate
		transform.Rotate(new Vector3(0,1,0), rotSpeed * Time.deltaTime);
	
	}
}
