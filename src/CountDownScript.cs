/*
 * Counts down on a label from startCounterValue toward stopCounterValue, showing each number while
 * the object's tween plays. Each tween finish lowers the counter and then shows the next number,
 * or deactivates the object and calls CountDownFinishedDelegate. The tween's finish callback is
 * hooked the first time TweenRef is read.
 */
using UnityEngine;
using I2.Loc;

public class CountDownScript : MonoBehaviour 
{
	public delegate void countDelegate();
	public countDelegate CountDownFinishedDelegate;
	int counter;

	public int startCounterValue;
	public int stopCounterValue;
	
	UILabel _LableRef;
	public UILabel LableRef
	{
		get
		{
			if(_LableRef == null)
			{
				_LableRef = gameObject.GetComponent<UILabel>();
				counter 	= startCounterValue;
			}
			return _LableRef;
		}
	}
	
	UITweener _TweenRef;
	UITweener TweenRef
	{
		get
		{
			if(_TweenRef == null)
			{
				_TweenRef = gameObject.GetComponent<UITweener>();
				EventDelegate.Set(_TweenRef.onFinished,TweenFinished);
			}
			return _TweenRef;
		}
	}
	
	public void StartCountDown()
	{
		counter = startCounterValue;
		Debug.Log("CountDownScript:StartCountDown");
		ShowCountDown();
	}
	
	void ShowCountDown()
	{
		LableRef.text = counter.ToString();			
		ResetTween();
        TweenRef.Play(true);
	}
	
	void ResetTween()
	{
		TweenRef.ResetToBeginning();
        TweenRef.Toggle();
	}
	
	void TweenFinished()
	{
		counter--;
		// The stop test checks for equality, so start 3 and stop 0 show 3, 2 and 1, and the
		// countdown finishes when the counter reaches 0.
		if(counter != stopCounterValue)
		{
			ShowCountDown();
		}
		else
		{
            NGUITools.SetActive(gameObject, false);
			if(CountDownFinishedDelegate!=null)
			{
				CountDownFinishedDelegate();
			}
		}		
	}
	
	public void SpeedUp()
	{
		TweenFinished();
	}
}
