/*
 * Writes a value into the widget on the same object that matches ObjectType: label text, slider
 * position, sprite fill or an on/off flag. BounceIncrease also sends Bounce to the object.
 * Components are cached in Awake, so SetValue relies on Awake having run.
 */
using UnityEngine;


public class ValueEditScript : MonoBehaviour 
{
	
	public ValueEditObjects ObjectType;
	
	UILabel 	uiLableRef;
	UISlider 	uiSliderRef;
	UISprite 	uiFilledSpriteRef;
	onOffScript onOffScriptRef;
	
	void Awake()
	{
		uiLableRef = gameObject.GetComponent<UILabel>();
		uiSliderRef = gameObject.GetComponent<UISlider>();
		uiFilledSpriteRef = gameObject.GetComponent<UISprite>();
		onOffScriptRef = gameObject.GetComponent<onOffScript>();
	}

	
	public void SetValue(object Value)
	{
		switch(ObjectType)
		{
		case ValueEditObjects.Text:
			// The boxed type must match the mode; a float passed in Text mode throws on this cast.
			uiLableRef.text = (string)Value;
			break;
		case ValueEditObjects.ScrollValue:
			// Value must be a boxed float. A stepped slider reads it as a step index: with 5
			// steps, Value 2 gives 2 / 4 = 0.5.
			uiSliderRef.sliderValue = uiSliderRef.numberOfSteps == 0 ? (float) Value : (float) Value / (uiSliderRef.numberOfSteps - 1);
			break;
		case ValueEditObjects.FilledSprite:
			uiFilledSpriteRef.fillAmount = (float)Value;
			break;
		case ValueEditObjects.onOffButton:
			onOffScriptRef.onOffStatus = (bool)Value;
			break;
		case ValueEditObjects.BounceIncrease:
			uiLableRef.text = (string)Value;
			gameObject.SendMessage("Bounce",SendMessageOptions.DontRequireReceiver);
			break;
		}		
	}	
}
