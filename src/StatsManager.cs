/*
 * Keeps the player's lifetime statistics in memory and persists each one to PlayerPrefs under its
 * own key. These are gold, total distance, games played, longest run, high score, most coins in
 * one run and the summed scores. The Update and Increase methods change only memory. Callers load
 * everything with GetStatsFromPlayerPrefs, apply those changes, then write them back with
 * SaveStatsToPlayerPrefs. DecreaseGoldCoins is the only one that saves by itself. Access goes
 * through Instance, which finds a scene object named StatsManager lazily.
 */
using UnityEngine;

public class StatsManager : MonoBehaviour
{
	public StatsManager()
	{
		
		
	}

	private static StatsManager instance;
	public static StatsManager Instance 
	{
		get
		{
			// The lookup runs only until a component is cached. If no object named "StatsManager"
			// exists, Instance stays null and callers get null.
			if(instance == null && GameObject.Find("StatsManager"))
				instance = GameObject.Find("StatsManager").GetComponent<StatsManager>();
			
			return instance;
		}
	}

	/// <summary>
	/// The multiplier starts at 10 on every launch, and AchievementManager adds one per earned
	/// objective. It is never saved.
	/// </summary>
	private int multiplier = 10;

	// Getters for the properties
	 public int Multiplier { 
		get { return multiplier; }
	}
	
	public int TotalDistanceCovered {
		get { return totalDistanceCovered; }
	} 
	
	public int TotalGoldCoins {
		get { return totalGoldCoins; }
	} 
	
	public int TotalGamesPlayed {
		get { return totalGamesPlayed; }
	} 
	
	public int LongestRun {
		get { return longestRun; }
	} 
	
	public int HighestScore {
		get { return highestScore; }
	} 
	
	public int MostCoinsPicked {
		get { return mostCoinsPicked; }
	} 
	
	public long TotalScores {
		get { return totalScores; }
	} 
	
	
	
	
	int totalGamesPlayed;
	int totalDistanceCovered;
	int totalGoldCoins;
	int highestScore;
	int longestRun;
	int mostCoinsPicked;
	long totalScores;
	
	
	
	/// <summary>
	/// Each loader reads a separate key and falls back to 0 when it is absent, so the call order
	/// does not matter.
	/// </summary>
	internal void GetStatsFromPlayerPrefs()
	{
		GetGoldFromPlayerPrefs();
		GetTotalDistanceCoveredFromPlayerPrefs();
		GetTotalGamesPlayed();
		GetMostCoinsPickedFromPlayerPrefs();
		GetHighScoreFromPlayerPrefs();
		GetLongestRunFromPlayerPrefs();
		// The summed scores are a long and PlayerPrefs stores only 32-bit ints, so this value
		// travels as a decimal string; long.Parse throws if the stored text is not a number.
		GetMostTotalScoresdFromPlayerPrefs();
	}
	
	internal void SaveStatsToPlayerPrefs()
	{
		SaveGoldToPlayerPrefs();
		SaveTotalDistanceCoveredToPlayerPrefs();
		SaveTotalGamesPlayed();
		SaveMostCoinsPickedToPlayerPrefs();
		SaveHighScoreToPlayerPrefs();
		SaveLongestRunToPlayerPrefs();
		SaveTotalScoresToPlayerPrefs();
	}
	
	
	
	
    /// <summary>
    /// Takes val from the stored total, so a purchase passes a positive amount and a reward a
    /// negative one. The change is saved at once.
    /// </summary>
    public void DecreaseGoldCoins(int val)
    {
        totalGoldCoins -= val;
		// The save writes the whole in-memory total, including gold added by UpdateTotalGold that
		// has not been saved yet.
		SaveGoldToPlayerPrefs();

        // A val of zero notifies neither manager. For example, val = -50 raises the total by 50
        // and reports 50 as TotalCoins.
        if (val > 0)
        {
            MissionsManager.Singleton.Fetch(MissionEnum.TotalCostCoins, val);
			AchievementsManager.Singleton.Fetch(AchievementEnum.TotalCostCoins, val);
        }
        else if (val < 0)
        {
            MissionsManager.Singleton.Fetch(MissionEnum.TotalCoins, -val);
			AchievementsManager.Singleton.Fetch(AchievementEnum.TotalCoins, -val);
        }
    }

	/// <summary>
	/// Memory only; this is persisted by the next gold save.
	/// </summary>
	internal void UpdateTotalGold(int coinsCollected)
	{
		totalGoldCoins += coinsCollected;
	}
	
	internal void UpdateMostCoinsPicked(int coinsCollected)
	{
		// Only a strictly larger run count replaces the record, so zero or negative counts never
		// lower it.
		if(mostCoinsPicked < coinsCollected)
		{
			mostCoinsPicked = coinsCollected;
		}
	}
	
	internal void GetGoldFromPlayerPrefs()
	{
		totalGoldCoins = PlayerPrefs.GetInt("totalCoins", 0);
	}
	
	internal void SaveGoldToPlayerPrefs()
	{
		PlayerPrefs.SetInt("totalCoins", totalGoldCoins);
		PlayerPrefs.Save();
	}
	
	internal void GetMostCoinsPickedFromPlayerPrefs()
	{
		if(PlayerPrefs.HasKey("mostCoins"))
			mostCoinsPicked = PlayerPrefs.GetInt("mostCoins");
		else
			mostCoinsPicked = 0;
	}
	
	internal void SaveMostCoinsPickedToPlayerPrefs()
	{
		PlayerPrefs.SetInt("mostCoins", mostCoinsPicked);
		PlayerPrefs.Save();
	}
	
	public void IncreaseTotalScore(int scoreToAdd)
	{
		totalScores += scoreToAdd;
	}
				
	internal void GetMostTotalScoresdFromPlayerPrefs()
	{
		if(PlayerPrefs.HasKey("totalScores"))
			totalScores = long.Parse(PlayerPrefs.GetString("totalScores"));
		else
			totalScores = 0;
	}
	
	internal void SaveTotalScoresToPlayerPrefs()
	{
		PlayerPrefs.SetString("totalScores", totalScores+"");
		PlayerPrefs.Save();
	}
	
	internal void UpdateHighScore(int score)
	{
		if(score > highestScore)
		{
			// While highestScore is still 0, a first positive score becomes the record without
			// setting the flag. For example, 0 then 120 leaves the flag untouched. A later 120 is
			// not greater, so it clears the flag.
			if(highestScore != 0)
				GameManager.Instance.HighScoreWasAchived = true;
			
			highestScore = score;
		}
		else
			GameManager.Instance.HighScoreWasAchived = false;
	}
	
	internal void GetHighScoreFromPlayerPrefs()
	{
		if(PlayerPrefs.HasKey("highScore"))
			highestScore = PlayerPrefs.GetInt("highScore");
		else
			highestScore = 0;
	}
	
	internal void SaveHighScoreToPlayerPrefs()
	{
		PlayerPrefs.SetInt("highScore", highestScore);
		PlayerPrefs.Save();
	}
	
	internal void UpdateTotalDistanceCovered(int distanceCovered)
	{
		totalDistanceCovered += distanceCovered;
	}
	
	internal void UpdateLongestRun(int distanceCovered)
	{
		// Like the coin record, this keeps the maximum and ignores shorter or equal runs.
		if(distanceCovered > longestRun)
		{
			longestRun = distanceCovered;
		}
	}
	
	internal void GetLongestRunFromPlayerPrefs()
	{
		if(PlayerPrefs.HasKey("longestRun"))
			longestRun = PlayerPrefs.GetInt("longestRun");
		else
			longestRun = 0;
	}
	
	internal void SaveLongestRunToPlayerPrefs()
	{
		PlayerPrefs.SetInt("longestRun", longestRun);
		PlayerPrefs.Save();
	}
	
	internal void GetTotalDistanceCoveredFromPlayerPrefs()
	{
		if(PlayerPrefs.HasKey("totalDistance"))
			totalDistanceCovered = PlayerPrefs.GetInt("totalDistance");
		else
			totalDistanceCovered = 0;
	}
	
	internal void SaveTotalDistanceCoveredToPlayerPrefs()
	{
		PlayerPrefs.SetInt("totalDistance", totalDistanceCovered);
		PlayerPrefs.Save();
	}
	
	internal void UpdateTotalGamesPlayed(int gamesPlayed)
	{
		totalGamesPlayed += gamesPlayed;
	}
	
	internal void GetTotalGamesPlayed()
	{
		if(PlayerPrefs.HasKey("gamesPlayed"))
			totalGamesPlayed = PlayerPrefs.GetInt("gamesPlayed");
		else
			totalGamesPlayed = 0;
	}
	
	internal void SaveTotalGamesPlayed()
	{
		PlayerPrefs.SetInt("gamesPlayed", totalGamesPlayed);
		PlayerPrefs.Save();
	}
	
   /// <summary>
   /// Neither multiplier method checks the sign or a range, and the value is never written to
   /// PlayerPrefs.
   /// </summary>
   public void IncreaseMutiplyer(int Val)
        {
            multiplier += Val;
        }

   public void DecreaseMutiplyer(int Val)
   {
       multiplier -= Val;
   }
    


}
