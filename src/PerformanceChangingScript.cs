/*
 * Draws an on-screen test panel with two number fields. One sets how many buttons OnGUI draws on
 * every GUI pass. The other sets how many Rect values the Spike button creates in a loop. While
 * the component is enabled it listens to FingerGestures drag and tap events. Each handler logs a
 * line and pushes it into ResultLabels, which scroll like a short log.
 */
using UnityEngine;
using System.Collections;

public class PerformanceChangingScript : MonoBehaviour 
{
	private Rect gesturesArea = new Rect( 0.0f , 0.0f , Screen.width , Screen.height );
	
	public int numberOfButtons = 0;
	
	public int numberOfVariablesToCreate = 0;
	
	private ArrayList mousePosArray;
	
	int counter = 0;
	
	public GUIText[] ResultLabels ;
	
	// Use this for initialization
	void Start () 
	{
		// Asks Unity to aim for 60 frames per second.
		Application.targetFrameRate = 60;
	
		mousePosArray = new ArrayList ();
	}
	
	void Spike()
	{
		for( int i =0;  i < numberOfVariablesToCreate ; i++ )
		{
			Rect tempRect = new Rect();
		}
	}
	
	void OnGUI()
	{	
		// An empty or non-numeric field reads as 0.
		int.TryParse ( GUI.TextField ( new Rect ( 0.0f, Screen.height / 4, 150.0f, 50.0f ), numberOfButtons.ToString() ), out numberOfButtons );
	
		for( int i= 0;  i < numberOfButtons; i++ )
		{	
			// Every button uses the same Rect, so they stack on top of one another, and only their
			// count changes the work done.
			GUI.Button ( new Rect ( 0.0f, Screen.height / 4 + 60, 150.0f, 50.0f ), "FPSDroper:" + ( i + 1) );
		}
		
		int.TryParse ( GUI.TextField ( new Rect ( 0.0f, Screen.height / 2, 150.0f, 50.0f ), numberOfVariablesToCreate.ToString() ), out numberOfVariablesToCreate );
		
		if ( GUI.Button ( new Rect ( 0.0f, Screen.height / 2 + 60, 150.0f, 50.0f ), "Spike" ) )
		{
			Spike();
		}
	}
	
	
	void OnEnable()
	{
		// Each subscription here is matched by a removal in OnDisable, so a disabled component
		// leaves no handler on the static events.
		FingerGestures.OnDragBegin += FingerGestures_OnDragBegin;
		
		FingerGestures.OnDragMove += FingerGestures_OnDragMove;
		
		FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
		
		FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
	}
	
	void OnDisable()
	{
		FingerGestures.OnDragBegin -= FingerGestures_OnDragBegin;
		
		FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
		
		FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;
		
		FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
	}
	
	void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 delta)
	{
		Debug.Log ( "Drag Begin" );
		
		SetResultLable ( "Drag Begin" );
	}
	
	void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
	{
		Debug.Log ( "::::::::::::::::::::::::::::::FingerGestures_OnDragMove" );
		
		FingerGestures.SwipeDirection Direction = FingerGestures.GetSwipeDirection ( delta.normalized, 0.5f );
		
		Debug.Log ( "DirectionSwipe::" + Direction );
		
		SetResultLable ( "DragDirection::" + Direction );
	}
	
	void FingerGestures_OnDragEnd(Vector2 fingerPos)
	{
		Debug.Log ( "::::::::::::::::::::::::::::::FingerGestures_OnDragEnd" );
		
		SetResultLable ( "Drag Ended" );
	}
	
	void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos,  int tapCount)
	{	
		Debug.Log ( "Tapcount: "+ tapCount );
		
		SetResultLable ( "Tapped " + tapCount + " times with finger " + fingerIndex );
	}
	
	void SetResultLable( string toEnter )
	{
		// Each label takes the text of the one after it. Example: labels reading A, B, C become B,
		// C, D when D is added, and A is dropped.
		for( int i =0; i < ResultLabels.Length - 1 ; i ++ )
		{
			ResultLabels[i].text = ResultLabels[i + 1].text;	
		}
		
		// The newest entry goes in the last label with Time.time appended.
		ResultLabels[ ResultLabels.Length - 1 ].text = toEnter + " : " + Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( Input.GetMouseButton ( 0 ) == true )
		{
		}
		
		if( Input.GetMouseButtonUp ( 0 ) == true )
		{
			
		}
	}
}
