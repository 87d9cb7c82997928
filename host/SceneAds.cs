using PlayHaven;
using UnityEngine;
using static Build;

// The ad objects: ADManager with its provider choices and the AdMob banner plugin under its Ads object, PlayHaven, Chartboost and
// SponsorPay; on the screens, the banner anchors and PlayHaven requesters kept by an anchor, named after their placement.
public static partial class GameScene
{
    static void BuildAds()
    {
        var ads = Obj("ADManager", null, false);
        var banner = Obj("Ads", ads);
        Obj("AdMob", banner).AddComponent<AdMobManager>();
        ads.Add<ADManager>("Ads", banner, "delayStart", 3,
            "androidInterstitialAd", ADManager.ADProvider.ChartBoost, "androidMoreGamesAd", ADManager.ADProvider.PlayHaven);
        Obj("PlayHaven", ads).Add<PlayHavenInitialize>("MoreGamesPlacement", "more_games", "noStopPlacements", new string[0]);
        ads.SetActive(true);
        Obj("ChartBoost").Add<ChartBoostInitialize>();
        Obj("SponsorPay").Add<SponsorPayInitialize>();
    }

    static void AdAnchors()
    {
        var root = GameObject.Find("UI Root").transform;
        foreach (var screen in new[] { "MainUIState", "GameOverUIState" })
            Obj("AdMobBanner", root.Find(screen).gameObject).AddComponent<AdMobAnchor>();
        Requester(root.Find("GameOverUIState"), "game_over");
        Requester(root.Find("StoreUIState"), "earn_coins");
    }

    static void Requester(Transform screen, string placement)
    {
        var go = Obj(placement, screen.gameObject);
        go.Add<PlayHavenContentRequester>("placement", placement);
        go.AddComponent<PlayHavenContentRequesterAnchor>();
    }
}
