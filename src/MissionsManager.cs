/*
 * Keeps a single persistent manager that creates one MissionInfo per configured model and holds
 * each in an active or an inactive pool, parented under a matching holder. Inactive missions wait
 * in a normal or a daily queue. GetNewMission draws from these queues, and Reward or Skip send a
 * paid or skipped mission to the back of its queue. Progress calls reach only active missions.
 * Daily missions depend on a network time check that locks them when no time comes back and
 * refreshes them on a new day. Callbacks keep saved counters, pay EXP or coins and raise
 * OnStatusChanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Lanbenex;

public class MissionsManager : MonoBehaviour {
	
	/* Inspector */
	
	public int maxMissionNum = 3;
	public MissionModel[] missions;
    
    /// <summary>
    /// maxDailyNum is the number of daily slots filled at startup and on each new day;
    /// defaultDailyNum is the number of free daily draws granted each new day.
    /// </summary>
    public int maxDailyNum = 1;
    public int defaultDailyNum = 1;
    
    public EXPAndLevelClass EXPAndLevel;

    /// <summary>
    /// Both pools are replaced in InitMissions; each key sits in one of them, and GetNewMission and
    /// Deactive move missions between them.
    /// </summary>
    private Dictionary<MissionEnum, MissionInfo> activeMissionPool
        = new Dictionary<MissionEnum, MissionInfo>();
    private Dictionary<MissionEnum, MissionInfo> inactiveMissionPool
        = new Dictionary<MissionEnum, MissionInfo>();

	/// <summary>
	/// Inactive missions waiting to be drawn; GetNewMission takes from the front and Deactive
	/// appends to the back.
	/// </summary>
	private Queue<MissionInfo> missionQueue
		= new Queue<MissionInfo>();
    private Queue<MissionInfo> dailyQueue
        = new Queue<MissionInfo>();
	
	private GameObject activeMission;
	private GameObject inactiveMission;
	
	/* Singleton */
	
	private static MissionsManager instance;
	
	public static MissionsManager Singleton {
		get { return instance; }
	}
	
	/* Events */
	
	public event Action OnStatusChanged;
	
	/* Audio */
    
	public AudioClip expAudio;

	/* Other */

    private static MissionEnum DailyIdx = MissionEnum.DailyMission1;
    /// <summary>
    /// Free daily draws left today; the setter ignores negative values, and GetNewMission only
    /// decrements it while above 0.
    /// </summary>
    private int DailyRemainNum {
        get { return xDataPrefs.Get<int>("Mission", "DailyRemainNum"); }
        set { if (value >= 0) xDataPrefs.Set("Mission", "DailyRemainNum", value); }
    }
    /// <summary>
    /// NormalCompleteNum and DailyCompleteNum rise in OnComplete and fall in OnReward, so they
    /// count completed missions whose reward has not been collected.
    /// </summary>
    private int NormalCompleteNum {
        get { return xDataPrefs.Get<int>("Mission", "NormalCompleteNum"); }
        set { xDataPrefs.Set("Mission", "NormalCompleteNum", value); }
    }
    private int DailyCompleteNum {
        get { return xDataPrefs.Get<int>("Mission", "DailyCompleteNum"); }
        set { xDataPrefs.Set("Mission", "DailyCompleteNum", value); }
    }
    
    public bool MissionWasEarned {
        get 
        {
            bool result = false;
            foreach(KeyValuePair<MissionEnum, MissionInfo> item in activeMissionPool)
                result |= item.Value.IsComplete;
            return result;
        }
    }
    
    /// <summary>
    /// Ids added by AddFBDaily; each grants one extra daily draw once the free allowance is used up
    /// and is consumed by that draw.
    /// </summary>
    private List<string> FBDailyList;
	
	public MissionInfo[] GetActiveMission(bool isDaily) {
        var result = new List<MissionInfo>();
        foreach(KeyValuePair<MissionEnum, MissionInfo> item in activeMissionPool)
        {
            if(item.Value.daily == isDaily)
                result.Add(item.Value);
        }
        return result.ToArray();
	}
	
	/// <summary>
	/// No slot limit is checked here. A daily draw needs a queued daily mission plus either a free
	/// draw or a saved id; a used id is removed and attached as the mission's FBID. Otherwise null
	/// is returned.
	/// </summary>
	public MissionInfo GetNewMission(bool isDaily) {
        MissionInfo result;
        if (isDaily)
        {
            if (dailyQueue.Count > 0) {
                if (DailyRemainNum > 0) {
                    result = dailyQueue.Dequeue();
                    DailyRemainNum--;
                } else if (FBDailyList.Count > 0) {
                    result = dailyQueue.Dequeue();
                    result.FBID = FBDailyList[0];
                    FBDailyList.RemoveAt(0);
                } else {
                    return null;
                }
            } else {
                return null;
            }
        }
        else // normal
        {
            if (missionQueue.Count > 0)
                result = missionQueue.Dequeue();
            else
               return null;
        }
		// Activating saves the flag, so the mission reloads as active next session and
		// InitMissions returns it to the active pool.
		result.Activate(true);
        inactiveMissionPool.Remove(result.key);
        activeMissionPool.Add(result.key, result);
		result.transform.parent = activeMission.transform;
        return result;
	}
	
	/// <summary>
	/// Reset Per Round
	/// </summary>
	public void Reset() {
        ResetOne();
	}

    /// <summary>
    /// Only the One* per-round missions are cleared, and only those that are active and not
    /// complete.
    /// </summary>
    private void ResetOne()
    {
        Reset(MissionEnum.OneMeters);
        Reset(MissionEnum.OneCoins);
        Reset(MissionEnum.OneDestory);
        Reset(MissionEnum.OneJump);
        Reset(MissionEnum.OneTurn);
        Reset(MissionEnum.OneItemBoost);
        Reset(MissionEnum.OneItemInvisiblity);
        Reset(MissionEnum.OneItemMagnet);
        Reset(MissionEnum.OneItemMegaCoin);
    }
    private void Reset(MissionEnum key)
    {
        if (activeMissionPool.ContainsKey(key))
            activeMissionPool[key].Reset();
    }
	
	/// <summary>
	/// Fetch the specified key and total.
	/// </summary>
	/// <param name='key'>
	/// Key.
	/// </param>
	/// <param name='total'>
	/// Total.
	/// </param>
	public void Fetch2(MissionEnum key, float total)
	{
        if (activeMissionPool.ContainsKey(key))
            activeMissionPool[key].Fetch2(total);
	}
	
	public void Fetch(MissionEnum key, float delta)
	{
        if (activeMissionPool.ContainsKey(key))
            activeMissionPool[key].Fetch(delta);
	}
	
	public void Fetch(MissionEnum key)
	{
		Fetch(key, 1f);
	}
	
	/// <summary>
	/// onComplete receives null when no reward was waiting and is not called when the key is not
	/// active.
	/// </summary>
	public void Reward(MissionEnum key, Action<int?> onComplete)
	{
        if (activeMissionPool.ContainsKey(key)) {
		    var result = activeMissionPool[key].Reward();
            if(result != null)
            {
                Deactive(key);
            }
            if (onComplete != null)
                onComplete(result);
        }
	}
	
	public void Skip(MissionEnum key, Action<int?> onComplete)
	{
        if (activeMissionPool.ContainsKey(key)) {
		    var price = activeMissionPool[key].GetPriceOfSkip();
			// The price is checked before asking: with too few coins the player is alerted and
			// onComplete is not called. The coins are taken later by OnSkip through
			// MissionInfo.Skip.
			if (DataManager.Instance.GetTotalCoins () < price) {
				Lanbenex.UIManager.Instance.ShowAlert("NotEnoughCoins");
				return;
			}
			var msg = string.Format(Localization.Localize("SkipMissionConfirm"), price);
			Lanbenex.UIManager.Instance.ShowConform(
				string.Empty,
				msg,
				"Yes",
				"No",
				()=> {
                    // The mission may have left the active pool while the prompt was open.
                    if (!activeMissionPool.ContainsKey(key)) return;
                    var result = activeMissionPool[key].Skip();
                    if(result != null)
                    {
                        Deactive(key);
                    }
                    if (onComplete != null)
                        onComplete(result);
				},
				null
			);
        }
	}

    private void Deactive(MissionEnum key)
    {
        // The key must be in the active pool, or the indexer throws.
        var mission = activeMissionPool[key];
        mission.Activate(false);
        activeMissionPool.Remove(key);
        inactiveMissionPool.Add(key, mission);
        mission.transform.parent = inactiveMission.transform;
        // Requeuing at the back means a deactivated mission is drawn again only after those
        // already waiting.
        if (!mission.daily)
            missionQueue.Enqueue(mission);
        else
            dailyQueue.Enqueue(mission);
    }
    
    public void AddFBDaily(FBGift gift)
    {
        FBDailyList.Add(gift.from_id);
    }
	
	void OnApplicationPause(bool isPause)
	{
		// Resuming from pause reruns the daily check, so a day change while paused is picked up.
		if (isPause == false)
			CheckDaily();
	}
	
	void Awake()
	{
		// This uses the "BROKE PROTOTYPE RULE"!
        if(!MissionsManager.instance) {
            // Only the kept instance creates EXPAndLevel, which loads the saved EXP.
            EXPAndLevel = new EXPAndLevelClass();
            MissionsManager.instance = this;
            DontDestroyOnLoad(this.gameObject);
        }else {
            Destroy(this.gameObject);
				return;
        }
		Debug.Log(">>>Awake::MissionsManager<<<");
		
		activeMission = new GameObject("Mission - Active");
		activeMission.transform.parent = this.gameObject.transform;
		
		inactiveMission = new GameObject("Mission - Inactive");
		inactiveMission.transform.parent = this.gameObject.transform;
		
		InitDB();
		
		InitMissions();
        
        // Clears per-round progress carried over in saved data, once the pools are built.
        ResetOne();
	}
	
	// Initialize DataBase
	private void InitDB()
	{
		if(!xDataPrefs.Get<bool>("Mission", "IsInited")) {
            xDataPrefs.Set("Mission", "IsInited", true);
            xDataPrefs.Save("Mission");
        }
        
        // A missing list is replaced by an empty one and saved, so FBDailyList is set after
        // InitDB.
        FBDailyList = xDataPrefs.GetClassInstance<List<string>>("FBDailyList");
        if (FBDailyList == null) {
            FBDailyList = new List<string>();
            xDataPrefs.SetClassInstance<List<string>>("FBDailyList", FBDailyList);
        }
	}
	
	// Initialize Mission Pool
	private void InitMissions() {
        activeMissionPool = new Dictionary<MissionEnum, MissionInfo>();
        inactiveMissionPool = new Dictionary<MissionEnum, MissionInfo>();
		for (var i = 0; i < missions.Length; i++)
        {
			var model = missions[i];
            GameObject obj = new GameObject(string.Format("Mission{0} - {1}", i, model.key));
            var info = obj.AddComponent<MissionInfo>();
            // Daily status comes from the model's key, as in OnComplete and OnReward: keys at or
            // above DailyMission1 are daily.
            info.Initialize(model, OnComplete, OnReward, OnSkip, model.key >= DailyIdx);
			// isActive was reloaded from saved data in Initialize, so missions active last session
			// go back to the active pool.
			if(info.isActive)
            {
                obj.transform.parent = activeMission.transform;
                activeMissionPool.Add(model.key, info);
            }
            else
            {
                obj.transform.parent = inactiveMission.transform;
                inactiveMissionPool.Add(model.key, info);
            }
            if(info.daily)
                obj.name += " - Daily";
        }
		
        // Order matters: the queues are built from the inactive pool before the empty slots draw
        // from them, and the daily time check runs last.
        InitMissionQueue();
		InitActiveMission();
        InitActiveDaily();
        CheckDaily();
    }
	
	// Initialize Mission Queue
	private void InitMissionQueue()
	{
        // Normal and daily missions get separate queues, each in the order RandomList returns the
        // filtered entries.
        inactiveMissionPool.RandomList(
            arg => !arg.Value.daily
        ).ForEach(
            obj => { missionQueue.Enqueue(obj.Value); }
        );
        inactiveMissionPool.RandomList(
            arg => arg.Value.daily
        ).ForEach(
            obj => { dailyQueue.Enqueue(obj.Value); }
        );
		
		Debug.Log("Mission initialized!");
	}
	
	// Initialize ActiveMission
	private void InitActiveMission() {
        var currentActive = GetActiveMission(false).Length;
        // Only slots past those already filled draw: with maxMissionNum 3 and one active mission,
        // i = 1 and 2 draw two more. An empty queue leaves a slot empty.
        for (int i = 0; i < maxMissionNum; i++) {
            if (i >= currentActive)
                GetNewMission(false);
        }
	}
    
    // Initialize ActiveDaily
    private void InitActiveDaily() {
        var currentActive = GetActiveMission(true).Length;
        for (int i = 0; i < maxDailyNum; i++) {
            if (i >= currentActive)
                GetNewMission(true);
        }
    }
    
    private void CheckDaily()
    {
        // A null time locks every daily mission, active or not, so their progress is not counted;
        // any returned time unlocks them.
        NetworkTime.Run((DateTime? datetime)=>{
            foreach(KeyValuePair<MissionEnum, MissionInfo> item in activeMissionPool)
            {
                if(item.Value.daily)
                    item.Value.Lock(datetime == null);
            }
            foreach(KeyValuePair<MissionEnum, MissionInfo> item in inactiveMissionPool)
            {
                if(item.Value.daily)
                    item.Value.Lock(datetime == null);
            }
            if (datetime != null) {
                var lastDatetime = xDataPrefs.Get<DateTime>("Mission", "Daily-DateTime");
                var currDatetime = (DateTime)datetime;
                // On a new day the free allowance is refilled and the current time saved before
                // the daily slots are refreshed.
                if (NetworkTime.IsNewDay(lastDatetime))
                {
                    Debug.Log("Reset daily mission.");
                    DailyRemainNum = defaultDailyNum;
                    xDataPrefs.Set("Mission", "Daily-DateTime", currDatetime);
                    // Deactive edits activeMissionPool, so the loop walks a copy; removing from a
                    // dictionary while enumerating it would throw.
                    var tmp = new Dictionary<MissionEnum, MissionInfo>(activeMissionPool);
                    foreach(KeyValuePair<MissionEnum, MissionInfo> item in tmp)
                    {
                        if (item.Value.daily) {
                            item.Value.Reset();
                            // Unfinished daily missions lose their progress and return to the
                            // queue; completed ones stay active so their reward can still be
                            // collected.
                            if(!item.Value.IsComplete)
                                Deactive(item.Key);
                        }
                    }
                    InitActiveDaily();
                }
            }
        });
    }
	
	public object GetMissionStatus(MissionStatus status)
	{
		switch(status)
		{
            case MissionStatus.LevelTag: 
                return EXPAndLevel.Level;
            case MissionStatus.LevelProgress:
                return EXPAndLevel.LevelRate;
			case MissionStatus.TotalComplete:
                return NormalCompleteNum+DailyCompleteNum;
			case MissionStatus.NormalComplete: 
                return NormalCompleteNum;
            case MissionStatus.DailyComplete:
                return DailyCompleteNum;
			case MissionStatus.DailyRemain:
                // Remaining daily chances: with 0 free draws, 2 saved ids and one daily mission
                // active, this returns 3.
                return DailyRemainNum + FBDailyList.Count + (GetActiveMission(true).Length > 0 ? 1 : 0);
			default: return null; 
		}
	}
	
	private void OnComplete(MissionEnum key, string msg) {
		Debug.Log(string.Format("[{0}] Msg: {1}", key, msg));
		
        // Keys from DailyMission1 onward count as daily, which depends on the enum's ordering.
        if (key >= DailyIdx)
            DailyCompleteNum++;
        else
            NormalCompleteNum++;

		// Broadcast
        if (OnStatusChanged != null)
		    OnStatusChanged();
	}
	
	private void OnReward(MissionEnum key, int reward) {
		Debug.Log(string.Format("[{0}] Reward: {1}", key, reward));
		
		string unit;
		if (key >= DailyIdx) {
			DailyCompleteNum--;
            unit = Localization.Localize("Coins");
            // Daily rewards are paid in coins by passing the negated reward to DecreaseCoins,
            // while OnSkip passes its price unchanged. Normal rewards add EXP, which is saved at
            // once.
            DataManager.Instance.DecreaseCoins(-reward);
		} else {
			NormalCompleteNum--;
			unit = Localization.Localize("EXP");
			this.EXPAndLevel.EXP += reward;
        }

		// Broadcast
		if (OnStatusChanged != null)
		    OnStatusChanged();
	}
	
	private void OnSkip(MissionEnum key, int punish) {
		Debug.Log(string.Format("[{0}] Skip: {1}", key, punish));

        DataManager.Instance.DecreaseCoins(punish);
	}
}
