// Stand-in for NGUI's UITweener: advances a 0..1 factor over real time, samples it through OnUpdate and runs onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	float mLastRealTime;

	void Update()
	{
		float delta = Time.realtimeSinceStartup - mLastRealTime;
		mLastRealTime = Time.realtimeSinceStartup;
		mFactor += (duration > 0f ? 1f / duration : 1000f) * mDirection * delta;
		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else Sample(mFactor, false);
	}

	void OnEnable() { mLastRealTime = Time.realtimeSinceStartup; }

	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	// Back to the start of the current direction.
	public void ResetToBeginning()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	// Turns the direction around (from the start it goes forward) and plays.
	public void Toggle() { Play(mFactor <= 0f || mDirection < 0f); }

	protected abstract void OnUpdate(float factor, bool isFinished);

	public virtual void SetStartToCurrentValue() { }

	public virtual void SetEndToCurrentValue() { }

	// Adds (or reuses) a T on the object and starts it forward from 0 over duration; onFinished is kept.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.Play(true);
		return comp;
	}
}
