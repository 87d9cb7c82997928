using UnityEngine;

/// <summary>
/// Skybox camera: turns with the camera in use, so the sky matches the view without moving.
/// </summary>
public class MySkybox : MonoBehaviour
{
	private static MySkybox instance;
	public static MySkybox Instance
	{
		get { return instance; }
	}

	public Camera mainCam;

	void Awake()
	{
		instance = this;
	}

	void LateUpdate()
	{
		Camera view = Camera.main;
		if (mainCam != null && view != null && view != mainCam)
		{
			mainCam.transform.rotation = view.transform.rotation;
		}
	}
}
