/*
 * Share button that is greyed out and made unclickable if Facebook is logged out when it is
 * enabled, and nothing here clears that; otherwise a click posts to the wall, and a reward badge
 * shows while the last share falls on an earlier day.
 */
using UnityEngine;

public class FacebookShare : MonoBehaviour
{
    public GameObject goReward;
	public int reward;

	bool isValid = true;

	void Awake()
	{
		goReward.GetComponentInChildren<UILabel>().text = "+" + reward;
		goReward.SetActive(false);
	}

    void OnEnable()
    {
        if (!FacebookInitialize.IsLoggedIn)
        {
            SetInvalid();
        }
    }

    void Update()
    {
        if (NetworkTime.UtcNow.HasValue && FacebookInitialize.Utils != null)
            goReward.SetActive(NetworkTime.IsNewDay(FacebookInitialize.Utils.ShareDT));
    }


    void OnClick()
    {
		if (isValid)
            FacebookInitialize.Utils.ShareToMyWall(true, 500, null);
    }

    void SetInvalid()
    {
        isValid = false;
        GetComponent<BoxCollider>().enabled = false;
        UISprite[] sprites = GetComponentsInChildren<UISprite>();
        for (int i= 0; i < sprites.Length; ++i)
        {
            sprites[i].color = Color.gray;
        }


    }
}
