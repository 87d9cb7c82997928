/*
 * Shows one Facebook friend's row in a friends list, filled from the score dictionary given to
 * Initialize. The friend id is set first because the persisted flags are keyed by it. A score of
 * -1 selects the invite layout; otherwise a one-time new-friend reward shows until it is claimed,
 * then the normal layout. The score is split into chunks of PerCheck units, and each check grants
 * coins, advances a stored counter and offers to send a thank-you gift. A pending gift from the
 * friend can be claimed for experience.
 */
using System.Collections.Generic;
using UnityEngine;
using Lanbenex;

public class FacebookScore : MonoBehaviour
{
    /// <summary>
    /// Passed negated to DecreaseCoins, so a positive value adds coins.
    /// </summary>
    public int RewardNewFriend;
    public int RewardFriendThank;
    public int RewardPerCheck;
    /// <summary>
    /// Size of one checkable chunk of score; ShowUncheck divides by it as an integer, so zero
    /// throws a divide-by-zero exception there.
    /// </summary>
    public int PerCheck;

    public GameObject layoutNotInvited;
    public GameObject layoutNewFriend;
    public GameObject layoutNormal;
    public UITexture fbImage;
    public UILabel labName;
    public UILabel numUncheck;
    public UILabel labUncheck;
    public UIProgressBar pgbUncheck;
    public GameObject btnInviteNewFriend;
    public GameObject btnReceiveNewFriend;
    public GameObject btnReceiveNormal;
    public GameObject btnCheck;

    string id;
    int score;


    int uncheck;

    /// <summary>
    /// Persisted per friend under the Facebook group, so a claimed new-friend reward stays claimed
    /// across sessions.
    /// </summary>
    bool IsInited
    {
        get { return xDataPrefs.Get<bool>("Facebook", string.Format("IsInited_{0}", id)); }
        set { xDataPrefs.Set("Facebook", string.Format("IsInited_{0}", id), value); }
    }

    /// <summary>
    /// Portion of this friend's score already turned into coins, stored per friend id and raised by
    /// PerCheck on each check.
    /// </summary>
    int alreadyCheck
    {
        get { return xDataPrefs.Get<int>("Facebook", string.Format("FriendAlreadyCheck_{0}", id)); }
        set { xDataPrefs.Set("Facebook", string.Format("FriendAlreadyCheck_{0}", id), value); }
    }


    void InitLayout()
    {
        // A score of -1 marks a friend who has not been invited; for any score and flag exactly
        // one of the three layouts is active.
        var isNotInvite = (score == -1);
        layoutNotInvited.SetActive(isNotInvite);
        layoutNewFriend.SetActive(!isNotInvite && !IsInited);
        layoutNormal.SetActive(!isNotInvite && IsInited);
    }

    void InitButtons()
    {
        UIEventListener.Get(btnInviteNewFriend).onClick
            = obj =>
                  {
                      DataManager.Instance.Play_ButtonClickSound();
                      FacebookInitialize.Utils.InviteMyFriend(id);
                  };

        UIEventListener.Get(btnReceiveNewFriend).onClick
            = obj =>
                  {
                      DataManager.Instance.Play_ButtonClickSound();
                      layoutNewFriend.SetActive(false);
                      // Setting the flag and re-running InitLayout moves the row to the normal
                      // layout, so the reward button is not shown again.
                      IsInited = true;

                      Debug.Log("New Friend Coins!");
                      DataManager.Instance.DecreaseCoins(-RewardNewFriend);

                      InitLayout();
                  };

        btnReceiveNormal.GetComponentInChildren<UILabel>().text = string.Format("+{0}{1}", RewardFriendThank, Localization.Localize("EXP"));
        // Visible only while a gift from this friend is in the gift data, which FacebookScores
        // queries before building rows.
        btnReceiveNormal.SetActive(FacebookInitialize.Gifting.Bin.Gifts.ContainsKey(id));

        UIEventListener.Get(btnReceiveNormal).onClick
            = obj =>
                  {
                      DataManager.Instance.Play_ButtonClickSound();
                      UIManager.Instance.ShowOKClose(string.Empty, "FB-Msg-FriendThanks", "OK", () =>
                      {
                          btnReceiveNormal.SetActive(false);

                          FBGift gift;
                          if (FacebookInitialize.Gifting.ReceiveGiftFromMyFriend(id, out gift))
                          {
                              // Each entry of the gift type adds RewardFriendThank experience;
                              // other gift kinds are ignored.
                              foreach (var info in gift.data)
                              {
                                  switch (info.Key)
                                  {
                                      case FBGifts.gift:
                                          Debug.Log("Friend Thank EXP!");
                                          MissionsManager.Singleton.EXPAndLevel.EXP += RewardFriendThank;
                                          break;
                                  }
                              }
                          }

                      }, null);

                  };

        UIEventListener.Get(btnCheck).onClick
            = obj =>
                  {
                      DataManager.Instance.Play_ButtonClickSound();

                      // Coins and the counter are updated before the dialog, so answering No keeps
                      // the reward and only skips sending the gift.
                      DataManager.Instance.DecreaseCoins(-RewardPerCheck);

                      alreadyCheck += PerCheck;
                      ShowUncheck();

                      Debug.Log("Friend Check Coins!");
                      UIManager.Instance.ShowConform(string.Empty, "FB-Msg-FriendCheck", "Yes", "No", () =>
                                                                                                          {
                                                                                                              // Sends one unit of the gift type; the alert naming
                                                                                                              // the friend appears only when the send reports
                                                                                                              // success.
                                                                                                              FacebookInitialize.Gifting.SendGiftToMyFriend(id, new Dictionary<FBGifts, int>(){{FBGifts.gift, 1}}
                                                                                                                  , (result) =>
                                                                                                                        {
                                                                                                                            if (result)
                                                                                                                            {
                                                                                                                                UIManager.Instance.ShowAlert(string.Format(Localization.Localize("FB-Msg-FriendSendThanks"),labName.text));
                                                                                                                            }
                                                                                                                        });
                                                                                                          }, () =>
                                                                                                                                 {
                                                                                                                                     Debug.Log("Don't Thanks!");
                                                                                                                                 });
                  };
    }

    public void Initialize(int index, Dictionary<string, object> fbScore)
    {
        id = fbScore["user_id"].ToString();
        fbImage.mainTexture = FacebookInitialize.Utils.GetFBImage(id);
        fbImage.enabled = fbImage.mainTexture;

        labName.text = fbScore["name"].ToString();
        score = fbScore["value"].ToInt32();

        ShowUncheck();

        InitButtons();
        InitLayout();
    }

    void ShowUncheck()
    {
        // Example: score 250, alreadyCheck 100 and PerCheck 50 give uncheck 150, a count of 3 by
        // integer division, the label 150/50 with the unit after each number, and a bar value of
        // 3.
        uncheck = score - alreadyCheck;
        numUncheck.text = (uncheck/PerCheck).ToString();
        labUncheck.text = string.Format("{0}{2}/{1}{2}", (score == -1 ? 0 : uncheck), PerCheck, Localization.Localize("Unit-M"));
        pgbUncheck.value = (float)uncheck/(float)PerCheck;

        // The count and the check button only appear or work once a full chunk is pending; at 49
        // of 50 both stay off.
        NGUITools.SetActive(numUncheck.gameObject, uncheck >= PerCheck);
        btnCheck.GetComponent<UIButtonEnabled>().isEnabled = (uncheck >= PerCheck);
    }
}
