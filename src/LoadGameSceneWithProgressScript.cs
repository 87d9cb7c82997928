using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the game scene beside the current one, showing the progress on a slider.
/// </summary>
public class LoadGameSceneWithProgressScript : MonoBehaviour
{
	private static LoadGameSceneWithProgressScript _instance = null;
	public static LoadGameSceneWithProgressScript Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType(typeof(LoadGameSceneWithProgressScript)) as LoadGameSceneWithProgressScript;
			return _instance;
		}
	}

	public string GameSceneName = "GameScene";
	public UISlider progressBar;
	/// <summary>
	/// Set when the game scene has loaded (or in the inspector when it is already in the scene).
	/// </summary>
	public bool isGameSceneLoaded;

	void Awake() {
		_instance = this;
	}

	public void LoadGameScene() {
		if (!isGameSceneLoaded)
			StartCoroutine(Load());
	}

	IEnumerator Load() {
		AsyncOperation loading = Application.LoadLevelAdditiveAsync(GameSceneName);
		while (!loading.isDone) {
			if (progressBar != null)
				progressBar.sliderValue = loading.progress;
			yield return null;
		}
		if (progressBar != null)
			progressBar.sliderValue = 1f;
		isGameSceneLoaded = true;
	}
}
