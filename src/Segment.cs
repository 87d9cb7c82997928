using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One track piece. Its origin is the entry point on the centre line, facing the run direction;
/// NextSegmentPoints are its exits (position and heading) and Pivot the corner of a turn. A trigger
/// collider on the piece tells the player and the generator when the player enters it.
/// </summary>
public class Segment : MonoBehaviour
{
	public enum TurnDirections
	{
		None,
		Left,
		Right,
		LeftOrRight
	}

	// Same order as TurnDirections, so a type converts to the turn it asks for.
	public enum SegmentTypes
	{
		Straight,
		LeftTurn,
		RightTurn,
		LeftOrRightTurn
	}

	public SegmentTypes segmentType;
	public Transform Pivot;
	public List<Transform> NextSegmentPoints = new List<Transform>();
	// The turn is armed when the player comes this close to the pivot.
	public float pivotRange = 3f;

	// Links kept by SegmentsGenerator: the piece before, one piece per exit, the exit taken.
	internal SegmentCategory category;
	internal int index;
	internal Segment previous;
	internal Segment[] next;
	internal int chosenPath = -1;

	private bool enteredOnce = false;
	private bool pivotReached = false;

	public bool EnterOnce
	{
		get { return enteredOnce; }
		set { enteredOnce = value; }
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
		if (enteredOnce && !pivotReached && Pivot != null)
		{
			// A swipe at the corner turns and never trips (landing from a jump turns tripping back on).
			GameManager.Instance.PlayerController.DisableTrippingInput();
			Vector3 toPivot = GameManager.Instance.PlayerGO.transform.position - Pivot.position;
			toPivot.y = 0;
			if (toPivot.magnitude < pivotRange)
			{
				pivotReached = true;
				InPivotTrigger();
			}
		}
	}

	/// <summary>
	/// The player reached the corner: the lane centre moves to the pivot and the turn waits there.
	/// </summary>
	protected virtual void InPivotTrigger()
	{
		GameManager.Instance.PlayerGO.SendMessage("UpdateSegmentInfo", Pivot.position);
		GameManager.Instance.PlayerController.ActivateTurnAt(Pivot.position);
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
		if (enteredOnce || other.gameObject.tag != "Player")
			return;

		enteredOnce = true;
		GameObject player = other.gameObject;
		player.SendMessage("UpdateSegmentInfo", transform.position);
		player.SendMessage("AllowTurnInput", segmentType != SegmentTypes.Straight);
		if (segmentType == SegmentTypes.Straight)
			player.SendMessage("EnableTrippingInput");
		if (segmentType != SegmentTypes.Straight && GameManager.Instance.RunInAutoMode)
		{
			player.SendMessage("AutoTurn", (TurnDirections)segmentType);
		}
		SegmentsGenerator.Instance.EnteredSegment(this, player);
	}
}
