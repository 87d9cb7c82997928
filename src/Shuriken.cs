using UnityEngine;

/// <summary>
/// Thrown star: flies spinning straight to its target and is gone there. On the way it breaks the
/// first obstacle that can only be destroyed (one without a jump or slide to avoid it).
/// </summary>
public class Shuriken : MonoBehaviour
{
	public float speed = 60f;
	public float spinSpeed = 1080f;

	private Vector3 target;
	private bool thrown;

	public void Throw(Vector3 targetPosition)
	{
		target = targetPosition;
		thrown = true;
	}

	void FixedUpdate()
	{
		if (!thrown || GameManager.Instance.IsPaused())
		{
			return;
		}

		Obstacle[] obstacles = FindObjectsOfType<Obstacle>();
		// Small steps, so a fast star cannot pass through a thin obstacle between two frames.
		for (float left = speed * Time.deltaTime; left > 0f; left -= 0.25f)
		{
			transform.position = Vector3.MoveTowards(transform.position, target, Mathf.Min(left, 0.25f));
			foreach (Obstacle obstacle in obstacles)
			{
				Collider obstacleCollider = obstacle.GetComponent<Collider>();
				if (obstacle.mainActionForDeathAnimation == Obstacle.ObstacleAvoidanceActions.None && obstacleCollider != null
					&& obstacle.gameObject.activeInHierarchy && obstacleCollider.bounds.Contains(transform.position))
				{
					Break(obstacle);
					return;
				}
			}
			if (transform.position == target)
			{
				Destroy(gameObject);
				return;
			}
		}
		transform.Rotate(0, spinSpeed * Time.deltaTime, 0);
	}

	private void Break(Obstacle obstacle)
	{
		obstacle.gameObject.SetActive(false);
		Destroy(gameObject);

		// Tutorial throws do not count toward missions or achievements.
		if (GameManager.Instance.currentState.Name != "playingTutorial")
		{
			GameManager.Instance.DataForAchievementsProgress.NumberOfVaseBreak++;
			MissionsManager.Singleton.Fetch(MissionEnum.OneDestory);
			MissionsManager.Singleton.Fetch(MissionEnum.TotalDestroy);
			AchievementsManager.Singleton.Fetch(AchievementEnum.OneDestory);
			AchievementsManager.Singleton.Fetch(AchievementEnum.TotalDestroy);
		}
	}
}
