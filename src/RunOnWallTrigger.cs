using UnityEngine;

/// <summary>
/// A trigger before a wall: while the player is inside, a swipe toward wallSide starts a wall run
/// from runStart to runEnd. The wall run started here is ended when the player nears runEnd.
/// </summary>
public class RunOnWallTrigger : MonoBehaviour
{
	public enum WallSide
	{
		LeftSide,
		RightSide
	}

	public WallSide wallSide;
	public Transform runStart;
	public Transform runEnd;
	// Distance before runEnd, along the run, at which the landing begins.
	public float endDistance = 2f;

	private bool inside = false, running = false;

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag != "Player")
			return;

		inside = true;
		GameManager.Instance.PlayerController.EnableRunOnWallInput(wallSide, runStart.position, runEnd.position);
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag != "Player")
			return;

		inside = false;
		GameManager.Instance.PlayerController.DisableRunOnWallInput();
	}

	private void Update()
	{
		if (!inside && !running)
			return;

		Player player = GameManager.Instance.Player;
		bool onWall = player.currentState == player.StartingRunOnWall || player.currentState == player.RunningOnWall;
		running = onWall && (inside || running);
		if (running && player.currentState == player.RunningOnWall
			&& Vector3.Dot(runEnd.position - player.transform.position, player.transform.forward) <= endDistance)
		{
			running = false;
			player.EndRunOnWall(runEnd.position);
		}
	}
}
