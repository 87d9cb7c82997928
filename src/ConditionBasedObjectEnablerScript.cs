/*
 * Shows one of two objects depending on a flag, and passes a title and a detail string to two
 * value editors.
 */
using UnityEngine;

public class ConditionBasedObjectEnablerScript : MonoBehaviour 
{
	public GameObject trueEnablerObject;
	public GameObject falseEnablerObject;
	
	public ValueEditScript titleObject;
	public ValueEditScript detailObject;
	
	int _index;
	public int index
	{
		get { return _index; }
		set { _index = value; }
	}
	
	public bool DebugIstrue; 
	
	public void SetValue(bool isTrue, string title, string detail)
	{
		DebugIstrue = isTrue;
        if (trueEnablerObject!= null)
		{
            NGUITools.SetActive(trueEnablerObject.gameObject, isTrue);
		}
        if (falseEnablerObject != null)
		{
            NGUITools.SetActive(falseEnablerObject.gameObject, !isTrue);
		}

        // Unlike the enabler objects, titleObject and detailObject are not null-checked, so both
        // must be assigned before SetValue is called.
        titleObject.SetValue(title);
        detailObject.SetValue(detail);
	}

}
