/*
 * Runs the object's tween forward and then back for each Bounce call, and may deactivate the
 * object once the run is over.
 */
using UnityEngine;

public class BounceTweenScript : MonoBehaviour 
{
	public bool disableAfterBounce;
	
	UITweener _thisTween;
	public bool atMaxBounce;
	
	UITweener thisTween
	{
		get
		{
			if(_thisTween == null)
			{
				_thisTween = gameObject.GetComponent<UITweener>();
			}
			return _thisTween;
		}
	}
	
	public void Bounce()
	{
		atMaxBounce = false;
		thisTween.Play(true);
	}
	
	public void TweenFinished()
	{
		// The first finish after Bounce flips the flag to true and reverses the tween; the next
		// finish flips it back and ends the bounce.
		atMaxBounce = !atMaxBounce;
		if(atMaxBounce)
		{
			thisTween.Play(false);
		}
		else
		{
			if(disableAfterBounce)
			{
				gameObject.SetActive(false);
			}
		}
	}
	
	public void ResetValue()
	{
		gameObject.GetComponent<UILabel>().text = "0";
	}
}
