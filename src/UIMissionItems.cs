/*
 * Builds the mission list from a hidden template row each time it is enabled, destroying the rows
 * from the previous build first. AutoDone can later claim rewards on all rows and then call back.
 */
using System;
using System.Collections.Generic;
using K2;
using UnityEngine;

public class UIMissionItems : MonoBehaviour
{
	private List<GameObject> items = new List<GameObject>();
	public bool daily = false;
	
	public GameObject ItemTemplate;
	
	
	
	private void Awake()
	{
		ItemTemplate.SetActive(false);
	}
	
	private void OnEnable()
	{
		// Without a manager, the previous rows are left in place.
		if(MissionsManager.Singleton == null) return;
		
		for(int i=0; i<items.Count; i++)
			GameObject.Destroy(items[i]);
		items.Clear();
		
		MissionInfo[] actieMission = MissionsManager.Singleton.GetActiveMission(daily);
		if(actieMission.Length>0)
		{
			for(int i = 0;i < actieMission.Length; i++)
				AddNew(i,actieMission[i]);
		}
		else if (daily)
		{
			for(int i = 0;i < MissionsManager.Singleton.maxDailyNum; i++)
				AddNew(i,MissionsManager.Singleton.GetNewMission(daily));
		}
	}
	
	
	private void AddNew(int i, MissionInfo mission)
	{
		GameObject go = (GameObject)GameObject.Instantiate(ItemTemplate);
		go.transform.parent = ItemTemplate.transform.parent;
		go.transform.localScale = Vector3.one;
		// Rows stack downward 165 units apart, so index 2 sits at y = -330.
		go.transform.localPosition = new Vector3(0,(165 * -i),0);
		go.GetComponent<UIMissionItem>().SetMission(i,mission, daily);
		go.SetActive(true);
		items.Add(go);
	}
	
	public void AutoDone(Action onComplete = null)
	{
		// With nothing earned, onComplete fires after 1 second; otherwise rows claim rewards at 1
		// second and onComplete waits until 3 seconds.
		float time = 1f;
		if(MissionsManager.Singleton.MissionWasEarned) {
			time = 3;
			InitCoroutine.Timer(1f,()=>{
          	   	for(int i=0; i<items.Count; i++){
             		items[i].GetComponent<UIMissionItem>().OnReward();
          		}
       		},ICTType.Once,true).Start();	
		}
		
		InitCoroutine.Timer(time,()=>{
          	Debug.Log("Missions auto done!");
          	if(onComplete != null) onComplete();
       	},ICTType.Once,true).Start();
	}
}
