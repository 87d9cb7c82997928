using UnityEngine;


namespace Lanbenex {
public class MissionUIState : UIState {
	public UIMissionItems missions;
	
	public override void update (float deltaTime) 
	{
		base.update (deltaTime);
	}
	
	public override void begin (){
		base.begin ();
		// Completes any missions already fulfilled each time the screen opens.
		missions.AutoDone(null);
	}
	
	public override void end (){
		base.end ();
	}
	
	public override void reason (){
		base.reason ();
	}
}
}
