// Stand-in for the SponsorPay plugin: no offers and no coins; every answer comes on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SponsorPay
{
    public class RequestError
    {
        public string Type, Code, Message;
    }

    public class SponsorPayPlugin
    {
        public event Action<string> OnNativeExceptionReceived;
        public event Action<double, string> OnDeltaOfCoinsReceived;
        public event Action<RequestError> OnDeltaOfCoinsRequestFailed;
        public event Action<bool> OnBrandEngageRequestResponseReceived;
        public event Action<string> OnBrandEngageRequestErrorReceived, OnBrandEngageResultReceived, OnOfferWallResultReceived;

        internal readonly List<Action> due = new List<Action>();

        /// <summary>
        /// The credentials are ignored here; the real plugin starts its session with them.
        /// </summary>
        public void Start(string appId, string userId, string securityToken) { }
        public void ShowVCSNotifications(bool show) { }
        public void ShowBrandEngageRewardNotification(bool show) { }

        // The currency server always answers a zero delta since the last (never changing) transaction.
        public void RequestNewCoins() { RequestNewCoins(null); }
        public void RequestNewCoins(string currencyName) { due.Add(() => { if (OnDeltaOfCoinsReceived != null) OnDeltaOfCoinsReceived(0, "NO_TRANSACTION"); }); }

        public void LaunchOfferWall(string currencyName) { Later(OnOfferWallResultReceived, "CLOSE_FINISHED"); }
        /// <summary>
        /// This stub always reports that no offers are available; the real plugin answers true when
        /// it has some.
        /// </summary>
        public void RequestBrandEngageOffers(string currencyName, bool showRewardNotification) { Later(OnBrandEngageRequestResponseReceived, false); }
        public void StartBrandEngage() { Later(OnBrandEngageResultReceived, "CLOSE_ABORTED"); }

        void Later<T>(Action<T> e, T value) { due.Add(() => { if (e != null) e(value); }); }
    }

    public class SponsorPayPluginMonoBehaviour : MonoBehaviour
    {
        public static SponsorPayPlugin PluginInstance { get; private set; }

        void Awake() { PluginInstance = new SponsorPayPlugin(); }

        void Update()
        {
            var now = PluginInstance.due.ToArray();
            PluginInstance.due.Clear();
            foreach (var a in now) a();
        }
    }
}
