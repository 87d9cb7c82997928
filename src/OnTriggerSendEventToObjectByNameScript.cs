/*
 * Finds a receiver object by name and sends it the configured message names on trigger enter, stay
 * and exit. Enter and stay pass the assigned TextMesh text; exit passes the other collider's tag.
 */
using UnityEngine;

public class OnTriggerSendEventToObjectByNameScript : MonoBehaviour 
{							
	public string	EventReciverObj;
	public string	EventOnEnter;
	public string 	EventOnStay;
	public string 	EventOnExit;
	
	public TextMesh Text;
	
	GameObject 		EventToSendObj; 
		
	void Awake()
	{
		// The lookup happens once; a receiver created later is not found, and a missing one gets
		// no sends.
		EventToSendObj = GameObject.Find(EventReciverObj);				
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Enter fires only for colliders tagged Player, while stay and exit fire for any collider.
		// An empty event name suppresses that send.
		if ((EventToSendObj != null) && (EventOnEnter != string.Empty) && (other.tag == "Player"))
		{
			Debug.Log("Other : " + other.name);
			EventToSendObj.SendMessage(EventOnEnter, Text.text, SendMessageOptions.DontRequireReceiver);						
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if ((EventToSendObj != null) && (EventOnExit != string.Empty))
		{
			EventToSendObj.SendMessage(EventOnExit, other.gameObject.tag, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnTriggerStay(Collider other) 	
	{
		if (EventToSendObj != null && EventOnStay != string.Empty)
		{			
			EventToSendObj.SendMessage(EventOnStay, Text.text, SendMessageOptions.DontRequireReceiver);						
		}
	}
}
