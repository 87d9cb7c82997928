/*
 * Debug GUI with buttons that instantiate prefabs as children of this object at fixed positions.
 * Obstacles go at the origin or 10 or 25 units along negative Z, and power-ups one unit up.
 */
using UnityEngine;

public class DebugCollision : MonoBehaviour {

	public GameObject PowerUprefab;
	public GameObject ObstaclePrefab;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI ()

	{
		if(GUILayout.Button("Create Obstacle")) {
			GameObject newObstacle  = Instantiate(ObstaclePrefab, Vector3.zero, Quaternion.identity) as GameObject;;
			newObstacle.transform.parent = this.transform;
			
			// Broadcasts ApplyPositionUpdate to this object and its children after each obstacle
			// spawn. Receivers are optional, so having none is not an error.
			this.BroadcastMessage("ApplyPositionUpdate",SendMessageOptions.DontRequireReceiver);
		}
		
		if(GUILayout.Button("Create Obstacle 2")) {
			GameObject newObstacle  = Instantiate(ObstaclePrefab,-Vector3.forward*10, Quaternion.identity) as GameObject;;
			newObstacle.transform.parent = this.transform;
			
			this.BroadcastMessage("ApplyPositionUpdate",SendMessageOptions.DontRequireReceiver);		
		}
		
		if(GUILayout.Button("Create Obstacle 2")) {
			GameObject newObstacle  = Instantiate(ObstaclePrefab,-Vector3.forward*25, Quaternion.identity) as GameObject;;
			newObstacle.transform.parent = this.transform;
			
			this.BroadcastMessage("ApplyPositionUpdate",SendMessageOptions.DontRequireReceiver);		
		}
		
		if(GUILayout.Button("Create Powerup")) {
			GameObject newPowerUp  = Instantiate(PowerUprefab, Vector3.up, Quaternion.identity) as GameObject;
			newPowerUp.transform.parent = this.transform;
		}		
		
		
	}
}
