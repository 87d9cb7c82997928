// Stand-in for NGUI's widgets and panels (UIWidget, UILabel, UISprite, UITexture, UIPanel, UIRoot, UISpriteAnimation): they keep their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
	public string spriteName;
	float mFill = 1f;

	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UISpriteAnimation : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

// The root of a UI: its height is the screen height held within the minimum and maximum.
public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public int activeHeight { get { return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight); } }

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }
}
