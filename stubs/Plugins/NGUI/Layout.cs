// Stand-in for NGUI's layout parts (UIGrid, UIScrollView, UIDragScrollView): the grid places its children in cells; scrolling keeps only a value.
using System.Collections.Generic;
using UnityEngine;

// Lays children out left to right (or top to bottom), maxPerLine to a line (0: one line), by cellWidth/cellHeight.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update() { if (repositionNow) Reposition(); }

	public void Reposition()
	{
		repositionNow = false;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
		}
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int x = 0, y = 0;
		foreach (Transform child in children)
		{
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x == maxPerLine) { x = 0; y++; }
		}
	}
}

// Nothing is measured, so content is never out of bounds; the scroll amount (0 top, 1 bottom) is kept.
public class UIScrollView : MonoBehaviour
{
	public float scrollAmount { get; private set; }

	public bool RestrictWithinBounds(bool instant) { return false; }

	public void ResetPosition() { scrollAmount = 0f; }

	public void SetValue(float value) { scrollAmount = Mathf.Clamp01(value); }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
