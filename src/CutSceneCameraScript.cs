/*
 * Moves a dedicated cut-scene camera through the stages of CutSceneState. Each Play method arms
 * one leg only when the script is in its expected state, and FixedUpdate moves the camera along
 * that leg. The approach to the menu is a decelerating two-leg glide, while the run-start legs are
 * real-time lerps. Finishing a leg calls UpdateState, which steps to the next enum value and fires
 * that state's delegates. On CutSceneFinished it hands control back to the main camera and
 * restores the player's speed.
 */
using UnityEngine;
using System.Collections;
using Lanbenex;

public class CutSceneCameraScript : MonoBehaviour {

	//CutSceneOnBeginEvents must be in same order as CutSceneState.

	public delegate void CutSceneDelegate();
	/// <summary>
	/// Indexed by state value minus one, so slot 0 belongs to the enum member whose value is 1. The
	/// array is only created in InitializeCutScene.
	/// </summary>
	public CutSceneDelegate[] CutSceneOnBeginEvents;

	public GameObject cutSceneCamera;
	public GameObject mainCamera;
	public OnTriggerSendEventToObjectScript startSegment;
	public GameObject ExtendedSegment;
	public GameObject mainMenu;
	public MySkybox mySkyboxRef;

	private FollowCam cameraTarget;

	/// <summary>
	/// These are offsets added to the start segment's position. OnMenuPos and OnMenuRotation are
	/// later replaced by the pose the camera actually reaches at the end of the menu glide.
	/// </summary>
	public Vector3 OnStartGamePos;
	public Vector3 OnMenuPos;
	public Vector3 OnMenuWayMiddlePos;
	public Vector3 OnRunAnimationMaxPos;
	
	public Vector3 OnStartGameRotation;
	public Vector3 OnMenuRotation;
	public Vector3 OnRunAnimationMaxRotation;
	
	public float StartGameToMenuInterval;
	public float MenuToRunMaxPosInterval;
	public float RunMaxPosToPlayerInterval;
	
	private float lerpInterval;
	private float lerpStartTime;
	
	private Vector3 startPos;
	private Vector3 targetPos;
	
	private Vector3 startRotation;
	private Vector3 targetRotation;
	
	/// <summary>
	/// Glide speed, measured in leg fractions per second. It decays each physics step until it
	/// drops below movingForMenuMinSpeed, then holds.
	/// </summary>
	private float movingForMenuMaxSpeed = 2f;
	private float movingForMenuMinSpeed = 0.4f;
	private float movingForMenuRotateMinSpeed = 5;
	private float gradualDecrease = 10;
	
	private float lerpCalValue;
	
	private int enumLength;
	
	private float currentZDistanceFromMenu;
	private float currentYDistanceFromMenu;
	private float delta;

	private bool cutSceneInitialized;

	private float playerWantedSpeedSave;

	private PlayerController playerControllerRef;

	private CutSceneState currentState = CutSceneState.Disable;
	
	private static CutSceneCameraScript _instance;


	
	public CutSceneState CurrentState {
		get {
			return this.currentState;
		}
	}
	
	/// <summary>
	/// Finds the scene's instance on first use and caches it. If none exists the result is null,
	/// and the search is repeated on the next access.
	/// </summary>
	public static CutSceneCameraScript instance {
		get {
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(CutSceneCameraScript)) as CutSceneCameraScript;
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Only the first call has any effect. It must run before AddDelegateOnBeginState or any state
	/// change, because both index the delegate array created here.
	/// </summary>
	public void InitializeCutScene() {
		if (!this.cutSceneInitialized) {
			this.cutSceneInitialized = true;
			this.playerControllerRef = GameManager.Instance.PlayerController;
			this.cameraTarget = GameManager.Instance.mainCamera;
			if (this.startSegment != null) {
				this.startSegment.gameObject.SetActive (true);
			}
			cutSceneCamera.transform.position = OnMenuPos + this.startSegment.transform.position;
			cutSceneCamera.transform.localEulerAngles = OnMenuRotation;
			this.enumLength = System.Enum.GetNames (typeof(CutSceneState)).Length;
			this.CutSceneOnBeginEvents = new CutSceneDelegate[this.enumLength];
		}
	}

	/// <summary>
	/// Arms the first leg, from the start-game pose toward the waypoint. The call is ignored unless
	/// the cut scene is idle.
	/// </summary>
	public void PlayStartGameAnimation() {
		if (this.currentState == CutSceneState.Disable) {
			Vector3 startSegmentPos = this.startSegment.transform.position;
			this.startPos = this.OnStartGamePos + startSegmentPos;
			this.targetPos = this.OnMenuWayMiddlePos + startSegmentPos;
			
			this.startRotation = this.OnStartGameRotation;
			this.targetRotation = this.OnMenuRotation;
			
			this.lerpStartTime = Time.realtimeSinceStartup;
			this.lerpInterval = this.StartGameToMenuInterval;
			cutSceneCamera.transform.localPosition = this.startPos;

			this.currentZDistanceFromMenu = 0;
			this.currentYDistanceFromMenu = 0;
			
			this.currentState = CutSceneState.MovingForMenu;
		}
	}
	
	public void PlayRunStartAnimation() {
		if (this.currentState == CutSceneState.ShowingMenu || this.currentState == CutSceneState.Disable) {
			this.startSegment.gameObject.SetActive(true);
			cutSceneCamera.active = true;

			// The saved speed is restored when the cut scene finishes. Until then the player runs
			// at 65% of it, so a startSpeed of 20 gives 13.
			this.playerWantedSpeedSave = (!DataManager.Instance.isTutorialOn) ? GameManager.Instance.PlayerController.startSpeed : 15;
			GameManager.Instance.PlayerController.wantedSpeed = this.playerWantedSpeedSave * 0.65f;
			
			Vector3 startSegmentPos = this.startSegment.transform.position;
			this.startPos = this.OnMenuPos + startSegmentPos;
			this.targetPos = this.OnRunAnimationMaxPos + startSegmentPos;

			this.startRotation = this.OnMenuRotation;
			this.targetRotation = this.OnRunAnimationMaxRotation;
			
			this.lerpStartTime = Time.realtimeSinceStartup;
			this.lerpInterval = this.MenuToRunMaxPosInterval;
			TripHandlerScript.Instance.Reset();
			this.currentState = CutSceneState.RunStartAnimation;
		}
	}

	/// <summary>
	/// Ignored outside RunStartMaxPosition. The target set here is only a first value, because
	/// FixedUpdate re-reads the main camera's position on every step of this leg.
	/// </summary>
	public void PlayRunMaxToCameraPos() {
		if (this.currentState == CutSceneState.RunStartMaxPosition) {
			this.startPos = this.OnRunAnimationMaxPos + this.startSegment.transform.position;
			this.targetPos = GameManager.Instance.mainCamera.gameObject.transform.position;

			this.startRotation = this.OnRunAnimationMaxRotation;
			this.targetRotation = GameManager.Instance.mainCamera.transform.eulerAngles;
			
			this.lerpStartTime = Time.realtimeSinceStartup;
			this.lerpInterval = this.RunMaxPosToPlayerInterval;
			
			this.currentState = CutSceneState.MovingForPlayer;
		}
	}	
	
	private void FixedUpdate() {

		
		if (this.currentState == CutSceneState.MovingForMenu) {
			
			
			if(movingForMenuMaxSpeed >= movingForMenuMinSpeed)
			{
				// Inside FixedUpdate, Time.deltaTime is the fixed timestep. With 5 units left,
				// gradualDecrease 10 and a 0.02 s step, delta is 0.01, so a speed of 2 becomes
				// 1.99. A delta that is not below the current speed is skipped.
				delta = Vector3.Distance(cutSceneCamera.transform.localPosition, targetPos)/gradualDecrease*Time.deltaTime;
				
				if(delta< movingForMenuMaxSpeed)
				movingForMenuMaxSpeed			-=	delta;
			}
			
			// On the second leg, whose target is the menu pose, Y and Z both advance and the
			// camera pitches up by movingForMenuRotateMinSpeed degrees per second. On the first
			// leg only Z advances, so height stays at startPos.y.
			if(targetPos == (OnMenuPos + startSegment.transform.position))
			{
			
			currentYDistanceFromMenu			+=Time.deltaTime * movingForMenuMaxSpeed;
					currentZDistanceFromMenu			+=Time.deltaTime * movingForMenuMaxSpeed;
			
			cutSceneCamera.transform.localEulerAngles = new Vector3(cutSceneCamera.transform.localEulerAngles.x+Time.deltaTime*movingForMenuRotateMinSpeed,cutSceneCamera.transform.localEulerAngles.y,cutSceneCamera.transform.localEulerAngles.z);
				
			}else
			{
				currentZDistanceFromMenu			+= Time.deltaTime * movingForMenuMaxSpeed;
			}

			// X stays at startPos.x. Each other axis is start plus the gap times that axis's
			// fraction, so a fraction of 0.5 places it halfway.
			cutSceneCamera.transform.localPosition = new Vector3(startPos.x,startPos.y+(targetPos.y-startPos.y)*currentYDistanceFromMenu,startPos.z+(targetPos.z-startPos.z)*currentZDistanceFromMenu) ;
			
			if (Vector3.Distance(cutSceneCamera.transform.localPosition , targetPos) < 0.25f)
			{
			
				if(targetPos == (OnMenuPos + startSegment.transform.position))
				{
			
					Destroy(ExtendedSegment);
					
					OnMenuPos	=	cutSceneCamera.transform.localPosition 	- startSegment.transform.position;
					OnMenuRotation	=	cutSceneCamera.transform.localEulerAngles ;
					
					UpdateState();
				}
				else
				{
				// The waypoint has been reached, so the second leg starts from the current
				// position. The Y fraction needs no reset because the first leg never raised it.
				startPos =  cutSceneCamera.transform.localPosition;
					currentZDistanceFromMenu	= 0;
					targetPos			=	(OnMenuPos + startSegment.transform.position);
				
				}
				
			}
			
			
		}
		
		
		if (this.currentState == CutSceneState.RunStartAnimation || this.currentState == CutSceneState.MovingForPlayer) {
			// Uses the real-time clock, so the time scale does not affect these legs. Vector3.Lerp
			// clamps the fraction at 1, and reaching 1 advances the state.
			lerpCalValue = (Time.realtimeSinceStartup - lerpStartTime) / this.lerpInterval;
			cutSceneCamera.transform.localPosition = Vector3.Lerp(startPos, targetPos, lerpCalValue);
			
			if (lerpCalValue >= 1) {
				this.UpdateState();
			}
			
			if (this.currentState == CutSceneState.MovingForPlayer) {
				targetPos = GameManager.Instance.mainCamera.transform.position;
			}
			
			if (this.currentState == CutSceneState.MovingForMenu || this.currentState == CutSceneState.ShowingMenu) {
				cutSceneCamera.transform.localEulerAngles = Vector3.Lerp(this.startRotation, this.targetRotation, lerpCalValue);
			}
			else
			{
				cutSceneCamera.transform.LookAt(GameManager.Instance.mainCamera.GetLookPos());
			}
			
			if (this.currentState == CutSceneState.MovingForMenu) {
				if (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
					Debug.Log("Moving");
					// Moving the start time back by one interval raises the fraction by 1, so the
					// leg completes on the next step.
					this.lerpStartTime -= lerpInterval;
				}
			}
		}
	}

	private void UpdateState() {
		// Relies on the enum's declaration order to define the stage sequence. The delegate fired
		// is the one registered for the state just entered.
		this.currentState = this.currentState + 1;
		if (this.CutSceneOnBeginEvents[((int)this.currentState - 1)] != null) {
			this.CutSceneOnBeginEvents[((int)this.currentState - 1)]();
		}
		// This is the last stage. Resetting to Disable lets the Play methods start again; the
		// cameras swap and the player gets its full saved speed.
		if (this.currentState == CutSceneState.CutSceneFinished) {
			this.currentState = CutSceneState.Disable;
			GameManager.Instance.mainCamera.active = true;
			cutSceneCamera.active = false;
			
			GameManager.Instance.PlayerController.Speed = this.playerWantedSpeedSave;
			GameManager.Instance.PlayerController.wantedSpeed = this.playerWantedSpeedSave;
		}
	}
	
	public void AddDelegateOnBeginState(CutSceneState delegateState, CutSceneDelegate function) {
		this.CutSceneOnBeginEvents[((int)delegateState - 1)] += function;
	}
	
	public void PagodaSegmentExit(string exitObjtag) {
		if(UIManager.Instance.hudUIState.isActived)
		{
			StartCoroutine("disableStartSegmentAfterTime");
		}
	}
	
	IEnumerator disableStartSegmentAfterTime(){

		yield return new WaitForSeconds(2f);
		
		// Two seconds later the segment is hidden, unless the player is back inside the pagoda or
		// the game state is named ShowingMenu.
		if( !startSegment.havePlayerInPagoda
			&& GameManager.Instance.currentState.Name != "ShowingMenu")
		{
			startSegment.gameObject.SetActive(false);
		}

	}
	
	/// <summary>
	/// Jumps straight to the stored menu pose with no transition. It sets ShowingMenu, the state
	/// from which PlayRunStartAnimation can start.
	/// </summary>
	public void UpdateToMenu() {

		Vector3 startSegmentPos = this.startSegment.transform.position;
		this.startSegment.gameObject.SetActive(true);
		cutSceneCamera.active = true;
		cutSceneCamera.transform.localPosition = this.OnMenuPos + startSegmentPos;
		cutSceneCamera.transform.localEulerAngles = OnMenuRotation;
		this.currentState = CutSceneState.ShowingMenu;
		
		if (MySkybox.Instance != null && MySkybox.Instance.mainCam != null) {
			MySkybox.Instance.mainCam.transform.position = Vector3.zero;
		}
		
		if (GameManager.Instance.Player != null) {
			GameManager.Instance.Player.transform.position = Vector3.zero;
		}
		
		
	}
}
