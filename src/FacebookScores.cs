/*
 * Builds the friends list from the Facebook friends-and-scores data, cloning a hidden template row
 * for each friend other than the current user and keeping the rows in a dictionary keyed by user
 * id. Loading starts from OnEnable or from a timer callback made in Awake, runs once thanks to
 * IsLoaded, and keeps the panel transparent until the rows are placed. The login button shows only
 * while logged out.
 */
using System.Collections;
using System.Collections.Generic;
using CielaSpike;
using UnityEngine;


public class FacebookScores : MonoBehaviour
{
    public GameObject temp;
    public GameObject labLoading;
    public GameObject btnFacebook;
    private Transform tfFBReward;

    private Dictionary<string, FacebookScore> items;

    public bool IsLoaded { get; set; }

    void Awake()
    {
        temp.SetActive(false);
        labLoading.SetActive(false);

        items = new Dictionary<string, FacebookScore>();
        // The callback calls OnEnable directly once logged in, so the list loads without the panel
        // being re-enabled; the click handler below restarts the timer after a positive answer.
        enjoy = InitCoroutine.Timer2(1f, () =>
        {
            if (FacebookInitialize.IsLoggedIn)
            {
                OnEnable();
            }
            return FacebookInitialize.IsLoggedIn || FacebookInitialize.IsInited;
        }, ICTType.Idle, true);


        if (btnFacebook)
        {
            tfFBReward = btnFacebook.transform.FindChild("Bonuses");
            tfFBReward.FindChild("labReward").GetComponent<UILabel>().text = FacebookInitialize.Singleton.RewardFBLogin.ToString();

            UIEventListener.Get(btnFacebook).onClick = obj =>
                                  {
                                      DataManager.Instance.Play_ButtonClickSound();


                                      FacebookInitialize.AskEnjoy(result =>
                                      {
                                          if (result) enjoy.Restart();
                                      }, () =>
                                      {
                                          ADManager.Singleton.PlayHavenRequestContent("click_facebook_login");
                                      });

                                  };
        }
    }

    void OnDestroy()
    {
        enjoy.Close();
    }
    void OnDisable()
    {
        enjoy.Stop();
        labLoading.SetActive(false);
    }

    void OnEnable()
    {
        // Once loaded, re-enabling keeps the existing rows instead of rebuilding them.
        if (IsLoaded) return;

        if (FacebookInitialize.IsLoggedIn)
        {
            GetComponent<UIPanel>().alpha = 0;
            labLoading.SetActive(true);
            // Gifts are queried first because each row's thanks button reads the gift data when it
            // is initialised.
            FacebookInitialize.Gifting.QueryGifts(false);
            FacebookInitialize.Utils.GetFriendsAndScores(() =>
            {
                try
                {
                    // Started by name; any exception is discarded, which leaves the panel
                    // transparent and the loading label shown.
                    StartCoroutine("show");
                }
                catch
                {
                }
            });
        }
        else
        {
            InitLoginButtons();
        }
    }

    IEnumerator show()
    {
        yield return new WaitForSeconds(0);

        foreach (var pair in items)
        {
            DestroyImmediate(pair.Value.gameObject);
        }

        items.Clear();

        InitLoginButtons();
        
        for (int i = 0; i < FacebookInitialize.Utils.FriendsAndScores.Count; i++)
        {           
            Dictionary<string, object> fbScore = FacebookInitialize.Utils.FriendsAndScores[i];
            Debug.Log(fbScore);

            var user_id = fbScore["user_id"].ToString();

            if (user_id == FB.UserId) continue;

            GameObject go = Instantiate(temp) as GameObject;
            go.name = "FacebookScore - " + i;
            go.SetActive(true);
            go.transform.parent = temp.transform.parent;
            // Setting the parent through transform keeps the world scale, so the local scale is
            // reset to 1.
            go.transform.localScale = new Vector3(1, 1, 1);

            var uiscore = go.GetComponent<FacebookScore>();
            uiscore.Initialize(i, fbScore);

            // A repeated user id makes Add throw, ending the coroutine before the grid is laid out
            // and IsLoaded is set.
            items.Add(user_id, uiscore);
        }

        GetComponentInChildren<UIGrid>().Reposition();

        labLoading.SetActive(false);
        GetComponent<UIPanel>().alpha = 1;
        IsLoaded = true;
    }

    void InitLoginButtons()
    {
        if (btnFacebook)
        {
            // tfFBReward is only looked up when btnFacebook exists, hence the same guard; the
            // bonus badge shows only before the first login.
            tfFBReward.gameObject.SetActive(FacebookInitialize.LoginCount == 0);
            btnFacebook.SetActive(!FacebookInitialize.IsLoggedIn);
        }
    }

    ICT enjoy;
}
