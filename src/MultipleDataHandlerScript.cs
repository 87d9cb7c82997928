/*
 * Routes a pair of values to up to two value editors, as numbers or as strings, and shows a
 * localized item description chosen by index.
 */
using UnityEngine;
using I2.Loc;

public class MultipleDataHandlerScript : MonoBehaviour 
{
	public ValueEditScript floatValueObject;
	public ValueEditScript TextValueObject;
	public ValueEditScript ItemDescriptionObject;

	public string[] Descriptions;
	
	public bool FloatIsSlider;
	
	float valToSet;

	public void SetValue(float val1, float val2)
	{
		if(floatValueObject != null)
		{
			// With FloatIsSlider, the float is passed boxed as a float, which ValueEditScript's
			// slider and fill modes cast; otherwise it is sent as text.
			if(FloatIsSlider)
			{
				floatValueObject.SetValue(val1);
			}
			else
			{
				floatValueObject.SetValue(val1.ToString());
			}
		}
		if(TextValueObject != null)
		{
			// A second value of 0 is shown as "FULL" in place of the number.
			if(val2 == 0)
			{
                TextValueObject.SetValue("FULL");
			}
			else
			{
				TextValueObject.SetValue(val2.ToString());
			}
		}
	}
	
	public void SetValue(string val1, string val2)
	{
		if(floatValueObject != null)
		{
			floatValueObject.SetValue(val1);
		}
		if(TextValueObject != null)
		{
			TextValueObject.SetValue(val2);
		}
	}

	public void SetItemDescription(int index)
	{
		// An index at or past the array end, or a null entry, leaves the description unchanged.
		if(Descriptions.Length > index && Descriptions[index] != null)
		{
			ItemDescriptionObject.SetValue(Localization.Localize(Descriptions[index]));
		}
	}
}
