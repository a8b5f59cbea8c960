/*
 * Wraps the ad mediation layer for the game: callers check availability, preload, or show rewarded
 * videos and interstitials by placement string, and showing an ad pauses music first. When no
 * callback is given, OnAdResult receives the result and hands successful rewarded placements to
 * ReleaseReward. It then resumes music and refreshes whichever UI controller is present in the
 * scene. ReleaseReward maps the placement key to a fixed index and grants the matching reward,
 * either by editing user data directly or by calling a screen found by GameObject name. The shared
 * state is the screen name used in analytics and the lazily built placement-to-index table.
 */
using SecureData;
using ZalreLia;
using ZalreLia.AdMediation;
using UnityEngine;
using ZalreLia.Utilities;
using System.Collections.Generic;
using ZalreLia.AnalyticsModule;
using Facebook.Unity;
using System.Collections;

/// <summary>
/// This is RGAdSupportManager class
/// </summary>
public sealed class RGAdSupportManager
{
    #region CLASS_VARIABLES
    public const string CLASS_NAME = "RGAdSupportManager";

    /// <summary>
    /// These placement keys are passed to the mediation layer. Those listed in placementForCallback
    /// also select a reward in ReleaseReward, while the rest (FREE_ENERGY and the fight-end keys)
    /// grant nothing there.
    /// </summary>
    public const string PLACEMENT_FREE_GOLD_VIDEO = "FREE_GOLD_VIDEO";
    public const string PLACEMENT_FREE_ENERGY = "FREE_ENERGY";
    public const string PLACEMENT_FREE_MOVES = "FREE_MOVES";
    public const string PLACEMENT_FREE_ENERGY_CORE_VIDEO = "FREE_ENERGY_CORE_VIDEO";
    public const string PLACEMENT_FREE_PVP_ENERGY_CORE_VIDEO = "FREE_PVP_ENERGY_CORE_VIDEO";
    public const string PLACEMENT_FREE_BOOST = "FREE_BOOST";
    public const string PLACEMENT_EVENT_PREFIGHT = "EVENT_PREFIGHT";
    public const string PLACEMENT_POSTFIGHT_REWARD = "POSTFIGHT_REWARD";
    public const string PLACEMENT_TAG_PREFIGHT = "TAG_PREFIGHT";
    public const string PLACEMENT_FREE_UPGRADE = "FREE_UPGRADE";
    public const string PLACEMENT_FREE_PAINT = "FREE_PAINT";
    public const string PLACEMENT_FIGHT_END_NEXT = "FIGHT_END_NEXT";
    public const string PLACEMENT_PVP_PREFIGHT = "PVP_PREFIGHT";
    public const string PLACEMENT_PVP_POSTFIGHT = "PVP_POSTFIGHT";
    public const string PLACEMENT_PVP_FIGHT_END = "PVP_FIGHT_END";
    public const string PLACEMENT_LE_FIGHT_END = "LE_FIGHT_END";
    public const string PLACEMENT_CHALLENGES_FIGHT_END = "CHALLENGES_FIGHT_END";
    public const string PLACEMENT_CHALLENGE_AD_PREFIGHT = "CHALLENGE_AD_PREFIGHT";
    public const string PLACEMENT_TAG_AD_PREFIGHT = "TAG_AD_PREFIGHT";
    /// <summary>
    /// Screen name
    /// </summary>
    static string screenName = string.Empty;
    
    //screen names
    public const string MENU_HOME = "home";
    public const string MENU_SQUAD = "squad";
    public const string MENU_STORY = "story";
    public const string IAP_STORE = "store";
    public const string RESULT_SCREEN = "result_screen";

	
    static bool isMusicMutedByAd = false;
    static bool isSFXMutedByAd = false;
    #endregion CLASS_VARIABLES

    #region CLASS_DELEGATE

    private static AdMediationManager.OnAdRequestResult m_dOnPlacementNewFightFinished;

    private static AdMediationManager.OnAdRequestResult m_dOnInterstitialAdFinish;

    private static AdMediationManager.OnAdRequestResult m_dOnVideoAdFinish;

    /// <summary>
    /// Filled on the first ReleaseReward call and never rebuilt, this maps placement keys to the
    /// switch case indices in ReleaseReward, so adding a rewarded placement means adding both an
    /// entry in the table and a matching case.
    /// </summary>
    private static Dictionary<string, int> placementForCallback;
    

    #endregion CLASS_DELEGATE

    #region CLASS_METHODS

    /// <summary>
    /// The stored value is read only when the free gold reward sends its analytics event, so it
    /// should be set before a FREE_GOLD_VIDEO ad completes; until then it is empty.
    /// </summary>
    public static void SetScreenName(string scrName)
    {
        screenName = scrName;
    }

    /// <summary>
    /// Determines whether this instance is video available.
    /// </summary>
    public static bool IsVideoAvailable(string placement)
    {
        // Mediation is queried on each call rather than cached, so the answer reflects the current
        // load state, and every check is logged.
        bool isVideoAvailable = AdMediationManager.IsVideoAdAvailable(placement);
        ZalreLiaLogs.Log("RGAdSupportManagerIsVideoAvailable()->>" + "Video for placement: " + placement + " Availablity:- " + isVideoAvailable);
        return isVideoAvailable;
    }

    /// <summary>
    /// Determines whether this instance is interstitial available.
    /// </summary>
    public static bool IsInterstitialAvailable(string placement)
    {
        bool isInterstitialAvailable = AdMediationManager.IsInterstitialAdAvailable(placement);
        ZalreLiaLogs.Log("RGAdSupportManagerIsInterstitialAvailable()->>" + "Interstitial for placement: " + placement + " Availablity :- " + isInterstitialAvailable);
        return isInterstitialAvailable;
    }

    /// <summary>
    /// Starts loading a rewarded video for the placement ahead of time; the optional callback is
    /// passed straight through and, unlike in the Show methods, a null callback is not replaced by
    /// OnAdResult.
    /// </summary>
    public static void PreloadVideoRewardAd(string placement, AdMediationManager.OnAdRequestResult callback = null)
    {
        AdMediationManager.PreloadVideoAd(placement, callback);
    }

    public static void PreloadInterstitialAd(string placement, AdMediationManager.OnAdRequestResult callback = null)
    {
        AdMediationManager.PreloadInterstitialAd(placement,callback);
    }
    
    public static void ShowVideoRewardAd(string placement, AdMediationManager.OnAdRequestResult callback = null)
    {
        // When no video is ready the call returns silently: music is not paused and neither the
        // callback nor OnAdResult runs, so callers cannot rely on a result arriving.
        if (IsVideoAvailable(placement))
        {
            PauseMusic();
            // A caller-supplied callback replaces OnAdResult entirely, so reward release, music
            // resume and screen refresh are skipped unless that callback does them itself.
            AdMediationManager.ShowVideoAd(placement, callback == null ? OnAdResult : callback);
        }
    }

    public static void ShowInterstitialAd(string placement, AdMediationManager.OnAdRequestResult callback = null)
    {
        // Same rule as for videos: with no interstitial ready, nothing is paused and no callback
        // is ever invoked.
        if (IsInterstitialAvailable(placement))
        {
            PauseMusic();
            AdMediationManager.ShowInterstitialAd(placement, callback == null ? OnAdResult : callback);
        }
    }

    public static void ShowInterstitialAd_Delay(string placement, float delay,AdMediationManager.OnAdRequestResult callback = null)
    {
        // The delay is in seconds and the coroutine runs on the PluginsManager instance, so it
        // lives only as long as that object does; a null callback is swapped for OnAdResult here,
        // before the wait starts.
        PluginsManager._instance.StartCoroutine(ShowInterstitialAd_Coroutine(placement, delay, callback == null ? OnAdResult : callback));
    }

    static IEnumerator ShowInterstitialAd_Coroutine(string placement, float delay, AdMediationManager.OnAdRequestResult callback)
    {
        yield return new WaitForSeconds(delay);
        // Availability is checked again after the wait because the ad may have loaded or expired
        // meanwhile; ShowInterstitialAd then performs its own check and pause once more.
        if (IsInterstitialAvailable(placement))
        {
            PauseMusic();
            ShowInterstitialAd(placement, callback);
        }
    }
    #region DELEGATES
   
    
    /// <summary>
    /// Grants the reward for a completed ad according to its placement key; through OnAdResult it
    /// is reached only for successful requests that ask for a reward.
    /// </summary>
    public static void ReleaseReward(AdRequestInfo adReqInfo)
    {
        Debug.Log("RSC ad mediation result :" + adReqInfo.ToString());
        MainController mainUIController;
        // This lookup is done once up front: cases 0 to 4 and 13 test it, while cases 8 to 12
        // overwrite it with a lookup of a different controller.
        GameObject mainUIGO = GameObject.Find("MainUIController");

        if(placementForCallback == null)
        {
            placementForCallback = new Dictionary<string, int>() {
                { PLACEMENT_FREE_UPGRADE, 0},
                { PLACEMENT_FREE_BOOST, 1},
                { PLACEMENT_FREE_MOVES, 2},
                { PLACEMENT_FREE_PAINT, 3},

                { PLACEMENT_POSTFIGHT_REWARD, 4},
                { PLACEMENT_FREE_GOLD_VIDEO, 5},
                { PLACEMENT_FREE_ENERGY_CORE_VIDEO, 6},
                { PLACEMENT_FREE_PVP_ENERGY_CORE_VIDEO, 7},
                { PLACEMENT_TAG_PREFIGHT, 8},
                { PLACEMENT_TAG_AD_PREFIGHT, 9},
                { PLACEMENT_EVENT_PREFIGHT, 10},
                { PLACEMENT_PVP_PREFIGHT, 11},
                { PLACEMENT_PVP_POSTFIGHT, 12},
                { PLACEMENT_CHALLENGE_AD_PREFIGHT, 13},
            };
        }

        int callbackIndex;
        // The null check guards TryGetValue, which throws on a null key; an unknown key skips the
        // switch but still reaches ResetLastAdTime below.
        if (adReqInfo.PlacementKey != null && placementForCallback.TryGetValue(adReqInfo.PlacementKey, out callbackIndex))
        {
            switch (callbackIndex)
            {
                // Cases 0 to 4 hand the reward to a screen held by the main UI controller, so
                // nothing is granted when that object is not in the scene.
                case 0:
                    if (mainUIGO != null)
                    {
                        mainUIController = GameObject.Find("MainUIController").GetComponent<MainController>();
                        mainUIController.obj_NewUpgradeScreen.AddFreeUpgradeReward();
                    }
                    break;

                case 1:
                    if (mainUIGO != null)
                    {
                        mainUIController = GameObject.Find("MainUIController").GetComponent<MainController>();
                        mainUIController.obj_ByorPrefightScreen.AddFreeBuffReward();
                    }
                    break;

                case 2:
                    if (mainUIGO != null)
                    {
                        mainUIController = GameObject.Find("MainUIController").GetComponent<MainController>();
                        mainUIController.m_objAnimsSelScreen.AddFreeMoveReward();
                    }
                    break;

                case 3:
                    if (mainUIGO != null)
                    {
                        mainUIController = GameObject.Find("MainUIController").GetComponent<MainController>();
                        mainUIController.obj_PaintShopScreen.AddFreePaintReward();
                    }
                    break;

                case 4:
                    if (mainUIGO != null)
                    {
                        mainUIController = GameObject.Find("MainUIController").GetComponent<MainController>();
                        mainUIController.obj_Rewardscreen.AddFreeReward();
                    }
                    break;

                case 5:
                    // Quantity is added straight to cash, and the analytics event then reports
                    // both the amount and the balance after the addition.
                    UserData.Instance.Balance.AddCash(adReqInfo.Quantity);
                        if (Globals.gRGAEnable)
                            Globals.SendRGA("Free_Gold", screenName, "Video", string.Empty, string.Empty, string.Empty, string.Empty,
                                string.Empty, string.Empty, string.Empty, string.Empty, "Source", "3", adReqInfo.Quantity.ToString(),
                                UserData.Instance.Balance.Cash.ToString());
                            break;

                case 6:
                    // The true argument is passed through to FillBatteryLevelByValue; the event
                    // label shows the tier one-based, so tier index 0 and fight index 3 give
                    // Free_EC;R1_Fight_3.
                    UserData.Instance.RobotBattery.FillBatteryLevelByValue(adReqInfo.Quantity, true);
                    if (Globals.gRGAEnable)
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Energy_Core", "Free_EC;R" + (Tournament.Instance.CurrentProgressedTier + 1) + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex, string.Empty, string.Empty, string.Empty);
                    break;

                case 7:
                    // Works like the energy core case but fills the PvP battery, with a label
                    // built the same way from tournament progress.
                    UserData.Instance.PvPEnergyCore.FillBatteryLevelByValue(adReqInfo.Quantity, true);
                    if (Globals.gRGAEnable)
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("PvP_Energy_Core", "Free_EC;R" + (Tournament.Instance.CurrentProgressedTier + 1) + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex, string.Empty, string.Empty, string.Empty);
                    break;

                case 8:
                    // The tag cases look up their own controller, so they work in the tag scene
                    // where the main UI controller is absent; Quantity is passed on to the reward
                    // popup rather than granted here.
                    mainUIGO = GameObject.Find("TagUIController");

                    if (mainUIGO != null)
                    {
                        TagUIController tagUIController = mainUIGO.GetComponent<TagUIController>();

                        tagUIController.m_objTagPrefightScreen.m_objTagAdMonetization.EnableRewardPopup(adReqInfo.Quantity);
                    }
                    break;

                case 9:
                    mainUIGO = GameObject.Find("TagUIController");

                    if (mainUIGO != null)
                    {
                        TagUIController tagBuffController = mainUIGO.GetComponent<TagUIController>();

                        tagBuffController.m_objTagPrefightScreen.AddFreeBuffReward();
                    }
                    break;

                case 10:
                    // Here the GetComponent result is also null-checked, unlike in the main and
                    // tag cases.
                    mainUIGO = GameObject.Find("LiveEventsUIController");

                    if (mainUIGO != null)
                    {
                        LiveEventsUIController eventsUIController = mainUIGO.GetComponent<LiveEventsUIController>();
                        if (eventsUIController != null)
                        {
                            eventsUIController.m_objRobotHealPopup.AddFreeHealth();
                        }
                    }
                    break;
			    case 11:
                    mainUIGO = GameObject.Find("PVPUIController");

                    if (mainUIGO != null)
                    {
                        PVPUIController pvpUIController = mainUIGO.GetComponent<PVPUIController>();
                        if (pvpUIController != null)
                        {
                            // For this placement the reward is a fresh opponent list rather than
                            // currency, with true passed to FindNewOpponents.
                            pvpUIController.m_objPVPOpponentSelectionScreen.FindNewOpponents(true);
                        }
                    }
                     break;
			    case 12:
                    mainUIGO = GameObject.Find("PVPUIController");

                    if (mainUIGO != null)
                    {
                        PVPUIController pvpResultController = mainUIGO.GetComponent<PVPUIController>();
                        if (pvpResultController != null)
                        {
                            pvpResultController.m_objPVPResultScreen.AddRewards();
                        }
                    }
                    break;
                case 13:
                    // Unlike cases 8 to 12, this case relies on mainUIGO still holding the main UI
                    // controller lookup made at the top of the method.
                    if (mainUIGO != null)
                    {
                        mainUIController = GameObject.Find("MainUIController").GetComponent<MainController>();
                        mainUIController.obj_ChFightsScreen.AddFreeReward();
                    }
                    break;
            }
        }

        

        // Runs on every call, whether or not a reward was granted.
        Globals.ResetLastAdTime();
    }

    public static void ReleaseReward(string curr, System.Double value)
    {
        // The cast truncates toward zero, so 2.9 becomes 2, and both values go to the
        // ReleaseReward overload that takes a string and an int.
        ReleaseReward(curr, (int)value);
    }

    public static void OnAdResult(AdRequestInfo adReqInfo)
    {
        ZalreLiaLogs.Log("RGAdSupportManagerOnAdResult()->>" + adReqInfo.ToString());

        // Failed requests skip the reward but still fall through to the cleanup below.
        if (adReqInfo.IsRequestSuccessfull)
        {
            // Both flags come from the mediation result; a VGP request, or a result marked as not
            // rewarding, gets no reward from this method.
            if(!adReqInfo.IsVGPRequested && adReqInfo.ShouldReleaseReward)
                ReleaseReward(adReqInfo);
        }

        // Cleanup runs for every result, success or failure: the current free reward is reset,
        // music resumes, and the visible screen refreshes so that new cash or energy shows.
        FreeRewardAdHandler.m_objCurrFreeReward.Reset();
        StartMusicOnVideoFinish();

        UpdateUserDataOnScreen();
    }

    #endregion DELEGATES

    #endregion CLASS_METHODS

    internal static void StartMusicOnVideoFinish()
    {
        GameObject musicControllerReference;
        MusicController musicController;

        // This and PauseMusic look up MusicController by name on each call and do nothing when the
        // object or its component is missing, so they have no effect in scenes without music.
        musicControllerReference = GameObject.Find("MusicController");
        if (musicControllerReference != null) 
        {
            musicController = musicControllerReference.GetComponent<MusicController>();
            if (musicController != null)
            {
                musicController.Resume();
            }
        }
    }

    static void PauseMusic()
    {
        GameObject musicControllerReference;
        MusicController musicController;

        musicControllerReference = GameObject.Find("MusicController");
        if (musicControllerReference != null)
        {
            musicController = musicControllerReference.GetComponent<MusicController>();
            if (musicController != null)
            {
                musicController.Pause();
            }
        }
    }


    /// <summary>
    /// Update all the scenes to display changed user data (mostly for Cash and Energy )
    /// </summary>
    static void UpdateUserDataOnScreen()
    {
        // Checks controllers in a fixed order and refreshes only the first one found, returning
        // straight after; GameObject.Find returns only active objects, so an inactive controller
        // is passed over.
        GameObject mainUIControllerReference = null;
        MainController mainUIController = null;
        InAppController inAppController = null;
        ProfileScreenController profileScreenController = null;
        TagUIController tagUIController = null;
        LiveEventsUIController eventsUIController = null;
		PVPUIController pvpUIController = null;

        mainUIControllerReference = GameObject.Find("MainUIController");
        if (mainUIControllerReference != null)
        {
            mainUIController = mainUIControllerReference.GetComponent<MainController>();
            mainUIController.UpdateUserDataOnScreen();
            return;
        }

        mainUIControllerReference = GameObject.Find("InAppUIController");
        if (mainUIControllerReference != null)
        {
            inAppController = mainUIControllerReference.GetComponent<InAppController>();
            inAppController.UpdateUserDataOnScreen();
            return;
        }

        mainUIControllerReference = GameObject.Find("ProfileScreenController");
        if (mainUIControllerReference != null)
        {
            profileScreenController = mainUIControllerReference.GetComponent<ProfileScreenController>();
            profileScreenController.UpdateUserDataOnScreen();
            return;
        }

        mainUIControllerReference = GameObject.Find("TagUIController");
        if (mainUIControllerReference != null)
        {
            tagUIController = mainUIControllerReference.GetComponent<TagUIController>();
            tagUIController.UpdateUserDataOnScreen();
            return;
        }

        mainUIControllerReference = GameObject.Find("LiveEventsUIController");
        if (mainUIControllerReference != null)
        {
            eventsUIController = mainUIControllerReference.GetComponent<LiveEventsUIController>();
            eventsUIController.UpdateUserDataOnScreen();
            return;
        }
        mainUIControllerReference = GameObject.Find("PVPUIController");
        if (mainUIControllerReference != null)
        {
            pvpUIController = mainUIControllerReference.GetComponent<PVPUIController>();
            pvpUIController.UpdateUserDataOnScreen();
            return;
        }
    }
}
