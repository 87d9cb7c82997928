using UnityEngine;

/// <summary>
/// A trigger on a segment (its direct child) that kills the player who touches it, unless he is
/// invisible or boosted. The action says how he should have got past it, which picks the death.
/// </summary>
public class Obstacle : MonoBehaviour
{
	public enum ObstacleAvoidanceActions
	{
		None,
		Jump,
		JumpOrSlide,
		Slide
	}

	public ObstacleAvoidanceActions mainActionForDeathAnimation;

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag != "Player" || PowerUpsManager.Instance.IsInvisibilityActivated || PowerUpsManager.Instance.IsBoostActivated)
			return;

		// Input is off from the moment of death, so a dying player is not killed twice.
		if (GameManager.Instance.PlayerController.enablePlayerInput)
			GameManager.Instance.PlayerController.Die(gameObject);
	}
}
