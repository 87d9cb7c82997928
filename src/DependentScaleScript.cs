/*
 * Holds a reference to an UpdateScaleScript; its Start and Update methods are empty.
 */
using UnityEngine;

public class DependentScaleScript : MonoBehaviour 
{
	public UpdateScaleScript 	DependentObject;

	void Start () 
	{
	
	}

	void Update () 
	{
	
	}
}
