using UnityEngine;

/// <summary>
/// Counts the player's trips. A trip opens a window of tripWindow seconds (game time, not while
/// paused); a second trip inside it kills the player, otherwise the count goes back to zero.
/// </summary>
public class TripHandlerScript : MonoBehaviour
{
	private static TripHandlerScript _instance = null;
	public static TripHandlerScript Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType(typeof(TripHandlerScript)) as TripHandlerScript;
			return _instance;
		}
	}

	public float tripWindow = 6f;

	// Set by the player when a trip begins.
	public bool tripTriggered = false;

	public int TripCount { get; private set; }

	private float recoverTime;

	private void Update()
	{
		if (GameManager.Instance == null || GameManager.Instance.IsPaused())
			return;

		if (tripTriggered)
		{
			tripTriggered = false;
			TripCount++;
			recoverTime = tripWindow;
			// A run without tripping is measured again from here.
			GameManager.Instance.DataForAchievementsProgress.NumberOfTripsWithoutDying++;
			GameManager.Instance.DataForAchievementsProgress.NumberOfTripStartDistance = GameManager.Instance.PlayerController.DistanceTravelled;
			if (TripCount > 1 && GameManager.Instance.PlayerController.enablePlayerInput)
				GameManager.Instance.PlayerController.Die(gameObject);
		}
		else if (TripCount > 0 && (recoverTime -= Time.deltaTime) <= 0)
		{
			TripCount = 0;
			GameManager.Instance.DataForAchievementsProgress.NumberOfTripsWithoutDying = 0;
		}
	}

	public void Reset()
	{
		TripCount = 0;
		tripTriggered = false;
	}
}
