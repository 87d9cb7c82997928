using System;
using UnityEngine;
using Lanbenex;

/// <summary>
/// Asks for a store review every few replays until the player has given one.
/// </summary>
public static class Reviews
{
	public static int PlaysBetweenAsks = 5;
	public static string DeveloperURL = "market://search?q=pub:examplestudio";

	/// <summary>
	/// onDone always runs: at once, or after the player answers the review question.
	/// </summary>
	public static void Run(Action onDone)
	{
		int plays = PlayerPrefs.GetInt("ReviewPlays", 0) + 1;
		PlayerPrefs.SetInt("ReviewPlays", plays);
		if (plays % PlaysBetweenAsks != 0 || PlayerPrefs.HasKey("ReviewHasBeenSubmitted") || !PluginsManager.reviewPopupCanOpen || UIManager.Instance == null) {
			onDone();
			return;
		}
		PluginsManager.reviewPopupCanOpen = false;
		UIManager.Instance.ShowConform("RateTitle", "RateMessage", "Yes", "No",
			delegate { Answer(true, onDone); },
			delegate { Answer(false, onDone); });
	}

	static void Answer(bool accepted, Action onDone)
	{
		PluginsManager plugins = UnityEngine.Object.FindObjectOfType(typeof(PluginsManager)) as PluginsManager;
		if (plugins != null)
			plugins.ReviewButtonClicked(accepted ? "True" : "False");
		else
			PluginsManager.reviewPopupCanOpen = true;
		if (accepted)
			Application.OpenURL(PluginsManager.ReviewLink);
		onDone();
	}

	public static void OpenDeveloperURL()
	{
		Application.OpenURL(DeveloperURL);
	}
}
