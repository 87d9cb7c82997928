using System;
using System.Collections.Generic;
using UnityEngine;
using Lanbenex;

/// <summary>
/// Keeps the objectives list (in ObjectivesTypes order), marks them by name, remembers those
/// earned in the current run, saves each Earned flag under "<Name>_Earned" and raises the
/// multiplier by one per earned objective.
/// </summary>
public class AchievementManager : MonoBehaviour
{
	private static AchievementManager _instance = null;
	public static AchievementManager Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType(typeof(AchievementManager)) as AchievementManager;
			return _instance;
		}
	}

	public Achievement[] Achievements = new Achievement[0];
	public int numberOfAchievementsUnlocked;

	private List<Achievement> recentAchievements = new List<Achievement>();
	private UIState lastSeenState;

	public bool achievemntWasEarned {
		get { return recentAchievements.Count > 0; }
	}

	void Awake() {
		if (_instance == null)
			_instance = this;
		numberOfAchievementsUnlocked = 0;
		foreach (Achievement achievement in Achievements) {
			achievement.Earned = PlayerPrefs.GetInt(achievement.Name + "_Earned", 0) == 1;
			if (achievement.Earned)
				numberOfAchievementsUnlocked++;
		}
		StatsManager.Instance.IncreaseMutiplyer(numberOfAchievementsUnlocked);
	}

	void Update() {
		// A run starts when the HUD comes up from the main or pre-game screen (not back from a
		// pause or continue): what was earned before is no longer recent.
		UIState state = UIManager.Instance != null ? UIManager.Instance.currentState : null;
		if (state != lastSeenState && state is GameHudUIState && (state.lastState is MainUIState || state.lastState is PreGameUIState))
			recentAchievements.Clear();
		if (state != lastSeenState)
			ShowMultiplier();
		lastSeenState = state;
	}

	// The HUD shows the multiplier that earned objectives have raised.
	private void ShowMultiplier() {
		if (UIManager.Instance != null && UIManager.Instance.currentState is GameHudUIState)
			UIManager.Instance.hudUIState.SetObjectiveMultiplier(StatsManager.Instance.Multiplier);
	}

	public void SetAchievmentCompleted(string name) {
		Achievement achievement = Array.Find(Achievements, a => a.Name == name);
		if (achievement != null && achievement.SetProgress(achievement.TargetProgress))
			AchievementEarned(achievement);
	}

	/// <summary>
	/// Syncs the run's counters into the objectives whose names mention them.
	/// </summary>
	public void UpdateAchievements() {
		AchievementsData data = GameManager.Instance.DataForAchievementsProgress;
		foreach (Achievement achievement in Achievements) {
			float progress = ProgressFor(achievement.Name.ToLowerInvariant(), data);
			if (progress >= 0 && achievement.SetProgress(progress))
				AchievementEarned(achievement);
		}
	}

	private float ProgressFor(string name, AchievementsData data) {
		if (name.Contains("jump")) return data.NumberOfJumps;
		if (name.Contains("slide")) return data.DistanceOfSlide;
		if (name.Contains("resurrect")) return data.NumberOfResurrectionUsed;
		if (name.Contains("mega star")) return data.NumberOfMegaCoinsGet;
		if (name.Contains("magnet")) return data.NumberOfMagnetsGet;
		if (name.Contains("boost")) return data.NumberOfBoostGet;
		if (name.Contains("invisib")) return data.NumberOfInvisiblityGet;
		if (name.Contains("vase")) return data.NumberOfVaseBreak;
		if (name.Contains("tee turn")) return data.NumberOfTTurns;
		if (name.Contains("turn")) return data.NumberOfTurns;
		return -1;
	}

	private void AchievementEarned(Achievement achievement) {
		numberOfAchievementsUnlocked++;
		StatsManager.Instance.IncreaseMutiplyer(1);
		ShowMultiplier();
		recentAchievements.Add(achievement);
		SaveAchievementsToPlayerPrefs();
	}

	public Achievement[] GetRecentAchievments() {
		return recentAchievements.ToArray();
	}

	public void SaveAchievementsToPlayerPrefs() {
		foreach (Achievement achievement in Achievements)
			PlayerPrefs.SetInt(achievement.Name + "_Earned", achievement.Earned ? 1 : 0);
		PlayerPrefs.Save();
	}

	#region Debug
	public void SetAchievement(int index, bool earned) {
		Achievement achievement = Achievements[index];
		if (achievement.Earned == earned)
			return;
		achievement.Earned = earned;
		achievement.currentProgress = earned ? achievement.TargetProgress : 0;
		PlayerPrefs.SetFloat(achievement.Name + "_CurrentProgress", achievement.currentProgress);
		numberOfAchievementsUnlocked += earned ? 1 : -1;
		StatsManager.Instance.IncreaseMutiplyer(earned ? 1 : -1);
		if (!earned)
			recentAchievements.Remove(achievement);
		SaveAchievementsToPlayerPrefs();
	}

	public void ResetAllAchievementsToUnEarned() {
		for (int i = 0; i < Achievements.Length; i++)
			SetAchievement(i, false);
	}
	#endregion
}
