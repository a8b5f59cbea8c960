/*
 * Connects the IronSource ad SDK to the game's ad mediation layer as one registered ad SDK.
 * Initialize creates a GameObject carrying this component and IronSourceEvents. Awake registers
 * the first instance with AdMediationManager, and Start configures and initializes the SDK and
 * requests the first interstitial. OnEnable subscribes to the static IronSourceEvents callbacks,
 * which turn SDK results into AdMediationManager failure, success and availability calls. The
 * overridden Is/Preload/Show methods answer the mediation layer by querying the SDK for readiness
 * and placement capping, and static helpers forward banner requests straight to the SDK.
 */
using ZalreLia.AdMediation;
using ZalreLia.Utilities;
using System.Collections.Generic;
using UnityEngine;

public class RGIronSourceManager : RGAdSDK
{
    /// <summary>
    /// Prefix for every log line in this class; method names are appended directly, e.g.
    /// "RGIronSourceManager.ShowVideoAd()-&gt;&gt;...".
    /// </summary>
    private const string CLASS_NAME = "RGIronSourceManager.";

    #region Field
    /// <summary>
    /// Set by the first component's Awake and read by Initialize to decide whether a new host
    /// object is needed.
    /// </summary>
    private static RGIronSourceManager instance;
    private RGIronSourceManager() { }
    #endregion

    #region PUBLIC_METHOD

    /// <summary>
    /// Safe to call repeatedly: once an instance exists, later calls do nothing.
    /// </summary>
    public static void Initialize()
    {
        if (instance == null)
        {
            var obj = new GameObject("IronSourceEvents");
            // Unity runs Awake inside AddComponent on an active object, so instance is set and
            // registered before this method returns.
            obj.AddComponent<RGIronSourceManager>();
            obj.AddComponent<IronSourceEvents>();
        }
    }
    #endregion

    #region UNITY_CALLBACKS

    /// <summary>
    /// Runs the base Awake first, then registers only the first instance; any later copy keeps
    /// running its own callbacks but is never registered.
    /// </summary>
    private void Awake()
    {
        base.Awake();
        if (instance == null)
        {

            instance = this;
            // From here on, AdMediationManager can route IRONSOURCE requests to the overridden
            // Show/Preload/IsAvailable methods below.
            AdMediationManager.RegisterAdSDK(AdSdk.IRONSOURCE, instance);
        }


    }

    private void Start()
    {
        // Falls back to an empty string when no key is configured, and that value is passed to
        // init unchanged.
        string key = AdMediationManager.GetSDKKey("ironsourceAndroidKey", string.Empty);

        var adId = IronSource.Agent.getAdvertiserId();

        ZalreLiaLogs.Log(CLASS_NAME + " Ironsource SDK Intitialization Start");
        // The user ID is set before init so the SDK starts with the advertiser ID as the user
        // identity.
        IronSource.Agent.setUserId(adId);
        IronSource.Agent.init(key);
        IronSource.Agent.shouldTrackNetworkState(false);

        // Enables client-side callbacks, so rewards arrive through OnRewardedVideoAdRewardedEvent
        // below.
        IronSourceConfig.Instance.setClientSideCallbacks(true);

        // Integration validation runs only when the game's debug flag is on.
        if (ZalreLiaLogs.isZalreLiaDebugOn)
            IronSource.Agent.validateIntegration();

        var id = IronSource.Agent.getAdvertiserId();
        ZalreLiaLogs.Log(CLASS_NAME + "()->>" + "Ironsource SDK AdvertiserId : " + id);
        // Starts the first interstitial load; later loads are triggered after a close, a show
        // failure or a preload request.
        IronSource.Agent.loadInterstitial();
        ZalreLiaLogs.Log(CLASS_NAME + " Ironsource SDK Intitialization End");
    }

    private void OnApplicationPause(bool isPaused)
    {
        // Forwards pause and resume to the SDK.
        IronSource.Agent.onApplicationPause(isPaused);
    }
    #endregion

    #region SUBCRIBE_AD_EVENTS

    /// <summary>
    /// IronSourceEvents events are static, so each subscription here must have a matching removal
    /// in OnDisable or callbacks would keep reaching a disabled or destroyed component.
    /// </summary>
    private void OnEnable()
    {
        //IronSource Ads
        IronSourceEvents.onRewardedVideoAdOpenedEvent += OnRewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnRewardedVideoShownFailEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnRewardedVideoAvailabilityChangeEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += OnRewardedVideoStartEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += OnRewardedVideoEndEvent;


        IronSourceEvents.onInterstitialAdOpenedEvent += OnInterstitalAdOpenedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += OnInterstitalAdSuccessEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += OnInterstitalShownFailEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += OnInterstitalAdCloseEvent;
        IronSourceEvents.onInterstitialAdReadyEvent += OnInterstitalReadyEvent;

        IronSourceEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
        IronSourceEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
        IronSourceEvents.onOfferwallShowFailedEvent += OfferwallShowFailedEvent;
        IronSourceEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
        IronSourceEvents.onGetOfferwallCreditsFailedEvent += GetOfferwallCreditsFailedEvent;
        IronSourceEvents.onOfferwallAvailableEvent += OfferwallAvailableEvent;
    }

    /// <summary>
    /// Keep this list identical to OnEnable; adding a handler in one place only leaves a dangling
    /// or missing subscription.
    /// </summary>
    private void OnDisable()
    {
        //IronSource Ads
        IronSourceEvents.onRewardedVideoAdOpenedEvent -= OnRewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnRewardedVideoShownFailEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnRewardedVideoAvailabilityChangeEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= OnRewardedVideoStartEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= OnRewardedVideoEndEvent;


        IronSourceEvents.onInterstitialAdOpenedEvent -= OnInterstitalAdOpenedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent -= OnInterstitalAdSuccessEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent -= OnInterstitalShownFailEvent;
        IronSourceEvents.onInterstitialAdClosedEvent -= OnInterstitalAdCloseEvent;
        IronSourceEvents.onInterstitialAdReadyEvent -= OnInterstitalReadyEvent;

        IronSourceEvents.onOfferwallClosedEvent -= OfferwallClosedEvent;
        IronSourceEvents.onOfferwallOpenedEvent -= OfferwallOpenedEvent;
        IronSourceEvents.onOfferwallShowFailedEvent -= OfferwallShowFailedEvent;
        IronSourceEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;
        IronSourceEvents.onGetOfferwallCreditsFailedEvent -= GetOfferwallCreditsFailedEvent;
        IronSourceEvents.onOfferwallAvailableEvent -= OfferwallAvailableEvent;
    }
    #endregion

    #region VIDEO_AD_CALLBACKS

    /// <summary>
    /// A failed rewarded show is reported as a failed ad request, and no reload is requested here.
    /// </summary>
    private void OnRewardedVideoShownFailEvent(IronSourceError error)
    {
        ZalreLiaLogs.Log(CLASS_NAME + "OnRewardedVideoShownFailEvent()" + "->>" + "Called, Value: " + error.ToString());
        AdMediationManager.OnAdRequestFailed();

    }

    /************* RewardedVideo AdInfo Delegates *************/
    // Invoked when the RewardedVideo ad view has opened.
    // Your Activity will lose focus. Please avoid performing heavy 
    // tasks till the video ad will be closed.
    private void OnRewardedVideoAdOpenedEvent()
    {
        ZalreLiaLogs.Log(CLASS_NAME + "OnRewardedVideoAdOpenedEvent()" + "->>" + "Called");
    }
    // Invoked when the RewardedVideo ad view is about to be closed.
    // Your activity will now regain its focus.
    private void OnRewardedVideoAdClosedEvent()
    {
        Debug.Log(CLASS_NAME + "OnRewardedVideoAdClosedEvent()" + "->>" + "Called");
    }
    // Invoked when the user completed the video and should be rewarded. 
    // If using server-to-server callbacks you may ignore this events and wait for the callback from the ironSource server.
    // <param name="placement">IronSourcePlacement: the Placement the user completed a video from.</param>
    private void OnRewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        Debug.Log(CLASS_NAME + "OnRewardedVideoAdRewardedEvent()" + "->>" + "Called, Placement: " + placement.ToString());
        // The reward name and amount come from the placement, e.g. a placement rewarding 5 "coins"
        // yields OnAdRequestSuccess("coins", 5, false).
        AdMediationManager.OnAdRequestSuccess(placement.getRewardName(), placement.getRewardAmount(), false);
    }

    // Invoked when there is a change in the ad availability status.
    // <param name="value">- Boolean indicating the availability status (true - available, false - unavailable)</param>
    private void OnRewardedVideoAvailabilityChangeEvent(bool value)
    {
        Debug.Log(CLASS_NAME + "OnRewardedVideoAvailabilityChangeEvent()" + "->>" + "Called, Value: " + value);
        // The null-conditional call skips notification when nothing is listening.
        AdMediationManager.OnAdAvailabilityChange?.Invoke(AdType.REWARDEDVIDEO, value);
    }
    // Invoked when the video ad starts playing. 
    private void OnRewardedVideoStartEvent() { Debug.Log(CLASS_NAME + "OnRewardedVideoStartEvent()" + "->>" + "Called"); }
    // Invoked when the video ad finishes plauing. 
    private void OnRewardedVideoEndEvent() { Debug.Log(CLASS_NAME + "OnRewardedVideoEndEvent()" + "->>" + "Called"); }

    #endregion

    #region INTERSTITAL_AD_CALLBACKS

    /************* Interstitial AdInfo Delegates *************/
    // Invoked when the Interstitial ad view has opened.
    private void OnInterstitalAdOpenedEvent()
    {
        ZalreLiaLogs.Log(CLASS_NAME + "OnInterstitalAdOpenedEvent()" + "->>" + "Called");
    }

    // Invoked when the ad fails to show.
    private void OnInterstitalShownFailEvent(IronSourceError error)
    {
        ZalreLiaLogs.Log(CLASS_NAME + "OnInterstitalShownFailEvent()" + "->>" + "Called, Value: " + error.ToString());
        AdMediationManager.OnAdRequestFailed();
        // Reports the failure, then immediately requests a new interstitial so a later show can
        // succeed.
        IronSource.Agent.loadInterstitial();
    }

    private void OnInterstitalAdSuccessEvent()
    {
        Debug.Log(CLASS_NAME + "OnInterstitalAdSuccessEvent()" + "->>" + "Called");
    }

    // Invoked when the interstitial ad closed and the user goes back to the application screen.
    private void OnInterstitalAdCloseEvent()
    {
        Debug.Log(CLASS_NAME + "OnInterstitalAdCloseEvent()" + "->>" + "Called");
        // Interstitials carry no reward, so success is reported with an empty name and amount 0
        // when the ad closes.
        AdMediationManager.OnAdRequestSuccess(string.Empty, 0, false);

        // An interstitial is used once shown, so a new load starts right after the close.
        IronSource.Agent.loadInterstitial();
    }

    private void OnInterstitalReadyEvent()
    {
        Debug.Log(CLASS_NAME + "OnInterstitalReadyEvent()" + "->>" + "Called");
        // This is the only interstitial availability notice in this class, and it always reports
        // true.
        AdMediationManager.OnAdAvailabilityChange?.Invoke(AdType.INTERSTIAL, true);
    }
    #endregion

    #region OFFERWALL_AD_CALLBACKS

    /************* Offerwall AdInfo Delegates *************/
    // Indicates that there’s an available offerwall.
    private void OfferwallAvailableEvent(bool canShowOfferwall)
    {
        ZalreLiaLogs.Log(CLASS_NAME + "OfferwallAvailableEvent()" + "->>" + "Called");
    }

    // The Offerwall is open
    private void OfferwallOpenedEvent()
    {
        ZalreLiaLogs.Log(CLASS_NAME + "OfferwallOpenedEvent()" + "->>" + "Called");
    }

    //Indicates that the Offerwall failed to show
    private void OfferwallShowFailedEvent(IronSourceError error)
    {
        ZalreLiaLogs.Log(CLASS_NAME + "OfferwallShowFailedEvent()" + "->>" + "Called");
    }

    /// <summary>
    /// Reads the "credits" and "totalCredits" keys straight from the dictionary, so a payload
    /// missing either key throws KeyNotFoundException.
    /// </summary>
    private void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
    {
        ZalreLiaLogs.Log("I got OfferwallAdCreditedEvent, current credits = " + dict["credits"] + " totalCredits = " + dict["totalCredits"]);
    }

    private void GetOfferwallCreditsFailedEvent(IronSourceError error)
    {
        ZalreLiaLogs.Log(CLASS_NAME + "GetOfferwallCreditsFailedEvent()" + "->>" + "Called");
    }

    //The Offerwall is closed
    private void OfferwallClosedEvent()
    {
        ZalreLiaLogs.Log(CLASS_NAME + "OfferwallClosedEvent()" + "->>" + "Called");
    }


    #endregion

    #region OVERRIDE_METHODS

    /// <summary>
    /// Available only if an interstitial is loaded and the placement is not capped; e.g. ready=true
    /// with capped=true returns false.
    /// </summary>
    protected override bool IsInterstitialAvailable(string placement)
    {
        // The log queries the SDK separately from the return statement, so both SDK checks run
        // twice per call.
        ZalreLiaLogs.Log(CLASS_NAME + "InterstitialAds()->>" + "InterstitialAds Ad Availablity for placement :- " + placement + "  :- is +" + IronSource.Agent.isInterstitialReady() + " and isCapped :- " + IronSource.Agent.isInterstitialPlacementCapped(placement));
        return IronSource.Agent.isInterstitialReady() && !IronSource.Agent.isInterstitialPlacementCapped(placement);
    }

    /// <summary>
    /// Same rule as interstitials: a rewarded video must be available and its placement uncapped.
    /// </summary>
    protected override bool IsRewardVideoAvailable(string placement)
    {
        ZalreLiaLogs.Log(CLASS_NAME + "VideoAd()->>" + "Rewarded Ad Availablity for placement :- " + placement + "  :- is +" + IronSource.Agent.isRewardedVideoAvailable() + " and isCapped :- " + IronSource.Agent.isRewardedVideoPlacementCapped(placement));
        return IronSource.Agent.isRewardedVideoAvailable() && !IronSource.Agent.isRewardedVideoPlacementCapped(placement);
    }

    /// <summary>
    /// Requests a load only when no interstitial is ready, so repeated calls while one is loaded
    /// add no extra requests.
    /// </summary>
    protected override void PreloadInterstitialAds(string placement)
    {
        if (IronSource.Agent.isInterstitialReady())
        {
            ZalreLiaLogs.Log(CLASS_NAME + "PreloadInterstitialAds()->>" + "Interstitial Ad is Ready");
        }
        else
        {
            ZalreLiaLogs.Log(CLASS_NAME + "PreloadInterstitialAds()->>" + "No Interstitial Ad Available to Preload");
            IronSource.Agent.loadInterstitial();
        }
    }

    /// <summary>
    /// Unlike the interstitial path, this makes no load request; it only logs whether a rewarded
    /// video is available.
    /// </summary>
    protected override void PreloadVideoAd(string placement)
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            ZalreLiaLogs.Log(CLASS_NAME + "PreloadVideoAd()->>" + "Rewarded Ad is Ready");
        }
        else
        {
            ZalreLiaLogs.Log(CLASS_NAME + "PreloadVideoAd()->>" + "No Rewarded Ad Available to Preload");
        }
    }

    /// <summary>
    /// When nothing is showable, the failure is reported first and a preload follows, so the next
    /// request has a chance to find an ad.
    /// </summary>
    protected override void ShowInterstitialAds(string placement)
    {
        ZalreLiaLogs.Log(CLASS_NAME + "ShowInterstitialAds()->>" + "Called, Placement: " + placement);
        if (IsInterstitialAvailable(placement))
        {
            IronSource.Agent.showInterstitial(placement);
        }
        else
        {
            ZalreLiaLogs.Log(CLASS_NAME + "ShowInterstitialAds()->>" + "No Interstitial Ad Available to display");
            AdMediationManager.OnAdRequestFailed();
            // Because IsInterstitialAvailable also fails when the placement is capped, this may be
            // reached while an ad is ready, in which case the preload only logs.
            PreloadInterstitialAds(placement);
        }
    }

    /// <summary>
    /// When nothing is showable, this only reports the failure and, unlike the interstitial path,
    /// requests no load.
    /// </summary>
    protected override void ShowVideoAd(string placement)
    {
        ZalreLiaLogs.Log(CLASS_NAME + "ShowVideoAd()->>" + "Called, Placement: " + placement);
        if (IsRewardVideoAvailable(placement))
        {
            IronSource.Agent.showRewardedVideo(placement);
        }
        else
        {
            ZalreLiaLogs.Log(CLASS_NAME + "ShowVideoAd()->>" + "No Rewarded Ad Available to display");
            AdMediationManager.OnAdRequestFailed();
        }
    }
    #endregion

    #region IronSource_SPECIFIC

    /// <summary>
    /// Always uses the standard BANNER size; the caller chooses only the placement and the screen
    /// position.
    /// </summary>
    public static void LoadBannerAd(string placement, IronSourceBannerPosition position)
    {
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, position, placement);
    }

    /// <summary>
    /// Shows a banner previously loaded with LoadBannerAd.
    /// </summary>
    public static void DisplayBannerAd()
    {
        IronSource.Agent.displayBanner();
    }

    /// <summary>
    /// Destroys the loaded banner; LoadBannerAd must be called again before it can be displayed.
    /// </summary>
    public static void DestroyBannerAd()
    {
        IronSource.Agent.destroyBanner();
    }

    public static void HideBannerAd()
    {
        // Hides the banner without destroying it, so DisplayBannerAd can show it again.
        IronSource.Agent.hideBanner();
    }


    #endregion
}
