/*
 * Decides whether ads may run and sends interstitial and more-games requests to the ad provider
 * chosen for the current platform. A single instance persists across scene loads and counts
 * launches up to delayStart. IsActive combines that stored count, a stored stop flag set by Stop,
 * and the testInEditor override. Requests that pass Default are first mapped through the
 * per-platform inspector fields, then dispatched by a switch, and any provider with no handler for
 * that request is logged as an error. Every frame, Update shows the AdMob banner while the static
 * AdMobAnchors count is positive and hides it otherwise.
 */
using System;

using UnityEngine;

public class ADManager : MonoBehaviour {
    /// <summary>
    /// Kept in xDataPrefs under "ADdelayStart" rather than in a field, so each get reads the stored
    /// value.
    /// </summary>
    private int LaunchCount {
        get {
            return xDataPrefs.Get<int>("ADdelayStart");
        }
        set {
            xDataPrefs.Set("ADdelayStart", value);
        }
    }

    /// <summary>
    /// Stored under "ADisStop"; only Stop sets it, and nothing in this class ever sets it back to
    /// false.
    /// </summary>
    public bool IsStop {
        get {
            return xDataPrefs.Get<bool>("ADisStop");
        }
        private set {
            xDataPrefs.Set("ADisStop", value);
        }
    }

    public bool testInEditor;
    public bool IsActive {
        get {
            // testInEditor overrides everything; otherwise ads need no stop flag and a count of at
            // least delayStart. With delayStart 3, Awake raises the count to 1 and then 2 on the
            // first two launches (inactive), and to 3 on the third launch (active).
            return this.testInEditor || !this.IsStop && !(this.LaunchCount < delayStart);
        }
    }

    public bool delayTest = false;
    public int delayStart = 3;

    public GameObject Ads;

    public static ADManager Singleton { get; private set; }

    private void Awake () {
        // Only the first instance is kept. A later copy destroys just this component and returns
        // before the counter step, so the count advances once per run rather than once per scene
        // load.
        if(!Singleton) {
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            Singleton = this;
        } else {
            Destroy(this);
            return;
        }

        Debug.Log(">>>Awake::ADManager<<<");

        // The count is capped at delayStart, because IsActive only compares against it and further
        // increments would change nothing.
        if(LaunchCount < this.delayStart) {
            LaunchCount += 1;
        }

        InitAds();
    }

    private bool isStarted = false;

    private void Update () {
        // This runs every frame, but the isAdMobShowing guard makes AdMobShow and AdMobHide act
        // only when the state changes.
        if(AdMobAnchors > 0) {
            AdMobShow();
        } else {
            AdMobHide();
        }
    }

    private void InitAds () {
        // The optional Ads object is enabled only while ads are active. Hiding here has an effect
        // only if the banner was already marked as showing, so during Awake it does nothing.
        if(Ads) { Ads.SetActive(this.IsActive); }

        PlayHaven.PlayHavenInitialize.isActive = true;

        if(!this.IsActive) {
            AdMobHide();
        }
    }

    private void OnLevelWasLoaded (int level) {
    }

    public void Stop () {
        // Storing the flag and reapplying InitAds turns the Ads object and banner off at once.
        // Later frames with anchors call AdMobShow, which marks the banner as showing but skips
        // AdMobManager.show because IsActive is false.
        IsStop = true;
        InitAds();
    }

    public enum ADProvider {
        Default,
        PlayHaven,
        ChartBoost,
        AppLovin,
        SponsorPay
    }

    public ADProvider iosMoreGamesAd;
    public ADProvider androidMoreGamesAd;
    public ADProvider amazonMoreGamesAd;

    public ADProvider iosInterstitialAd;
    public ADProvider androidInterstitialAd;
    public ADProvider amazonInterstitialAd;

    /// <summary>
    /// Only Default is remapped, and an explicit provider passes through unchanged. On a platform
    /// outside iOS, Android and Amazon, Default comes back as is and lands in the caller's default
    /// branch.
    /// </summary>
    private ADProvider defaultInterstitial (ADProvider tag) {
        if(tag == ADProvider.Default) {
            switch(Platforms.Current) {
                case Platforms.Platform.iOS:
                tag = iosInterstitialAd;
                break;
                case Platforms.Platform.Android:
                tag = androidInterstitialAd;
                break;
                case Platforms.Platform.Amazon:
                tag = amazonInterstitialAd;
                break;
            }
        }
        return tag;
    }

    /// <summary>
    /// Of the providers, only ChartBoost does any work here. PlayHaven, AppLovin and SponsorPay put
    /// their name into undefined so the check after the switch logs which one was asked for.
    /// </summary>
    public void CacheInterstitial (ADProvider tag = ADProvider.Default) {
        Debug.Log("Cache Interstitial");

        tag = defaultInterstitial(tag);

        var undefined = string.Empty;

        switch(tag) {
            case ADProvider.PlayHaven:
            undefined = tag.ToString();
            break;
            case ADProvider.ChartBoost:
            ChartBoostCacheInterstitial();
            break;
            case ADProvider.AppLovin:
            undefined = tag.ToString();
            break;
            case ADProvider.SponsorPay:
            undefined = tag.ToString();
            break;
            default:
            Debug.LogError("Undefined Cache Interstitial");
            break;
        }

        if(!string.IsNullOrEmpty(undefined)) {
            Debug.LogError(string.Format("Undefined {0} Cache Interstitial", undefined));
        }
    }

    public void ShowInterstitial () {
        // With auto equal to 1, the per-provider counters are bypassed and every call shows an ad.
        ShowInterstitial(ADProvider.Default, 1);
    }

    public void ShowInterstitial (ADProvider tag) {
        ShowInterstitial(tag, 1);
    }

    public void ShowInterstitial (uint auto) {
        ShowInterstitial(ADProvider.Default, auto);
    }

    /// <summary>
    /// auto is passed on as a frequency divisor, and only ChartBoost and SponsorPay use it.
    /// </summary>
    public void ShowInterstitial (ADProvider tag, uint auto) {
        Debug.Log("Show Interstitial");

        tag = defaultInterstitial(tag);

        var undefined = string.Empty;

        switch(tag) {
            case ADProvider.PlayHaven:
            undefined = tag.ToString();
            break;
            case ADProvider.ChartBoost:
            ChartBoostShowInterstitial(auto);
            break;
            case ADProvider.AppLovin:
            undefined = tag.ToString();
            break;
            case ADProvider.SponsorPay:
            SponsorPayShowInterstitial(auto);
            break;
            default:
            Debug.LogError("Undefined Show Interstitial");
            break;
        }

        if(!string.IsNullOrEmpty(undefined)) {
            Debug.LogError(string.Format("Undefined {0} Show Interstitial", undefined));
        }
    }


    private ADProvider defaultMoreGames (ADProvider tag) {
        if(tag == ADProvider.Default) {
            switch(Platforms.Current) {
                case Platforms.Platform.iOS:
                tag = iosMoreGamesAd;
                break;
                case Platforms.Platform.Android:
                tag = androidMoreGamesAd;
                break;
                case Platforms.Platform.Amazon:
                tag = amazonMoreGamesAd;
                break;
            }
        }
        return tag;
    }

    /// <summary>
    /// PlayHaven and ChartBoost are handled, and the other named providers are logged as undefined.
    /// Unlike the ChartBoost interstitial path, neither branch checks IsActive.
    /// </summary>
    public void CacheMoreGames (ADProvider tag = ADProvider.Default) {
        Debug.Log("Cache More Games");

        tag = defaultMoreGames(tag);

        var undefined = string.Empty;

        switch(tag) {
            case ADProvider.PlayHaven:
            PlayHaven.PlayHavenInitialize.PreFetchMoreGames();
            break;
            case ADProvider.ChartBoost:
            ChartBoostInitialize.Singleton.CacheMoreApps();
            break;
            case ADProvider.AppLovin:
            undefined = tag.ToString();
            break;
            case ADProvider.SponsorPay:
            undefined = tag.ToString();
            break;
            default:
            Debug.LogError("Undefined Cache More Games");
            break;
        }

        if(!string.IsNullOrEmpty(undefined)) {
            Debug.LogError(string.Format("Undefined {0} Cache More Games", undefined));
        }
    }

    public void ShowMoreGames (ADProvider tag = ADProvider.Default) {
        Debug.Log("Show More Games");

        tag = defaultMoreGames(tag);

        var undefined = string.Empty;

        switch(tag) {
            case ADProvider.PlayHaven:
            PlayHaven.PlayHavenInitialize.ShowMoreGames();
            break;
            case ADProvider.ChartBoost:
            ChartBoostInitialize.Singleton.ShowMoreApps();
            break;
            case ADProvider.AppLovin:
            undefined = tag.ToString();
            break;
            case ADProvider.SponsorPay:
            undefined = tag.ToString();
            break;
            default:
            Debug.LogError("Undefined Show More Games");
            break;
        }

        if(!string.IsNullOrEmpty(undefined)) {
            Debug.LogError(string.Format("Undefined {0} Show More Games", undefined));
        }
    }

    /// <summary>
    /// Shared by all code in the process. Update shows the banner while it is above zero and hides
    /// it at zero or below.
    /// </summary>
    public static int AdMobAnchors;

    /// <summary>
    /// Holds the requested banner state, not the real one: it becomes true even when IsActive is
    /// false or no AdMobManager exists.
    /// </summary>
    private bool isAdMobShowing = false;

    public void AdMobShow () {
        if(!this.isAdMobShowing) {
            this.isAdMobShowing = true;
            Debug.Log(string.Format("[{0}][{1}] AdMob show.", this.IsActive, this.isAdMobShowing));
            if(this.IsActive && AdMobManager.instance) {
                AdMobManager.instance.show();
            }
        }
    }


    public void AdMobHide () {
        // Hiding calls AdMobManager regardless of IsActive, so a banner shown before Stop is still
        // removed.
        if(this.isAdMobShowing) {
            this.isAdMobShowing = false;
            Debug.Log(string.Format("[{0}][{1}] AdMob hide.", this.IsActive, this.isAdMobShowing));
            if(AdMobManager.instance) {
                AdMobManager.instance.hide();
            }
        }
    }

    private void AdMobClose () {
        Debug.Log(string.Format("[{0}] AdMob close.", this.IsActive));
        if(AdMobManager.instance) {

        }
    }

    private void ChartBoostCacheInterstitial () {
        Debug.Log(string.Format("[{0}] ChartBoost Interstitial cache.", this.IsActive));

        // Caching, like showing, is skipped entirely while ads are inactive.
        if(this.IsActive) {
            ChartBoostInitialize.Singleton.CacheInterstitial();
        }
    }

    private int autoChartBoostShowInterstitial = 0;

    private void ChartBoostShowInterstitial (uint auto = 1) {
        // With auto 3, calls one and two return early and call three shows (3 % 3 == 0), then six,
        // nine and so on. An auto of 0 or 1 skips the counter, so there is no modulo by zero. A
        // single counter is shared across calls with different auto values.
        if(auto > 1) {
            this.autoChartBoostShowInterstitial++;
            if(this.autoChartBoostShowInterstitial % auto != 0) {
                return;
            }
        }

        Debug.Log(string.Format("[{0}] ChartBoost Interstitial show.", this.IsActive));

        if(this.IsActive) {
            ChartBoostInitialize.Singleton.ShowInterstitial();
        }
    }

    private int autoAppLovinShowInterstitial = 0;

    private void AppLovinShowInterstitial (uint auto = 1) {
    }

    private int autoSponsorPayShowInterstitial = 0;

    private void SponsorPayShowInterstitial (uint auto = 1) {
        // Uses the same every-Nth rule as ChartBoost, with its own counter.
        if(auto > 1) {
            autoSponsorPayShowInterstitial++;
            if(autoSponsorPayShowInterstitial % auto != 0) {
                return;
            }
        }

        Debug.Log(string.Format("[{0}] SponsorPay Interstitial show.", this.IsActive));

        if(this.IsActive) {
            SponsorPayInitialize.Singleton.ShowInterstitial();
        }
    }

    public void SponsorPayShowOfferWall () {
        // The offer wall is shown without checking IsActive or the stop flag.
        SponsorPayInitialize.Singleton.ShowOfferWall();
    }

    public void PlayHavenRequestContent (GameObject go) {
        // These PlayHaven pass-throughs are also not gated by IsActive.
        PlayHaven.PlayHavenInitialize.PlayHavenRequestContent(go);
    }

    public void PlayHavenRequestContent (string placement) {
        PlayHaven.PlayHavenInitialize.PlayHavenRequestContent(placement);
    }

    public void PlayHavenRequestContent (string placement, bool showsOverlayImmediately) {
        PlayHaven.PlayHavenInitialize.PlayHavenRequestContent(placement, showsOverlayImmediately);
    }

    public void PlayHavenPreloadRequestContent (string placement) {
        PlayHaven.PlayHavenInitialize.PlayHavenPreloadRequestContent(placement);
    }

    public void PlayHavenProductPurchaseTrackingRequest (string identifier) {
        PlayHaven.PlayHavenInitialize.PlayHavenProductPurchaseTrackingRequest(identifier);
    }
}
