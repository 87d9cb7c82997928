using UnityEngine;

/// <summary>
/// A stretch of track: the pieces it is built from, how many it lays, and the light and rules the
/// player gets while running in it.
/// </summary>
[System.Serializable]
public class SegmentCategory
{
	public Segment[] segments;
	public int count = 10;
	// Pieces are laid in the order given (tutorial) instead of at random.
	public bool inOrder = false;
	public float ambientBrightness = 0.5f;
	public Vector3 RotationXY = new Vector3(50, -30, 0);
	public float directionalLightIntensity = 1f;
	public bool trippingEnabled = true;
}
