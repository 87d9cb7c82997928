/*
 * Samples the player's position every 0.1 seconds between StartReading and StopReading, leaving an
 * empty named GameObject at each sample as a scene marker. StopReading logs the X and Z offsets
 * and midpoints between the start and current positions. It then places a center marker halfway
 * between the first and last samples at height -1, logs every sample and resets the state for the
 * next run.
 */
using UnityEngine;
using System.Collections;

public class JumpPointDetectingScript : MonoBehaviour
{
	private float delay = 0.1f ;
	
	Vector3 initialPos = Vector3.zero;
	
	ArrayList allPositions;
	
	bool isReading = false;
			
	#region Singleton
	private static JumpPointDetectingScript _instance = null;
	
	/// <summary>
	/// instance of the class.
	/// </summary>				
	public static JumpPointDetectingScript Instance
	{
		get
		{	
			// The instance is looked up in the scene on first use and cached after that.
			if( _instance == null )
			{
				_instance = FindObjectOfType( typeof( JumpPointDetectingScript ) ) as JumpPointDetectingScript;
			}
			
			return _instance;
		}
	}
	#endregion
	
	void Awake()
	{
		allPositions = new ArrayList ();	
	}
	
	public void StartReading()
	{
		initialPos = GameManager.Instance.PlayerController.gameObject.transform.position;
		
		isReading = true;
		
		// ReadNext reschedules itself with Invoke, so sampling continues until StopReading cancels
		// it.
		ReadNext();
	}
	
	void ReadNext()
	{
		allPositions.Add( GameManager.Instance.PlayerController.gameObject.transform.position );
		
		GameObject marker = new GameObject ( "Position:"+allPositions.Count );
		
		marker.transform.position = GameManager.Instance.PlayerController.gameObject.transform.position;
		
		Invoke ( "ReadNext", delay );
	}
	
	public void StopReading()
	{	
		// Without a prior StartReading the list is empty, and indexing it below would fail.
		if( isReading == false )
		{
			return;
		}
		
		CancelInvoke ( "ReadNext" );
		
		Debug.Log ( "XDifference:" + ( GameManager.Instance.PlayerController.gameObject.transform.position.x - initialPos.x ) + ":XCenter:" + ( GameManager.Instance.PlayerController.gameObject.transform.position.x + initialPos.x  ) / 2 );
		
		Debug.Log ( "ZDifference:" + ( GameManager.Instance.PlayerController.gameObject.transform.position.z - initialPos.z ) + ":ZCenter:" + ( GameManager.Instance.PlayerController.gameObject.transform.position.z + initialPos.z  ) / 2 );
		
		GameObject middlePos = new GameObject ( "PositionCenter:"  );
		
		// Example: a first sample at x 2 and a last at x 10 give 2 + (10 - 2) / 2 = 6.
		middlePos.transform.position = new Vector3 ( ( ( Vector3 )allPositions [ 0 ] ).x + ( ( ( Vector3 )allPositions [ allPositions.Count - 1 ] ).x - ( ( Vector3 )allPositions [ 0 ] ).x ) / 2  , -1.0f,  ( ( Vector3)allPositions [ 0 ] ).z + ( ( ( Vector3 )allPositions [ allPositions.Count - 1 ] ).z - ( ( Vector3 )allPositions [ 0 ] ).z ) / 2 );
		
		for( int i =0; i < allPositions.Count; i++ )
		{
			Debug.Log("Positioning on index : "+ i + " is : "+ (Vector3)allPositions[i]);	
		}
		
		allPositions = new ArrayList ();
		
		initialPos = Vector3.zero;
		
		isReading = false;
	}
}
