// Stand-in for the PlayHaven SDK: content requests get request ids and show nothing; no rewards or purchases are ever presented.
using UnityEngine;

namespace PlayHaven
{
    public delegate void RewardTriggerHandler(int requestId, Reward reward);
    public delegate void PurchasePresentedTriggerHandler(int requestId, Purchase purchase);

    public enum PurchaseResolution { Buy }

    public class Reward
    {
        public string name;
        public int quantity;
        public override string ToString() { return string.Format("{0} x{1}", name, quantity); }
    }

    public class Purchase
    {
        public string productIdentifier;
    }

    public class PlayHavenManager
    {
        public static readonly PlayHavenManager Instance = new PlayHavenManager();

        public event RewardTriggerHandler OnRewardGiven;
        public event PurchasePresentedTriggerHandler OnPurchasePresented;
        public bool defaultShowsOverlayImmediately;
        int lastRequestId;

        /// <summary>
        /// Here a request only returns the next id, starting at 1; PlayHaven itself fetches the
        /// placement's content from its server and shows it.
        /// </summary>
        public int ContentRequest(string placement, bool showsOverlayImmediately) { return ++lastRequestId; }
        public int ContentPreloadRequest(string placement) { return ++lastRequestId; }
        public void ProductPurchaseTrackingRequest(Purchase purchase, PurchaseResolution resolution) { }
    }

    public class PlayHavenContentRequester : MonoBehaviour
    {
        public enum InternetConnectivity { ANY }

        public string placement;
        public InternetConnectivity connectionForPrefetch;

        public void PreFetch() { PlayHavenManager.Instance.ContentPreloadRequest(placement); }
        public void Request(bool showsOverlayImmediately) { PlayHavenManager.Instance.ContentRequest(placement, showsOverlayImmediately); }
        void RequestPlayHavenContent() { Request(PlayHavenManager.Instance.defaultShowsOverlayImmediately); }
    }
}
