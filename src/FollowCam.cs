/*
 * Camera rig that snaps to its target on each LateUpdate and aims at the player's center. The aim
 * point is raised by a tilt offset plus an optional random shake. Start registers this rig as
 * GameManager's main camera, and the cut-scene camera aims at the same point through GetLookPos.
 */
using UnityEngine;
public class FollowCam : MonoBehaviour
{
	private float playerHeight;
	private float yDelta;
	private Vector3 lookPos;
	private Vector3 shakeVector;
	private Vector3 shakeMagnitude;
	private bool shake;
	private Vector3 wantedPos;
	
	public Transform target;
	public float rotationDamping = 3.0f;
	public float positionDamping = 3.0f;
	public float camTiltAngle = 50;
	
	void Start()
	{
		Destroy(CutSceneCameraScript.instance.cutSceneCamera.GetComponent<AudioListener>());
		
		this.shakeVector = Vector3.zero;
		GameObject playerObj = GameObject.FindWithTag("Player");
		if (playerObj != null) {
		}
		GameManager.Instance.mainCamera = this;
		this.playerHeight = GameManager.Instance.PlayerController.PlayerCenterPos.y;
	}
	
	void LateUpdate()
	{		
		if (!target || GameManager.Instance.IsPaused())
			return;
		
		if (this.shake)
		{
			this.UpdateShake();
		}

		this.transform.position = this.target.position;
		
		if (GameManager.Instance.PlayerController != null) {
			// With the camera 4 units above the player center and camTiltAngle 45, yDelta is 2.
			// With camTiltAngle 90 the camera aims at its own height.
			yDelta = (this.transform.position.y - GameManager.Instance.PlayerController.PlayerCenterPos.y ) * camTiltAngle/90;
			this.lookPos = this.GetLookPos();
			this.transform.LookAt( this.lookPos );
		}
		
	}
	
	internal void UpdateCamera() {
		this.transform.position = this.target.position;
		
		if (GameManager.Instance.PlayerController != null) {
			yDelta = (this.transform.position.y - GameManager.Instance.PlayerController.PlayerCenterPos.y ) * camTiltAngle/90;
			this.lookPos = this.GetLookPos();
			this.transform.LookAt( this.lookPos );
		}
	}
	
	public Vector3 GetLookPos() {
		return GameManager.Instance.PlayerController.PlayerCenterPos + new Vector3(0, yDelta , 0) + this.shakeVector;
	}
	
	void UpdateShake()
	{
		// Picks a fresh offset every frame, with each axis between 0 and its magnitude. The aim
		// therefore only jitters in the positive direction.
		this.shakeVector = new Vector3(Random.Range(0f, this.shakeMagnitude.x), Random.Range(0f, this.shakeMagnitude.y), Random.Range(0f, this.shakeMagnitude.z));
	}
	
	internal void Shake(Vector3 shakeMagnitude)
	{
		this.shakeMagnitude = shakeMagnitude;
		this.shake = true;
	}
	
	void Shake(float duration)
	{
		this.shakeMagnitude = new Vector3(0.1f,0.1f,0.1f);
		this.shake = true;
		// This timed shake uses a fixed 0.1 magnitude and stops after duration seconds. The
		// Vector3 overload keeps shaking until StopShaking is called.
		this.Invoke("StopShaking", duration);
	}
	
	internal void StopShaking()
	{
		this.CancelInvoke("StopShaking");
		this.shakeVector = Vector3.zero;
		this.shake = false;
	}
	
	void Reset()
	{
		this.CancelInvoke("StopShaking");
		this.StopShaking();
	}
}
