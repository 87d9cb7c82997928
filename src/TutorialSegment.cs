/*
 * Shows tutorial UI for one configured lesson when the player first enters this segment's trigger.
 * OnTriggerEnter rejects entries whose object is more than 5 units from the segment, ignores any
 * entry after the first, forwards the rest to the base class, and calls PlayAnimation for a
 * Player-tagged object unless usesAnimationTriggers is set. PlayAnimation switches on lessonType.
 * Start lessons show a message, some lessons show an arrow, and most end lessons show praise and
 * log a completion event. TutorialEnd hands off to TutorialManager.
 */
using UnityEngine;
using Lanbenex;

public class TutorialSegment : Segment
{	
	/// <summary>
	/// Unity stores the chosen value by its integer position, so inserting members before existing
	/// ones changes the lesson of already configured segments.
	/// </summary>
	public enum LessonTypes
	{
		//Turn Lesson (Left-Right)
		TurnLeft,
		TurnRight,
		
		//Slide Lesson
		Slide,
		
		//Jump Lesson
		Jump,
		
		//Tilt Lesson
		Tilt,
		
		//Bonus Meter Lesson
		BonusMeter,
	
		StartTurnLesson,
		EndTurnLesson,
		
		StartSlideLesson,
		EndSlideLesson,
		
		StartJumpLesson,
		EndJumpLesson,
		
		StartTiltLesson,
		EndTiltLesson,
		
		StartBonusMeterLesson,
		EndBonusMeterLesson,
		
		StartWallRunLesson,
		LeftWallRun,
		RightWallRun,
		EndWallRunLesson,
		
		StartBreakableObstacleLesson,
		FatVaseObstacle,
		SlimVaseObstacle,
		EndBreakableObstacleLesson,
		
		FinalWords,
		TutorialEnd
	}
	
	public LessonTypes lessonType;
	
	/// <summary>
	/// Latch shared by OnTriggerEnter and EnterOnce; once true, every later entry returns before
	/// reaching the base class.
	/// </summary>
	private bool		enteredOnce = false;
	/// <summary>
	/// The new modifier hides the inherited member, so code holding a Segment-typed reference
	/// reaches the base member, not this field.
	/// </summary>
	public new bool		EnterOnce 
	{
		get { return enteredOnce; } 
		set { enteredOnce = value; }
	}
	
	/// <summary>
	/// When true, entries still reach the base class but never call PlayAnimation or set the latch;
	/// PlayAnimation, being public, is left to other callers.
	/// </summary>
	public bool			usesAnimationTriggers				= false;
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
	}
	
	protected override void InPivotTrigger()
	{
		base.InPivotTrigger();
	}
	
	protected override void OnTriggerEnter(Collider other) 
	{
		// Compares transform positions, not contact points: an object whose pivot sits 6 units
		// away is rejected even while overlapping the trigger.
		if ( Vector3.Distance(other.transform.position, transform.position) > 5)
		{
			Debug.Log("Illegal Trigger Enter avoided!");
			return;
		}
		
		// if Player enters trigger box, play animation
		if (enteredOnce) return;
		
		// Runs for any tag, before the Player check below.
		base.OnTriggerEnter(other);	
		
		if ( !usesAnimationTriggers )
		{
			if ( other.gameObject.tag == "Player" )
			{
				PlayAnimation();
				// Only a Player entry sets the latch, so other objects passing through leave the
				// lesson armed.
				enteredOnce = true;
			}
		}
	}
		
	public void PlayAnimation()
	{
		switch (lessonType)
		{
		case LessonTypes.TurnLeft:
			// Turn arrows depend on isTutorialOn, while the slide, jump and wall-run arrows below
			// are shown unconditionally.
			if(DataManager.Instance.isTutorialOn)
			{
				UIManager.Instance.tutorialUIState.ShowArrow(TutorialArrowsOptions.LeftArrow);
			}
			break;	
		case LessonTypes.TurnRight:
			if(DataManager.Instance.isTutorialOn)
			{
				UIManager.Instance.tutorialUIState.ShowArrow(TutorialArrowsOptions.RightArrow);
			}
			break;
		case LessonTypes.Slide:
			UIManager.Instance.tutorialUIState.ShowArrow(TutorialArrowsOptions.BackArrow);
			break;
		case LessonTypes.Jump:
			UIManager.Instance.tutorialUIState.ShowArrow(TutorialArrowsOptions.FrontArrow);
			break;
			
			
		case LessonTypes.StartTiltLesson:
			UIManager.Instance.tutorialUIState.ShowTutoiralMsg("Tutorial-Tilt", 2.0f);
			UIManager.Instance.tutorialUIState.ShowTiledPhone();
			break;
			
		// Tilt and EndTiltLesson share the praise message; unlike the other end lessons, no
		// completion event is logged here.
		case LessonTypes.Tilt:
		case LessonTypes.EndTiltLesson:
			UIManager.Instance.tutorialUIState.ShowTutorialFlyingMsg("Tutorial-NiceJob");
			break;
			
			
			
		case LessonTypes.BonusMeter:
			break;
			
			
		case LessonTypes.StartTurnLesson:
			if(DataManager.Instance.isTutorialOn)
			{
				UIManager.Instance.tutorialUIState.ShowTutoiralMsg("Tutorial-Turn", 2.0f);
			}
			break;
		
		case LessonTypes.EndTurnLesson:
			UIManager.Instance.tutorialUIState.ShowTutorialFlyingMsg("Tutorial-NiceJob");
			// The event name gains "_reactivated" when TutorialReactivated is true, e.g.
			// "TutorialTurnsComplete_reactivated"; the Debug.Log line repeats the same name.
			PluginsManager.Flurry_LogEvent("TutorialTurnsComplete" + (UIManager.Instance.TutorialReactivated ? "_reactivated" : string.Empty));
            Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Level:TutorialTurnsComplete" + (UIManager.Instance.TutorialReactivated ? "_reactivated" : string.Empty));
			break;
			
		case LessonTypes.StartJumpLesson:
			UIManager.Instance.tutorialUIState.ShowTutoiralMsg("Tutorial-Jump", 2.0f);
			break;
		
		case LessonTypes.EndJumpLesson:
			UIManager.Instance.tutorialUIState.ShowTutorialFlyingMsg("Tutorial-NiceJob");
			PluginsManager.Flurry_LogEvent("TutorialJumpComplete" + (UIManager.Instance.TutorialReactivated ? "_reactivated" : string.Empty));
            Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Level:TutorialJumpComplete" + (UIManager.Instance.TutorialReactivated ? "_reactivated" : string.Empty));
			break;
			
		case LessonTypes.StartSlideLesson:
			UIManager.Instance.tutorialUIState.ShowTutoiralMsg("Tutorial-Slide", 2.0f);
			break;
		
		case LessonTypes.EndSlideLesson:
			UIManager.Instance.tutorialUIState.ShowTutorialFlyingMsg("Tutorial-NiceJob");
			PluginsManager.Flurry_LogEvent("TutorialSlideComplete" + (UIManager.Instance.TutorialReactivated ? "_reactivated" : string.Empty));
            Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Level:TutorialSlideComplete" + (UIManager.Instance.TutorialReactivated ? "_reactivated" : string.Empty));
			break;
			
		case LessonTypes.StartBonusMeterLesson:
			UIManager.Instance.tutorialUIState.ShowTutoiralMsg("Tutorial-FillBonusMeter", 3.0f);
			UIManager.Instance.tutorialUIState.ShowArrow(TutorialArrowsOptions.BonusMeterArrow);
			break;
		// Explicitly does nothing, as does BonusMeter.
		case LessonTypes.EndBonusMeterLesson:
			break;
		
		case LessonTypes.StartWallRunLesson:
			UIManager.Instance.tutorialUIState.ShowTutoiralMsg("Tutorial-ClimbWall", 2.0f);
			break;
		
		case LessonTypes.RightWallRun:
			UIManager.Instance.tutorialUIState.ShowArrow(TutorialArrowsOptions.RightArrow);
			break;
		case LessonTypes.LeftWallRun:
			UIManager.Instance.tutorialUIState.ShowArrow(TutorialArrowsOptions.LeftArrow);
			break;
		
		case LessonTypes.EndWallRunLesson:
			UIManager.Instance.tutorialUIState.ShowTutorialFlyingMsg("Tutorial-NiceJob");
			PluginsManager.Flurry_LogEvent("TutorialWallRunComplete" + (UIManager.Instance.TutorialReactivated ? "_reactivated" : string.Empty));
            Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Level:TutorialWallRunComplete" + (UIManager.Instance.TutorialReactivated ? "_reactivated" : string.Empty));
			break;
			
		case LessonTypes.StartBreakableObstacleLesson:
			UIManager.Instance.tutorialUIState.ShowTutoiralMsg("Tutorial-Throw", 2.0f);
			break;
		case LessonTypes.EndBreakableObstacleLesson:
			// Only this end lesson activates the skip-tutorial button, before showing praise.
			UIManager.Instance.tutorialUIState.SkipTutorialBtn.SetActive(true);
			UIManager.Instance.tutorialUIState.ShowTutorialFlyingMsg("Tutorial-NiceJob");
			PluginsManager.Flurry_LogEvent("TutorialBreakableObstacleComplete" + (UIManager.Instance.TutorialReactivated ? "_reactivated" : string.Empty));
            Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Level:TutorialBreakableObstacleComplete" + (UIManager.Instance.TutorialReactivated ? "_reactivated" : string.Empty));
			break;
		
		case LessonTypes.FinalWords:
			UIManager.Instance.tutorialUIState.ShowTutoiralMsg("Tutorial-GoodLuck", 3.0f);
			// Logs overall completion, but TutorialManager is not notified until a TutorialEnd
			// segment is entered.
			PluginsManager.Flurry_LogEvent("TutorialComplete" + (UIManager.Instance.TutorialReactivated ? "_reactivated" : string.Empty));
			Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Level:TutorialComplete" + (UIManager.Instance.TutorialReactivated ? "_reactivated" : string.Empty));
			break;
		
		case LessonTypes.TutorialEnd:
			TutorialManager.Instance.TutorialCompleted();
			break;
			
		// FatVaseObstacle and SlimVaseObstacle land here and show nothing.
		default:
			break;
		}
	}
}
