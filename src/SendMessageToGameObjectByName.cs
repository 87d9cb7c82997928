using UnityEngine;

/// <summary>
/// A component whose constructor, Start and Update are all empty, so it does no work.
/// </summary>
public class SendMessageToGameObjectByName : MonoBehaviour 
{	
	public SendMessageToGameObjectByName()
	{
	}
	
	public void Start( ) 
	{			
	}
	
    private void Update()
    {	
    }
}
