using UnityEngine;

/// <summary>
/// The enemies chasing the runner: placed behind him for a run, they follow him (closer after a
/// trip) and play the clip he plays. Reset drops them out of the run.
/// </summary>
public class EnemiesHandlerScript : MonoBehaviour
{
	private static EnemiesHandlerScript instance;
	public static EnemiesHandlerScript Instance
	{
		get { return instance; }
	}

	public Animation[] enemies = new Animation[0];
	public string defaultClip = "run";
	public float distanceBehind = 6f;
	public float distanceAfterTrip = 2.5f;
	public float spacing = 0.8f;

	private bool chasing;
	private float distance;

	void Awake()
	{
		instance = this;
	}

	// Out of sight until a run places them.
	void Start()
	{
		if (!chasing)
		{
			SetEnemiesActive(false);
		}
	}

	public void PositionForStartingRun()
	{
		chasing = true;
		distance = distanceBehind;
		SetEnemiesActive(true);
		Follow();
		ResetAnimationToDefault();
	}

	public void Reset()
	{
		chasing = false;
		SetEnemiesActive(false);
	}

	public void UpdateEnemyAnimation(string clip)
	{
		foreach (Animation enemy in enemies)
		{
			AnimationsHelper.PlayClip(enemy, AnimationsHelper.ClipExists(enemy, clip) ? clip : defaultClip, WrapMode.Loop);
		}
	}

	public void ResetAnimationToDefault()
	{
		UpdateEnemyAnimation(defaultClip);
	}

	public void ResetToLastAnimation(string clip)
	{
		UpdateEnemyAnimation(clip);
	}

	void LateUpdate()
	{
		if (chasing && !GameManager.Instance.IsPaused())
		{
			bool tripped = TripHandlerScript.Instance != null && TripHandlerScript.Instance.TripCount > 0;
			distance = Mathf.MoveTowards(distance, tripped ? distanceAfterTrip : distanceBehind, Time.deltaTime);
			Follow();
		}
	}

	// Side by side, distance behind the player and facing his way.
	private void Follow()
	{
		PlayerController player = GameManager.Instance.PlayerController;
		if (player == null)
		{
			return;
		}

		for (int i = 0; i < enemies.Length; i++)
		{
			float side = (i - (enemies.Length - 1) * 0.5f) * spacing;
			enemies[i].transform.position = player.transform.position - player.transform.forward * distance + player.transform.right * side;
			enemies[i].transform.rotation = player.transform.rotation;
		}
	}

	private void SetEnemiesActive(bool active)
	{
		foreach (Animation enemy in enemies)
		{
			enemy.gameObject.SetActive(active);
		}
	}
}
