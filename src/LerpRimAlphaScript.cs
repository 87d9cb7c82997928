/*
 * Pulses the alpha of the material's white _RimColor between a minimum and a maximum each frame,
 * and pushes _RimPower and _Amount from the public fields.
 */
using UnityEngine;

public class LerpRimAlphaScript : MonoBehaviour 
{
	public float alphaLerpMinVal = 0.45f;
	public float alphaLerpMaxVal = 0.65f;
	private Material thisMaterial;
	private float alphaLerpVal = 0.0f;
	
	public float speed = 50.0f;
	public float amount = 0.05f;
	public float rimPower = 1.5f;
	private float delta = 1.0f;
	
	// Use this for initialization
	void Start () 
	{
		thisMaterial = gameObject.renderer.material;
		
		alphaLerpVal = alphaLerpMinVal;
	}
	
	// Update is called once per frame
	void Update () 
	{
		thisMaterial.SetFloat ( "_RimPower", rimPower );
		
		thisMaterial.SetFloat ( "_Amount", amount );
		
		alphaLerpVal += Time.deltaTime * speed * delta;
	
		thisMaterial.SetColor ( "_RimColor", new Color ( 1.0f, 1.0f, 1.0f, alphaLerpVal ) );
	
		if( alphaLerpVal <= alphaLerpMinVal )
		{
			delta = 1.0f;
		}
		
		// Delta flips only after a bound is crossed, so alpha can overshoot. At speed 50 and 60
		// fps each step is about 0.83.
		if( alphaLerpVal >= alphaLerpMaxVal )
		{
			delta = -1.0f;	
		}
	}
}
