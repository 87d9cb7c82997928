/*
 * Snaps a scroll bar to fully on or fully off when it is clicked, picking the nearer end, and
 * reports the result through onChange.
 */
using UnityEngine;

public class LimitScrollBar : MonoBehaviour 
{
	public delegate void LimitScrollBarDelegate(bool status);
	public LimitScrollBarDelegate onChange;
	

	UIScrollBar scrollBarRef;
	
	void Awake()
	{
		scrollBarRef = gameObject.GetComponent<UIScrollBar>();
	}
	
	void OnClick()
	{
		// A value of exactly 0.5 snaps to 0 and reports false.
		if(scrollBarRef.scrollValue > 0.5f)
		{
			scrollBarRef.scrollValue = 1;
			if(onChange != null) 
				onChange(true);
		}
		else
		{
			scrollBarRef.scrollValue = 0;       
			if(onChange != null) 
				onChange(false);
		}
	}
	

    public void SetValue(bool isOn)
    {
		// This sets the bar without calling onChange.
		scrollBarRef.scrollValue = isOn ? 1 : 0;
    }
}
