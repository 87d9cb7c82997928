/*
 * Fades the alpha of the object's material colour back and forth between 0 and 1 at a rate set by
 * speed, writing the stored colour to the "_Color" property each frame.
 */
using UnityEngine;

public class BlinkRimScript : MonoBehaviour 
{
	public float 	speed;
	Material thisObjectMaterial;
	Color 	defaultColor;
	Color 	tempColor;
	float 	alpha;
	
	bool 	isDefaultValue = true;
	
	int		timeDelay = 1;

	
	void Start() 
	{
		thisObjectMaterial = gameObject.renderer.material;
		defaultColor = thisObjectMaterial.GetColor("_Color");
	}
	
	
	void Update() 
	{
		// Reversing speed at each bound makes the fade bounce: with speed 2, alpha climbs from 0
		// to 1 in half a second, then falls back.
		alpha += speed * Time.deltaTime;
		if(alpha <0)
		{
			alpha = 0;
			speed *= -1;
		}
		if(alpha > 1)
		{
			alpha = 1;
			speed *= -1;
		}
		
		defaultColor.a = alpha;
		thisObjectMaterial.SetColor("_Color", defaultColor);
	}
	
	void BlinkRim()
	{
		if(isDefaultValue)
		{
			defaultColor.a = 0;
		}
		else
		{
			defaultColor.a = 1;
		}

		thisObjectMaterial.SetColor("_Color", defaultColor);
		Invoke("BlinkRim", timeDelay);
	}
	
	
}
