/*
 * Shows one mission row and keeps its labels, skip button and done mark in step with the mission
 * it holds. SetMission stores the row index, mission and daily flag, then Refresh rewrites the
 * view; Refresh also runs on enable, on the "MissionStatusChanged" message and on localization
 * changes. When a reward or skip succeeds, Hide fetches a replacement mission and slides the row
 * 1000 units left over 0.5 seconds; Show then puts the replacement into the same index and slides
 * the row back to where it was.
 */
using UnityEngine;
using K2;

/// <summary>
/// Mission item view.
/// </summary>
public class UIMissionItem : MonoBehaviour
{
	public bool IsLocked = false;
	
	public UILabel Description;
	public UILabel RateOfProgress;
	public UILabel labRewards;
	public UILabel labSkip;
	
	public GameObject btnSkip;
	public GameObject ok;
	
	private Vector3 oPosition;
	
	public bool daily { get; private set; }
	public MissionInfo mission { get; private set; }
	
	private int index = 0;
	
	private MissionInfo newMission;

	private void Awake()
	{
		if(btnSkip) UIEventListener.Get(btnSkip).onClick = OnSkipButtonClick;
		// Registered here and removed in OnDestroy, so the row keeps refreshing while disabled and
		// stops only when destroyed.
		Messenger.AddListener("MissionStatusChanged", Refresh);
	}
	
	private void OnDestroy()
	{
		Messenger.RemoveListener("MissionStatusChanged", Refresh);
	}
	
	public void SetMission(int _index,MissionInfo _mission, bool _daily)
	{
		index = _index;
		mission = _mission;
		daily = _daily;
		
		Refresh();
	}

	private void OnEnable()
	{
		Refresh();
	}
	
	private void Refresh()
	{
		if(mission != null)
		{
			Description.text = mission.Description;
			RateOfProgress.text = mission.RateOfProgress;
			if (labRewards) labRewards.text = mission.RewardOfDone;
			if(labSkip) labSkip.text = mission.PriceOfSkip;
			if(btnSkip){
				// ok is only touched when btnSkip is set, so both must be assigned together.
				ok.SetActive(mission.IsComplete);
				// The skip button shows only for an unfinished, non-daily, unlocked mission.
				btnSkip.SetActive(!mission.IsComplete && !daily && !IsLocked);
				if(IsLocked && !ok.activeSelf) btnSkip.transform.localScale = Vector3.zero;
			}
		}
		else
		{
			Description.text = string.Empty;
			RateOfProgress.text = string.Empty;
			if (labRewards) labRewards.text = string.Empty;
			if(labSkip) labSkip.text = string.Empty;
			if(btnSkip){
				btnSkip.SetActive(false);
				ok.SetActive(false);
			}
		}
	}
	
	public void OnReward()
	{
		// An empty row (no new mission was available) has nothing to reward.
		if (mission == null) return;
		MissionsManager.Singleton.Reward(mission.key, reward => {
			if(reward.HasValue){
				Hide();
			}
		});
	}
	
	private void Hide()
	{
		// Fetched before the tween starts so Show has it ready; a null result makes Show clear the
		// row.
		newMission=MissionsManager.Singleton.GetNewMission(daily);
		// Remembers the resting position so Show can return the row to it.
		oPosition = transform.localPosition;
		TweenPosition tp = TweenPosition.Begin(gameObject,0.5f,oPosition - new Vector3(1000,0,0));
		// Passing true adds Show as a one-shot delegate, so it runs once per slide-out.
		EventDelegate.Add(tp.onFinished,Show,true);
		tp.PlayForward();
	}
	
	//When item view is hide
	private void Show()
	{
		SetMission(index, newMission, daily);
		
		TweenPosition tp = TweenPosition.Begin(gameObject,0.5f,oPosition);
		tp.PlayForward();
	}
	
	private void OnSkipButtonClick (GameObject go)
	{
		DataManager.Instance.Play_ButtonClickSound();
		MissionsManager.Singleton.Skip(mission.key,skip=>{
			if(skip.HasValue){
				Hide();
				ADManager.Singleton.PlayHavenRequestContent("click_skip");
			}
		});
	}
	
	
	private void OnLocalize (Localization loc)
	{
		Refresh();
	}
}
