/*
 * Drives a runner-style character every physics step. FixedUpdate moves it forward along the
 * current segment with a CharacterController, steers it sideways toward a lane point taken from
 * device tilt or a forced trip direction, applies gravity, eases speed toward a target, and turns
 * once a stored turn center is passed. HandleInput turns swipes into turn, wall-run, trip, jump
 * and slide requests; most are stored as flags or queued inputs and carried out later by
 * FixedUpdate or the Player component. Die and RepositionPlayerForRessurection choose a death
 * outcome or a respawn point from the components on the object that caused the death. Start must
 * run first so the Player and CharacterController references exist, and Init resets per-run state
 * and can be called again.
 */
using UnityEngine;

/// <summary>
/// This class controls almost every action that happens on the Player.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Backing value for GravitySetting, which EnableGravity copies into gravity after
    /// DisableGravity has set gravity to zero.
    /// </summary>
    private float gravitySettings = 30f; // default gravity is 30
    public float GravitySetting // to keep the gravity saved
    {
        get { return gravitySettings; }
        // Values below 10 are raised to 10, so re-enabled gravity is never weaker than that;
        // assigning 5 stores 10, while assigning 25 stores 25.
        set
        {
            if (value < 10)
                gravitySettings = 10;
            else
                gravitySettings = value;
        }
    }

    /// <summary>
    /// Distance in whole meters at which the next milestone message appears; UpdateMilestone
    /// advances it by 250 below 1000 meters and by 500 from then on, and Init resets it to 250.
    /// </summary>
    private int nextMilestone = 250; // keeps track of next milestone
    public Transform cameraTarget; // this is the transform that the camera will try to follow
    public GameObject deathSmokePrefab;
    public bool enablePlayerInput;
    private float lerpVal;
    /// <summary>
    /// Added to tiltDamping to form the Lerp factor for lateral steering in FixedUpdate, so a
    /// larger value pulls the player onto the lane point faster; Init resets it to zero.
    /// </summary>
    public float forceTiltFactor; // if the rotation is abrupt, this factor fixes the lpayers lateral position
    /// <summary>
    /// Overwritten on every steering step in FixedUpdate: 3 plus 3 times speed/40 while not
    /// tripping, and 10 during a trip.
    /// </summary>
    public float tiltDamping = 3f; // how chill the rotation is
    /// <summary>
    /// Set once the current trip has been triggered, so it fires a single time; cleared when the
    /// player settles back within 0.1 of the lane point.
    /// </summary>
    private bool tripOnce;
    public bool IsPlayerInputEnabled
    {
        get
        {
            return enablePlayerInput;
        }
        set
        {
            enablePlayerInput = value;
        }
    }

    /// <summary>
    /// Holds a value other than none while a swipe-triggered trip is in progress; FixedUpdate then
    /// forces the lateral tilt to plus or minus 1.2 instead of reading the device.
    /// </summary>
    private PlayerController.TripDirections tripDirection = PlayerController.TripDirections.none; // which way is the player tripping
    public bool allowTrippingInput = true; // can the player trip
    public bool IsTrippingEnable
    {
        get { return allowTrippingInput; }
    }

    /// <summary>
    /// Set by EnableRunOnWallInput together with wallSide and the wall start and end points; only a
    /// swipe toward the matching side starts a wall run.
    /// </summary>
    private bool allowRunOnWallInput; // can the player run on wall?
    private RunOnWallTrigger.WallSide wallSide; // which side the wall to run on is
    public RunOnWallTrigger.WallSide WallSide
    {
        get
        {
            return wallSide;
        }
    }

    private GameObject deathObject;
    /// <summary>
    /// Angle in degrees that UpdateCameraTargetPosition uses to bend the follow direction from
    /// behind the player toward straight up; 0 keeps it behind, and 90 puts it fully above.
    /// </summary>
    public float camPosAngle; // where is the camera for chase cam
    public float camDist; // how far should the camera be.
    /// <summary>
    /// Grows by the distance step times the game multiplier each physics step, while
    /// DistanceTravelled grows by the raw step.
    /// </summary>
    public float LevelDistanceScore { get; private set; } // distance the player as travelled in this level

    /// <summary>
    /// Set together with turningVector by swipes or AutoTurn, and set back to None after every turn
    /// attempt in Turn or ActivateTurn.
    /// </summary>
    private Segment.TurnDirections turningDirection = Segment.TurnDirections.None; // if the player is currently turning, then which way.
    public Segment.TurnDirections TurningDirection // this is related to turning direction of segments
    {
        get
        {
            return turningDirection;
        }
        set
        {
            turningDirection = value;
        }
    }

    private Player player; // ref to player component
    private CharacterController controller; // ref to character controller component
    public float startSpeed = 20f; // what should the start speed be
    /// <summary>
    /// Target that Speed eases toward in FixedUpdate; it grows by acceleration each physics step
    /// while it is below MaxSpeed.
    /// </summary>
    public float wantedSpeed = 10f; // the speed the player is accelerating towards
    private float speed = 10f; // current speed
    public float Acceleration { get; set; }

    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            // Every assignment also sets the run animation speed: 1.2 up to a speed of 16, plus
            // 0.025 for each unit above 16, so a speed of 36 gives 1.2 + 20 * 0.025 = 1.7. player
            // is dereferenced here, so Start must already have cached it.
            speed = value;
            if (value > 16)
            {
                player.RunAnimationSpeed = 1.2f + (Mathf.Abs(value - 16) * 0.025f);
            }
            else
            {
                player.RunAnimationSpeed = 1.2f;
            }
        }
    }

    public float jumpSpeed = 8f;
    /// <summary>
    /// Downward acceleration applied to moveDirection.y in FixedUpdate; DisableGravity sets it to
    /// zero and EnableGravity restores it from GravitySetting.
    /// </summary>
    public float gravity = 30f; // how fast does the player fall
    public float acceleration = 0.5f; // accelration value
    /// <summary>
    /// Lerp factor per second for easing Speed toward wantedSpeed; with a value of 2 and a 0.02
    /// second step, each step closes 4 percent of the remaining gap.
    /// </summary>
    public float speedDamping = 2f; // how much souldthe player slow down in acceleration
    private float tiltSensitivity = 0.5f; // how sensitive should the gyroscope be.
    /// <summary>
    /// Center of the segment the player is on, set through UpdateSegmentInfo. Its lateral
    /// coordinate is the road middle used for steering, and its height minus 20 is the fall-death
    /// line.
    /// </summary>
    private Vector3 currentSegmentCenter = Vector3.zero; // where is this segment for FALLING.
    /// <summary>
    /// Lateral distance from the road center reached at a full tilt of 1; the forced trip tilt of
    /// 1.2 goes 1.2 times this far.
    /// </summary>
    public float pathWidth = 0.825f; // how wide is a road.

    /// <summary>
    /// Per-second velocity passed to controller.Move. On the ground it is rebuilt each step as
    /// forward times speed; in the air it keeps the jump or turn velocity while gravity lowers its
    /// y.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero; // current direction of the player's movement
    /// <summary>
    /// Direction the player will face after the next turn. Zero means no turn has been requested,
    /// and then Turn and ActivateTurn only clear their flags.
    /// </summary>
    private Vector3 turningVector = Vector3.zero; // what direction should the player move, if he intends to turn
    private Vector3 tiltVector = Vector3.zero; // what direction should the player shift towards
    public float jumpHeight = 1f; // how high the player can jump
    private Vector3 rigidbodyVelocity = Vector3.zero;
    private Vector3 rigidbodyAngularVelocity = Vector3.zero;
    public float MaxSpeed = 10f;

    /// <summary>
    /// Player position along the direction of travel combined with the road center across it, so it
    /// stays in the middle of the road whatever the lateral steering does.
    /// </summary>
    private Vector3 playerCenterPos;

    /// <summary>
    /// This returns a point at the center of the player, kind of remains the same.
    /// </summary>
    public Vector3 PlayerCenterPos
    {
        get
        {
            return playerCenterPos;
        }
    }

    public bool allowTurnInput; // is it allowed to turn
    /// <summary>
    /// Increased by one each time AllowTurnInput is called.
    /// </summary>
    private int SegmentsCrossed; // how many segments did the player cross

    public float DistanceTravelled // how much distance has the player traveled
    {
        get { return distanceTravelled; }
        set { distanceTravelled = value; }
    }
    private float distanceTravelled; // just the private version.

    /// <summary>
    /// wantedSpeed saved when turbo starts; DeactivateTurboSpeed restores it and then sets this
    /// back to zero.
    /// </summary>
    private float speedAtTurbo; // what was the speed, before seeing turbo engaged
    private float MaxSpeedTemp; // speed thingy

    private bool isPaused; // manual flag for keeping track of current state of game

    private bool doReduceJumpSpeed; // should the jump speed be reduced

    private bool canJump = true; // can the player jump?

    /// <summary>
    /// This is used to show the information of the player, for betterway of using power ups
    /// </summary>
    public Vector3 MoveDirection
    {
        get
        {
            return moveDirection;
        }
    }

    private GameObject jumpEventHandler;

    /// <summary>
    /// This just resets the player's say while recieving input.
    /// </summary>
    internal void AllowToQueueJump()
    {
        // Opens the short window in which a jump or slide swipe made in the air is stored in
        // player.queuedInput. HandleInput schedules this 0.3 seconds after a jump, and a grounded
        // step in FixedUpdate closes the window again.
        canQueueInputOnJump = true;
    }

    private Vector3 turnCenter;
    /// <summary>
    /// Set by ActivateTurnAt. While it is true, FixedUpdate compares the position with turnCenter
    /// each step and calls Turn once the center is passed.
    /// </summary>
    private bool willTurn; // should the player turn once the turn center is passed
    private string debugMsg;
    public Vector3 deviceTilt;
    /// <summary>
    /// True while a swipe made in the air may be queued. Each successful queue, each grounded
    /// physics step and each grounded jump swipe set it back to false.
    /// </summary>
    public bool canQueueInputOnJump; // queue input on tap
    /// <summary>
    /// Set when the matching wall swipe arrives while airborne; FixedUpdate starts the wall run on
    /// the first grounded step and clears this flag.
    /// </summary>
    private bool runOnWallQueued; // queue run on wall input

    // Use this for initialization
    /// <summary>
    /// This makes the ref to the player
    /// </summary>
    private void Start()
    {
        // Both components are cached before Init runs, since Init, the Speed setter and
        // FixedUpdate all dereference them.
        player = GetComponent<Player>();
        MaxSpeedTemp = MaxSpeed;
        controller = GetComponent<CharacterController>();
        Init();
    }

    /// <summary>
    /// resets the player according to the current level/initial settings
    /// </summary>
    internal void Init()
    {
        // Registers this instance with the game manager and aligns the player with the segment
        // generator's forward before any movement.
        GameManager.Instance.PlayerController = this;
        transform.forward = SegmentsGenerator.Instance.transform.forward;
        moveDirection = Vector3.zero;
        // Assigning through Speed also resets the run animation speed to match the start speed.
        wantedSpeed = Speed = startSpeed;
        canQueueInputOnJump = false;
        runOnWallQueued = false;
        forceTiltFactor = 0f;
        LevelDistanceScore = 0f;
        nextMilestone = 250;
        allowTrippingInput = true;
        tripOnce = false;
        tripDirection = TripDirections.none;
        willTurn = false;
        if (player != null)
            player.Init();

        // Places the camera target camDist straight behind the player, so the chase camera starts
        // behind it.
        cameraTarget.transform.position = transform.position - transform.forward * camDist;

    }

    /// <summary>
    /// This is the function which hanldes input
    /// </summary>
    /// <param name="direction"></param>
    public void HandleInput(FingerGestures.SwipeDirection direction)
    {
        Debug.Log("Handling Input for direction:" + direction
            + ":enablePlayerInput:" + enablePlayerInput
            + ":Paused:" + GameManager.Instance.IsPaused()
            + ":Current:" + Lanbenex.UIManager.Instance.currentState);
        // Swipes are dropped while input is disabled, the game is paused or the HUD is not active,
        // so no request is stored in those cases.
        if (!enablePlayerInput || GameManager.Instance.IsPaused() || !Lanbenex.UIManager.Instance.hudUIState.isActived)
        {
            return;
        }

        switch (direction)
        {
            case FingerGestures.SwipeDirection.Left:
                {
                    // A side swipe only stores the turn request, and only outside auto mode; the
                    // rotation itself happens later, when the player passes the turn center or
                    // ActivateTurn is called.
                    if (allowTurnInput && !GameManager.Instance.RunInAutoMode)
                    {
                        TurningDirection = Segment.TurnDirections.Left;
                        turningVector = -transform.right;
                    }
                    // A matching wall swipe takes precedence over tripping. On the ground the wall
                    // run starts at once; in the air it is queued for the first grounded physics
                    // step.
                    if (allowRunOnWallInput && (wallSide == RunOnWallTrigger.WallSide.LeftSide))
                    {
                        if (controller.isGrounded)
                        {
                            player.StartRunOnWall(wallStartPos, wallEndPos);
                            DisableRunOnWallInput();
                        }
                        else
                        {
                            runOnWallQueued = true;
                        }
                    }
                    else if (controller.isGrounded && !GameManager.Instance.RunInAutoMode && allowTrippingInput && tripDirection == TripDirections.none
                        && SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled)
                    {
                      

                        // A trip is requested only while grounded, outside auto mode, with
                        // tripping allowed and no trip in progress. When the trip handler's count
                        // is exactly 1, the HUD dust is turned off and the pause menu is blocked
                        // before the trip begins.
                        if (TripHandlerScript.Instance.TripCount == 1 && SegmentsGenerator.Instance.CurrentPlayerCategory != null &&
                            SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled)
                        {
                            Lanbenex.UIManager.Instance.hudUIState.DisableDust();
                            DataManager.Instance.canShowPauseMenu = false;
                        }
                     
                        // Only records the side. FixedUpdate forces the tilt toward it and
                        // triggers player.Trip once the player gets close to the resulting lane
                        // point.
                        tripDirection = PlayerController.TripDirections.left;
                    }
                    break;
                }
            case FingerGestures.SwipeDirection.Right:
                {
                    if (allowTurnInput && !GameManager.Instance.RunInAutoMode)
                    {
                        TurningDirection = Segment.TurnDirections.Right;
                        turningVector = transform.right;
                    }
                    if (allowRunOnWallInput && ((wallSide == RunOnWallTrigger.WallSide.RightSide)))
                    {
                        if (controller.isGrounded)
                        {
                            player.StartRunOnWall(wallStartPos, wallEndPos);

                        }
                        else
                        {
                            runOnWallQueued = true;
                        }
                    }
                    else if (controller.isGrounded && !GameManager.Instance.RunInAutoMode &&
                        allowTrippingInput && tripDirection == TripDirections.none
                        && SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled)
                    {

                        if (TripHandlerScript.Instance.TripCount == 1 && SegmentsGenerator.Instance.CurrentPlayerCategory != null &&
                          SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled)
                        {
                            Lanbenex.UIManager.Instance.hudUIState.DisableDust();
                            DataManager.Instance.canShowPauseMenu = false;
                        }
                 

                        tripDirection = TripDirections.right;
                    }
                    break;
                }

            case FingerGestures.SwipeDirection.Up:
                {
                    // On the ground with jumping allowed, Player plays the jump and moveDirection
                    // gets the launch velocity. Any pending reopen of the queue window is
                    // cancelled before a new one is scheduled 0.3 s later, so only one is pending.
                    // When jumping is blocked or the player is airborne, the swipe goes out as a
                    // Jump message to the registered jump handler object, if one was set.
                    if (controller.isGrounded)
                    {
                        canQueueInputOnJump = false;
                        if (canJump)
                        {
                            player.Jump(false);
                            Jump();
                            CancelInvoke("AllowToQueueJump");
                            Invoke("AllowToQueueJump", 0.3f);

                        }
                        else if (jumpEventHandler != null)
                        {
                            jumpEventHandler.BroadcastMessage("Jump", SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    else
                    {
                        if (jumpEventHandler != null)
                        {
                            jumpEventHandler.BroadcastMessage("Jump", SendMessageOptions.DontRequireReceiver);
                        }
                    }

                    // In the air or in any wall-run state, a jump swipe becomes the queued input
                    // if the window is open or if a slide was queued, so the later swipe replaces
                    // the earlier one.
                    if (!controller.isGrounded || (player.currentState.Name == "RunningOnWall" || player.currentState.Name == "StartingRunOnWall" || player.currentState.Name == "EndingRunOnWall"))
                    {
                        if (canQueueInputOnJump || player.queuedInput == Player.QueuedInputType.Slide)
                        {
                            player.queuedInput = Player.QueuedInputType.Jump;
                            canQueueInputOnJump = false;
                        }
                    }
                    break;
                }

            case FingerGestures.SwipeDirection.Down:
                {
                    // Mirrors the jump queueing: in the air or on a wall, a slide replaces a
                    // queued jump or fills an open window. Otherwise the queue is cleared when
                    // grounded or when the window is closed, and Slide is called in every case.
                    if ((!controller.isGrounded || (player.currentState.Name == "RunningOnWall" || player.currentState.Name == "StartingRunOnWall" || player.currentState.Name == "EndingRunOnWall"))
                        && (canQueueInputOnJump || player.queuedInput == Player.QueuedInputType.Jump))
                    {
                        player.queuedInput = Player.QueuedInputType.Slide;
                        canQueueInputOnJump = false;
                    }
                    else if (controller.isGrounded || !canQueueInputOnJump)
                    {
                        player.queuedInput = Player.QueuedInputType.None;
                    }
                    player.Slide();
                    break;
                }

        }
    }


    /// <summary>
    /// This just resets the player's say while recieving input.
    /// </summary>
    internal void AllowToQueueJumpInput()
    {
        // Restarts the 0.3 second delay before the jump queue window opens, replacing any delay
        // already pending.
        CancelInvoke("AllowToQueueJump");
        Invoke("AllowToQueueJump", 0.3f);
    }

    /// <summary>
    /// This just resets the player's say of where to move from next.
    /// </summary>
    internal void ResetMoveDirection()
    {
        moveDirection = Vector3.zero;
    }

    /// <summary>
    /// This makes the player jump
    /// </summary>
    public void Jump()
    {
        // Replaces moveDirection with the upward launch speed plus forward speed, then applies one
        // frame of that movement immediately instead of waiting for FixedUpdate.
        CalculateJumpSpeed();
        controller.Move(moveDirection * Time.deltaTime);

    }

    /// <summary>
    /// Somehow this just assigns a jump event to jump to
    /// </summary>
    /// <param name="jumpGO"></param>
    private void SetJumpEventHandler(GameObject jumpGO)
    {
        jumpEventHandler = jumpGO;
    }

    /// <summary>
    /// This makes the player jump only once
    /// </summary>
    internal void StopJumpInput()
    {
        // While false, grounded jump swipes go to the jump handler object instead of making the
        // player jump.
        canJump = false;
    }

    /// <summary>
    /// This is allow the player to jump
    /// </summary>
    internal void AllowJumpInput()
    {
        canJump = true;
    }

    /// <summary>
    /// This just resets the player's tilt
    /// </summary>
    public void ResetTilt()
    {
        tiltVector = Vector3.zero;
    }

    /// <summary>
    /// This calculates the vertical speed (in how much the player goes up) after the jump
    /// </summary>
    /// <returns></returns>
    private float CalculateJumpVerticalSpeed()
    {
        // Launch speed needed to reach jumpHeight under gravity, from v squared = 2gh. A height of
        // 1 and gravity of 30 give the square root of 60, about 7.75; zero gravity gives zero.
        return Mathf.Sqrt(2 * jumpHeight * gravity);
    }

    /// <summary>
    /// This handless milestones and displays them.
    /// </summary>
    private void UpdateMilestone()
    {
        // Skipped in the tutorial. The distance is truncated to whole meters and must equal
        // nextMilestone exactly. 250, 500 and 750 come from the first branch; 1000 falls into the
        // second branch, after which the targets become 1500, 2000 and so on.
        if (!DataManager.Instance.isTutorialOn)
        {
            if (DistanceTravelled > 1 && DistanceTravelled < 1000)
            {
                if ((int)DistanceTravelled == nextMilestone)
                {
                    Lanbenex.UIManager.Instance.hudUIState.ShowAchievmentMsg((int)DistanceTravelled + "m");
                    nextMilestone += 250;
                }
            }
            else if (DistanceTravelled >= 1000)
            {

                if ((int)DistanceTravelled == nextMilestone)
                {
                    Lanbenex.UIManager.Instance.hudUIState.ShowAchievmentMsg((int)DistanceTravelled + "m");
                    nextMilestone += 500;
                }
            }
        }
    }

    /// <summary>
    /// This handles the achievments per run.
    /// </summary>
    private void CheckDistanceAchievments()
    {
        // Every distance here is measured from NumberOfTripStartDistance in the achievement
        // progress data. The first group needs zero coins this run, and the second needs a
        // NumberOfTripsWithoutDying count of zero. Both run every physics step, so an achievement
        // keeps being reported as completed once its distance is passed.
        if (DataManager.Instance.thisRunCoins == 0)
        {
            if (DistanceTravelled - GameManager.Instance.DataForAchievementsProgress.NumberOfTripStartDistance > 1000)
            {
                AchievementManager.Instance.SetAchievmentCompleted("Run 1,000 meters without collecting any stars");
            }

            if (DistanceTravelled - GameManager.Instance.DataForAchievementsProgress.NumberOfTripStartDistance > 2000)
            {
                AchievementManager.Instance.SetAchievmentCompleted("Run 2,000 meters without collecting any stars");
            }

            if (DistanceTravelled - GameManager.Instance.DataForAchievementsProgress.NumberOfTripStartDistance > 4000)
            {
                AchievementManager.Instance.SetAchievmentCompleted("Run 4,000 meters without collecting any stars");
            }

            if (DistanceTravelled - GameManager.Instance.DataForAchievementsProgress.NumberOfTripStartDistance > 8000)
            {
                AchievementManager.Instance.SetAchievmentCompleted("Run 8,000 meters without collecting any stars");
            }

            if (DistanceTravelled - GameManager.Instance.DataForAchievementsProgress.NumberOfTripStartDistance > 10000)
            {
                AchievementManager.Instance.SetAchievmentCompleted("Run 10,000 meters without collecting any stars");
            }
        }

        if (GameManager.Instance.DataForAchievementsProgress.NumberOfTripsWithoutDying == 0)
        {
            if (DistanceTravelled - GameManager.Instance.DataForAchievementsProgress.NumberOfTripStartDistance > 1000)
            {
                AchievementManager.Instance.SetAchievmentCompleted("Run 1,000 meters without tripping");
            }

            if (DistanceTravelled - GameManager.Instance.DataForAchievementsProgress.NumberOfTripStartDistance > 4000)
            {
                AchievementManager.Instance.SetAchievmentCompleted("Run 4,000 meters without tripping");
            }

            if (DistanceTravelled - GameManager.Instance.DataForAchievementsProgress.NumberOfTripStartDistance > 16000)
            {
                AchievementManager.Instance.SetAchievmentCompleted("Run 16,000 meters without tripping");
            }
        }
    }

    /// <summary>
    /// This is the toughest and maybe most important function in the whole project, try to understand this feature by feature and line by line.
    /// </summary>
    private void FixedUpdate()
    {
        // Nothing moves unless a game manager with a state exists, the state is not the main menu,
        // this controller is not paused, and the state is playing the game or the tutorial.
        if (GameManager.Instance == null)
            return;

        if (GameManager.Instance.currentState == null)
            return;
        if (GameManager.Instance.currentState.Name == "showingMainMenu")
            return;
        if (isPaused)
        {
            return;
        }
        if (GameManager.Instance.currentState.Name != "playingGame" && GameManager.Instance.currentState.Name != "playingTutorial")
            return;

        // Milestones and distance achievements are checked before this step's movement is added to
        // the distance.
        UpdateMilestone(); // for milestone updates
        CheckDistanceAchievments(); // for achievments every run

        // On the ground the velocity is rebuilt from forward speed, which drops any downward speed
        // built up by gravity; tilt and the jump queue window are reset too.
        if (controller.isGrounded)
        {
            if (runOnWallQueued)
            {
                player.StartRunOnWall(wallStartPos, wallEndPos);
                runOnWallQueued = false;
            }
            moveDirection = transform.forward * speed;
            ResetTilt();
            canQueueInputOnJump = false;
        }
        else
        {
            // In the air, holding the Space key uses an open queue window to set
            // player.jumpQueued, and closing the window makes it count once.
            if (Input.GetKey(KeyCode.Space))
            {
                if (canQueueInputOnJump)
                {
                    player.jumpQueued = true;
                    canQueueInputOnJump = false;
                }
            }

      
            if (GameManager.Instance != null)
            {
                if (GameManager.Instance.currentState != null)
                {
                    if (GameManager.Instance.currentState.Name == "playingGame" || GameManager.Instance.currentState.Name == "playingTutorial")
                    {
                        // Falling more than 20 units below the current segment center ends the run
                        // unless the player is Idle. The character is hidden; the tutorial then
                        // ends the game, while normal play shows the after-death menu.
                        if (transform.position.y < currentSegmentCenter.y - 20f)
                        {
                            if (player.currentState.Name != "Idle")
                            {
                                player.Characters[GameManager.Instance.SelectedPlayerIndex].gameObject.SetActiveRecursively(false);
                                if (DataManager.Instance.isTutorialOn)
                                {
                                    GameManager.Instance.EndGame();
                                }
                                else
                                {
                                    Lanbenex.UIManager.Instance.AfterDeathMenuShowLogic();
                                }
                            }
                        }
                    }
                }
            }
        }
        if (!isPaused)
        {
            // Keeps only the lateral part of the segment center, using the absolute components of
            // the right vector as a mask. When facing along z, right lies along x, so tempCenter
            // holds the center's x and zero elsewhere.
            Vector3 tempCenter = new Vector3(currentSegmentCenter.x * Mathf.Abs(transform.right.x), 0, currentSegmentCenter.z * Mathf.Abs(transform.right.z));
            if (player.currentState != null && (player.currentState.Name == "StartingRunOnWall" && player.currentState.Name == "EndingRunOnWall"))
            {
                playerCenterPos = new Vector3(transform.position.x * Mathf.Abs(transform.forward.x), playerCenterPos.y, transform.position.z * Mathf.Abs(transform.forward.z));
                playerCenterPos = playerCenterPos + tempCenter;
            }
            else
            {
                // The same masking with the forward vector keeps the player's own progress along
                // the road and its height; adding tempCenter gives the road center at the player's
                // current point.
                playerCenterPos = new Vector3(transform.position.x * Mathf.Abs(transform.forward.x), transform.position.y, transform.position.z * Mathf.Abs(transform.forward.z));
                playerCenterPos = playerCenterPos + tempCenter;
            }
            deviceTilt = Vector3.zero;
            deviceTilt = Input.acceleration;
            if (tripDirection == TripDirections.none)
            {
                // Device acceleration x is scaled by 5, rounded to tenths and clamped, so tilt
                // moves in steps of 0.1 between -1 and 1. For example, 0.137 becomes 6.85, which
                // rounds to 7 and gives 0.7. Faster running gives stiffer steering: a speed of 20
                // yields a damping of 3 + 0.5 * 3 = 4.5.
                deviceTilt.x = Mathf.Round(deviceTilt.x * 5 * 10) / 10f;
                deviceTilt.x = Mathf.Clamp(deviceTilt.x, -1f, 1f);

                tiltDamping = 3 + (speed / 40f) * 3;
            }
            else
            {
                if (tripDirection == TripDirections.left)
                {
                    // A trip overrides the device with a tilt of 1.2 toward the chosen side,
                    // beyond the normal limit of 1, and raises damping to 10 so the player is
                    // pushed sideways quickly.
                    deviceTilt.x = -1.2f;
                    tiltDamping = 10f;
                }
                else
                {
                    deviceTilt.x = 1.2f;
                    tiltDamping = 10f;
                }
            }

            float laneCoord;
            // A near-zero x in the masked center is read as the lateral axis being z, so the lane
            // coordinate is built on z; otherwise it is built on x. Example: center x 5, tilt 0.5
            // and right along +x give 5 + 0.5 * 0.825 = 5.4125.
            if (Mathf.Abs(tempCenter.x) < 0.001f)
            {
                laneCoord = tempCenter.z + deviceTilt.x * pathWidth * transform.right.z;
            }
            else
            {
                laneCoord = tempCenter.x + deviceTilt.x * pathWidth * transform.right.x;
            }

            // The lane coordinate is placed back on the lateral axis and combined with the
            // player's forward position and height to form the point steered toward.
            Vector3 laneCenterCoord = new Vector3(laneCoord * Mathf.Abs(transform.right.x), 0, laneCoord * Mathf.Abs(transform.right.z));
            Vector3 forwardPos = new Vector3(transform.position.x * Mathf.Abs(transform.forward.x), transform.position.y, transform.position.z * Mathf.Abs(transform.forward.z));
            debugMsg = "deviceTilt" + deviceTilt.x + ", laneCenterCoord: " + laneCoord + ", Segment Center: " + currentSegmentCenter;
            //Make sure Player is not Idle or Dying or Falling
            if (player.currentState != null &&
                (player.currentState.Name != "StartingRunOnWall" && player.currentState.Name != "RunningOnWall" && player.currentState.Name != "EndingRunOnWall"
                && player.currentState.Name != "Idle" && player.currentState.Name != "TrippingToDeath"
                && player.currentState.Name != "NoSlideToDeath" && player.currentState.Name != "NoJumpToDeath" && player.currentState.Name != "BadJumpToDeath" && player.currentState.Name != "Falling"))
            {

                // Steering happens only outside wall runs, idle, falling and the death states; in
                // those states the else branch drops any trip in progress. Each step the Lerp
                // moves the player part of the way to the lane point, by (tiltDamping +
                // forceTiltFactor) times the step time: 4.5 * 0.02 gives 9 percent.
                Vector3 TargetPos = new Vector3(laneCenterCoord.x + forwardPos.x,
                                         laneCenterCoord.y + forwardPos.y,
                                         laneCenterCoord.z + forwardPos.z);
                transform.position = Vector3.Lerp(transform.position, TargetPos, (tiltDamping + forceTiltFactor) * Time.deltaTime);
                // A trip has two stages. Within 0.15 of the forced lane point, player.Trip is
                // called once and tripOnce is set; later, within 0.1, tripDirection and tripOnce
                // are cleared so device tilt takes over again. If tripping is disabled for the
                // category, tripOnce is set without calling Trip, and the direction then clears
                // the same way.
                if (SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled && !tripOnce
                    && tripDirection != TripDirections.none && Vector3.Distance(transform.position, TargetPos) < 0.15f)
                {
                    player.Trip();
                    tripOnce = true;
                }
                else if (tripDirection != TripDirections.none && tripOnce
                    && Vector3.Distance(transform.position, TargetPos) < 0.1f)
                {
                    tripDirection = TripDirections.none;
                    tripOnce = false;
                }
                else if (!SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled
                    && tripDirection != TripDirections.none && Vector3.Distance(transform.position, TargetPos) < 0.15f)
                {
                    tripOnce = true;
                }
            }
            else
            {
                if (tripDirection != TripDirections.none)
                    tripDirection = TripDirections.none;
            }

            // Skipped while gravity is zero, which would otherwise divide speed by zero. Faster
            // running falls a little faster: gravity 30 at speed 20 subtracts 30 + 20/30, about
            // 30.67, per second.
            if (gravity != 0f)
                moveDirection.y -= (gravity + (speed / gravity)) * Time.deltaTime;

            if (player.currentState != null &&
                (player.currentState.Name != "NoJumpToDeath" && player.currentState.Name != "NoSlideToDeath" && player.currentState.Name != "BadJumpToDeath"
                && player.currentState.Name != "Idle" && player.currentState.Name != "TrippingToDeath"))
            {
                // Outside idle and the death states, the target speed rises by acceleration on
                // each physics step while it is below MaxSpeed, and Speed eases toward that
                // target.
                if (wantedSpeed < MaxSpeed)
                    wantedSpeed += acceleration;
                if (Speed != wantedSpeed)
                {
                    Speed = Mathf.Lerp(Speed, wantedSpeed, speedDamping * Time.deltaTime);
                }
            }
            //update speed gradually
            if (willTurn)
            {
                // A pending turn fires once the player passes turnCenter along its direction of
                // travel. Facing along x with a forward x of zero or more, it fires when x exceeds
                // turnCenter.x; with a negative forward x, it fires when x drops below. Until then
                // normal movement continues, and on the step it fires, Turn replaces that step's
                // Move.
                if (Mathf.Abs(tempCenter.x) < 0.001f)
                {
                    if ((transform.forward.x >= 0 && transform.position.x > turnCenter.x) || (transform.forward.x < 0 && transform.position.x < turnCenter.x))
                        Turn(deviceTilt.x); // Normal Turn
                    else
                        controller.Move(moveDirection * Time.deltaTime);
                }
                else
                {
                    if ((transform.forward.z >= 0 && transform.position.z > turnCenter.z) || (transform.forward.z < 0 && transform.position.z < turnCenter.z))
                        Turn(deviceTilt.x); // Normal Turn
                    else
                        controller.Move(moveDirection * Time.deltaTime);
                }
            }
            else
            {
                controller.Move(moveDirection * Time.deltaTime);
            }



            // Distance and score come from Speed times the step time. At speed 20 and a 0.02 s
            // step that is 0.4 m of distance, and with a multiplier of 2, 0.8 of score. The same
            // raw step is reported to the missions and achievements managers.
            float distanceStep = Speed * Time.deltaTime; // increment dist travel	
            distanceTravelled += distanceStep;
            LevelDistanceScore += distanceStep * GameManager.Instance.GetMutiplier();
            MissionsManager.Singleton.Fetch(MissionEnum.OneMeters, distanceStep);
            MissionsManager.Singleton.Fetch(MissionEnum.TotalMeters, distanceStep);
            MissionsManager.Singleton.Fetch(MissionEnum.DailyMission1, distanceStep);
            AchievementsManager.Singleton.Fetch(AchievementEnum.OneMeters, distanceStep);
            AchievementsManager.Singleton.Fetch(AchievementEnum.TotalMeters, distanceStep);
        }
        // The camera target follows on every physics step except during the three obstacle death
        // states, when the game is paused or when no camera target is set.
        if (player.currentState != null && (cameraTarget != null && !GameManager.Instance.IsPaused()) && (player.currentState.Name != "NoJumpToDeath" && player.currentState.Name != "NoSlideToDeath" && player.currentState.Name != "BadJumpToDeath"))
        {
            UpdateCameraTargetPosition(); // update the camera relative to the player's position
        }
    }

    /// <summary>
    /// Last follow direction and camera target position computed by UpdateCameraTargetPosition.
    /// </summary>
    Vector3 dir, camPos;
    /// <summary>
    /// this just updates the camera position relative to how we want it to be.
    /// </summary>
    internal void UpdateCameraTargetPosition()
    {
        Mathf.Clamp(camPosAngle, 0, 90);
        // camPosAngle/90 sets how far the direction bends upward; 45 degrees gives 0.5, halfway
        // between the horizontal follow direction and straight up.
        float lerpVal = camPosAngle / 90f;
        Vector3 camPointerOnY = new Vector3(cameraTarget.position.x,
                                            transform.position.y,
                                            cameraTarget.position.z);
        // The direction from the player center toward the current target is taken at the player's
        // height, so it starts horizontal. It is then pulled 10 percent toward behind the player
        // on every call, so the camera swings behind gradually after a turn.
        dir = (camPointerOnY - playerCenterPos).normalized;
        dir = Vector3.Lerp(dir, -transform.forward, 0.10f);
        dir = Vector3.Lerp(dir, transform.up, lerpVal).normalized;

        // The target sits camDist along that direction from the road center at height zero, with
        // 0.5 extra distance while the player state is Jumping.
        camPos = new Vector3(playerCenterPos.x, 0, playerCenterPos.z) + dir * ((player.currentState.Name != "Jumping") ? camDist : camDist + 0.5f);

        cameraTarget.position = camPos;
    }

    private void CameraFix()
    {
        // Recomputes the road-center point the same way FixedUpdate does, then moves the camera
        // target and asks the main camera object to refresh through an UpdateCamera message.
        Vector3 tempCenter = new Vector3(currentSegmentCenter.x * Mathf.Abs(transform.right.x), 0, currentSegmentCenter.z * Mathf.Abs(transform.right.z));
        playerCenterPos = new Vector3(transform.position.x * Mathf.Abs(transform.forward.x), transform.position.y, transform.position.z * Mathf.Abs(transform.forward.z));
        playerCenterPos = playerCenterPos + tempCenter;
        UpdateCameraTargetPosition();
        Camera.mainCamera.gameObject.SendMessage("UpdateCamera");
    }
    /// <summary>
    /// This function keeps track of the current segment's center, so the world knows,,
    /// </summary>
    /// <param name="segmentCenter"></param>
    private void UpdateSegmentInfo(Vector3 segmentCenter)
    {
        // Sets the segment center used for lateral steering, the fall-death line and the lane
        // placement after a turn.
        currentSegmentCenter = segmentCenter;
    }

    /// <summary>
    /// If anyone needs the player's current segment center
    /// </summary>
    /// <returns></returns>
    public Vector3 GetSegmentCenter()
    {
        return currentSegmentCenter;
    }

    /// <summary>
    /// For calculating the player's movement when he jumps.
    /// </summary>
    private void CalculateJumpSpeed()
    {
        // Launch velocity: the speed from CalculateJumpVerticalSpeed along the player's up, plus
        // the current Speed forward.
        moveDirection = transform.up * CalculateJumpVerticalSpeed() + transform.forward * Speed;
    }

    /// <summary>
    /// For disabling turn input
    /// </summary>
    private void DisableTurnInput()
    {
        allowTurnInput = false;
    }

    /// <summary>
    ///  For enabling turn input
    /// </summary>
    /// <param name="turningSegment"></param>
    private void AllowTurnInput(bool turningSegment)
    {
        // Turn swipes are accepted only when the argument is true; each call also counts one more
        // segment crossed.
        allowTurnInput = turningSegment;

        SegmentsCrossed++;
    }

    /// <summary>
    /// For autoTurns
    /// </summary>
    /// <param name="direction"></param>
    private void AutoTurn(Segment.TurnDirections direction)
    {
        // Sets the turn request as a swipe would, but without checking allowTurnInput. For
        // LeftOrRight, the integer Random.Range excludes its upper bound, so val is -1 or 0: -1
        // picks right and 0 picks left. Any other direction leaves the request unchanged.
        if (direction == Segment.TurnDirections.Right)
        {
            TurningDirection = Segment.TurnDirections.Right;
            turningVector = transform.right;
        }
        else if (direction == Segment.TurnDirections.LeftOrRight)
        {
            int val = UnityEngine.Random.Range(-1, 1);
            if (val < 0)
            {
                TurningDirection = Segment.TurnDirections.Right;
                turningVector = transform.right;
            }
            else
            {
                TurningDirection = Segment.TurnDirections.Left;
                turningVector = -transform.right;
            }
        }
        else if (direction == Segment.TurnDirections.Left)
        {
            TurningDirection = Segment.TurnDirections.Left;
            turningVector = -transform.right;
        }
    }

    public void ActivateTurnAt(Vector3 position)
    {
        // Only arms the turn; FixedUpdate performs it after the player passes this position.
        willTurn = true;
        turnCenter = position;
    }

    public void ActivateTurn(Vector3 position)
    {
        // Rotates on the spot without moving, keeping the current controller speed and redirecting
        // it along the new forward. The turn requests and the armed turn are cleared even when no
        // rotation happens, for example while falling or tripping to death.
        allowTurnInput = false;
        if (turningVector != Vector3.zero && player.currentState.Name != "Falling" && player.currentState.Name != "TrippingToDeath")
        {
            float initialMag = controller.velocity.magnitude;
            moveDirection = Vector3.zero;
            controller.enabled = false;
            transform.forward = turningVector;
            controller.enabled = true;
            moveDirection = transform.forward * initialMag;
            MissionsManager.Singleton.Fetch(MissionEnum.OneTurn);
            AchievementsManager.Singleton.Fetch(AchievementEnum.OneTurn);
        }
        turningVector = Vector3.zero;
        turningDirection = Segment.TurnDirections.None;
        willTurn = false;
    }

    public void Turn(float inTilt)
    {
        allowTurnInput = false;
        // Snaps the player to the turn center and faces the new direction. The position is then
        // rebuilt as lateral steering does it: the coordinate along travel comes from the turn
        // center, and the lateral one is the segment center plus the tilt offset. The player
        // therefore lands in the lane that matches the present tilt, and the previous speed
        // magnitude carries over along the new forward.
        if (turningVector != Vector3.zero && player.currentState.Name != "Falling")
        {
            float initialMag = controller.velocity.magnitude;
            moveDirection = Vector3.zero;
            // The controller is disabled while the transform is set directly and enabled again
            // afterwards, so the direct position changes are not overridden by the
            // CharacterController.
            controller.enabled = false;
            transform.position = new Vector3(turnCenter.x, transform.position.y, turnCenter.z);
            transform.forward = turningVector;

            Vector3 tempCenter = new Vector3(currentSegmentCenter.x * Mathf.Abs(transform.right.x), 0, currentSegmentCenter.z * Mathf.Abs(transform.right.z));
            Vector3 laneCenterCoord = new Vector3(tempCenter.x + inTilt * pathWidth * transform.right.x, 0, tempCenter.z + inTilt * pathWidth * transform.right.z);


            transform.position = new Vector3(transform.position.x * Mathf.Abs(transform.forward.x), transform.position.y, transform.position.z * Mathf.Abs(transform.forward.z));
            transform.position += laneCenterCoord;
            controller.enabled = true;
            MissionsManager.Singleton.Fetch(MissionEnum.OneTurn);
            AchievementsManager.Singleton.Fetch(AchievementEnum.OneTurn);
            // Unlike ActivateTurn, a turn made here also adds to the achievement progress turn
            // count.
            GameManager.Instance.DataForAchievementsProgress.NumberOfTurns++;


            moveDirection = transform.forward * initialMag;
        }
        turningVector = Vector3.zero;
        turningDirection = Segment.TurnDirections.None;
        willTurn = false;
    }

    /// <summary>
    /// pausing
    /// </summary>
    private void Pause()
    {
        // Stops FixedUpdate before any movement; this flag is the only thing changed.
        isPaused = true;
    }


    /// <summary>
    /// unpausing
    /// </summary>
    private void Unpause()
    {
        isPaused = false;
    }

    /// <summary>
    /// for death of the player
    /// </summary>
    /// <param name="deathObject"></param>
    /// <param name="showSmoke"></param>
    public void Die(object deathObject, bool showSmoke = true)
    {
        // Ignored unless the UI manager exists and its HUD is active. Before branching, it stops
        // wall-run queueing, blocks the pause menu, turns off the dust, resets the trip handler,
        // disables player input and hides both boost sprites, then logs a death event naming the
        // level or the tutorial through PluginsManager.
        if (Lanbenex.UIManager.Instance == null || !Lanbenex.UIManager.Instance.hudUIState.isActived)
            return;

        runOnWallQueued = false;
        DataManager.Instance.canShowPauseMenu = false;
        Lanbenex.UIManager.Instance.hudUIState.DisableDust();
        TripHandlerScript.Instance.Reset();
        enablePlayerInput = false;
        if (Lanbenex.UIManager.Instance.hudUIState != null)
        {
            if (Lanbenex.UIManager.Instance.hudUIState.boostSprite != null && Lanbenex.UIManager.Instance.hudUIState.boostSprite.activeSelf)
            {
                Lanbenex.UIManager.Instance.hudUIState.boostSprite.SetActive(false);
            }

            if (Lanbenex.UIManager.Instance.hudUIState.megaBoostSprite != null && Lanbenex.UIManager.Instance.hudUIState.megaBoostSprite.activeSelf)
            {
                Lanbenex.UIManager.Instance.hudUIState.megaBoostSprite.SetActive(false);
            }
        }
        if (DataManager.Instance.isTutorialOn)
        {
            PluginsManager.Flurry_LogEvent("Death_Level:Tutorial");
            Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Level:Tutorial");
        }
        else
        {
            PluginsManager.Flurry_LogEvent("Death_Level:" + DifficultyManager.Instance.currentLevel.LevelName);
        }
        if (TripHandlerScript.Instance != null)
        {
            TripHandlerScript.Instance.Reset();
        }
        // Without an active resurrection power-up, every power-up is cleared and the cause of
        // death is stored. With one, the death is absorbed: the power-up is cancelled, half a
        // second of invisibility is granted, the character is hidden and the game paused. Smoke
        // may be placed at the screen center at the player's distance, and the respawn runs 3
        // seconds later with smoke or 0.1 without.
        if (!PowerUpsManager.Instance.IsRessurectionActivated)
        {
            PowerUpsManager.Instance.ClearAll();
            this.deathObject = deathObject as GameObject;
        }
        else
        {
            runOnWallQueued = false;
            allowTurnInput = false;
            tripDirection = TripDirections.none;
            this.deathObject = deathObject as GameObject;
            PowerUpsManager.Instance.CancelPickedPowerUp(PowerUpTypes.Ressurection);
            GameManager.Instance.UnpauseGame();
            PowerUpsManager.Instance.PickedPowerUp(PowerUpTypes.Invisibility, 0.5f);
            player.Characters[GameManager.Instance.SelectedPlayerIndex].gameObject.SetActiveRecursively(false);
            GameManager.Instance.PauseGame();
            if (deathSmokePrefab != null && showSmoke)
            {
                Vector3 pos = (Camera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2,
                                                                                Screen.height / 2,
                                                                                (Vector3.Distance(Camera.mainCamera.transform.position, transform.position)))));
                Instantiate(deathSmokePrefab, pos, Quaternion.identity);
            }

            if (showSmoke)
            {
                Invoke("RepositionPlayerForRessurection", 3);
            }
            else
            {
                Invoke("RepositionPlayerForRessurection", 0.1f);
            }

            return;
        }

        // The outcome is chosen by component: first an Obstacle that names a required action, then
        // a DeathTrigger, then a TripHandlerScript, then anything else. The Obstacle branch checks
        // whether the player was doing that action: for a Jump obstacle the player dies for not
        // jumping, or for a bad jump if it was Jumping. deathObject must be a GameObject here,
        // since it is cast and dereferenced.
        Obstacle obstacle = (deathObject as GameObject).GetComponent<Obstacle>();
        if (obstacle != null && obstacle.mainActionForDeathAnimation != Obstacle.ObstacleAvoidanceActions.None)
        {
            switch (obstacle.mainActionForDeathAnimation)
            {
                case Obstacle.ObstacleAvoidanceActions.Jump:
                    if (player.currentState.Name != "Jumping")
                        player.DieForNotJumping();
                    else
                        player.DieForBadJump();
                    EnemiesHandlerScript.Instance.Reset();
                    break;
                case Obstacle.ObstacleAvoidanceActions.JumpOrSlide:
                    // For JumpOrSlide, Running counts as not jumping and Jumping as a bad jump.
                    // Any other state hides the character and ends the run directly.
                    if (player.currentState.Name == "Running")
                        player.DieForNotJumping();
                    else if (player.currentState.Name == "Jumping")
                        player.DieForBadJump();
                    else
                    {
                        player.Characters[GameManager.Instance.SelectedPlayerIndex].gameObject.SetActiveRecursively(false);
                        if (DataManager.Instance.isTutorialOn)
                        {
                            GameManager.Instance.EndGame();
                        }
                        else
                        {
                            Lanbenex.UIManager.Instance.AfterDeathMenuShowLogic();
                        }
                    }
                    EnemiesHandlerScript.Instance.Reset();
                    break;
                case Obstacle.ObstacleAvoidanceActions.Slide:
                    {
                        // A Slide obstacle gives the slide death to a player who was not sliding.
                        // A sliding player is respawned if resurrection is active; otherwise the
                        // run ends.
                        if (player.currentState.Name != "Sliding")
                            player.DieForNotSliding();
                        else if (PowerUpsManager.Instance.IsRessurectionActivated)
                        {
                            RepositionPlayerForRessurection();
                        }
                        else
                        {
                            player.Characters[GameManager.Instance.SelectedPlayerIndex].gameObject.SetActiveRecursively(false);
                            if (DataManager.Instance.isTutorialOn)
                            {
                                GameManager.Instance.EndGame();
                            }
                            else
                            {
                                Lanbenex.UIManager.Instance.AfterDeathMenuShowLogic();
                            }
                        }
                        EnemiesHandlerScript.Instance.Reset();
                        break;
                    }
                default:
                    {
                        if (PowerUpsManager.Instance.IsRessurectionActivated)
                        {
                            RepositionPlayerForRessurection();
                        }
                        else
                        {
                            player.Characters[GameManager.Instance.SelectedPlayerIndex].gameObject.SetActiveRecursively(false);
                            if (DataManager.Instance.isTutorialOn)
                            {
                                GameManager.Instance.EndGame();
                            }
                            else
                            {
                                Lanbenex.UIManager.Instance.AfterDeathMenuShowLogic();
                            }
                        }
                        break;
                    }
            }
            PluginsManager.Flurry_LogEvent("Death_Manner:Obstacle");
            Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Level:Obstacle");
        }
        else if ((deathObject as GameObject).GetComponent<DeathTrigger>() != null)
        {
            // Hitting a DeathTrigger starts a fall that uses the trigger's deadDrop value.
            player.Fall((deathObject as GameObject).GetComponent<DeathTrigger>().deadDrop);
            PluginsManager.Flurry_LogEvent("Death_Manner:Falling");
            Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Manner:Falling");
            EnemiesHandlerScript.Instance.Reset();
        }
        else if ((deathObject as GameObject).GetComponent<TripHandlerScript>() != null)
        {
            GameManager.Instance.Player.TripToDie();
            Lanbenex.UIManager.Instance.hudUIState.ShowDust(DustCategories.OnDeath);
            PluginsManager.Flurry_LogEvent("Death_Manner:TripDeath");
            Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Level:TripDeath");
        }
        else
        {
            // Any other cause respawns the player when resurrection is active and otherwise uses
            // the trip death.
            if (PowerUpsManager.Instance.IsRessurectionActivated)
            {
                RepositionPlayerForRessurection();
            }
            else
            {
                GameManager.Instance.Player.TripToDie();
            }

            EnemiesHandlerScript.Instance.Reset();
        }
    }

    /// <summary>
    /// For ressurection of player.
    /// </summary>
    public void RessurectAfterDeath()
    {
        // Grants resurrection for 30 seconds and replays the stored death. With resurrection now
        // active, Die takes the absorbed-death branch without smoke, so the respawn follows after
        // 0.1 seconds.
        PowerUpsManager.Instance.PickedPowerUp(PowerUpTypes.Ressurection, 30f);
        Die(deathObject, false);


    }

    /// <summary>
    /// how should the player be reseted due to ressurection
    /// </summary>
    internal void RepositionPlayerForRessurection()
    {
        EnemiesHandlerScript.Instance.Reset();
        // Respawning slows the player by 7, but not below 15: 25 becomes 18, while 20 becomes 13
        // and is raised to 15.
        Speed -= 7;
        if (Speed < 15)
            Speed = 15;

        if (deathObject != null && deathObject.GetComponent<Obstacle>() != null)
        {
            Debug.Log("Death By Obstacles");
            // The obstacle's parent must carry a Segment. The player is placed on the segment line
            // beside its position, faced toward the segment's first next point and moved 4 units
            // ahead. If that spot is within 3 units of the segment's pivot, it moves to 1 unit
            // above the pivot and faces from the pivot to the next point instead.
            Segment tempSegment = deathObject.transform.parent.GetComponent<Segment>();
            Vector3 spawnPos = GetNearestPointOnSegment(tempSegment);
            transform.forward = (tempSegment.NextSegmentPoints[0].position - tempSegment.transform.position).normalized;

            spawnPos += transform.forward * 4;
            if (tempSegment.Pivot != null && Vector3.Distance(tempSegment.Pivot.position, spawnPos) < 3)
            {
                spawnPos = tempSegment.Pivot.position + Vector3.up * 1;
                transform.forward = (tempSegment.NextSegmentPoints[0].position - tempSegment.Pivot.position).normalized;
            }

            player.Ressurect(spawnPos);
        }
        else if (deathObject != null && deathObject.GetComponent<DeathTrigger>() != null)
        {
            Debug.Log("Death By Death Triggers");
            DeathTrigger tempDeathObject = deathObject.GetComponent<DeathTrigger>();
            Player.DeathType tempDType = tempDeathObject.deathType;

            // For DeathTrigger deaths, the trigger's parent supplies the segment and the trigger's
            // death type picks the respawn rule.
            Segment tempSegment = tempDeathObject.transform.parent.GetComponent<Segment>();
            switch (tempDType)
            {
                case Player.DeathType.FallDeath:
                    {
                        Debug.Log("Death Type FallDeath");
                        // Respawns 1 unit above the nearest segment point, or above the pivot when
                        // within 3 units of it. The pivot case also turns the player and moves
                        // both the camera and its target 5 units behind the player's current
                        // position.
                        Vector3 spawnPos = GetNearestPointOnSegment(tempSegment);
                        spawnPos += Vector3.up * 1.0f;
                        if (tempSegment.Pivot != null && Vector3.Distance(tempSegment.Pivot.position, spawnPos) < 3)
                        {
                            spawnPos = tempSegment.Pivot.position + Vector3.up * 1;
                            transform.forward = (tempSegment.NextSegmentPoints[0].position - tempSegment.Pivot.position).normalized;

                            Vector3 pos = transform.position - transform.forward * 5f;
                            cameraTarget.position = pos;
                            Camera.mainCamera.transform.position = pos;
                        }

                        player.Ressurect(spawnPos);
                        break;
                    }

                case Player.DeathType.FallInGap:
                    {
                        Debug.Log("Death Type FallInGap");
                        Vector3 spawnPos = GetNearestPointOnSegment(tempSegment);
                        spawnPos += Vector3.up * 1.0f;
                        if (tempSegment.Pivot != null && Vector3.Distance(tempSegment.Pivot.position, spawnPos) < 3)
                        {
                            spawnPos = tempSegment.Pivot.position + Vector3.up * 1;
                            transform.forward = (tempSegment.NextSegmentPoints[0].position - tempSegment.Pivot.position).normalized;

                            Vector3 pos = transform.position - transform.forward * 5f;
                            cameraTarget.position = pos;
                            Camera.mainCamera.transform.position = pos;
                        }

                        player.Ressurect(spawnPos);
                        break;
                    }

                case Player.DeathType.HitObstacleDeath:
                    {
                        Debug.Log("Death Type HitObstacleDeath");
                        // Hitting an obstacle respawns 4 units further along a world axis, so the
                        // player does not reappear at the obstacle itself.
                        Vector3 spawnPos = GetNearestPointOnSegment(tempSegment, true);
                        spawnPos.y += 1.0f;
                        if (tempSegment.Pivot != null && Vector3.Distance(tempSegment.Pivot.position, spawnPos) < 3)
                        {
                            spawnPos = tempSegment.Pivot.position + Vector3.up * 1;
                            transform.forward = (tempSegment.NextSegmentPoints[0].position - tempSegment.Pivot.position).normalized;


                            Vector3 pos = transform.position - transform.forward * 5f;
                            cameraTarget.position = pos;
                            Camera.mainCamera.transform.position = pos;
                        }
                        Debug.Log("SpawnPos:" + spawnPos);
                        player.Ressurect(spawnPos);
                        break;
                    }

                case Player.DeathType.FallAtTurn:
                    {
                        Debug.Log("Death Type FallAtTurn");
                        // A fall at a turn always respawns above the pivot, facing the first next
                        // point's forward, and keeps the controller speed in that direction. The
                        // pivot collider's bounds center becomes the new segment center. If the
                        // segment has more than one next point, a RightTurn segment chooses path 1
                        // and others path 0. The pivot must exist here, since it is used without a
                        // check.
                        float initialMag = controller.velocity.magnitude;
                        moveDirection = Vector3.zero;

                        allowTurnInput = false;
                        turningVector = Vector3.zero;
                        turningDirection = Segment.TurnDirections.None;


                        Vector3 spawnPos = tempSegment.Pivot.position + Vector3.up * 1;
                        Bounds pivot;
                        pivot = tempSegment.Pivot.GetComponent<Collider>().bounds;
                        UpdateSegmentInfo(pivot.center);
                        transform.forward = tempSegment.NextSegmentPoints[0].forward;
                        moveDirection = transform.forward * initialMag;
                        Vector3 pos = transform.position - transform.forward * 5f;
                        cameraTarget.position = pos;
                        Camera.mainCamera.transform.position = pos;

                        if (tempSegment.NextSegmentPoints.Count > 1)
                        {
                            if (tempSegment.segmentType == Segment.SegmentTypes.RightTurn)
                            {
                                SegmentsGenerator.Instance.ChoosePath(1);
                            }
                            else
                            {
                                SegmentsGenerator.Instance.ChoosePath(0);
                            }
                        }
                        player.Ressurect(spawnPos);
                        break;
                    }
            }
        }
        else if (deathObject != null && deathObject.GetComponent<TripHandlerScript>() != null)
        {
            Debug.Log("Death by Enemies");
            // Enemy deaths respawn at the road-center point under the player.
            Vector3 spawnPos = PlayerCenterPos;
            player.Ressurect(spawnPos);
        }
        else
        {
            Debug.LogError("Unknown Death Scenario!");
        }
    }

    /// <summary>
    /// gets the near most point on the nearest segment on death, so the player doesn't really appear out of middle
    /// </summary>
    /// <param name="segment"></param>
    /// <param name="avoidObstacle"></param>
    /// <returns></returns>
    private Vector3 GetNearestPointOnSegment(Segment segment, bool avoidObstacle = false)
    {
        // Keeps the player's coordinate along its direction of travel and takes the other
        // horizontal coordinate from the segment origin, 2 units above it. When facing mostly
        // along x (absolute forward x above 0.5) x is kept, otherwise z. avoidObstacle adds 4
        // along that axis in the positive world direction.
        Vector3 spawnPos = transform.position;
        if (Mathf.Abs(transform.forward.x) > 0.5f)
        {
            spawnPos = new Vector3(spawnPos.x, segment.transform.position.y + 2, segment.transform.position.z);
            if (avoidObstacle)
            {
                spawnPos += new Vector3(4, 0, 0);
            }
        }
        else
        {
            spawnPos = new Vector3(segment.transform.position.x, segment.transform.position.y + 2, spawnPos.z);
            if (avoidObstacle)
            {
                spawnPos += new Vector3(0, 0, 4);
            }
        }

        return spawnPos;
    }

    /// <summary>
    /// Check if the player is grounded or not.
    /// </summary>
    /// <returns></returns>
    internal bool IsGrounded()
    {
        return controller.isGrounded;
    }

    /// <summary>
    /// For activating Turbo Run
    /// </summary>
    /// <param name="speedBoost"></param>
    internal void ActivateTurboSpeed(int speedBoost)
    {
        // Saves the current target speed so DeactivateTurboSpeed can restore it, sets both the
        // target and the current speed to the boost value, and restarts the looping fire-speed
        // sound.
        speedAtTurbo = wantedSpeed;
        PowerUpEffectManager.instance.ActivatePowerUp(PowerUpTypes.TurboRun);
        wantedSpeed = Speed = speedBoost;
        SoundsManager.Instance.StopSound(SoundsManager.LevelSoundsEnum.FireSpeedLoop);
        SoundsManager.Instance.PlaySoundEffect(SoundsManager.LevelSoundsEnum.FireSpeedLoop, true);
    }

    /// <summary>
    /// For deactivating Turbo Run
    /// </summary>
    /// <param name="speedBoost"></param>
    internal void DeactivateTurboSpeed(int speedBoost)
    {
        wantedSpeed = speedAtTurbo;
        // Restores the saved target and starts 10 below it, but never below startSpeed. With
        // startSpeed 20, a saved 35 gives 25 and a saved 28 gives 20.
        Speed = (speedAtTurbo - 10) < startSpeed ? startSpeed : speedAtTurbo - 10;
        speedAtTurbo = 0;
    }

    /// <summary>
    /// Turbo run warning
    /// </summary>
    /// <param name="speedBoost"></param>
    private void TurboSpeedWarningSpeed(int speedBoost)
    {
        // Halves the target speed ahead of turbo ending, so a boost of 40 gives a target of 20,
        // and warns the segments unless invisibility is active.
        wantedSpeed = speedBoost * 0.5f;
        if (!PowerUpsManager.Instance.IsInvisibilityActivated)
        {
            SegmentsGenerator.Instance.BroadcastMessage("TurboRunWarning", SendMessageOptions.DontRequireReceiver);
        }
        player.SetNormalSpeedTurboRun();
        PowerUpEffectManager.instance.TogglePowerUp(PowerUpTypes.TurboRun);
    }

    /// <summary>
    /// Invisibility warning
    /// </summary>
    internal void InvisibilityWarning()
    {
        // Sends the same TurboRunWarning broadcast used for turbo, but only when boost is not
        // active.
        if (!PowerUpsManager.Instance.IsBoostActivated)
        {
            SegmentsGenerator.Instance.BroadcastMessage("TurboRunWarning", SendMessageOptions.DontRequireReceiver);

        }
        PowerUpEffectManager.instance.TogglePowerUp(PowerUpTypes.Invisibility);
    }

    /// <summary>
    /// Retreive the jump height & promp animation speed based on ti
    /// </summary>
    /// <param name="height"></param>
    public void SetJumpHeight(float height)
    {
        // Sets the height used by CalculateJumpVerticalSpeed for later jumps and lets Player match
        // the jump animation speed to it.
        jumpHeight = height;
        player.AdjustJumpAnimationSpeed(height);
    }

    internal void ReduceJumpSpeed(bool reduce)
    {
        doReduceJumpSpeed = reduce;
    }

    internal void DisableTrippingInput()
    {
        allowTrippingInput = false;
    }

    internal void EnableTrippingInput()
    {
        allowTrippingInput = true;
    }

    internal void DisableGravity()
    {
        // Zero gravity also makes FixedUpdate skip its gravity step and makes
        // CalculateJumpVerticalSpeed return zero.
        gravity = 0;
    }

    internal void EnableGravity()
    {
        gravity = GravitySetting;
    }

    internal void EnableRunOnWallInput(RunOnWallTrigger.WallSide wallSide, Vector3 runStartPos, Vector3 runEndPos)
    {
        // Stores the side and the wall run's start and end points, which player.StartRunOnWall
        // receives when the matching swipe or a queued run arrives.
        this.wallSide = wallSide;
        this.wallEndPos = runEndPos;
        this.wallStartPos = runStartPos;
        allowRunOnWallInput = true;
    }

    internal void DisableRunOnWallInput()
    {
        allowRunOnWallInput = false;
    }

    Vector3 wallStartPos, wallEndPos;
    private float currentTilt;
    private float lastTilt;
    internal void SetCameraAccordingToJump()
    {
    }

    /// <summary>
    /// This function applies the settings for every Speed per level
    /// </summary>
    /// <param name="settings"></param>
    internal void ApplyPlayerSettings(DifficultyLevel.PlayerSettings settings)
    {
        // Level settings apply only when present, when their MaxSpeed is at most 40 and when the
        // current MaxSpeed is at least 15. A lower limit also caps wantedSpeed: MaxSpeed 30,
        // settings 25 and wantedSpeed 28 leave both at 25. A higher limit only raises MaxSpeed.
        if (settings != null && settings.MaxSpeed <= 40 && MaxSpeed >= 15)
        {
            if (settings.MaxSpeed < MaxSpeed)
                wantedSpeed = Mathf.Min(wantedSpeed, MaxSpeed = settings.MaxSpeed);
            else
                MaxSpeed = settings.MaxSpeed;
        }
    }

    /// <summary>
    /// none is the resting value; left and right last only for the length of a swipe-triggered
    /// trip.
    /// </summary>
    private enum TripDirections
    {
        left,
        right,
        none
    }
}
