/*
 * Connects the game to PlayHaven content, rewards and purchases. Requests are gated by the static
 * isActive flag, ADManager's active state and the NoStopPlacements whitelist. Awake builds the
 * whitelist, and Start creates the More Games requester and subscribes to reward and purchase
 * events. Each content request id is mapped to OnPlayHavenReward in requests, so a reward event is
 * handled once per id. Update strips the More Games requester when ads are off and its placement
 * is not whitelisted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace PlayHaven
{
	public class PlayHavenInitialize : MonoBehaviour 
	{
		public string MoreGamesPlacement;
		public string[] noStopPlacements;

		/// <summary>
		/// A static list shared by all static helpers, rebuilt in Awake from the inspector array.
		/// </summary>
		public static List<string> NoStopPlacements;

		//when we activite PH reward, we active the method define in requests
		private static Dictionary<int, Action<Reward>> requests;
	
	    private static PlayHavenContentRequester MoreGames;

		//triggers
		private static PurchasePresentedTriggerHandler onPurchasePresented;
	
		public enum RewardType { coins, AppGratis }


		private void Awake()
		{
			NoStopPlacements = new List<string>();
			// Skips empty and duplicate entries; for example {"a", "", "a"} becomes ["a"].
			for (int i = 0, length = noStopPlacements.Length; i < length; i++)
			{
				string placement = noStopPlacements[i];
				if(!string.IsNullOrEmpty(placement) && !NoStopPlacements.Contains(placement))
				{
					NoStopPlacements.Add(placement);
				}
			}

		}
		void Start() 
		{
		    // Created here, so Start must run before PlayHavenRequestContent(string, bool) writes
		    // into it.
		    requests = new Dictionary<int, Action<Reward>>();
		
		    if (!string.IsNullOrEmpty (this.MoreGamesPlacement))
			{
		        GameObject go = new GameObject ();
		        go.transform.parent = transform;
		        MoreGames = go.AddComponent<PlayHavenContentRequester> ();
		        // The child GameObject's name and the requester's placement are both set to
		        // MoreGamesPlacement.
		        MoreGames.placement = go.name = MoreGamesPlacement;
		        MoreGames.connectionForPrefetch = PlayHavenContentRequester.InternetConnectivity.ANY;
		    }
		    else
		    {
		        Debug.Log ("[PlayHaven] Undefined More Games Placement!");
		    }
		
			PlayHavenManager.Instance.OnRewardGiven += OnPlayHavenRewardHandler;

			PlayHavenManager.Instance.OnPurchasePresented += delegate(int requestId, Purchase purchase)
			{
				IapAdapter.Purchase(purchase.productIdentifier);
			};
		}

	    void Update()
	    {
			// Unity's overloaded bool test turns false once CheckAlive has destroyed the requester
			// component. After that, PreFetchMoreGames and ShowMoreGames only log "Undefined More
			// Games!".
			if(MoreGames)
			{
				CheckAlive (MoreGames.gameObject);
			}
	    }







	    public static void PreFetchMoreGames()
	    {
	        if(MoreGames)
			{
	            MoreGames.PreFetch();
	            Debug.Log ("[PlayHaven] PreFetch More Games!");
	        }
	        else
	        {
	            Debug.Log ("[PlayHaven] Undefined More Games!");
	        }
	    }
		public static void ShowMoreGames()
		{
	        if(MoreGames)
			{
				MoreGames.Request (true);
	            Debug.Log ("[PlayHaven] Request More Games!");
	        }
	        else
			{
	            Debug.Log ("[PlayHaven] Undefined More Games!");
	        }
		}
		


		#region

		public static void CheckAlive(GameObject go)
		{
			// Acts when either flag is off. It removes the anchor and requester components unless
			// the placement is whitelisted, and the GameObject itself is kept.
			if(!isActive || !ADManager.Singleton.IsActive)
			{
				PlayHavenContentRequester requester = go.GetComponent<PlayHavenContentRequester>();
				if(requester && !NoStopPlacements.Contains(requester.placement))
				{
					PlayHavenContentRequesterAnchor anchor = go.GetComponent<PlayHavenContentRequesterAnchor>();
					if(anchor){
						Destroy(anchor);
					}
					Destroy(requester);
				}
			}
		}

		/// <summary>
		/// Starts false, so until something sets it true every content request is refused.
		/// </summary>
		public static bool isActive = false;



	    private void OnPlayHavenRewardHandler(int requestId, Reward reward)
		{
			Action<Reward> handler;
			if(requests.TryGetValue(requestId, out handler)) {
				handler(reward);
				// Removing the entry makes any later reward with the same id do nothing.
				requests.Remove(requestId);
			}
		}

		public static bool CanPlayHavenRequestContent(string placement)
		{
			// isActive is always required, and then either ads are active or the placement is
			// whitelisted. For example, with isActive true, ads off and "x" whitelisted, "x"
			// passes.
			bool ret = isActive && (ADManager.Singleton.IsActive || NoStopPlacements.Contains(placement));

			Debug.Log(string.Format("[{0}] PlayHaven Content Request: {1}.", ret, placement));
			return ret;
		}
		
		private static bool CanPlayHavenRequestContent(GameObject go)
		{
			if(go)
			{
				PlayHavenContentRequester requester = go.GetComponent<PlayHavenContentRequester>();
				if(requester)
				{
					return CanPlayHavenRequestContent(requester.placement);
				}
				else
				{
					Debug.LogWarning(go.name + " - " + "No PlayHavenContentRequester exist!");
				}
			}
			else
			{
				Debug.LogError("GameObject is null.");
			}
			
			// Reached when go is null or has no PlayHavenContentRequester, each case logged above.
			return false;
		}

		public static void PlayHavenRequestContent(GameObject go)
		{
			if(CanPlayHavenRequestContent(go))
			{
				// BroadcastMessage calls RequestPlayHavenContent on go and all its children.
				go.BroadcastMessage("RequestPlayHavenContent");
			}
		}

		public static void PlayHavenRequestContent(string placement)
		{
			PlayHavenRequestContent(placement, PlayHavenManager.Instance.defaultShowsOverlayImmediately);
		}
		
		public static void PlayHavenRequestContent(string placement, bool showsOverlayImmediately)
		{
			if(CanPlayHavenRequestContent(placement))
			{
				int requestId = PlayHavenManager.Instance.ContentRequest(placement, showsOverlayImmediately);
				// Removing first lets a reused id replace its old handler instead of making Add
				// throw ArgumentException.
				requests.Remove(requestId);
				requests.Add(requestId, OnPlayHavenReward);
			}
		}
		
		public static void PlayHavenPreloadRequestContent(string placement)
		{
			if(CanPlayHavenRequestContent(placement))
			{
				// Preload requests register no reward handler in requests.
				int requestId = PlayHavenManager.Instance.ContentPreloadRequest(placement);
			}
		}

		
		public static void PlayHavenProductPurchaseTrackingRequest(string identifier)
		{
			Debug.Log(string.Format("[PlayHaven] PurchaseTracking: {0}", identifier));
			Purchase purchase = new Purchase()
			{
				productIdentifier = identifier
			};
			PurchaseResolution resolution = PurchaseResolution.Buy;
			PlayHavenManager.Instance.ProductPurchaseTrackingRequest(purchase, resolution);
		}
		#endregion


		public static void OnPlayHavenReward(Reward reward)
		{
	        Debug.Log ("[PlayHaven] reward: " + reward.ToString ());
			
			try{
				// Enum.Parse is case-sensitive, so only "coins" or "AppGratis" match. Any other
				// name throws, and the catch below logs it as a warning.
				RewardType rewardType = (RewardType)Enum.Parse(typeof(RewardType), reward.name);
				switch(rewardType)
				{
				case RewardType.coins:
					// Passes the negated quantity, so a reward of 50 calls DecreaseCoins(-50).
					DataManager.Instance.DecreaseCoins(-reward.quantity);
					break;
				case RewardType.AppGratis:
					Debug.Log("AppGratis Reward");
					DataManager.Instance.DecreaseCoins(-reward.quantity);
					//尝试关闭广告
					ADManager.Singleton.Stop();
					break;
				}

			}catch(Exception e)
			{
				Debug.LogWarning(e.ToString());
			}
		}
	}

}
