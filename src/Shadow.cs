using UnityEngine;

/// <summary>
/// Blob shadow kept on the ground under the player; the player shows and hides it.
/// </summary>
public class Shadow : MonoBehaviour
{
	private static Shadow instance;
	public static Shadow Instance
	{
		get { return instance; }
	}

	public float heightAboveFeet = 0.02f;

	private float groundY;

	void Awake()
	{
		instance = this;
	}

	void LateUpdate()
	{
		if (GameManager.Instance != null && GameManager.Instance.PlayerController != null)
		{
			Transform player = GameManager.Instance.PlayerController.transform;
			// While the player is in the air the shadow stays at the height he left the ground.
			if (GameManager.Instance.PlayerController.IsGrounded())
			{
				groundY = player.position.y;
			}
			transform.position = new Vector3(player.position.x, groundY + heightAboveFeet, player.position.z);
		}
	}
}
