/*
 * When the object's tween finishes, waits disableAfterTime seconds and then deactivates the
 * object, destroying it as well if destroyObj is set. ResetTweens restarts the assigned scale and
 * position tweens from their start.
 */
using UnityEngine;
using System.Collections;

public class DisableAfterTween : MonoBehaviour 
{
	public float disableAfterTime;
	public bool destroyObj;
	
	public TweenScale 			scaleTweener;
	UITweener tweener;
	public TweenPositionWithRange 	positionTweener;
	
	void Awake()
	{
		tweener = GetComponent<UITweener>();
		if(tweener != null)
		{
			// EventDelegate.Set replaces any earlier finish callbacks on this tween instead of
			// adding to them.
			EventDelegate.Set(tweener.onFinished, TweenFinished);
		}
	}

	void Start ()
	{
	
	}
	
	void TweenFinished()
	{
	 	StartCoroutine(DisableObject());
	}
	
    IEnumerator DisableObject()
    {
        yield return new WaitForSeconds( disableAfterTime );
		ResetObject();
    }
	
	public void ResetObject()
    {
		NGUITools.SetActive(gameObject,false);
		// Deactivation comes first, so the object is hidden even when it is not destroyed.
		if(destroyObj)
		{
			Destroy(gameObject);
		}
	}
	
	public void ResetTweens()
	{
		if(scaleTweener != null)
		{
			scaleTweener.ResetToBeginning();
			scaleTweener.Toggle();
			scaleTweener.Play(true);
			scaleTweener.enabled = true;
		}
		if(positionTweener != null)
		{
			positionTweener.ResetToBeginning();
			positionTweener.Toggle();
			positionTweener.Play(true);
			positionTweener.enabled = true;
		}
	}
}
