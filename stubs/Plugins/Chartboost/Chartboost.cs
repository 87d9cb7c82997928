// Stand-in for the Chartboost plugin (CBBinding, CBManager): no ad content; caching and showing fire the matching events at once.
using System;

namespace Chartboost
{
    public static class CBManager
    {
        public static event Action<string> didFailToLoadInterstitialEvent, didDismissInterstitialEvent, didCloseInterstitialEvent,
            didClickInterstitialEvent, didCacheInterstitialEvent, didShowInterstitialEvent;
        public static event Action didFailToLoadMoreAppsEvent, didDismissMoreAppsEvent, didCloseMoreAppsEvent,
            didClickMoreAppsEvent, didCacheMoreAppsEvent, didShowMoreAppsEvent;

        internal static void Fire(Action<string> e, string location) { if (e != null) e(location); }
        internal static void Fire(Action e) { if (e != null) e(); }

        /// <summary>
        /// Caching here always succeeds at once and never raises didFailToLoadInterstitialEvent.
        /// The real plugin loads ads over the network and can report a failure.
        /// </summary>
        internal static void CachedInterstitial(string l) { Fire(didCacheInterstitialEvent, l); }
        internal static void ShownInterstitial(string l) { Fire(didShowInterstitialEvent, l); Fire(didDismissInterstitialEvent, l); }
        internal static void CachedMoreApps() { Fire(didCacheMoreAppsEvent); }
        internal static void ShownMoreApps() { Fire(didShowMoreAppsEvent); Fire(didDismissMoreAppsEvent); }
    }

    public static class CBBinding
    {
        public static void init() { }

        public static void cacheInterstitial(string location) { CBManager.CachedInterstitial(location); }

        // Shown and at once dismissed: there is nothing to show.
        public static void showInterstitial(string location) { CBManager.ShownInterstitial(location); }

        public static void cacheMoreApps() { CBManager.CachedMoreApps(); }
        public static void showMoreApps() { CBManager.ShownMoreApps(); }
    }
}
