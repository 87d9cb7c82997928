using UnityEngine;

/// <summary>
/// A trigger on a segment (its direct child) under a gap or past a corner: the player falling into
/// it dies, while GameManager allows death triggers. deathType picks where he respawns.
/// </summary>
public class DeathTrigger : MonoBehaviour
{
	public bool deadDrop = false;
	public Player.DeathType deathType;

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag != "Player" || !GameManager.Instance.enableDeathTrigger)
			return;

		if (GameManager.Instance.PlayerController.enablePlayerInput)
			GameManager.Instance.PlayerController.Die(gameObject);
	}
}
