using UnityEngine;

/// <summary>
/// Closes the first-run tutorial: finishing or skipping it saves it as done and lets the run go on
/// as a game; cancelling it switches it off (and counts as done when it was never finished).
/// </summary>
public class TutorialManager : MonoBehaviour
{
	private static TutorialManager instance;
	public static TutorialManager Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		instance = this;
	}

	public void TutorialCompleted()
	{
		DataManager.Instance.FirstTimeTutorialCompleted();
		GameManager.Instance.TutorialFinished();
	}

	public void SkipTutorial()
	{
		TutorialCompleted();
	}

	/// <summary>
	/// Switching isTutorialOn off calls this again, so it only switches the flag off, and on that
	/// second call saves a never-finished tutorial as done.
	/// </summary>
	public void TutorialCancelled()
	{
		if (DataManager.Instance.isTutorialOn)
		{
			DataManager.Instance.isTutorialOn = false;
		}
		else
		{
			DataManager.Instance.CheckIfPlayerCancledTutorial();
		}
	}
}
