// Stand-in for NGUI's controls (UIButton, UIImageButton, UIEventListener, UIToggle, UIProgressBar, UISlider, UIScrollBar): they keep their state and run their callbacks.
using System.Collections.Generic;
using UnityEngine;

// The OnClick message runs onClick unless the button is disabled.
public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled { get; set; } = true;

	void OnClick()
	{
		if (!isEnabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string disabledSprite;
	bool mEnabled = true;

	public bool isEnabled { get { return mEnabled; } set { mEnabled = value; ResetSprite(); } }

	public void ResetSprite()
	{
		if (target != null) target.spriteName = mEnabled ? normalSprite : disabledSprite;
	}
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

// A check box: OnClick flips it; in a group (non-zero) turning one on turns the others off.
public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> all = new List<UIToggle>();
	public static UIToggle current;

	public int group;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (value == mValue) return;
			mValue = value;
			if (value && group != 0)
				foreach (UIToggle other in all.ToArray())
					if (other != this && other.group == group) other.value = false;
			UIToggle previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	void OnEnable() { all.Add(this); }

	void OnDisable() { all.Remove(this); }

	void OnClick()
	{
		if (enabled && !(mValue && group != 0 && !optionCanBeNone)) value = !mValue;
	}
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
