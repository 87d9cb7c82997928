using UnityEngine;

/// <summary>
/// Moves a run through the difficulty levels by the distance run, applying each level's player
/// settings when it is reached (and the first level again when a new run starts).
/// </summary>
public class DifficultyManager : MonoBehaviour
{
	private static DifficultyManager instance;
	public static DifficultyManager Instance
	{
		get { return instance; }
	}

	public DifficultyLevel[] levels = new DifficultyLevel[0];

	private DifficultyLevel current = new DifficultyLevel();
	public DifficultyLevel currentLevel
	{
		get { return current; }
	}

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		GameManager game = GameManager.Instance;
		if (levels.Length == 0 || game == null || game.PlayerController == null
			|| (game.currentState.Name != "playingGame" && game.currentState.Name != "playingTutorial"))
		{
			return;
		}

		DifficultyLevel level = levels[0];
		foreach (DifficultyLevel candidate in levels)
		{
			if (candidate.StartDistance <= game.PlayerController.DistanceTravelled)
			{
				level = candidate;
			}
		}

		if (level != current)
		{
			current = level;
			game.PlayerController.ApplyPlayerSettings(level.playerSettings);
			Debug.Log("DifficultyManager::Level:" + level.LevelName);
		}
	}
}
