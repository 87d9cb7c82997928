using System;
using UnityEngine;

/// <summary>
/// Overlay shown while the game scene loads; when it is loaded the overlay hides and
/// LoadingCompleted runs once.
/// </summary>
public class SimpleLoadingScreen : MonoBehaviour
{
	private static SimpleLoadingScreen _instance = null;
	public static SimpleLoadingScreen Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType(typeof(SimpleLoadingScreen)) as SimpleLoadingScreen;
			return _instance;
		}
	}

	public Action LoadingCompleted;

	void Awake() {
		_instance = this;
		gameObject.SetActive(false);
	}

	public void Show() {
		gameObject.SetActive(true);
	}

	void Update() {
		if (!LoadGameSceneWithProgressScript.Instance.isGameSceneLoaded)
			return;
		gameObject.SetActive(false);
		Action completed = LoadingCompleted;
		LoadingCompleted = null;
		if (completed != null)
			completed();
	}
}
