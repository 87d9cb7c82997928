/*
 * Drives the runner character through a state machine inherited from StateImplementor. Init
 * registers the component with GameManager, activates the selected character model and its
 * Animation, caches the PlayerController, and enters Running. SetupStateHandlers binds a begin, a
 * per-frame update and an ended delegate to every State. The internal commands (Jump, Slide, Trip,
 * Fall, Throw, StartRunOnWall, the death methods) mostly just call UpdateState, and each state's
 * handlers then play clips, move the transform and choose the next state. The death states zero
 * the speed, wait for their clip to finish, and then call DeathOrRessurection, which either ends
 * the run or hands off to PlayerController for resurrection.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : StateImplementor
{
	/// <summary>
	/// Peak height of the wall-run arc above tempPos.y in RunningOnWall_Update. The arc is 0 at the
	/// start point, this full value at the midpoint, and 0 again at the end point.
	/// </summary>
	public float runOnWallHeight = 4f;
	
    #region Types
	// the different types of death
    public enum DeathType
    {
        FallAtTurn,
		FallInGap,
        FallDeath,
		HitObstacleDeath
    }

    /// <summary>
    /// Input saved while the character cannot act on it yet. Jumping_Update, EndingRunOnWall_Update
    /// and Running_Update consume it, and each resets it to None after acting, so a queued input
    /// fires once.
    /// </summary>
    public enum QueuedInputType
    {
        None,
        Jump,
        Slide
    }
    #endregion

    #region Public Variables
    /// <summary>
    /// The shuriken prefab to instantiate on throw
    /// </summary>
    public GameObject shurikenPrefab;

    /// <summary>
    /// The shuriken spawning transform.
    /// </summary>
    public Transform shurikenSpawningTransform;
	
	public Dictionary<PowerUpTypes, GameObject> powerUpsAcquired = new Dictionary<PowerUpTypes, GameObject>();

    #endregion

    #region Private Variables

    private Vector3 shurikenTarget;
    private GameObject ShadowObject;
	/// <summary>
	/// fallEnded makes Falling_Update call DeathOrRessurection only once per fall. deadDrop, set by
	/// Fall, decides whether Falling zeroes the speed and Falling_End restores it.
	/// </summary>
	private bool fallEnded = false, isInvisible = false, deadDrop = false;

	public float camHeightAtSliding = 0.5f;
	private Vector3 runOnWallStartPosition, runOnWallEndPosition;
	private Quaternion endQuaternion = Quaternion.identity;
	
	/// <summary>
	/// prevWantedSpeed holds the speed that a death state or a dead-drop fall zeroed, so its ended
	/// handler can restore it. The footstep delays are divided by RunAnimationSpeed in
	/// Running_Update. limpFootStepDelay alternates between 0.37 and 0.29 to give the limp its
	/// uneven rhythm.
	/// </summary>
	private float prevWantedSpeed, footStepDelay = 0.26f, limpFootStepDelay = 0.37f;
	public float tmpVal;
	private float lastFootStepTime = 0;
	private float tripStartTime;
	private float lastLimpFootStepTime = 0;
	public Vector3 spawnPoint;
	private bool isNextStepFaster = true;
	/// <summary>
	/// Set by Trip while the player is Jumping. Jumping_Update turns it into a Tripping state on
	/// landing, and Tripping_Begin clears it.
	/// </summary>
	private bool tripAfterJump = false;
	
	/// <summary>
	/// fallingTime is the Time.time when Falling began. fallStateTime is how long Falling runs
	/// before death or resurrection is decided.
	/// </summary>
	private float fallingTime;
	private float fallStateTime = 0.5f;
	/// <summary>
	/// Total slide duration before returning to Running. Init recomputes it from the Slide clip.
	/// </summary>
	private float SlidingStateTime = 0.5f;

	private CharacterController characterController;
	
	private Vector3 obstaclePosition;
	private Vector3 originalCharacterPosition;
	private bool prevAutoModeVal;
	private float nextPosition;
	private bool setOnce;
	
	//character building
	public Transform[] Characters;
	#endregion

    #region Public Getters Setters

    #region IsInvisible
    public bool IsInvisible
    {
        get
        {
            return isInvisible;
        }
    }
    #endregion

    #region RunAnimationSpeed
    /// <summary>
    /// Reads and writes the speed of the "run" clip. The getter returns 1 when there is no
    /// Animation or no run clip.
    /// </summary>
    public float RunAnimationSpeed
    {
        get
        {
			if (mAnimation != null && mAnimation["run"] != null)
			{
				return mAnimation["run"].speed;
			}
			
			return 1f;
        }
        // Values above 4 are ignored rather than clamped: setting 5 leaves the current speed
        // unchanged.
        set
        {
			if (mAnimation != null && mAnimation["run"] != null && value <= 4)
			{
				mAnimation["run"].speed = value;
			}
        }
    }
	
	/// <summary>
	/// The getter reads through GameManager's PlayerController, while the setter writes to the
	/// cached playerController.
	/// </summary>
	public float PlayerControllerSpeed
	{
		get
		{
			return GameManager.Instance.PlayerController.Speed;
		}
		// Clamps to the range [0, MaxSpeed], so -3 becomes 0. Does nothing before Init has cached
		// playerController.
		set
		{
			if (playerController != null)
			{
				if (value > playerController.MaxSpeed)
				{
					value = playerController.MaxSpeed;
				}
				else if (value < 0)
				{
					value = 0;
				}
				
				playerController.Speed = value;
			}
		}
	}
    #endregion

    #region CurrentSlideSoundID
    private SoundsManager.LevelSoundsEnum currentSlideSoundID = SoundsManager.LevelSoundsEnum.WallSlide;
    public SoundsManager.LevelSoundsEnum CurrentSlideSoundID
    {
        get
        {
            return currentSlideSoundID;
        }
        // Switching to a different sound stops the old one first, so a looping slide sound is not
        // left playing. Assigning the same value does nothing.
        set
        {
            if (currentSlideSoundID != value)
            {
                SoundsManager.Instance.StopSound(currentSlideSoundID);
                currentSlideSoundID = value;
            }
        }
    }
    #endregion

    #region CurrentFootStepsSoundID
    private SoundsManager.LevelSoundsEnum currentFootStepsSoundID = SoundsManager.LevelSoundsEnum.WallFootSteps;
    public SoundsManager.LevelSoundsEnum CurrentFootStepsSoundID
    {
        get
        {
            return currentFootStepsSoundID;
        }
        // Stops the previous footstep sound before switching. Assigning the same value is a no-op.
        set
        {
            if (currentFootStepsSoundID != value)
            {
                SoundsManager.Instance.StopSound(currentFootStepsSoundID);
                currentFootStepsSoundID = value;
            }
        }
    }
	#endregion
	
	#region CanRessurect
	
	private bool canRessurect = false;
	public bool CanRessurect
	{
		get { return canRessurect; }
	}
	
	#endregion
	
	#region IsBlinking
	/// <summary>
	/// Follows doBlinking, which WarningPowerUp sets, and StopBlinking and ActivateInvisibility
	/// clear.
	/// </summary>
	public bool IsBlinking
	{
		get { return doBlinking; }
	}
	#endregion

    #endregion

    #region States
    //Movement States
    public State Running = new State("Running");
    public State Sliding = new State("Sliding");
    public State Jumping = new State("Jumping");
    public State Landing = new State("Landing");
	
	
	// Hit Obstacle States
    public State Tripping = new State("Tripping");

    public State Falling = new State("Falling");

    // Death States
    public State Die = new State("Die");
	public State Invisibility = new State("Invisibility");
	
	// Throw The Shuriken State
	public State Throwing = new State("Throwing");
	
	// Run on Wall States
	public State StartingRunOnWall = new State("StartingRunOnWall");
	public State RunningOnWall = new State("RunningOnWall");
	public State EndingRunOnWall = new State("EndingRunOnWall");
	
	// trip to die stuff
	public State TrippingToDeath = new State("TrippingToDeath");
	
	public State NoSlideToDeath = new State("NoSlideToDeath");
	
	public State NoJumpToDeath = new State("NoJumpToDeath");
	
	public State BadJumpToDeath = new State("BadJumpToDeath");
	#endregion

	public State Idle = new State("Idle");
	
    /// <summary>
    /// Initializes the player
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Player preparation for the game
        Init();
	}

    /// <summary>
    /// Order matters here. SelectCharacter assigns mAnimation before the Slide clip is read, and
    /// playerController is cached before UpdateState(Running), because Running_Begin uses it.
    /// Characters must have an entry at SelectedPlayerIndex.
    /// </summary>
    public void Init()
    {
		// Initialize player in the required things for the run
		GameManager.Instance.PlayerGO = gameObject;
		GameManager.Instance.Player = this;
		LoadingManager.instance.GetXml();
		
		// Every tap anywhere goes to ThrowShurikenByTapAnywhere, which defers the throw by 0.1 s.
		FingerGestures.OnTap += ThrowShurikenByTapAnywhere;
		ShadowObject = Shadow.Instance.gameObject;
		
		characterController = GetComponent<CharacterController>();
		
		SetCharacterActive(true);
		currentCharacter = Characters[GameManager.Instance.SelectedPlayerIndex].GetComponent<PlayerCharacter>();
		currentCharacter.magnetParticleScript.p.gameObject.SetActiveRecursively(false);
		// start the player in the "Running" state
        currentState = prevState = Running;

        // make sure the falling timer is zero
        fallingTime = 0;

        PowerUpsManager.Instance.ClearAll();

		SelectCharacter();
		
		playerController = GetComponent<PlayerController>();
		
		// Init reads PlayerController.gravity into gravityValue here, replacing the field's
		// initial 60.
		gravityValue = playerController.gravity;
		
		playerRenderers = GetComponentsInChildren<Renderer>();

		light = GetComponentInChildren<Light>();
		
		JumpAnimation = defaultJumpAnim;
		
		UpdateState(Running);
		
		// For example, a 1.5 s Slide clip gives (1.5 - 0.1) * 0.52 = 0.728 s of sliding. Without
		// the clip, the fixed 0.693316 s is used.
		if (mAnimation != null && mAnimation["Slide"] != null)
		{
			SlidingStateTime = (mAnimation["Slide"].length - 0.1f) * 0.52f;
		}	
		else
		{
			SlidingStateTime = 0.693316f;
		}
		
		// Clears any jump queued from before this run.
		jumpQueued = false;
    }
	
	private void OnTap(Vector2 fingerPos, int tapCount)
	{
	}
    #region Update

    /// <summary>
    /// Update this instance, and update state in doing so
    /// </summary>
    protected override void Update()
    {
		// The base Update, which drives the state handlers, is skipped when GameManager has no
		// state, shows the menu, or is paused. No state advances during those times.
		if (GameManager.Instance.currentState != null && GameManager.Instance.currentState.Name != "ShowingMenu" && !GameManager.Instance.IsPaused())
		{
	        base.Update();
		}

    }
    #endregion

    /// <summary>
    /// Setups the state handlers.
    /// </summary>
    protected override void SetupStateHandlers()
    {
        // Every State gets three handlers. The ended handler receives the target state and returns
        // a bool, which the base class acts on.
        base.SetupStateHandlers();

        // Running state definition
        Running.OnStateBegin = Running_Begin;
        Running.Update = Running_Update;
        Running.OnStateEnded = Running_End;

        Sliding.OnStateBegin = Sliding_Begin;
        Sliding.Update = Sliding_Update;
        Sliding.OnStateEnded = Sliding_End;

        Jumping.OnStateBegin = Jumping_Begin;
        Jumping.Update = Jumping_Update;
        Jumping.OnStateEnded = Jumping_End;

        Die.OnStateBegin = Die_Begin;
        Die.Update = Die_Update;
        Die.OnStateEnded = Die_End;
		
        Invisibility.OnStateBegin = Invisibility_Begin;
        Invisibility.Update = Invisibility_Update;
        Invisibility.OnStateEnded = Invisibility_End;
		
        // wall hit state
        Tripping.OnStateBegin = Tripping_Begin;
        Tripping.Update = Tripping_Update;
        Tripping.OnStateEnded = Tripping_End;

        // Falling state
        Falling.OnStateBegin = Falling_Begin;
        Falling.Update = Falling_Update;
        Falling.OnStateEnded = Falling_End;
		
		// Throwing state
		Throwing.OnStateBegin = Throwing_Begin;
		Throwing.Update = Throwing_Update;
		Throwing.OnStateEnded = Throwing_Ended;
		
		// Running On Wall state
		StartingRunOnWall.OnStateBegin = StartingRunOnWall_Begin;
		StartingRunOnWall.Update = StartingRunOnWall_Update;
		StartingRunOnWall.OnStateEnded = StartingRunOnWall_Ended;
		
		RunningOnWall.OnStateBegin = RunningOnWall_Begin;
		RunningOnWall.Update = RunningOnWall_Update;
		RunningOnWall.OnStateEnded = RunningOnWall_Ended;
		
		EndingRunOnWall.OnStateBegin = EndingRunOnWall_Begin;
		EndingRunOnWall.Update = EndingRunOnWall_Update;
		EndingRunOnWall.OnStateEnded = EndingRunOnWall_Ended;
		
		TrippingToDeath.OnStateBegin = TrippingToDeath_Begin;
		TrippingToDeath.Update = TrippingToDeath_Update;
		TrippingToDeath.OnStateEnded = TrippingToDeath_Ended;
		
		NoSlideToDeath.OnStateBegin = NoSlideToDeath_Begin;
		NoSlideToDeath.Update = NoSlideToDeath_Update;
		NoSlideToDeath.OnStateEnded = NoSlideToDeath_Ended;
		
		NoJumpToDeath.OnStateBegin = NoJumpToDeath_Begin;
		NoJumpToDeath.Update = NoJumpToDeath_Update;
		NoJumpToDeath.OnStateEnded = NoJumpToDeath_Ended;
		
		BadJumpToDeath.OnStateBegin = BadJumpToDeath_Begin;
		BadJumpToDeath.Update = BadJumpToDeath_Update;
		BadJumpToDeath.OnStateEnded = BadJumpToDeath_Ended;

		Idle.OnStateBegin = Idle_Begin;
		Idle.OnStateEnded = Idle_Ended;
		Idle.Update = Idle_Update;
    }
	
	private void Idle_Begin() {}
	private void Idle_Update() {} 
	/// <summary>
	/// Always returns true, so any state may follow Idle.
	/// </summary>
	private bool Idle_Ended(State newState)
	{
		return true;
	}
	
	
	/// <summary>
	/// Plays the fall-over clip at 0.7 speed and saves the wanted speed before zeroing both wanted
	/// and current speed. It then clears the move direction and steps the player 1.5 units back
	/// along forward.
	/// </summary>
	private void BadJumpToDeath_Begin()
	{
		currentAnimationClipName = "jump_death_fall_over";
		
		mAnimation[currentAnimationClipName].speed = 0.7f;
		AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Default);
		
		prevWantedSpeed = playerController.wantedSpeed;
		playerController.wantedSpeed = playerController.Speed = 0f;
		
		playerController.ResetMoveDirection();
		
		transform.position -= transform.forward * 1.5f;
	}
	
	private void BadJumpToDeath_Update()
	{
		// Once the clip stops, DeathOrRessurection is called on every frame until the state
		// changes.
		if (!mAnimation.IsPlaying("jump_death_fall_over"))
		{
			DeathOrRessurection();
		}
	}
	
	/// <summary>
	/// Accepts only Running (after resurrection) or Idle (after death), restoring the saved speed
	/// into both wanted and current speed. Any other target returns false.
	/// </summary>
	private bool BadJumpToDeath_Ended(State newState)
	{
		if (newState == Running || newState == Idle)
		{
			playerController.wantedSpeed = playerController.Speed = prevWantedSpeed;
			
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Like BadJumpToDeath_Begin, but plays at normal speed and steps back 0.5 units. The camera
	/// target moves 3 units back so the death stays in view.
	/// </summary>
	private void NoSlideToDeath_Begin()
	{
		currentAnimationClipName = "no_sliding_obstacle_death";
		
		mAnimation[currentAnimationClipName].speed = 1f;
		AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Default);
		
		prevWantedSpeed = playerController.wantedSpeed;
		playerController.wantedSpeed = playerController.Speed = 0f;
		
		playerController.ResetMoveDirection();
		
		transform.position -= transform.forward * 0.5f;
		playerController.cameraTarget.position -= transform.forward * 3f;
	}
	
	private void NoSlideToDeath_Update()
	{
		if (!mAnimation.IsPlaying("no_sliding_obstacle_death"))
		{
			DeathOrRessurection();
		}
	}
	
	private bool NoSlideToDeath_Ended(State newState)
	{
		if (newState == Running || newState == Idle)
		{
			playerController.wantedSpeed = playerController.Speed = prevWantedSpeed;
			
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Zeroes speed without clearing the move direction, steps back one unit along forward, and
	/// pulls the camera target back 3 units.
	/// </summary>
	private void NoJumpToDeath_Begin()
	{
		currentAnimationClipName = "no_jump_obstacle_death";
		
		mAnimation[currentAnimationClipName].speed = 1f;
		AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Default);
		
		prevWantedSpeed = playerController.wantedSpeed;
		playerController.wantedSpeed = playerController.Speed = 0f;
		
		transform.position -= transform.forward;
		playerController.cameraTarget.position -= transform.forward * 3f;
	}
	
	private void NoJumpToDeath_Update()
	{
		if (!mAnimation.IsPlaying("no_jump_obstacle_death"))
		{
			DeathOrRessurection();
		}
	}
	
	private bool NoJumpToDeath_Ended(State newState)
	{
		if (newState == Running || newState == Idle)
		{
			playerController.wantedSpeed = playerController.Speed = prevWantedSpeed;
			
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// The limp death plays in place: speed is zeroed, but position and move direction are
	/// untouched.
	/// </summary>
	private void TrippingToDeath_Begin()
	{
		currentAnimationClipName = "limp_death";
		
		mAnimation[currentAnimationClipName].speed = 1f;
		AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Default);
		
		prevWantedSpeed = playerController.wantedSpeed;
		playerController.wantedSpeed = playerController.Speed = 0f;
	}
	
	private void TrippingToDeath_Update()
	{
		if (!mAnimation.IsPlaying("limp_death"))
		{
			DeathOrRessurection();
		}
	}
	
	private bool TrippingToDeath_Ended(State newState)
	{
		if (newState == Running || newState == Idle)
		{
			playerController.wantedSpeed = playerController.Speed = prevWantedSpeed;
			
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Wall-run entry: hides the shadow, turns off gravity and jump input, and picks the start clip
	/// for the wall side. The enemies mirror that clip. tempPos and startRunOnWallTime anchor the
	/// lerp in the update.
	/// </summary>
	private void StartingRunOnWall_Begin()
	{
		ShadowObject.SetActiveRecursively(false);
		GameManager.Instance.PlayerController.DisableGravity();
		GameManager.Instance.PlayerController.StopJumpInput();
		
		if (playerController.WallSide == RunOnWallTrigger.WallSide.LeftSide)
		{
			currentAnimationClipName = "left_wall_run_start";
		}
		else
		{
			currentAnimationClipName = "right_wall_run_start";
		}
		
		EnemiesHandlerScript.Instance.UpdateEnemyAnimation(currentAnimationClipName);
		
		mAnimation[currentAnimationClipName].speed = 1f;
		AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Default);
		
		
		tempPos = transform.position;
		
		startRunOnWallTime = Time.time;
	}
	
	private void StartingRunOnWall_Update()
	{
		if (mAnimation.IsPlaying(currentAnimationClipName))
		{	
			// The fraction of the clip's real duration that has elapsed. For a 0.8 s clip at speed
			// 1, 0.4 s in gives 0.5, halfway from tempPos to the start point. Lerp clamps anything
			// above 1.
			float fracComplete = (Time.time - startRunOnWallTime) / (mAnimation[currentAnimationClipName].length / mAnimation[currentAnimationClipName].speed);

			transform.position = Vector3.Lerp (tempPos, runOnWallStartPosition, fracComplete);
		}
		else
		{
			// When the start clip ends, the player goes straight into the looping wall run.
			UpdateState(RunningOnWall);
		}
	}
	
	/// <summary>
	/// Returns false for Running, so the player is not dropped back to Running during the wall-run
	/// approach. Every other target is accepted.
	/// </summary>
	private bool StartingRunOnWall_Ended(State newState)
	{
		if (newState == Running)
		{
			return false;
		}
		
		return true;
	}
	
	private void RunningOnWall_Begin()
	{
		SoundsManager.Instance.PlaySoundEffect(SoundsManager.LevelSoundsEnum.PlayerJump, false);

		// Re-allows queuing a jump while on the wall. EndingRunOnWall_Update and Running_Update
		// act on that queued jump after landing.
		playerController.AllowToQueueJump();
		if (playerController.WallSide == RunOnWallTrigger.WallSide.LeftSide)
		{
			currentAnimationClipName = "left_wall_run_loop";
			mAnimation[currentAnimationClipName].speed = 1.2f;
			AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Loop);
		}
		else
		{
			currentAnimationClipName = "right_wall_run_loop";
			mAnimation[currentAnimationClipName].speed = 1.2f;
			AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Loop);
		}
		
		EnemiesHandlerScript.Instance.UpdateEnemyAnimation(currentAnimationClipName);
		
		// Measures along the horizontal axis that forward mostly points down (x when |forward.x| >
		// 0.5, otherwise z). Start x 10 and end x 30 give halfSpan 10. The two points must differ
		// on that axis, because the update divides by tmpVal.
		float halfSpan;
		if (Mathf.Abs(transform.forward.x) > 0.5f)
		{
			halfSpan = Vector3.Distance(new Vector3(runOnWallStartPosition.x, 0, 0), new Vector3(runOnWallEndPosition.x, 0, 0)) / 2;
			tmpVal = halfSpan;
		}
		else
		{
			halfSpan = Vector3.Distance(new Vector3(runOnWallStartPosition.z, 0, 0), new Vector3(runOnWallEndPosition.z, 0, 0)) / 2;
			tmpVal = halfSpan;
		}
		
		// The arc height is added to this position's y, so the arc is relative to where the loop
		// began.
		tempPos = transform.position;
		Debug.Log("RunningOnWall_Begin:TempPos:" + tempPos);
	}
	
	/// <summary>
	/// Only y is written; x and z are left as they are. With halfSpan 10 and the player 15 units
	/// short of the end, the angle is 1.5 * π/2 and the sine is about 0.707. With runOnWallHeight
	/// 4, that puts the player about 2.83 above tempPos.y.
	/// </summary>
	private void RunningOnWall_Update()
	{
		float arcY;
		if (Mathf.Abs(transform.forward.x) > 0.5f)
		{
			arcY = tempPos.y + Mathf.Abs(runOnWallHeight * Mathf.Sin(
				((Mathf.Abs(runOnWallEndPosition.x - transform.position.x) / tmpVal) * (Mathf.PI / 2) ))
			);
			
			transform.position = new Vector3(transform.position.x, arcY, transform.position.z);
		}
		else
		{
			arcY = tempPos.y + Mathf.Abs(runOnWallHeight * Mathf.Sin(((Mathf.Abs(runOnWallEndPosition.z - transform.position.z) / tmpVal) * (Mathf.PI / 2) )));
			
			transform.position = new Vector3(transform.position.x, arcY, transform.position.z);
		}
	}
	
	/// <summary>
	/// Like the starting phase, refuses a direct switch to Running.
	/// </summary>
	private bool RunningOnWall_Ended(State newState)
	{
		if (newState == Running)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Speed 0.5 doubles the end clip's duration, which sets how long the lerp to the end point
	/// takes. Both branches reset tempPos and startRunOnWallTime for that lerp.
	/// </summary>
	private void EndingRunOnWall_Begin()
	{
		SoundsManager.Instance.PlaySoundEffect(SoundsManager.LevelSoundsEnum.WallRunningLanding, false);
		
		if (playerController.WallSide == RunOnWallTrigger.WallSide.LeftSide)
		{
			currentAnimationClipName = "left_wall_run_end";
			mAnimation[currentAnimationClipName].speed = 0.5f;
			AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Once);
			
			tempPos = transform.position;
		
			startRunOnWallTime = Time.time;
		}
		else
		{
			currentAnimationClipName = "right_wall_run_end";
			mAnimation[currentAnimationClipName].speed = 0.5f;
			AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Once);
			
			tempPos = transform.position;
		
			startRunOnWallTime = Time.time;
		}
		
		EnemiesHandlerScript.Instance.UpdateEnemyAnimation(currentAnimationClipName);

	}
	
	private void EndingRunOnWall_Update()
	{
		// Lerps from tempPos to the end point over the scaled clip duration until within 1 unit.
		// After that, controls come back and any queued input is acted on.
		if (Vector3.Distance(transform.position, runOnWallEndPosition) > 1f)
		{
			float fracComplete = (Time.time - startRunOnWallTime) / (mAnimation[currentAnimationClipName].length / mAnimation[currentAnimationClipName].speed);
			
			Debug.DrawLine (tempPos, runOnWallStartPosition, Color.red);
		
			transform.position = Vector3.Lerp (tempPos, runOnWallEndPosition, fracComplete);
		}
		else
		{
			playerController.EnableGravity();
			playerController.AllowJumpInput();
			playerController.EnableTrippingInput();
			
			// A queued jump calls Jump(), which accepts the switch because the state is not
			// Jumping. A queued slide calls UpdateState directly, since Slide() refuses
			// EndingRunOnWall.
			if (queuedInput == QueuedInputType.Jump)
			{
				queuedInput = QueuedInputType.None;
				playerController.Jump();
				Jump ();
				playerController.AllowToQueueJumpInput();
			}
			else if (queuedInput == QueuedInputType.Slide)
			{
				queuedInput = QueuedInputType.None;
				UpdateState(Sliding);
			}
			else
			{
				UpdateState(Running);
			}
		}
	}
	
	/// <summary>
	/// Resets Time.timeScale to 1, shows the shadow again, and resets enemy animation on every exit
	/// from the wall run.
	/// </summary>
	private bool EndingRunOnWall_Ended(State newState)
	{
		Time.timeScale = 1f;
		ShadowObject.SetActiveRecursively(true);

		EnemiesHandlerScript.Instance.ResetAnimationToDefault();
		
		return true;
	}
	
	private void Throwing_Begin()
	{
		currentAnimationClipName = "throw";
		mAnimation[currentAnimationClipName].speed = 1.05f;
		AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Default);
		
		// The shuriken spawns 0.02 s after the throw clip starts. ThrowShuriken reads
		// shurikenTarget, which Throw stored.
		Invoke ("ThrowShuriken", 0.02f);
		
		SoundsManager.Instance.PlaySoundEffect(SoundsManager.LevelSoundsEnum.ThrowShuriken, false);
	}
	
	private void Throwing_Update()
	{
		// isPlaying covers every clip, so the throw ends once nothing at all is playing.
		if (!mAnimation.isPlaying)
		{
			UpdateState(Running);
		}
	}
	
	private void ThrowShuriken()
	{
		// Checks pause at the moment the delayed call fires, not when the throw began.
		if (!GameManager.Instance.IsPaused())
		{
	        if (shurikenPrefab != null && shurikenSpawningTransform != null)
	        {
	            GameObject shuriken = Instantiate(shurikenPrefab,shurikenSpawningTransform.position, Quaternion.identity) as GameObject;
	            shuriken.GetComponent<Shuriken>().Throw(shurikenTarget);
	        }
		}
	}
	
	private bool Throwing_Ended(State newState)
	{
		return true;
	}
	
	/// <summary>
	/// Ends invisibility and hides dust. On a dead drop it also saves and zeroes the speed.
	/// fallingTime starts the 0.5 s countdown that Falling_Update checks.
	/// </summary>
	private void Falling_Begin()
	{
		Lanbenex.UIManager.Instance.hudUIState.DisableDust();
		
		if (isInvisible)
		{
			DeactivateInvisibility();
		}
		
		if (deadDrop)
		{
			prevWantedSpeed = playerController.wantedSpeed;
			playerController.wantedSpeed = playerController.Speed = 0f;
			
			playerController.ResetMoveDirection();
		}
		
		fallEnded = false;
		fallingTime = Time.time;
		currentAnimationClipName = "fall_start";
		AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Once);
		
		SoundsManager.Instance.PlayMenuSoundEffects(SoundsManager.LevelSoundsEnum.PlayerFalling);
	}

    /// <summary>
    /// Falling states that checks the state of the animation and get players ready for his death
    /// </summary>
    private void Falling_Update()
    {
        // if the falling animation has played, play the falling loop while he's falling
		if (!mAnimation.isPlaying)
        {
            currentAnimationClipName = "fall_loop";
			AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Loop);
        }

        // After fallStateTime has passed, the outcome is decided once; fallEnded blocks repeats
        // while the fall loop keeps playing.
        if (Time.time > fallingTime + fallStateTime && !fallEnded)
        {
			// trigger the player's death or resurrection
			DeathOrRessurection();
			fallEnded = true;
        }
    }
	
	/// <summary>
	/// Leaving Falling is allowed only to Running or Idle. Speed is restored only when
	/// Falling_Begin zeroed it.
	/// </summary>
	private bool Falling_End(State newState)
	{
		// we don't want him to live, so fallstate should go unchanged
		if (newState == Running || newState == Idle)
		{
			if (deadDrop)
			{
				playerController.wantedSpeed = playerController.Speed = prevWantedSpeed;
			}
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Restores the standing capsule (center 0.26, height 0.7) that sliding shrank, and gives back
	/// gravity, jump and trip input.
	/// </summary>
	private void Running_Begin()
	{
		characterController.center = new Vector3(0, 0.26f, 0);
		characterController.height = 0.7f;
		
		playerController.EnableGravity();
		playerController.AllowJumpInput();
		playerController.EnableTrippingInput();

		PlayRunAnimation();

		// A footstep plays right away unless the surface sound is WallFootSteps or the HUD is
		// inactive.
		if (CurrentFootStepsSoundID != SoundsManager.LevelSoundsEnum.WallFootSteps && (Lanbenex.UIManager.Instance.hudUIState.isActived))
		{
			SoundsManager.Instance.PlayFootStepSound(CurrentFootStepsSoundID);
			lastFootStepTime = Time.time;
		}
	}
	
	private void Running_Update()
	{
		// Input queued during a wall run is consumed on the first grounded Running frame after
		// EndingRunOnWall.
		if (prevState != null && prevState == EndingRunOnWall && playerController.IsGrounded())
		{
			if (queuedInput == QueuedInputType.Jump)
			{
				queuedInput = QueuedInputType.None;
				playerController.Jump();
				UpdateState(Jumping);
				playerController.AllowToQueueJumpInput();
				return;
			}
			else if (queuedInput == QueuedInputType.Slide)
			{
				queuedInput = QueuedInputType.None;
				UpdateState(Sliding);
				return;
			}
		}
		
		// Clip priority is boost super_run, then limp_run when TripCount is 1, then the normal
		// run. Each is restarted only when it is not already playing.
		if (PowerUpsManager.Instance.IsBoostActivated)
		{
			if (!mAnimation.IsPlaying("super_run"))
			{
				currentAnimationClipName = "super_run";
				mAnimation[currentAnimationClipName].speed = 1.3f;
				AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Loop);
			}
		}
		else if (TripHandlerScript.Instance.TripCount == 1)
		{
			if (!mAnimation.IsPlaying("limp_run"))
			{
				currentAnimationClipName = "limp_run";
				mAnimation[currentAnimationClipName].speed = RunAnimationSpeed;
				AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Loop);
				// The first limp step comes after about 0.027 s, almost at once; later steps
				// alternate between 0.37 and 0.29.
				limpFootStepDelay = 0.027f;
				lastLimpFootStepTime = Time.time;
				isNextStepFaster = true;
			}
		}
		else
		{
			if (!mAnimation.IsPlaying("run"))
			{
				PlayRunAnimation();
			}
		}

		if (Lanbenex.UIManager.Instance.hudUIState.isActived)
		{
			if (mAnimation.IsPlaying("run") && RunAnimationSpeed > 0.001f)
			{
				// The interval shrinks as the run clip speeds up. At RunAnimationSpeed 1.3, 0.26 /
				// 1.3 gives a step every 0.2 s.
				if (Time.time > lastFootStepTime + (footStepDelay / RunAnimationSpeed))
				{
					SoundsManager.Instance.PlayFootStepSound(CurrentFootStepsSoundID);
					lastFootStepTime = Time.time;
				}
				
			}
			else if (mAnimation.IsPlaying("limp_run") && RunAnimationSpeed > 0.0001f)
			{
				if (Time.time > lastLimpFootStepTime + (limpFootStepDelay / RunAnimationSpeed))
				{
					SoundsManager.Instance.PlayFootStepSound(CurrentFootStepsSoundID);
					
					lastLimpFootStepTime = Time.time;

					// Alternating the delay gives the uneven limp rhythm: long step, short step.
					if (isNextStepFaster)
					{
						isNextStepFaster = false;
						limpFootStepDelay = 0.37f;
					}
					else
					{
						isNextStepFaster = true;
						limpFootStepDelay = 0.29f;
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Stops the footstep sound whatever state comes next.
	/// </summary>
	private bool Running_End(State newState)
	{
		SoundsManager.Instance.StopSound(CurrentFootStepsSoundID);
		return true;
	}
	
	private void PlayRunAnimation()
	{
		currentAnimationClipName = "run";
		mAnimation[currentAnimationClipName].speed = RunAnimationSpeed;
		AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Loop);
	}
	
	/// <summary>
	/// The run distance when the current slide began. Sliding_End adds the difference to the
	/// achievement total.
	/// </summary>
	float slidingStartDistance = 0f;

    #region Sliding
    /// <summary>
    /// Slide Begin state
    /// </summary>
    private void Sliding_Begin()
    {
		// If Sliding is re-entered while slide_loop plays, slide_start is skipped; on any re-entry
		// the original start distance is kept. lastSlideTime still restarts, so a repeated slide
		// lengthens the current one.
		if (!mAnimation.IsPlaying("slide_loop"))
		{
			if (prevState != Sliding)
				slidingStartDistance = DataManager.Instance.thisRunDistance;
			currentAnimationClipName = "slide_start";
			AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Once);
			
			// Shrinks the capsule to center 0.08, height 0.2, so the player fits under obstacles
			// while sliding.
			characterController.center = new Vector3(0, 0.08f, 0);
			characterController.height = 0.2f;
		}
		
        SoundsManager.Instance.PlaySoundEffect(CurrentSlideSoundID, true);

        // Uses GameManager's timer rather than Time.time. Sliding_Update measures against the same
        // clock.
        lastSlideTime = GameManager.Instance.TimerTimeInSeconds;
		
		Lanbenex.UIManager.Instance.hudUIState.ShowDust(DustCategories.OnSlide);
    }

    /// <summary>
    /// Slide Update state, switches to running if enough time has passed, waits for animation to finish
    /// </summary>

    private void Sliding_Update()
    {
		// Once slide_start has finished and no clip plays, slide_loop takes over, and the capsule
		// stays shrunk.
		if (!mAnimation.isPlaying)
		{
			currentAnimationClipName = "slide_loop";
			AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Loop);
			
			characterController.center = new Vector3(0, 0.08f, 0);
			characterController.height = 0.2f;
		}
		
		float timeSinceSlide = GameManager.Instance.TimerTimeInSeconds - lastSlideTime;
		
		
		// slide_end starts when the time left in the slide equals its length. With
		// SlidingStateTime 0.728 and a 0.3 s slide_end, that is after 0.428 s. Once slide_end is
		// the current clip, or no clip is playing, the next check moves to Running.
		if (timeSinceSlide > (SlidingStateTime - mAnimation["slide_end"].length))
		{
			if (mAnimation.isPlaying && currentAnimationClipName != "slide_end")
			{
				currentAnimationClipName = "slide_end";
				AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Loop);
				
				characterController.center = new Vector3(0, 0.08f, 0);
				characterController.height = 0.2f;
			}
			else
			{
				UpdateState(Running);
			}
		}
    }
	
	/// <summary>
	/// Re-entering Sliding keeps the capsule, the sound and the start distance. Any other target
	/// restores the capsule, stops the sound and adds this slide's distance to the achievement
	/// total. Dust is hidden in both cases.
	/// </summary>
	private bool Sliding_End(State newState)
	{
		if (newState != Sliding)
		{
			characterController.center = new Vector3(0, 0.26f, 0);
			characterController.height = 0.7f;
			
			SoundsManager.Instance.StopSound(CurrentSlideSoundID);
			GameManager.Instance.DataForAchievementsProgress.DistanceOfSlide += (DataManager.Instance.thisRunDistance - slidingStartDistance);
			
			Debug.Log ("Total Distance of Slide:" + GameManager.Instance.DataForAchievementsProgress.DistanceOfSlide + 
				"This Slide Distance:" + (DataManager.Instance.thisRunDistance - slidingStartDistance));
		}

        Lanbenex.UIManager.Instance.hudUIState.DisableDust();

        return true;
	}
    #endregion
	
	#region Jumping

	/// <summary>
	/// Set by Jump(isDoubleJump) before the state change. Jumping_Begin consumes it to allow
	/// queuing yet another jump.
	/// </summary>
	bool doubeJump = false;
	
    /// <summary>
    /// Prepares player for jumping
    /// </summary>
    private void Jumping_Begin()
    {
		if (doubeJump)
		{
			doubeJump = false;
			playerController.AllowToQueueJump();
		}
		
		Lanbenex.UIManager.Instance.hudUIState.DisableDust();
		
		SoundsManager.Instance.PlaySoundEffect(SoundsManager.LevelSoundsEnum.PlayerJump, false);
		
        PlayJumpAnimation();
		EnemiesHandlerScript.Instance.UpdateEnemyAnimation(currentAnimationClipName);
		
		// Jumps made in the "playingTutorial" state do not count toward achievements or missions.
		if (GameManager.Instance.currentState.Name != "playingTutorial")
		{
			GameManager.Instance.DataForAchievementsProgress.NumberOfJumps++;
			MissionsManager.Singleton.Fetch(MissionEnum.OneJump);
			AchievementsManager.Singleton.Fetch(AchievementEnum.OneJump);
		}

        highestPoint = transform.position.y;
		jumpStartTime = Time.time;
    }
	
	private void AllowChangeToRunning()
	{
		isTrickJump = false;
	}

    /// <summary>
    /// Update for jump, checks to see if queued inputs were made/processes queued input
    /// Change to Running state if not
    /// </summary>
    private void Jumping_Update()
    {
        // On landing, a queued jump or slide is deferred 0.1 s. Earlier pending calls are
        // cancelled, so only one fires, and a pending trip overrides the queued input. The next
        // grounded frame has no queued input and switches to Running. DoubleJump or SlideAfterJump
        // then fires from Running and checks grounding again.
        if (playerController.IsGrounded())
        {
            if (queuedInput == QueuedInputType.Jump)
            {
                CancelInvoke("SlideAfterJump");
				CancelInvoke("DoubleJump");
				
                if (!tripAfterJump)
                {
					Invoke ("DoubleJump", 0.1f);
                }
                else
                {
                    UpdateState(Tripping);
                }
				
				queuedInput = QueuedInputType.None;
            }
            else if (queuedInput == QueuedInputType.Slide)
            {
                CancelInvoke("SlideAfterJump");
				CancelInvoke("DoubleJump");
				
                if (!tripAfterJump)
                {
					Invoke ("SlideAfterJump", 0.1f);
                }
                else
                {
                    UpdateState(Tripping);
                }
				
				queuedInput = QueuedInputType.None;
            }
            else
            {
				if (tripAfterJump)
				{
					UpdateState(Tripping);
					
				}
				else
				{
					UpdateState(Running);
				}
            }
        }
    }
	
	/// <summary>
	/// Shows landing dust and resets enemy animation on every exit from Jumping.
	/// </summary>
	private bool Jumping_End(State newState)
	{
		Lanbenex.UIManager.Instance.hudUIState.ShowDust(DustCategories.OnJump);
		EnemiesHandlerScript.Instance.ResetAnimationToDefault();
		
		return true;
	}

	/// <summary>
	/// JumpAnimation may be a trick clip set by SetJumpAnimation. The 0.7 speed set here at each
	/// jump start replaces any speed AdjustJumpAnimationSpeed set earlier.
	/// </summary>
	void PlayJumpAnimation()
	{
		currentAnimationClipName = JumpAnimation.name;
		
		mAnimation[currentAnimationClipName].speed = 0.7f;
		
		AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Once);
	}
	
	void SlideAfterJump()
	{
		if (playerController.IsGrounded())
		{
			Slide();
		}
	}
	
	/// <summary>
	/// Passing true lets Jump re-enter Jumping even when the state is already Jumping.
	/// </summary>
	void DoubleJump()
	{
		if (playerController.IsGrounded())
		{
			playerController.Jump();
			Jump (true);
		} 
	}

	bool isTrickJump = false;
	
	#endregion
	
	#region Tripping

    /// <summary>
    /// Tripping state that makes animation be played and players anim ready for blast depending on speed 
    /// </summary>

    private void Tripping_Begin()
    {
		// Drops speed to startSpeed through the clamping setter, shakes the camera, and resets the
		// bonus meter, the multiplier and the HUD multiplier.
		tripAfterJump = false;
		
        PlayerControllerSpeed = playerController.startSpeed;
		
        Camera.mainCamera.gameObject.SendMessage("Shake", 0.4f);
        BonusMeter.Instance.ResetMeterLevel();
        DataManager.Instance.ResetMultiplier();
		
        currentAnimationClipName = "trip";
        AnimationsHelper.PlayClip(mAnimation, currentAnimationClipName, WrapMode.Default);

        Lanbenex.UIManager.Instance.hudUIState.ShowDust(DustCategories.OnTrip);
		
		if (TripHandlerScript.Instance != null)
		{
			TripHandlerScript.Instance.tripTriggered = true;
		}
		
        Lanbenex.UIManager.Instance.hudUIState.ShowMultiplierBurn();
        Lanbenex.UIManager.Instance.hudUIState.ResetThisRunMultiplier();
		
		tripStartTime = Time.time;
    }

    /// <summary>
    /// Wait for the animation to play, change state to running after good amount of time
    /// </summary>
    private void Tripping_Update()
    {
        // Leaves when the clip stops or when its scaled length has passed, whichever comes first.
        // A 1.2 s clip at speed 1.5 ends after 0.8 s.
        if (!mAnimation.IsPlaying(currentAnimationClipName))
        {
            UpdateState(Running);
        }
		else if (Time.time >= (tripStartTime + mAnimation[currentAnimationClipName].length / mAnimation[currentAnimationClipName].speed))
		{
			UpdateState(Running);
		}
    }

    private bool Tripping_End( State newState )
    {
        return true;
    }
	#endregion
	
	#region Die

    /// <summary>
    /// Death begin, runs the animation and timer setting of the game to die 
    /// </summary>
    private void Die_Begin()
    {
        // Waits for the longer of the clip and DyingSound, or just the clip when there is no
        // sound. A 2 s clip with a 3 s sound waits 3 s.
        float clipLength = AnimationsHelper.PlayClip(mAnimation, "Die");
        Invoke("RespawnPlayer", DyingSound == null || clipLength > DyingSound.length ? clipLength : DyingSound.length);
    }

    /// <summary>
    /// Update called when player gets into the die state
    /// </summary>
    private void Die_Update()
    {
    }

    /// <summary>
    /// When leaving the Die state, return false here to prevent that from happening
    /// </summary>
    /// <returns>Return true to flag the state transition to be recognised</returns>
    private bool Die_End(State newstate)
    {
        return false;
    }
	#endregion
	
	#region Invisibility
	
	private void Invisibility_Begin()
	{
	}
	
	private void Invisibility_Update()
	{
	}
	
	private bool Invisibility_End(State newstate)
	{
		return true;
	}
	#endregion
	
	#region Interface Commands

	internal void WarningPowerUp()
	{
		doBlinking = true;
	}
	internal void StopBlinking()
	{
		doBlinking = false;
	}

    /// <summary>
    /// Slides the player.
    /// </summary>
    internal void Slide()
    {
        // Sliding is refused mid-air, while falling, and in every wall-run phase; it is allowed
        // from all other states.
        if (currentState != Jumping && currentState != Falling && currentState != RunningOnWall && currentState != StartingRunOnWall && currentState != EndingRunOnWall)
        {
            UpdateState(Sliding);
        }
    }

    /// <summary>
    /// Makes the player jump if it's not already in the jump state
    /// </summary>
    internal void Jump(bool isDoubleJump = false)
    {
		// doubeJump is written even when the call is ignored. A plain Jump() while already jumping
		// does nothing else.
		doubeJump = isDoubleJump;
		
        if (currentState != Jumping || isDoubleJump)
        {
            UpdateState(Jumping);
        }
    }

    /// <summary>
    /// Makes the player fall.
    /// </summary>
    internal void Fall(bool deadDrop = false)
    {
		// Stored before the state change, because Falling_Begin reads deadDrop.
		this.deadDrop = deadDrop;
        UpdateState(Falling);
    }
	
	/// <summary>
	/// Trips the player, shows his "wall-hit" animation
	/// </summary>
	internal void Trip()
	{
        // A trip while jumping is deferred: Jumping_Update applies it on landing.
        if (currentState != Jumping)
        {
			UpdateState(Tripping);
        }
		else
		{
			tripAfterJump = true;
		}
	}
	
	
	/// <summary>
	/// Records the tap time and waits 0.1 s before trying to throw.
	/// </summary>
	void ThrowShurikenByTapAnywhere(Vector2 pos, int count)
	{
		
		SingleTapTime = Time.time;
		
		Invoke ("ThrowShurikenAfterSomeDelay", 0.1f);
	}
	
	void ThrowShurikenAfterSomeDelay()
	{
		// Several taps within 0.1 s schedule several calls. The first one to run cancels the rest,
		// so only one throw happens.
		CancelInvoke("ThrowShurikenAfterSomeDelay");
		if (!DataManager.Instance.isGamePaused && Lanbenex.UIManager.Instance.hudUIState.isActived && canThrowShurikenAnywhere && currentState != RunningOnWall && currentState != StartingRunOnWall && currentState != EndingRunOnWall && currentState != Falling && currentState != Sliding)
		{
	        // Aims 30 units ahead at the spawn point's height, so the shuriken flies level.
	        Vector3 targetPosition = transform.position + (gameObject.transform.forward * 30);
	
			targetPosition = new Vector3(targetPosition.x, shurikenSpawningTransform.position.y, targetPosition.z);
			Throw(targetPosition);
			
			// Blocks further tap throws for 0.25 s, until ActiveShurikanThrow re-enables them.
			DisableShurikanThrowForSometime();
		}
	}
	
	public float SingleTapTime = 0;
	
	bool canThrowShurikenAnywhere = true;
	
	public void DisableShurikanThrowForSometime()
	{
		canThrowShurikenAnywhere = false;
		
		Invoke("ActiveShurikanThrow", 0.25f);
	}
	
	void ActiveShurikanThrow()
	{
		canThrowShurikenAnywhere = true;
	}
	
	/// <summary>
	/// Throws the shuriken.
	/// </summary>
	/// <param name='targetPosition'>
	/// Target position where the shuriken needs to be thrown
	/// </param>
	internal void Throw(Vector3 targetPosition)
	{
		// The throw happens only when the prefab has a Shuriken component. The target is stored
		// for ThrowShuriken, which fires from Throwing_Begin.
		if (shurikenPrefab != null)
        {
            Shuriken shurikenScript = shurikenPrefab.GetComponent<Shuriken>();

            if (shurikenScript != null)
            {
                shurikenTarget = targetPosition;
                UpdateState(Throwing);
            }
        }
	}
	
	/// <summary>
	/// Starts to run on the wall
	/// </summary>
	internal void StartRunOnWall(Vector3 startPos, Vector3 endPos)
	{
		// Both points are stored before the state change: StartingRunOnWall lerps to the start
		// point, and RunningOnWall uses both points for the arc.
		runOnWallStartPosition = startPos;
		runOnWallEndPosition = endPos;
		UpdateState(StartingRunOnWall);
	}
	
	/// <summary>
	/// Ends running on the wall
	/// </summary>
	internal void EndRunOnWall(Vector3 endPos)
	{
		// Replaces the end point, so the landing lerp in EndingRunOnWall_Update heads to this
		// position.
		runOnWallEndPosition = endPos;
		
		UpdateState(EndingRunOnWall);
	}
	#endregion

    #region Internal functions
	private void RespawnPlayer()
	{
	}


    /// <summary>
    /// Sets a grey ambient colour with all four channels equal to ambientBrightness, rotates the
    /// player light to RotationXY, and applies the category's light intensity.
    /// </summary>
    private void UpdateCategoryParams(SegmentCategory category)
    {
        playerController.SetCameraAccordingToJump();
        float brightness = category.ambientBrightness;
        RenderSettings.ambientLight = new Color(brightness, brightness, brightness, brightness);
        light.transform.localRotation = Quaternion.Euler(category.RotationXY);
        light.intensity = category.directionalLightIntensity;
    }

    void SetObstacleWorldPos(Vector3 obstPosition)
    {
        obstaclePosition = obstPosition;
    }

    #region Jump Animation
    void SetJumpAnimation(AnimationClip anim)
    {
        JumpAnimation = anim;
    }

    void ResetJumpAnimToDefault()
    {
        JumpAnimation = defaultJumpAnim;
    }
    #endregion
	
	#region Game Pause
	// method called by DataManager when the game is paused
	public void Pause()
	{
		// Saves the current clip's speed and freezes it at 0. Pause and Unpause must alternate: a
		// second Pause would save 0 as the speed to restore.
		if (AnimationsHelper.ClipExists(mAnimation, currentAnimationClipName))
		{
			currAnimationSpeed = mAnimation[currentAnimationClipName].speed;
			mAnimation[currentAnimationClipName].speed = 0;
		}
	}
	
	private float currAnimationSpeed = 1f;

	// method called by DataManager when the game is unpaused
	public void Unpause()
	{
		// Restores the saved clip speed only while the GameObject is active, then restarts the
		// sound that fits the current state.
		if (gameObject.active && AnimationsHelper.ClipExists(mAnimation, currentAnimationClipName))
		{
			mAnimation[currentAnimationClipName].speed = currAnimationSpeed;
		}

		if (currentState == Running)
		{
			if (CurrentFootStepsSoundID != SoundsManager.LevelSoundsEnum.WallFootSteps)
			{
				SoundsManager.Instance.PlayFootStepSound(CurrentFootStepsSoundID);
				lastFootStepTime = Time.time;
			}
		}
		else if (currentState == Sliding)
		{
			SoundsManager.Instance.PlaySoundEffect(CurrentSlideSoundID, true);
		}
		else if (currentState == Throwing)
		{
			if (mAnimation.isPlaying)
			{
				SoundsManager.Instance.PlaySoundEffect(SoundsManager.LevelSoundsEnum.ThrowShuriken, false);
			}
		}
		
		
		// add this in so that enemies speed up with the player's animation
		EnemiesHandlerScript.Instance.ResetToLastAnimation(currentAnimationClipName);
	}
	
	#endregion
	
	#region Jump Height and Animation Speed
	
	/// <summary>
	/// True only while a non-default jump clip is actually playing.
	/// </summary>
	internal bool IsDoingTrickJump()
	{
		return JumpAnimation.name != defaultJumpAnim.name && mAnimation.IsPlaying(JumpAnimation.name);
	}
	
	/// <summary>
	/// Only the default jump clip is scaled, to 1/height: height 2 gives speed 0.5. A height of 0
	/// would give an infinite speed.
	/// </summary>
	internal void AdjustJumpAnimationSpeed(float height)
	{
		if (mAnimation != null)
		{
			if (JumpAnimation.name == defaultJumpAnim.name)
			{
				mAnimation[defaultJumpAnim.name].speed = 1f / height;
			}
		}
	}
	
	#endregion
	
	#region Animation Control
	
	private void PlayAnimation(AnimationClip anim)
	{
		PlayAnimation(anim.name);
	}
	
	private void PlayAnimation(string animName)
	{
		PlayAnimation(animName, 1f);
	}
	
	/// <summary>
	/// Records the clip name, so Pause, Unpause and the enemies follow it.
	/// </summary>
	public void PlayAnimation(string animName, float speed)
	{
		if (mAnimation != null)
		{
			currentAnimationClipName = animName;
			mAnimation[animName].speed = speed;
			AnimationsHelper.PlayClip(mAnimation, animName);
		}
	}
	
	#endregion
	
	#region Invisibility
	
	/// <summary>
	/// Cancels any pending DeactivateInvisibility call, stops the blinking warning, and starts the
	/// effect and its looping sound.
	/// </summary>
	internal void ActivateInvisibility()
	{
		CancelInvoke("DeactivateInvisibility");
		
		isInvisible = true;
		doBlinking = false;
		
		PowerUpEffectManager.instance.ActivatePowerUp(PowerUpTypes.Invisibility);
		
		SoundsManager.Instance.PlaySoundEffect(SoundsManager.LevelSoundsEnum.ShadowLoop, true);
	}
	/// <summary>
	/// Deactivates Invisibility power up
	/// </summary>
	internal void DeactivateInvisibility()
	{
		// The InvisibilityDeactivate broadcast to segments is skipped while boost is active. The
		// player returns to Running except during a wall run, a fall or a jump.
		isInvisible = false;
		
		PowerUpEffectManager.instance.DeactivatePowerUp(PowerUpTypes.Invisibility);
		
		if (!PowerUpsManager.Instance.IsBoostActivated)
		{
			SegmentsGenerator.Instance.BroadcastMessage ("InvisibilityDeactivate", SendMessageOptions.DontRequireReceiver);
		}

		SoundsManager.Instance.StopSound(SoundsManager.LevelSoundsEnum.ShadowLoop);
		
		if (currentState != RunningOnWall && currentState != StartingRunOnWall && currentState != EndingRunOnWall &&
			currentState != Falling && currentState != Jumping)
		{
			UpdateState(Running);
		}
	}

	private void SetToRunningState()
	{
		UpdateState(Running);
	}

	/// <summary>
	/// Places the player at the spawn x and z with y at radius - 1. The mesh reappears after 1 s
	/// when there is a smoke prefab, or immediately when there is none.
	/// </summary>
	internal void Ressurect(Vector3 spawnPoint)
    {
		GameManager.Instance.PauseGame();
		GameManager.Instance.PlayerController.EnableGravity();
		GameManager.Instance.PlayerController.AllowJumpInput();
		playerController.enablePlayerInput = true;
		
		transform.position = new Vector3(spawnPoint.x, characterController.radius - 1f, spawnPoint.z);
		
		if (GameManager.Instance.PlayerController.deathSmokePrefab != null)
		{
			Instantiate(GameManager.Instance.PlayerController.deathSmokePrefab, spawnPoint, Quaternion.identity);
			Invoke ("EnablePlayerMesh", 1f);
		}
		else
		{
			SetCharacterActive(true);
		}
		
		// clean
		if (currentCharacter != null)
		{
			currentCharacter.DisableFireStrip ();
			currentCharacter.magnetParticleScript.p.gameObject.SetActiveRecursively(false);
		}
               
        SegmentsGenerator.Instance.PerformSegmentsCapacityCheck();
        UpdateState(Running);
        GameManager.Instance.PlayerController.InvisibilityWarning();
        GameManager.Instance.Player.WarningPowerUp();
        GameManager.Instance.enableDeathTrigger = false;
        DataManager.Instance.StartCounter();
		
		DataManager.Instance.canShowPauseMenu = true;
		
		// The camera and its target start 8 units behind the player, and then only the target
		// rises 4 units. CameraFix is sent with SendMessage's default options, which require a
		// receiver on this GameObject.
		var cameraTransform = Camera.mainCamera.transform;
		var playerPosition = transform.position;
		
		var targetPosition = playerPosition - transform.forward * 8f;
		
		playerController.cameraTarget.position = targetPosition;
		cameraTransform.position = targetPosition;
		playerController.cameraTarget.position += Vector3.up * 4f;
		
		SendMessage("CameraFix");
	}

	/// <summary>
	/// Enables the player mesh, usually when his ressurection is done.
	/// </summary>
	private void EnablePlayerMesh()
	{
		SetCharacterActive(true);
	}
	#endregion

    private void OnDeath()
    {
    }

    /// <summary>
    /// Trips to die by putting the player to its appropriate state
    /// </summary>
    internal void TripToDie()
    {
        UpdateState(TrippingToDeath);
    }

    /// <summary>
    /// Dies for not sliding by putting obstacle to the right state
    /// </summary>
    internal void DieForNotSliding()
    {
        UpdateState(NoSlideToDeath);
    }
	
    /// <summary>
    /// Dies for not jumping by putting obstacle to the right state
    /// </summary>
    internal void DieForNotJumping()
    {
        UpdateState(NoJumpToDeath);
    }
	
    /// <summary>
    /// Dies for bad jump.
    /// </summary>
    internal void DieForBadJump()
    {
        UpdateState(BadJumpToDeath);
    }
    #endregion
	
	internal void SetNormalSpeedTurboRun()
	{
		if (mAnimation.IsPlaying("super_run"))
		{
			mAnimation["super_run"].speed = 1.0f;
		}
	}
	
    #region Private Functions

	/// <summary>
	/// Deaths the or ressurection.
	/// </summary>
	private void DeathOrRessurection()
	{
		if (!PowerUpsManager.Instance.IsRessurectionActivated)
		{
			UpdateState(Idle);
			SetCharacterActive(false);
			{
				if (DataManager.Instance.isTutorialOn == true)
				{
					GameManager.Instance.EndGame();
				}
				else
				{
		            Lanbenex.UIManager.Instance.AfterDeathMenuShowLogic();
				}
			}
		}	
		else
		{
			// delegate to the playercontroller and get him to put the camera where he needs to be
			playerController.RepositionPlayerForRessurection();
		}
	}

	/// <summary>
	/// Sets the selected character and the shadow active or inactive.
	/// </summary>
	/// <param name='value'>
	/// Value.
	/// </param>
	private void SetCharacterActive(bool value)
	{
		// Toggles only the selected character, plus the shared shadow.
		Characters[GameManager.Instance.SelectedPlayerIndex].gameObject.SetActiveRecursively(value);
		Shadow.Instance.gameObject.SetActive(value);
	}
	#endregion
	
	#region Character building

	/// <summary>
	/// Selects the character on start up from the player prefabs array
	/// </summary>
	private void SelectCharacter()
	{
		// Deactivates every character, activates the selected one, and takes mAnimation from it.
		// Init relies on this before reading any clip.
		foreach (var character in Characters)
		{
			character.gameObject.SetActiveRecursively(false);
		}
		
		SetCharacterActive(true);

		InitAnimation();
	}
	
	private void InitAnimation()
	{
		mAnimation = Characters[GameManager.Instance.SelectedPlayerIndex].GetComponentInChildren<Animation>();
	}
	#endregion
	
	// Player Controller Cache
	PlayerController playerController;
	
	// Do damn blinking
	bool doBlinking = false;
	
	AudioClip DyingSound, GetHitSound;

	float camHeightAtNormal;
	
	[HideInInspector] public AnimationClip JumpAnimation;
	public AnimationClip defaultJumpAnim;

	// Gravity and ground detection
	private float gravityValue = 60f;
	
	// jumping
	float jumpStartTime = 0f, jumpHighestPointTime = 0f, highestPoint = -10f, jumpEndTime = 0f;
	
	private float lastSlideTime = 0.0f;
	
	// distance travelled
	public float distanceTravelled = 0f;

    /// <summary>
    /// The queued input. Jump, slide, none accordingly
    /// </summary>
    public QueuedInputType queuedInput = QueuedInputType.None;

    public bool jumpQueued = false;

    /// <summary>
    /// The clip the current state last played. Pause, Unpause and the enemy animation reset all
    /// read it.
    /// </summary>
    private string currentAnimationClipName;

	// state of animations
	private Animation mAnimation;

    /// <summary>
    /// The player renderers
    /// </summary>
    private Renderer[] playerRenderers;

    /// <summary>
    /// The light of the player for dynamic day night cycle
    /// </summary>
	Light light;

	/// <summary>
	/// Start position of the current wall run phase
	/// </summary>
	Vector3 tempPos;
	
	/// <summary>
	/// Used for running on wall
	/// </summary>
	float startRunOnWallTime;
	
	/// <summary>
	/// Material for the player
	/// </summary>
	Material currentPlayerMaterial;
	
	/// <summary>
	/// player character
	/// </summary>
	PlayerCharacter currentCharacter;
	
	/// <summary>
	/// Requires currentCharacter, which Init assigns.
	/// </summary>
	public Material PlayerMaterial
	{
		get { return currentCharacter.PlayerMaterial; }
	}
	public GameObject PlayerBoostFireGO
	{
		get
		{
			return currentCharacter.boostFireObj;
		}
	}
	
	/// <summary>
	/// Unlike the two properties above, returns null before a character has been assigned.
	/// </summary>
	public ParticleAtrractor MagnetParticlesScript
	{
		get
		{
			if (currentCharacter != null)
			{
				return currentCharacter.magnetParticleScript;
			}
			
			return null;
		}
	}
}
