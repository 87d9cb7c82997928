using System;
using UnityEngine;

[System.Serializable]
public class Achievement
{
    /// <summary>
    /// Name of this achievement.
    /// </summary>
    public string Name;

    /// <summary>
    /// Description of this achievement.
    /// </summary>
    public string Description;

    /// <summary>
    /// Field for storing current progress in playerprefs.
    /// </summary>
    public float currentProgress = -1;

    /// <summary>
    /// The target progress you need to complete this achievement.
    /// </summary>
    public float TargetProgress;

    /// <summary>
    /// This achievement earn or not.
    /// </summary>
    public bool Earned;

    /// <summary>
    /// Get current progress for this achievement from playerprefs.
    /// </summary>
    public float CurrentProgress {
        get {

            // A negative value means the progress has not been read yet. The first read loads
            // "<Name>_CurrentProgress" from PlayerPrefs, defaulting to 0.
            if (currentProgress < 0) {
                currentProgress = PlayerPrefs.GetFloat (string.Empty + Name + "_CurrentProgress", 0);
            }
            return currentProgress;
        }
    }

    /// <summary>
    /// Add progress to this achievement.
    /// </summary>
    /// <param name='progress'>
    /// Progress
    /// </param>
    public bool AddProgress (float progress)
    {
        // Once earned, further progress is ignored and false is returned.
        if (Earned) {
            return false;
        }

        // Goes through the property so the saved value is loaded before adding. Example: saved 8,
        // add 3, target 10 gives 11, which is earned.
        currentProgress = CurrentProgress + progress;
        if (currentProgress >= TargetProgress) {
            Earned = true;
            AchievementManager.Instance.numberOfAchievementsUnlocked++;
            
            AchievementManager.Instance.SaveAchievementsToPlayerPrefs();
            return true;
        } else {
            // Progress is written under its own key only while it stays below target.
            PlayerPrefs.SetFloat (string.Empty + Name + "_CurrentProgress", currentProgress);
            return false;
        }
    }

    /// <summary>
    /// Set current progress of this achievement.
    /// </summary>
    /// <param name='progress'>
    /// Progress
    /// </param>
    public bool SetProgress (float progress)
    {
        if (Earned) {
            return false;
        }
        // Neither saves to PlayerPrefs nor bumps the unlocked count. Returns true only on the call
        // that reaches the target.
        currentProgress = progress;
        if (progress >= TargetProgress) {
            Earned = true;
            return true;
        }
        return false;
    }

    internal void UpdateGUI ()
    {
    }
}
