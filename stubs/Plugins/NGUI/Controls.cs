// Stand-in for NGUI's controls (UIButton, UIImageButton, UIEventListener, UIToggle, UIProgressBar, UISlider, UIScrollBar): they keep their state and run their callbacks.
using System.Collections.Generic;
using UnityEngine;

// The OnClick message runs onClick unless the button is disabled.
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled { get; set; } = true;

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

// No sprites are wired to it, so there is nothing to reset.
public class UIImageButton : MonoBehaviour
{
	public void ResetSprite() { }
}

// Passes the OnClick message to a delegate, unless a disabled UIButton on the same object blocks it.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		UIButton button = GetComponent<UIButton>();
		if (onClick != null && (button == null || button.isEnabled)) onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

// A check box: OnClick flips it.
public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (value == mValue) return;
			mValue = value;
			UIToggle previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	void OnClick() { if (enabled) value = !mValue; }
}

// A 0..1 value, snapped to numberOfSteps positions when there are more than one; onChange runs when it changes.
public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			if (v == mValue) return;
			mValue = v;
			UIProgressBar previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
}

public class UISlider : UIProgressBar
{
	public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UIScrollBar : UIProgressBar
{
	public float scrollValue { get { return value; } set { this.value = value; } }
}
