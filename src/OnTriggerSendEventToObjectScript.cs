/*
 * Sends the configured message names to an assigned receiver on trigger enter, stay and exit, and
 * keeps havePlayerInPagoda true while a Player-tagged collider is inside. Only the exit message
 * carries an argument: the other collider's tag.
 */
using UnityEngine;

public class OnTriggerSendEventToObjectScript : MonoBehaviour 
{							
	public GameObject	EventReciverObj;
	public string		EventOnEnter;
	public string 		EventOnStay;
	public string 		EventOnExit;

	public bool havePlayerInPagoda = false;
	
	void OnTriggerEnter(Collider other)
	{
		if ((EventReciverObj != null) && (EventOnEnter != string.Empty))
		{
			EventReciverObj.SendMessage(EventOnEnter, SendMessageOptions.DontRequireReceiver);

			if(other.gameObject.tag == "Player")
			{
				// The flag is only set when the matching event name is set; leaving always clears it.
				havePlayerInPagoda = true;
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if ((EventReciverObj != null) && (EventOnExit != string.Empty))
		{
			EventReciverObj.SendMessage(EventOnExit, other.gameObject.tag, SendMessageOptions.DontRequireReceiver);
		}

		if(other.gameObject.tag == "Player")
		{
			havePlayerInPagoda = false;
		}
	}
	
	void OnTriggerStay(Collider other) 	
	{
		if (EventReciverObj != null && EventOnStay != string.Empty)
		{			
			// Stay runs every physics step while a collider overlaps, so the flag comes back on if
			// one Player collider left while another is still inside.
			EventReciverObj.SendMessage(EventOnStay, SendMessageOptions.DontRequireReceiver);

			if(other.gameObject.tag == "Player")
			{
				havePlayerInPagoda = true;
			}
		}
	}
}
