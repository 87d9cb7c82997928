/*
 * Tracks one achievement through a list of tiers. Progress builds up in current, step counts the
 * tiers passed, and each reached tier waits in reports until GameCenterInitialize accepts it as
 * full progress. Initialize must run first: it copies the model, stores both callbacks and reloads
 * the saved state. Fetch and Fetch2 go through doFetch, which fires onComplete and Report for each
 * newly passed tier. A successful report hands that tier's points to onReport.
 */
using UnityEngine;
using System;

public class AchievementInfo : MonoBehaviour
{
    public AchievementEnum key;
    public int[] targets;
    public int[] points;
    public string[] ids;
    
    /// <summary>
    /// Number of tiers passed; after the last one it equals targets.Length, which Description
    /// clamps.
    /// </summary>
    public int step;
    public float current;
    /// <summary>
    /// Per-tier report state: 1 marks a reached tier waiting to be sent, -1 one reported
    /// successfully; Report sends only tiers marked 1.
    /// </summary>
    public int[] reports;

    private Action<AchievementEnum, string> onComplete;
    private Action<AchievementEnum, string, string, int> onReport;

    public bool IsComplete {
        get { return current >= targets[targets.Length-1]; }
    }
	
	public string Description {
        get { return string.Format(Localization.Localize("A-" + key), targets[Math.Min(step, targets.Length-1)]); }
    }
	
    /// <summary>
    /// Writing through _step or _current saves the value at once; Init sets the fields directly
    /// because it is only reloading them.
    /// </summary>
    private int _step {
        get { return step; }
        set { 
            step = value;
            xDataPrefs.Set("Achievement", key+"-S", step);
        }
    }
    private float _current {
        get { return current; }
        set { 
            current = value;
            xDataPrefs.Set("Achievement", key+"-C", current);
        }
    }

    public void Initialize(AchievementModel _model, Action<AchievementEnum, string> _onComplete, 
          Action<AchievementEnum, string, string, int> _onReport)
    {
        key = _model.key;
        targets = _model.targets;
		points = _model.points;
        ids = _model.ids;
        
        onComplete = _onComplete;
        onReport = _onReport;

        Init();
    }

    private void Init()
    {
        step = xDataPrefs.Get<int>("Achievement", key+"-S");
        current = xDataPrefs.Get<float>("Achievement", key+"-C");
        reports = new int[targets.Length];
        for (int i = 0; i < reports.Length; i++)
            reports [i] = xDataPrefs.Get<int>("Achievement", key+"-R" + i);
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
        if (!IsComplete)
        {
            // Fetch(0), or Fetch2 with the current total, is skipped. Fetch2 may lower current,
            // but step is never decreased, so passed tiers stay passed.
            if (delta != 0 || total != _current)
            {
                if (delta != 0)
                    _current += delta;
                else
                    _current = total;
            
                // One update can pass several tiers: with targets {10, 50, 100} and current 0,
                // Fetch(60) passes tiers 0 and 1, firing onComplete and Report twice and leaving
                // step at 2.
                while (_step < targets.Length && _current >= targets[_step])
                {   
                    Debug.Log(string.Format("[{2}/{3}] Achievement[{0}] {1} is complete.", (int)key, key, _step+1, targets.Length));
                    setReport(_step, 1);
                    _step++;
                    try { onComplete.Invoke(this.key, this.Description); } catch {}
                    Report();
                }
            }
        }   
    }

    public void Report()
    {
        if(GameCenterInitialize.IsLoggedIn == true)
        {
            for (int i = 0; i < reports.Length; i++)
            {
                if (reports[i] == 1)
                {
                    // A for variable is shared by all iterations, so the callback captures this
                    // copy to know which tier it answers.
                    int idx = i;
                    string id = string.Empty;
                    // ids and points are read by tier index, so each needs an entry for every
                    // target.
                    id = "CgkI-" + ids[i];
                    try {
                        GameCenterInitialize.Singleton.ReportProgress (id, 100.0, (bool result) => {
                            // A tier sent again while its first report was pending gets a second
                            // answer; only the first, while the tier is still pending, counts.
                            if (reports [idx] != 1) return;
                            if (result) {
                                Debug.Log ("Successfully reported progress of " + id);
                                int point = points [idx];
                                Debug.Log (string.Format ("[{2}/{3}][P:{4}] Achievement[{0}] {1} reported.", (int)key, key, idx + 1, targets.Length, point));
                                // Marking the tier -1 stops later Report calls from sending it
                                // again; a failed report leaves it at 1, so the next Report
                                // retries it.
                                setReport (idx, -1);
                                try {
                                    onReport.Invoke (this.key, this.Description, id, point);
                                } catch {
                                }
                            } else {
                                Debug.Log ("Failed to report progress of " + id);
                            }
                        });
                    } catch {}
                }
            }
        }
    }

    private void setReport(int idx, int val)
    {
        reports[idx] = val;
        xDataPrefs.Set("Achievement", key+"-R"+idx, val);
    }
}
