/*
 * Displays one mission status value picked by status. Refresh reads it from MissionsManager and
 * changes the view only when the value differs from the last one seen.
 */
using System;
using UnityEngine;
using K2;

/// <summary>
/// Mission status view.
/// </summary>
public class UIMissionStatus : MonoBehaviour
{
	public MissionStatus status;
	
	private bool isInited;
	
	private object oVal;

	private void OnEnable()
	{
		Refresh();
		if(MissionsManager.Singleton) MissionsManager.Singleton.OnStatusChanged += Refresh;	
	}
	
	private void OnDisable()
	{
		if(MissionsManager.Singleton) MissionsManager.Singleton.OnStatusChanged -= Refresh;	
	}

	private void Update()
	{
		// isInited is set only by the LevelProgress case, so only that status is polled every
		// frame; the others refresh on enable and on OnStatusChanged.
		if(isInited) Refresh();
	}
	
	private void Refresh()
	{
		if(MissionsManager.Singleton){
			object val = MissionsManager.Singleton.GetMissionStatus(status);
			// Null values are ignored and the previous display stays.
			if(val != null && !val.Equals(oVal)){
				oVal = val;
				switch(status)
				{
				case MissionStatus.TotalComplete:
				case MissionStatus.NormalComplete:
				case MissionStatus.DailyComplete:
					transform.FindChild("!").gameObject.SetActive((int)val > 0);
					break;
				case MissionStatus.DailyRemain:
					// Zero is shown in red, any other count in blue.
					GetComponent<UILabel>().text = (int)val == 0 ? string.Format("[FF0000]{0}[-]",val) : string.Format("[0000FF]{0}[-]",val);
					break;
				case MissionStatus.LevelTag:
					GetComponent<UILabel>().text = string.Format("X{0}",val);
					break;
				case MissionStatus.LevelProgress:
					// The first value is set at once; later ones are tweened.
					if(!isInited){
						isInited = true;
						TweenProgress.SetValue(gameObject,(float)val);
					}
					else
						TweenProgress.ToValue(gameObject,(float)val);
					
					break;
				}
			}	
		}
	}
}
