/*
 * Tweens a UISlider's value linearly from `from` to `to` using the slider on this object, or else
 * one in a child. Begin takes the slider's current value as the start, and a zero or negative
 * duration jumps to the end at once.
 */
using UnityEngine;

public partial class TweenProgress : UITweener
{
	public UISlider cachedSlider
	{
		get
		{
			if (mSlider == null)
			{
				mSlider = GetComponent<UISlider>();
				if (mSlider == null) mSlider = GetComponentInChildren<UISlider>();
			}
			return mSlider;
		}
	}

	public float value
	{
		get { return cachedSlider.value; }
		set { cachedSlider.value = value; }
	}

	[Range(0, 1)]
	public float from = 1f;
	[Range(0, 1)]
	public float to = 1f;

	UISlider mSlider;


	protected override void OnUpdate (float factor, bool isFinished)
	{
		// With from 0.2, to 1 and factor 0.5, the slider gets 0.6.
		value = Mathf.Lerp(from, to, factor);
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	static public TweenProgress Begin (GameObject go, float duration, float to)
	{
		TweenProgress comp = UITweener.Begin<TweenProgress>(go, duration);
	
		comp.from = comp.value;
		comp.to = to;
		
		if (duration <= 0f)
		{
			// Applies the end value immediately, and disabling keeps the tweener from running
			// afterwards.
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	public override void SetStartToCurrentValue () { from = value; }

	public override void SetEndToCurrentValue () { to = value; }
}
