/*
 * Keeps a single persistent manager that builds one AchievementInfo per entry in achievements,
 * each on its own child object. These are stored by key so progress calls reach the right one, and
 * unknown keys are ignored. Achievements with every tier done sit under the Complete holder, the
 * rest under Uncomplete. The infos call back here to move finished ones, request ad content and
 * add reported points to a saved total. ReportAll before Awake only sets a flag, which Awake acts
 * on once the pool exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsManager : MonoBehaviour {
	
	/* Singleton */
	
	private static AchievementsManager instance;
	
	/* Inspector */ 
	
	public AchievementModel[] achievements;
    private GameObject completeGameObject;
    private GameObject uncompleteGameObject;
	
	/* Members */
	
    private Dictionary<AchievementEnum, AchievementInfo> achievementPool;
	
	/* Static */
	
	private static bool report = false;

	/// <summary>
	/// Read from and written to saved data on every access, so the += in onReport is one load and
	/// one save.
	/// </summary>
	public int TotalPoints {
        get { return xDataPrefs.Get<int>("Achievement", "TotalPoints"); }
        set { xDataPrefs.Set("Achievement", "TotalPoints", value); }
    }
	
	public static AchievementsManager Singleton {
        get { return instance; }
    }
	
	/// <summary>
	/// True when at least one achievement has passed its last tier; false for an empty pool.
	/// </summary>
	public bool AchievemntWasEarned {
        get 
        {
            bool result = false;
            foreach(KeyValuePair<AchievementEnum, AchievementInfo> item in achievementPool)
            {
                result |= item.Value.IsComplete;
            }
            return result;
        }
    }
	
	public void Reset() {
        
    }
	
	public void Fetch2(AchievementEnum key, float total)
	{
        if (achievementPool.ContainsKey(key))
            achievementPool[key].Fetch2(total);
    }
	
	public void Fetch(AchievementEnum key, float delta)
	{
        if (achievementPool.ContainsKey(key))
            achievementPool[key].Fetch(delta);
    }
	
	public void Fetch(AchievementEnum key)
	{
		Fetch(key, 1f);
	}
	
	public static void ReportAll()
    {
        // Unity's bool test is false while instance is unset, so a call made before Awake is
        // remembered instead.
        if (AchievementsManager.Singleton)
            AchievementsManager.Singleton.reportAll();
        else
            report = true;
    }
    private void reportAll()
    {
        Debug.Log("ReportAll Achievements.");
        foreach(KeyValuePair<AchievementEnum, AchievementInfo> item in achievementPool)
            item.Value.Report();
    }
	
	void Awake()
	{
		// This uses the "BROKE PROTOTYPE RULE"!
        if(!AchievementsManager.instance) {
            AchievementsManager.instance = this;
            DontDestroyOnLoad(this.gameObject);
        }else {
            Destroy(this.gameObject);
				return;
        }
		Debug.Log(">>>Awake::AchievementsManager<<<");
		
       	// The holders must exist before InitAchievements, which parents each achievement under one
       	// of them.
       	completeGameObject = new GameObject("Achievement - Complete");
       	completeGameObject.transform.parent = this.gameObject.transform;
       	
       	uncompleteGameObject = new GameObject("Achievement - Uncomplete");
       	uncompleteGameObject.transform.parent = this.gameObject.transform;
		
		InitDB();
		
		InitAchievements();
		
		if(report)
            reportAll();
	}
	
	// Initialize DataBase
	private void InitDB()
	{
		if(!xDataPrefs.Get<bool>("Achievement", "IsInited")) {
            xDataPrefs.Set("Achievement", "IsInited", true);
            xDataPrefs.Save("Achievement");
        }
	}
	
	// Initialize achievements
	private void InitAchievements() {
        achievementPool = new Dictionary<AchievementEnum, AchievementInfo>();
        // Keys must be unique: a repeated key makes Dictionary.Add throw and stops the loop.
        for (var i = 0; i < achievements.Length; i++)
        {
            var model = achievements[i];
            GameObject go = new GameObject(string.Format("Achievement{0} - {1}", i, model.key));
            var info = go.AddComponent<AchievementInfo>();
            info.Initialize(model, onComplete, onReport);
			if (info.IsComplete)
                go.transform.parent = completeGameObject.transform;
            else
                go.transform.parent = uncompleteGameObject.transform;
            achievementPool.Add(model.key, info);
        }
    }

	private void onComplete(AchievementEnum key, string msg)
	{
		Debug.Log(string.Format("[Complete][{0}] {1}", key, msg));
        AchievementInfo obj = achievementPool[key];
        // Every tier fires this callback, but only the last tier moves the object to the Complete
        // holder.
        if (obj.IsComplete)
            obj.transform.parent = completeGameObject.transform;
        ADManager.Singleton.PlayHavenRequestContent ("unlock_achievement", false);
	}
	
	private void onReport(AchievementEnum key, string msg, string id, int point)
	{
        TotalPoints += point;
		Debug.Log(string.Format("[Report][{0}][{2}][{3}] {1}", key, msg, id, point));
	}
}
