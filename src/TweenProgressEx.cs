/*
 * Lets a slider advance past 1 by wrapping to 0 each time it fills. toValue splits the target into
 * full-bar steps plus a remainder in one static queue. dynamicValue, hooked to onFinished, plays
 * the steps in order and unhooks itself once the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProgressValue
{
	public float pDuration;
	public float pTo;
}

public partial class TweenProgress : UITweener
{
	//Use a component as container of dynamic slider asset
	static TweenProgress comp;

	//pairs to follow playing-behavior
	static Queue<ProgressValue> valQueue = new Queue<ProgressValue>();

	static void dynamicValue()
	{
		// Begin reads the current value as its start, so a full bar must drop to 0 before the next
		// step.
		if (comp.value == 1f )
		{
			comp.value = 0;
		}
		
		if (valQueue.Count > 0)
		{
			ProgressValue newVal = valQueue.Dequeue();
			if (newVal.pDuration >= 0)
			{
				comp = TweenProgress.Begin(comp.gameObject, newVal.pDuration, newVal.pTo);
			} else {
				// A negative duration, as ToValue passes, makes pTo the duration too, so a step to
				// 0.5 runs for 0.5 seconds.
				comp = TweenProgress.Begin(comp.gameObject, newVal.pTo, newVal.pTo);
			}
			comp.PlayForward();
		}
		else
		{
			EventDelegate.Remove(comp.onFinished, dynamicValue);
		}
	}

	static void toValue(GameObject go, float duration, float to)
	{

		comp = go.GetComponent<TweenProgress>();
		if (comp == null)
		{
			comp = go.AddComponent<TweenProgress>();
		}

		EventDelegate.Add(comp.onFinished, dynamicValue);

		// A target of 2.3 enqueues two full steps and then 0.3.
		while (to > 1) {
			to--;
			valQueue.Enqueue( new ProgressValue(){ pDuration = duration, pTo = 1f } );
		}

		to = Mathf.Clamp01(to);
		valQueue.Enqueue( new ProgressValue() { pDuration = duration, pTo = to});

		dynamicValue();
	}

	/// <summary>
	/// Tween the value.
	/// </summary>
	static public void ToValue (GameObject go, float to) { toValue(go, -1, to); }

	//fast to value
	static public void SetValue (GameObject go, float to) { toValue(go, 0, to); }
}
