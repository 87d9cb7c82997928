// Stand-in for NGUI's layout parts (UIGrid, UIScrollView, UIDragScrollView): the grid places its children in cells; scrolling does nothing.
using UnityEngine;

// Lays the active children out in one line, left to right (or top to bottom), by cellWidth/cellHeight.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update() { if (repositionNow) Reposition(); }

	public void Reposition()
	{
		repositionNow = false;
		int x = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, 0f, z) : new Vector3(0f, -cellHeight * x, z);
			x++;
		}
	}
}

// Nothing is measured or drawn, so content is never out of bounds and scrolling changes nothing.
public class UIScrollView : MonoBehaviour
{
	public bool RestrictWithinBounds(bool instant) { return false; }

	public void ResetPosition() { }

	public void SetValue(float value) { }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
