/*
 * Holds one mission's tiered progress, saved under the Mission section by key. reward doubles as
 * the completion marker: -1 means in progress, and any other value is the tier whose reward is
 * waiting. doFetch counts progress only while the mission is active, unlocked and not complete.
 * Reward pays the waiting tier and moves step on. Skip moves step on without completing and
 * reports half the tier reward as its price. Both wrap step to 0 after the last tier and notify
 * the manager through callbacks.
 */
using UnityEngine;
using System;

public class MissionInfo : MonoBehaviour
{
    public MissionEnum key;
    public bool daily;
	public bool isLock;
    public bool isActive;
    public int[] targets;
    public int[] rewards;
    
    public int step;
    public float current;
    public int reward;
	
	public Texture2D FBImage;

	private Action<MissionEnum, string> onComplete;
    private Action<MissionEnum, int> onReward;
    private Action<MissionEnum, int> onSkip;
	
	public string FBID {
		get { return xDataPrefs.Get<string>("Mission", key+"-FBID"); }
		// Empty or null ids are ignored; otherwise the id is saved and an image download starts,
		// with FBImage set when its callback runs.
		set {
			if(!string.IsNullOrEmpty(value)) {
				xDataPrefs.Set("Mission", key+"-FBID", value);
				InitCoroutine.FetchAndShowRemoteImage(FacebookInitialize.FBImageUrl(value), (Texture2D texture) => {
					this.FBImage = texture;
				});
			}
		}
	}
	public bool IsComplete {
        get { return !(_reward == -1); }
    }
	public string Description {
        get { return string.Format(Localization.Localize("M-" + key), targets[step]); }
    }
	public string RateOfProgress {
        get { return string.Format("{0}/{1}", (int)current, targets[step]); }
    }
	public string ValueOfReward { 
		get { return IsComplete ? GetValueOfReward().ToString() : string.Empty; }
	}
	public string PriceOfSkip {
		get { return _step < rewards.Length ? GetPriceOfSkip().ToString() : string.Empty; }
	}
	public string RewardOfDone {
		get { return _step < rewards.Length ? GetRewardOfDone().ToString() : string.Empty; }
	}
    
    private bool _isActive {
        get { return isActive; }
        set { 
            isActive = value;
            xDataPrefs.Set("Mission", key+"-A", isActive);
        }
    }
    private int _step {
        get { return step; }
        set { 
            step = value;
            xDataPrefs.Set("Mission", key+"-S", step);
        }
    }
    private float _current {
        get { return current; }
        set { 
            current = value;
            xDataPrefs.Set("Mission", key+"-C", current);
        }
    }
    private int _reward {
        get { return reward; }
        set { 
            reward = value;
            xDataPrefs.Set("Mission", key+"-R", reward);
        }
    }

    public void Initialize(MissionModel _model, Action<MissionEnum, string> _onComplete, 
        Action<MissionEnum, int> _onReward, Action<MissionEnum, int> _onSkip, bool _daily)
    {
        key = _model.key;
        targets = _model.targets;
        rewards = _model.rewards;
        
        onComplete = _onComplete;
        onReward = _onReward;
        onSkip = _onSkip;
        
        // Daily missions start locked and normal ones unlocked; the manager's daily time check
        // changes the lock, which is not saved.
        isLock = daily = _daily;

        Init();
    }
    
    private void Init()
    {
        isActive = xDataPrefs.Get<bool>("Mission", key+"-A");
        step = xDataPrefs.Get<int>("Mission", key+"-S");
        current = xDataPrefs.Get<float>("Mission", key+"-C");
        // -1 is passed as the fallback, so a mission with no saved reward reads as not complete.
        reward = xDataPrefs.Get<int>("Mission", key+"-R", -1);
    }
	
	public void Reset()
	{
		// Completed missions keep their count while their reward waits.
		if (!IsComplete) {
            _current = 0;
		}
	}

    public void Fetch2(float total)
    {
        doFetch(0, total);
    }

    public void Fetch(float delta)
    {
        doFetch(delta, _current);
    }
    
    private void doFetch(float delta, float total)
    {
        if (_isActive && !IsComplete && !isLock)
        {
            if (delta != 0 || total != _current)
            {
                if (delta != 0)
                    _current += delta;
                else
                    _current = total;
            
                // Only one tier can complete per update: with targets {5, 10} at step 0, two
                // Fetch(3) calls bring current to 6, set reward to 0 and block further fetches
                // until Reward.
                if (_current >= targets[_step])
                {   
                    Debug.Log(string.Format("[{2}/{3}] Mission[{0}] {1} is complete.", (int)key, key, _step+1, targets.Length));
                    _reward = _step; 
                    try { onComplete.Invoke(key, Description); } catch {}
                }
            }
        }   
    }
	
	public int GetValueOfReward()
	{
        // Call only while IsComplete, when reward holds a tier index; ValueOfReward checks this
        // first.
        return rewards[_reward];
	}

	public int? Reward()
	{
		if (IsComplete) {
			// Read before reward is set back to -1 below.
			var r = GetValueOfReward();
			Debug.Log(string.Format("[{2}/{3}][R:{4}] Mission[{0}] {1} rewarded.", (int)key, key, _step+1, targets.Length, r));
            _reward = -1;
            _current = 0;
            // With three targets, rewarding at step 2 wraps step back to 0.
            if (++_step >= targets.Length)
                _step = 0;
            try { onReward.Invoke(key, r); } catch {}
            return r;
		}
        return null;
	}
    
    public int GetPriceOfSkip()
    {
        // Integer division rounds down: a reward of 25 gives a price of 12.
        return rewards[_step]/2;
    }
    
    public int GetRewardOfDone()
    {
        return rewards[_step];
    }
    
    public int? Skip() 
    {
        if (!IsComplete) {
            var p = GetPriceOfSkip();
            Debug.Log(string.Format("[{2}/{3}] Mission[{0}] {1} skip [{4}].", (int)key, key, _step+1, targets.Length, p));
            _current = 0;
            if (++_step >= targets.Length)
                _step = 0;
            // No coins are taken here; the manager's OnSkip callback charges the price.
            try { onSkip.Invoke(key, p); } catch {}
            return p;
        }
        return null;
    }
	
	public void Activate(bool val)
	{
		_isActive = val;
	}
    
    public void Lock(bool val)
    {
        // Unlike Activate, the lock is kept only in memory.
        isLock = val;
    }
}
