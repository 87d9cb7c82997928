/*
 * Builds a friends leaderboard. When the panel is enabled and the player is logged in, show clears
 * the old rows and resets the ready flags, and FBScores fills the shared scores list from an
 * asynchronous callback. Update polls until fbOK and gcOK are both true, then sorts the scores
 * highest first, clones the hidden temp row once per entry and reveals the panel. showOK and
 * IsLoaded keep the list from being rebuilt. Timers created in Awake rerun OnEnable once a login
 * completes, and InitLoginButtons keeps the login button and its reward badge in step with the
 * login state.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds one leaderboard entry; Id also serves as the key in the row dictionary.
/// </summary>
public class lbScore
{
    public string Id;
	public string Name;
    public Texture2D Image;
	public int Score;
}

public class LeaderboardScores : MonoBehaviour
{
	public GameObject temp;
	public GameObject labLoading;
	
	public GameObject btnFacebook;
    private Transform tfFBReward;
    public string leaderboardID_iOS;

	/// <summary>
	/// Rows on display, keyed by player Id; if an Id appears twice in scores, Dictionary.Add throws
	/// during display.
	/// </summary>
	private Dictionary<string, LeaderboardScore> items;
	private List<lbScore> scores;
    /// <summary>
    /// Polling timers created in Awake; they are stopped in OnDisable and closed in OnDestroy.
    /// </summary>
    private ICT enjoyFB, enjoyGC;

    public bool IsLoaded { get; set; }
	/// <summary>
	/// fbOK and gcOK mark each score source as finished; showOK stops Update from drawing the list
	/// again until show clears it.
	/// </summary>
	private bool fbOK, gcOK, showOK;
	private ILeaderboard leaderboard;

	void Awake()
	{
	    // The template row stays hidden; only its clones are shown.
	    this.temp.SetActive(false);
	    this.labLoading.SetActive(false);
		this.items = new Dictionary<string, LeaderboardScore>();
        this.scores = new List<lbScore>();

        // Each second, reruns OnEnable once logged in; the delegate returns whether login or
        // initialization has finished.
        enjoyFB = InitCoroutine.Timer2(1f, delegate
        {
            if (FacebookInitialize.IsLoggedIn) this.OnEnable();
            return FacebookInitialize.IsLoggedIn || FacebookInitialize.IsInited;
        }, ICTType.Idle, true);

        //ios login
        enjoyGC = InitCoroutine.Timer2(1f, delegate
        {
            if (GameCenterInitialize.IsLoggedIn) this.OnEnable();
            return GameCenterInitialize.IsLoggedIn;
        }, ICTType.Idle, true);

        if (this.btnFacebook)
        {
            // Requires a Bonuses child holding a labReward label under the button.
            this.tfFBReward = btnFacebook.transform.FindChild("Bonuses");
            this.tfFBReward.FindChild("labReward").GetComponent<UILabel>().text = FacebookInitialize.Singleton.RewardFBLogin.ToString();

            UIEventListener.Get(this.btnFacebook).onClick = delegate(GameObject go)
            {
                DataManager.Instance.Play_ButtonClickSound();
                FacebookInitialize.AskEnjoy(delegate(bool result)
                {
                    // When the prompt's callback reports true, the login timer restarts, so
                    // OnEnable runs again once login succeeds.
                    if (result) this.enjoyFB.Restart();
                }, delegate
                {
                    ADManager.Singleton.PlayHavenRequestContent("click_facebook_login");
                });
            };
        }
    }

    void OnDestroy()
    {
        this.enjoyFB.Close();
        this.enjoyGC.Close();
    }
    
    void OnDisable()
    {
		this.enjoyFB.Stop();
        this.enjoyGC.Stop();
        this.labLoading.SetActive(false);
    }

    void OnEnable()
    {
        // This class never clears IsLoaded, so once the list is built, every later enable returns
        // here at once.
        if (this.IsLoaded) return;
        if (FacebookInitialize.IsLoggedIn)
        {
            // The panel is made invisible while loading; Update sets alpha back to 1 when the rows
            // are ready.
            this.GetComponent<UIPanel>().alpha = 0f;
            this.labLoading.SetActive(true);
            try
            {
                StartCoroutine("show");
            }
            catch { }
        }
        else
        {
            InitLoginButtons();
            return;
        }
    }

    IEnumerator show()
    {
        // Yields once before the rebuild starts.
        yield return new WaitForSeconds(0f);

        foreach (KeyValuePair<string, LeaderboardScore> pair in this.items) DestroyImmediate(pair.Value.gameObject);
        this.items.Clear();
        this.scores.Clear();

        // The flags must be reset before FBScores, whose callback may set fbOK; Update waits for
        // both flags.
        this.fbOK = false;
        this.gcOK = false;
        this.showOK = false;

        this.FBScores();
        this.gcOK = true;
	}

	void FBScores()
    {
		// When logged out there is nothing to fetch, so the source is marked finished at once.
		if (!FacebookInitialize.IsLoggedIn)
        {
			this.fbOK = true;
			return;
		}

        FacebookInitialize.Gifting.QueryGifts(false);
		FacebookInitialize.Utils.GetFriendsAndScores(delegate
        {
            for (int i = 0; i < FacebookInitialize.Utils.FriendsAndScores.Count; i++)
            {
                Dictionary<string, object> item = FacebookInitialize.Utils.FriendsAndScores[i];
                Debug.Log(item);
                int score = item["value"].ToInt32();
                // Entries with a negative value are skipped, and so is the player's own entry.
                if (score < 0) continue;
                string id = item["user_id"].ToString();
                if (id == FB.UserId) continue;
                lbScore lb = new lbScore();
                lb.Id = id;
                lb.Name = item["name"].ToString();
                lb.Image = FacebookInitialize.Utils.GetFBImage(id);
                lb.Score = score;
                this.scores.Add(lb);
            }
            // fbOK is set only after the loop has added every entry.
            this.fbOK = true;
        });
	}

	void GCScores()
    {
        if (!GameCenterInitialize.IsLoggedIn)
        {
            this.gcOK = true;
            return;
        }

        GameCenterInitialize.Singleton.GetAllMyFriends();
        leaderboard.LoadScores(delegate(bool success)
        {
            Debug.Log(string.Format("onLoadScores: [{0}][{1}] ", success, leaderboard.scores.Length));
            if (success)
            {
                Dictionary<string, IUserProfile> dic = GameCenterInitialize.Singleton.GetAllMyFriends();
                for (int i = 0; i < leaderboard.scores.Length; i++)
                {
                    IScore item = leaderboard.scores[i];
                    if (item.userID == GameCenterInitialize.UserId) continue;
                    lbScore lb = new lbScore();
                    lb.Id = item.userID;
                    lb.Name = dic[item.userID].userName;
                    lb.Image = dic[item.userID].image;
                    lb.Score = item.value.ToInt32();
                    this.scores.Add(lb);
                }
                this.gcOK = true;
            }
        });
    }

	/// <summary>
	/// A List.Sort comparison that gives descending order: for scores 50 and 80 it returns
	/// 80.CompareTo(50) = 1, so 80 sorts first.
	/// </summary>
	public static int SortByScore(lbScore a, lbScore b)
	{
		return b.Score.CompareTo(a.Score);
	}

    void Update()
    {
        // After one display, Update does nothing until show clears showOK.
        if (this.showOK) return;
        if (this.fbOK && this.gcOK)
        {
            this.showOK = true;
            InitLoginButtons();
            
            //sort
            scores.Sort(SortByScore);

            //display
            for (int i = 0; i < scores.Count; i++)
            {
                // Clones share the template's parent, so the UIGrid lays them out; the rank is i +
                // 1, so the top score shows as 1.
                GameObject gItem = Instantiate(this.temp) as GameObject;
                gItem.name = "LeaderboardScore - " + i;
                gItem.SetActive(true);
                gItem.transform.parent = this.temp.transform.parent;
                gItem.transform.localScale = new Vector3(1f, 1f, 1f);
                LeaderboardScore item = gItem.GetComponent<LeaderboardScore>();
                item.Initialize(i + 1, scores[i]);
                items.Add(scores[i].Id, item);
            }
            // The grid is repositioned only after all rows exist; then the panel is shown, and
            // IsLoaded blocks further reloads.
            this.GetComponentInChildren<UIGrid>().Reposition();
            this.labLoading.SetActive(false);
            this.GetComponent<UIPanel>().alpha = 1f;
            this.IsLoaded = true;
        }
    }

    void InitLoginButtons()
    {
        if (this.btnFacebook)
        {
            // The reward badge shows only before the first login (LoginCount 0); the button hides
            // once the player is logged in.
            this.tfFBReward.gameObject.SetActive(FacebookInitialize.LoginCount == 0);
            this.btnFacebook.SetActive(!FacebookInitialize.IsLoggedIn);
        }
    }
}
