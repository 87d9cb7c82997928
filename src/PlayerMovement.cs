using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
	private string debugMsg;
	
	CharacterController controller;
	
	float 		speed;				// forward speed of character
	Vector3 	moveDir;
	float		gravity;
	float		jumpForce;
	
	float lastTiltX = 0.0f;
	float deviceTiltX = 0.0f;
	float currXDelta = 0.0f;
	
	bool isPaused;
	
	Vector3 targetPosition;
	
	// Use this for initialization
	void Start () 
	{
		controller	= GetComponent<CharacterController>();
		
		// set up the character 
		speed		= 20f;
		gravity		= -10f;
		jumpForce	= 50f;
		
		lastTiltX = 0.0f;
		
		isPaused = false;
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// Rounding to hundredths hides sensor jitter: 0.123 and 0.118 both become 0.12, so neither
		// counts as a change.
		deviceTiltX = Mathf.Round(Input.acceleration.x * 100) / 100;
		if ( !Mathf.Approximately(0.0f, lastTiltX - deviceTiltX) )
		{
			// The delta is old minus new, so tilting from 0.10 to 0.25 gives -0.15 and puts the
			// target toward -right.
			currXDelta = lastTiltX - deviceTiltX;
			lastTiltX = deviceTiltX;
			targetPosition = transform.position +  transform.right * currXDelta;
		}

		debugMsg = "AccelX: " + deviceTiltX + ", forward: " + transform.forward;
		
		// Pause stops movement and turning only; the tilt tracking above keeps running.
		if ( !isPaused )
		{
			// move forwards; moveDir is a velocity whose vertical part carries over while airborne
			moveDir = transform.forward * speed + new Vector3 ( 0, controller.isGrounded ? 0 : moveDir.y, 0);
			
			// add gravity
			moveDir += new Vector3 ( 0, gravity * Time.deltaTime, 0);
			
			// if jumping, jumpForce is the upward speed
			if ( controller.isGrounded && Input.GetKey(KeyCode.Space) ) 
			{		 
				 moveDir += new Vector3( 0, jumpForce, 0);
			}
			
			// turn left
			if ( Input.GetKeyDown(KeyCode.LeftArrow) ) 
			{		 
				 transform.forward = -transform.right;
			}
			
			// turn right
			if ( Input.GetKeyDown(KeyCode.RightArrow) ) 
			{		 
				 transform.forward =  transform.right;
			}
			
			if ( controller != null )
				controller.Move(moveDir * Time.deltaTime);
		}
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect (10, 10, 300, 50), debugMsg);
		if ( GUI.Button(new Rect(Screen.width - 70, 20, 60, 20), "Pause") )
				isPaused = !isPaused;
	}
}
