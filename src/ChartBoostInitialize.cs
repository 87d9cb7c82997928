/*
 * Wraps the Chartboost binding in one instance that persists across scene loads. OnEnable
 * initializes the binding and subscribes twelve handlers to the static CBManager events, six for
 * interstitials and six for more-apps, and OnDisable removes the same twelve. The public methods
 * forward cache and show requests straight to CBBinding. The handlers log each event and re-cache
 * content after a dismiss or close, so the next show has something loaded. Cache results, and
 * interstitial load failures, are reported to PluginsManager.
 */
using UnityEngine;

public class ChartBoostInitialize : MonoBehaviour {
    public string iosAppId = "YOUR_CHARTBOOST_APP_ID";
    public string iosAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";

    public static ChartBoostInitialize Singleton { get; private set; }

    private void Awake () {
        // Only the first instance survives scene loads, and later copies remove this component.
        if(!Singleton) {
            Object.DontDestroyOnLoad(gameObject);
            Singleton = this;
        } else {
            Destroy(this);
        }
    }

    private void OnEnable () {
        // Each += here is matched by a -= in OnDisable so a disabled or destroyed instance stops
        // getting callbacks. A new handler needs both lines.
        Chartboost.CBBinding.init();

        Chartboost.CBManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitialEvent;
        Chartboost.CBManager.didDismissInterstitialEvent += didDismissInterstitialEvent;
        Chartboost.CBManager.didCloseInterstitialEvent += didCloseInterstitialEvent;
        Chartboost.CBManager.didClickInterstitialEvent += didClickInterstitialEvent;
        Chartboost.CBManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
        Chartboost.CBManager.didShowInterstitialEvent += didShowInterstitialEvent;

        Chartboost.CBManager.didFailToLoadMoreAppsEvent += didFailToLoadMoreAppsEvent;
        Chartboost.CBManager.didDismissMoreAppsEvent += didDismissMoreAppsEvent;
        Chartboost.CBManager.didCloseMoreAppsEvent += didCloseMoreAppsEvent;
        Chartboost.CBManager.didClickMoreAppsEvent += didClickMoreAppsEvent;
        Chartboost.CBManager.didCacheMoreAppsEvent += didCacheMoreAppsEvent;
        Chartboost.CBManager.didShowMoreAppsEvent += didShowMoreAppsEvent;
    }

    private void OnDisable () {
        Chartboost.CBManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitialEvent;
        Chartboost.CBManager.didDismissInterstitialEvent -= didDismissInterstitialEvent;
        Chartboost.CBManager.didCloseInterstitialEvent -= didCloseInterstitialEvent;
        Chartboost.CBManager.didClickInterstitialEvent -= didClickInterstitialEvent;
        Chartboost.CBManager.didCacheInterstitialEvent -= didCacheInterstitialEvent;
        Chartboost.CBManager.didShowInterstitialEvent -= didShowInterstitialEvent;

        Chartboost.CBManager.didFailToLoadMoreAppsEvent -= didFailToLoadMoreAppsEvent;
        Chartboost.CBManager.didDismissMoreAppsEvent -= didDismissMoreAppsEvent;
        Chartboost.CBManager.didCloseMoreAppsEvent -= didCloseMoreAppsEvent;
        Chartboost.CBManager.didClickMoreAppsEvent -= didClickMoreAppsEvent;
        Chartboost.CBManager.didCacheMoreAppsEvent -= didCacheMoreAppsEvent;
        Chartboost.CBManager.didShowMoreAppsEvent -= didShowMoreAppsEvent;
    }

    // ------------------------------------------
    // PUBLIC INTERFACE

    public void CacheInterstitial (string location = "default") {
        // ADManager calls this without an argument, so its requests always use the "default"
        // location.
        Chartboost.CBBinding.cacheInterstitial(location);
    }

    public void ShowInterstitial (string location = "default") {
        Chartboost.CBBinding.showInterstitial(location);
    }

    public void CacheMoreApps () {
        Chartboost.CBBinding.cacheMoreApps();
    }

    public void ShowMoreApps () {
        Chartboost.CBBinding.showMoreApps();
    }

    // ------------------------------------------
    // INTERFACE DELEGATE METHODS

    private void didFailToLoadInterstitialEvent (string location) {
        Debug.Log("didFailToLoadInterstitialEvent: " + location);
        // Passes the failing location on so PluginsManager can react; no retry is made here.
        PluginsManager.Chartboost_InterstitialFailToLoad(location);
    }

    private void didDismissInterstitialEvent (string location) {
        Debug.Log("didDismissInterstitialEvent: " + location);
        // Re-caches the same location right after dismissal so the next ShowInterstitial has
        // content ready.
        Chartboost.CBBinding.cacheInterstitial(location);
    }

    private void didCloseInterstitialEvent (string location) {
        Debug.Log("didCloseInterstitialEvent: " + location);
        // Close re-caches just like dismiss, so either way of leaving the ad refills the cache.
        Chartboost.CBBinding.cacheInterstitial(location);
    }

    private void didClickInterstitialEvent (string location) {
        Debug.Log("didClickInterstitialEvent: " + location);
    }

    private void didCacheInterstitialEvent (string location) {
        Debug.Log("didCacheInterstitialEvent: " + location);
        // Tells PluginsManager which location is now loaded.
        PluginsManager.Chartboost_InterstitialCached(location);
    }

    private void didShowInterstitialEvent (string location) {
        Debug.Log("didShowInterstitialEvent: " + location);
    }

    private void didFailToLoadMoreAppsEvent () {
        // More-apps load failures are only logged: there is no retry and no PluginsManager call.
        Debug.Log("didFailToLoadMoreAppsEvent");
    }

    private void didDismissMoreAppsEvent () {
        Debug.Log("didDismissMoreAppsEvent");
        // Refills the more-apps cache after a dismiss, as the interstitial handlers do.
        Chartboost.CBBinding.cacheMoreApps();
    }

    private void didCloseMoreAppsEvent () {
        Debug.Log("didCloseMoreAppsEvent");
        // Close refills the more-apps cache in the same way as dismiss.
        Chartboost.CBBinding.cacheMoreApps();
    }

    private void didClickMoreAppsEvent () {
        Debug.Log("didClickMoreAppsEvent");
    }

    private void didCacheMoreAppsEvent () {
        Debug.Log("didCacheMoreAppsEvent");
        // Reports that more-apps content is loaded; no location is passed, since these events
        // carry none.
        PluginsManager.Chartboost_MoreAppsCached();
    }

    private void didShowMoreAppsEvent () {
        Debug.Log("didShowMoreAppsEvent");
    }
}
