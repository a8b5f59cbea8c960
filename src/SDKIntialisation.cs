/*
 * Runs the game's startup work from a scene object that survives scene loads. Awake hooks the
 * anti-cheat callbacks; Start records launch data, sets Globals.gIsLDBuild from the GPU and
 * memory, initialises the plugins, push notifications and pricing, reads a debug config file and
 * reschedules the daily challenge notifications. The static UpdateGameVariableValues copies remote
 * game variables into Globals, migrates old save data when the stored version is old enough,
 * updates the stored version keys and initialises the data singletons. Migration runs
 * ReadOldUserPrefs, ConvertToNewPrefs and DeleteOldKeysAndReleaseObjects in that order, passing
 * data through static lists. Pausing or quitting schedules reward and offer local notifications
 * under fixed ids, and resuming cancels the ones still pending.
 */
using ZalreLia;
using ZalreLia.GameBalancing;
using ZalreLia.PricingTool;
using ZalreLia.PushNotification;
using ZalreLia.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Most helpers are static and keep their state in static fields shared by every instance. The
/// instance methods are the Unity lifecycle handlers and the code they call, which need
/// StartCoroutine or the offer notification fields.
/// </summary>
public class SDKIntialisation : MonoBehaviour
{
    /// <summary>
    /// One owned robot read from the old per-robot keys by ReadOldUserPrefs. The tier comes from
    /// GetRobotTier. Each upgrade count stays 0 when its key is missing. ConvertToNewPrefs turns
    /// the five counts into one stage by averaging them.
    /// </summary>
    private class OldLegend
    {
        public int league;

        public int MotherBoardUpgrade;

        public int MainFrameUpgrade;

        public int PowerCoreUpgrade;

        public int CoolentUpgrade;

        public int HydraulicsUpgrade;

        public string legendName = string.Empty;
    }

    /// <summary>
    /// One entry from an old Key_TierN_Owned_Parts_Data string. The fields follow the six
    /// comma-separated values in order: robot abbreviation (resolved to a name), part type, league,
    /// total, used and remaining. ConvertToNewPrefs adds totalCount copies of the part.
    /// </summary>
    private class OldParts
    {
        public eBodyPartType ePart;

        public int league;

        public int totalCount;

        public int usedCount;

        public int remainingCount;

        public string robotName = string.Empty;
    }

    /// <summary>
    /// One custom robot slot from a CUSTOM_ROBOT_ record. slotNo stays -1 until it is parsed. The
    /// upgrade counts come from keys built from league + 1 and the slot number.
    /// </summary>
    private class OldSlots
    {
        public int league;

        public int MotherBoardUpgrade;

        public int MainFrameUpgrade;

        public int PowerCoreUpgrade;

        public int CoolentUpgrade;

        public int HydraulicsUpgrade;

        public int slotNo = -1;
    }

    /// <summary>
    /// A part whose id has an empty robot segment, found while parsing Owned_Parts_Data. It is
    /// re-added later as an "atomprime" part with the same type, league and upgrade stage.
    /// </summary>
    private class AtomPrimeSlotInfo
    {
        public eBodyPartType eAP_PartType;

        public int upgradeCnt;

        public eLeague league;

        public int slotno = -1;
    }

    /// <summary>
    /// Raw remote-variable strings. Only an exact "1" sets the matching Globals flag, and these
    /// methods only ever set it to true, so "0" or an empty value leaves the flag's existing value.
    /// </summary>
    private static string gStickeezEnablestatus = string.Empty;
    private static string gMobileCoreEnablestatus = string.Empty;
    private static string sHalloween = string.Empty;
    private static string sChristmas = string.Empty;
    private static string slocalpushNotiReward = string.Empty;
    private static string sForceGameUpdateEnable = string.Empty;
    /// <summary>
    /// Filled by ReadOldUserPrefs, read by ConvertToNewPrefs and cleared to null by
    /// DeleteOldKeysAndReleaseObjects. ConvertToNewPrefs skips a list that is null.
    /// </summary>
    private static List<OldLegend> old_ownedLegeds;
    private static List<OldParts> old_ownedparts;
    private static List<OldSlots> old_slots;
    /// <summary>
    /// The offer notification is always scheduled and cancelled under this one id, so a new
    /// schedule replaces the old one. The delay below becomes 60 * 60000 = 3,600,000 ms.
    /// </summary>
    private int iOfferPushNoteId = 905;
    private int iOfferPushNoteTimeInMins = 60;

    /// <summary>
    /// DontDestroyOnLoad keeps this object alive through scene changes, so the pause and quit
    /// handlers keep scheduling notifications in every scene. The three anti-cheat callbacks only
    /// send analytics events.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        ObscuredCheatingDetector.StartDetection(OnObscuredTypeCheatingDetected);
        ObscuredPrefs.onAlterationDetected += OnAlterationDetected;
        ObscuredPrefs.onPossibleForeignSavesDetected += OnPossibleForeignSavesDetected;
    }

    /// <summary>
    /// The call order matters. CheckForLDDevices must set gIsLDBuild before EnableDisableFeatures
    /// reads it, and the daily notifications are cancelled before being set, so ids 951 to 957 are
    /// not scheduled twice.
    /// </summary>
    private void Start()
    {
        // LaunchDate is written only on the first launch, as a tick count string.
        // LaunchTimeInterval is overwritten on every launch.
        if (!CustomPlayerPref.HasKey("LaunchDate"))
        {
            CustomPlayerPref.SetString("LaunchDate", Globals.GetDateTime().Ticks.ToString(), true);
        }
        CustomPlayerPref.SetString("LaunchTimeInterval", Globals.GetDateTime().Ticks.ToString(), true);
        Globals.UserSessions = Globals.UserSessions + 1;
        if (CustomPlayerPref.HasKey("WhatsNewVersion"))
        {
            Debug.Log("launched version>>" + Utility.GetAPKVersion());
            Debug.Log(" >>" + CustomPlayerPref.GetString("WhatsNewVersion"));
        }
        CheckForLDDevices();
        EnableDisableFeatures();
        InitialiseSDK();
        ReadConfigFile();
        CancelDailyChallengesNotifications();
        SetDailyChallengesNotification();
    }

    private void Update()
    {
    }

    /// <summary>
    /// IsIPhoneX is forced to false. When InitLDGPU flags the device, gIsLDAssetBundles is also
    /// set. It is never cleared here.
    /// </summary>
    private void CheckForLDDevices()
    {
        Globals.IsIPhoneX = false;
        InitLDGPU();
        if (Globals.gIsLDBuild)
        {
            Globals.gIsLDAssetBundles = true;
        }
    }

    /// <summary>
    /// Each vendor check matches a lowercased substring of the GPU name and takes the first run of
    /// digits in the whole name as the version. A name with no digits gives 0, which meets every
    /// threshold and flags the device. For example, "Adreno 205" gives 205 and 205 &lt;= 205, so
    /// the device is flagged; "Adreno 306" is not. gIsLDBuild is not reset first, so an earlier
    /// true value stays.
    /// </summary>
    public static void InitLDGPU()
    {
        int num;
        int num2;
        int num3;
        int num4;
        string graphicsDeviceName = SystemInfo.graphicsDeviceName;
        if (Debug.isDebugBuild)
        {
            Debug.Log("====== Device GPU info :" + graphicsDeviceName);
        }
        try
        {
            // Adreno versions of 205 or lower flag the device.
            if (graphicsDeviceName.ToLower().Contains("adreno"))
            {
                Match match = Regex.Match(graphicsDeviceName, "\\d+");
                if (match.Success)
                {
                    num = Convert.ToInt32(match.Value);
                }
                else
                {
                    num = 0;
                }
                if (Debug.isDebugBuild)
                {
                    Debug.Log("GPU : Adreno Version = " + num);
                }
                if (num <= 205)
                {
                    Globals.gIsLDBuild = true;
                }
            }
            else if (Debug.isDebugBuild)
            {
                Debug.Log("Not an Adreno type GPU");
            }
            // PowerVR SGX versions of 535 or lower flag the device.
            if (graphicsDeviceName.ToLower().Contains("sgx"))
            {
                Match match2 = Regex.Match(graphicsDeviceName, "\\d+");
                if (match2.Success)
                {
                    num2 = Convert.ToInt32(match2.Value);
                }
                else
                {
                    num2 = 0;
                }
                if (Debug.isDebugBuild)
                {
                    Debug.Log("GPU : PowerVR SGX Version = " + num2);
                }
                if (num2 <= 535)
                {
                    Globals.gIsLDBuild = true;
                }
            }
            else if (Debug.isDebugBuild)
            {
                Debug.Log("Not a PowerVR SGX type GPU");
            }
            // Mali uses a strict comparison. "Mali-400" gives 400, which is not below 400, so the
            // device is not flagged; "Mali-300" is flagged.
            if (graphicsDeviceName.ToLower().Contains("mali"))
            {
                Match match3 = Regex.Match(graphicsDeviceName, "\\d+");
                if (match3.Success)
                {
                    num3 = Convert.ToInt32(match3.Value);
                }
                else
                {
                    num3 = 0;
                }
                if (Debug.isDebugBuild)
                {
                    Debug.Log("GPU : Mali SGX Version = " + num3);
                }
                if (num3 < 400)
                {
                    Globals.gIsLDBuild = true;
                }
            }
            else if (Debug.isDebugBuild)
            {
                Debug.Log("Not a Mali type GPU");
            }
            // Tegra versions of 2 or lower flag the device. More than 1500 MB of system memory
            // then clears the flag, even when an earlier vendor check had set it.
            if (graphicsDeviceName.ToLower().Contains("tegra"))
            {
                Match match4 = Regex.Match(graphicsDeviceName, "\\d+");
                if (match4.Success)
                {
                    num4 = Convert.ToInt32(match4.Value);
                }
                else
                {
                    num4 = 0;
                }
                if (Debug.isDebugBuild)
                {
                    Debug.Log("GPU : Tegra SGX Version = " + num4);
                }
                if (num4 <= 2)
                {
                    Globals.gIsLDBuild = true;
                }
                if (SystemInfo.systemMemorySize > 1500)
                {
                    Globals.gIsLDBuild = false;
                }
            }
            else if (Debug.isDebugBuild)
            {
                Debug.Log("Not a Nvidia type GPU");
            }
        }
        catch
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("InitLDGPU failed. Graphics Device Name: " + graphicsDeviceName);
            }
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("LDGPU : " + Globals.gIsLDBuild);
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("SystemInfo.systemMemorySize : " + SystemInfo.systemMemorySize);
        }
        // The memory fallback only runs when no GPU rule flagged the device. 512 MB or less flags
        // it, except for one device model matched by substring, which is cleared again.
        if (!Globals.gIsLDBuild && SystemInfo.systemMemorySize <= 512)
        {
            Globals.gIsLDBuild = true;
            if (SystemInfo.deviceModel.Contains("samsung SM-N900"))
            {
                Globals.gIsLDBuild = false;
            }
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Low on Heap Size : " + Globals.gIsLDBuild);
        }
    }

    /// <summary>
    /// Reads two remote variables. Only the value "1" turns the matching Globals flag on.
    /// Debug.LogError is used here, so these lines also show up in error-level log filtering.
    /// </summary>
    public static void CheckAllSDKs()
    {
        gStickeezEnablestatus = PluginsManager.GetVariableValue("AdStickeezStatus");
        Debug.LogError("1). AdStickeezStatus : " + gStickeezEnablestatus);
        if (gStickeezEnablestatus == "1")
        {
            Globals.gStickeezEnable = true;
        }
        Debug.LogError("2). Globals.gStickeezEnable: " + Globals.gStickeezEnable);
        gMobileCoreEnablestatus = PluginsManager.GetVariableValue("AdMobileCoreStatus");
        Debug.LogError("3). AdMobileCoreStatus : " + gMobileCoreEnablestatus);
        if (gMobileCoreEnablestatus == "1")
        {
            Globals.gMobileCoreEnable = true;
        }
        Debug.LogError("4). Globals.gMobileCoreEnable: " + Globals.gMobileCoreEnable);
    }

    /// <summary>
    /// Globals.Init runs first, and the remote values then override fields one at a time. Each key
    /// is fetched twice, once for the empty check and once to parse it.
    /// </summary>
    public static void UpdateGameVariableValues()
    {
        Globals.Init();
        // A null or empty remote value keeps the current Globals value. Otherwise int.Parse is
        // used, which throws FormatException on non-numeric text; nothing here catches it, so
        // every assignment after it would be skipped.
        Globals.UNLOCK_ELEMENTAL_PART_TIER = string.IsNullOrEmpty(PluginsManager.GetVariableValue("UNLOCK_ELEMENTAL_PART_TIER")) ? Globals.UNLOCK_ELEMENTAL_PART_TIER : int.Parse(PluginsManager.GetVariableValue("UNLOCK_ELEMENTAL_PART_TIER"));
        Globals.UNLOCK_ELEMENTAL_PART_FIGHT = string.IsNullOrEmpty(PluginsManager.GetVariableValue("UNLOCK_ELEMENTAL_PART_FIGHT")) ? Globals.UNLOCK_ELEMENTAL_PART_FIGHT : int.Parse(PluginsManager.GetVariableValue("UNLOCK_ELEMENTAL_PART_FIGHT"));
        Globals.SP_2_UPGRADE_COUNT = string.IsNullOrEmpty(PluginsManager.GetVariableValue("SP2_UNLOCK_VALUE")) ? Globals.SP_2_UPGRADE_COUNT : int.Parse(PluginsManager.GetVariableValue("SP2_UNLOCK_VALUE"));
        Globals.SP_3_UPGRADE_COUNT = string.IsNullOrEmpty(PluginsManager.GetVariableValue("SP3_UNLOCK_VALUE")) ? Globals.SP_3_UPGRADE_COUNT : int.Parse(PluginsManager.GetVariableValue("SP3_UNLOCK_VALUE"));
        Globals.FULL_UPGRADE_BRONZE_DISCOUNT = string.IsNullOrEmpty(PluginsManager.GetVariableValue("FULL_UPGRADE_BRONZE_DISCOUNT")) ? Globals.FULL_UPGRADE_BRONZE_DISCOUNT : int.Parse(PluginsManager.GetVariableValue("FULL_UPGRADE_BRONZE_DISCOUNT"));
        Globals.FULL_UPGRADE_SILVER_DISCOUNT = string.IsNullOrEmpty(PluginsManager.GetVariableValue("FULL_UPGRADE_SILVER_DISCOUNT")) ? Globals.FULL_UPGRADE_SILVER_DISCOUNT : int.Parse(PluginsManager.GetVariableValue("FULL_UPGRADE_SILVER_DISCOUNT"));
        Globals.FULL_UPGRADE_GOLD_DISCOUNT = string.IsNullOrEmpty(PluginsManager.GetVariableValue("FULL_UPGRADE_GOLD_DISCOUNT")) ? Globals.FULL_UPGRADE_GOLD_DISCOUNT : int.Parse(PluginsManager.GetVariableValue("FULL_UPGRADE_GOLD_DISCOUNT"));
        Globals.FULL_UPGRADE_PLATINUM_DISCOUNT = string.IsNullOrEmpty(PluginsManager.GetVariableValue("FULL_UPGRADE_PLATINUM_DISCOUNT")) ? Globals.FULL_UPGRADE_PLATINUM_DISCOUNT : int.Parse(PluginsManager.GetVariableValue("FULL_UPGRADE_PLATINUM_DISCOUNT"));
        Globals.BUFF_POPUP_MIN_RANK = string.IsNullOrEmpty(PluginsManager.GetVariableValue("BUFF_POPUP_MIN_RANK")) ? Globals.BUFF_POPUP_MIN_RANK : int.Parse(PluginsManager.GetVariableValue("BUFF_POPUP_MIN_RANK"));
        Globals.BUFF_POPUP_MAX_RANK = string.IsNullOrEmpty(PluginsManager.GetVariableValue("BUFF_POPUP_MAX_RANK")) ? Globals.BUFF_POPUP_MAX_RANK : int.Parse(PluginsManager.GetVariableValue("BUFF_POPUP_MAX_RANK"));
        Globals.UPGRADE_POPUP_MIN_RANK = string.IsNullOrEmpty(PluginsManager.GetVariableValue("UPGRADE_POPUP_MIN_RANK")) ? Globals.UPGRADE_POPUP_MIN_RANK : int.Parse(PluginsManager.GetVariableValue("UPGRADE_POPUP_MIN_RANK"));
        Globals.UPGRADE_POPUP_MAX_RANK = string.IsNullOrEmpty(PluginsManager.GetVariableValue("UPGRADE_POPUP_MAX_RANK")) ? Globals.UPGRADE_POPUP_MAX_RANK : int.Parse(PluginsManager.GetVariableValue("UPGRADE_POPUP_MAX_RANK"));
        Globals.EQUALIZE_POPUP_MIN_RANK = string.IsNullOrEmpty(PluginsManager.GetVariableValue("EQUALIZE_POPUP_MIN_RANK")) ? Globals.EQUALIZE_POPUP_MIN_RANK : int.Parse(PluginsManager.GetVariableValue("EQUALIZE_POPUP_MIN_RANK"));
        Globals.FULL_PARTS_PURCHASE_COIN_COST = string.IsNullOrEmpty(PluginsManager.GetVariableValue("FULL_PARTS_PURCHASE_COIN_COST")) ? Globals.FULL_PARTS_PURCHASE_COIN_COST : int.Parse(PluginsManager.GetVariableValue("FULL_PARTS_PURCHASE_COIN_COST"));
        Globals.TAG_UNLOCK_TIER = string.IsNullOrEmpty(PluginsManager.GetVariableValue("TAG_UNLOCK_TIER")) ? Globals.TAG_UNLOCK_TIER : int.Parse(PluginsManager.GetVariableValue("TAG_UNLOCK_TIER"));
        Globals.TAG_UNLOCK_FIGHT = string.IsNullOrEmpty(PluginsManager.GetVariableValue("TAG_UNLOCK_FIGHT")) ? Globals.TAG_UNLOCK_FIGHT : int.Parse(PluginsManager.GetVariableValue("TAG_UNLOCK_FIGHT"));
        // The Globals field and the remote key have different names on this line.
        Globals.TIME_ZONE_CAT_END_TIME_IN_HOURS = string.IsNullOrEmpty(PluginsManager.GetVariableValue("TIME_ZONE_END_TIME_IN_HOURS_PN")) ? Globals.TIME_ZONE_CAT_END_TIME_IN_HOURS : int.Parse(PluginsManager.GetVariableValue("TIME_ZONE_END_TIME_IN_HOURS_PN"));
        Globals.LE_UNLOCK_TIER = string.IsNullOrEmpty(PluginsManager.GetVariableValue("LE_UNLOCK_TIER")) ? Globals.LE_UNLOCK_TIER : int.Parse(PluginsManager.GetVariableValue("LE_UNLOCK_TIER"));
        Globals.LE_UNLOCK_FIGHT_NO = string.IsNullOrEmpty(PluginsManager.GetVariableValue("LE_UNLOCK_FIGHT_NO")) ? Globals.LE_UNLOCK_FIGHT_NO : int.Parse(PluginsManager.GetVariableValue("LE_UNLOCK_FIGHT_NO"));
        // A non-empty value sets the flag to true only for "y" in any case, and to false for
        // anything else. An empty value leaves the flag unchanged.
        if (!string.IsNullOrEmpty(PluginsManager.GetVariableValue("ENABLE_LEGAL_INFO")))
        {
            Globals.ENABLE_LEGAL_INFO = (PluginsManager.GetVariableValue("ENABLE_LEGAL_INFO").ToLower() == "y");
        }
        if (!string.IsNullOrEmpty(PluginsManager.GetVariableValue("SHOW_CAREER_REWARDS")))
        {
            Globals.SHOW_CAREER_REWARDS = (PluginsManager.GetVariableValue("SHOW_CAREER_REWARDS").ToLower() == "y");
        }
        // gDisableEvents is set by EnableDisableSDK on devices with 1200 MB or less. For those
        // devices the _LD variant of each festival key replaces the normal one.
        sHalloween = PluginsManager.GetVariableValue("RSC_HALLOWEEN_FESTIVAL_2017");
        if (Globals.gDisableEvents)
        {
            sHalloween = PluginsManager.GetVariableValue("RSC_HALLOWEEN_FESTIVAL_2017_LD");
        }
        if (sHalloween == "1")
        {
            Globals.bHalloweenFestivalFlag = true;
        }
        sChristmas = PluginsManager.GetVariableValue("RSC_CHRISTMAS_FESTIVAL_2017");
        if (Globals.gDisableEvents)
        {
            sChristmas = PluginsManager.GetVariableValue("RSC_CHRISTMAS_FESTIVAL_2017_LD");
        }
        if (sChristmas == "1")
        {
            Globals.bIsChristmaxFestivalFlag = true;
        }
        slocalpushNotiReward = PluginsManager.GetVariableValue("LOCAL_PUSH_NOTI_REWARD_ENABLE");
        if (slocalpushNotiReward == "1")
        {
            Globals.bIsLocalPushNotifiRewardActive = true;
        }
        sForceGameUpdateEnable = PluginsManager.GetVariableValue("FORCE_GAME_UPDATE");
        if (sForceGameUpdateEnable == "1")
        {
            Globals.bIsForceGameUpdateEnable = true;
        }
        // LAUNCH_TIME_INTERVAL is converted with Globals.ConvertToInt, not int.Parse like the
        // values above.
        Globals.TimeinMinutes = Globals.ConvertToInt(PluginsManager.GetVariableValue("LAUNCH_TIME_INTERVAL"));
        Debug.LogError("LAUNCH_TIME_INTERVAL : " + Globals.TimeinMinutes);
        // Migration runs only when a stored version exists, is older than the installed APK and is
        // older than 1.0.99. System.Version compares each component as a number: stored "1.0.50"
        // with APK "1.0.120" migrates, because 50 < 120 and 50 < 99, even though a plain string
        // comparison would order them differently.
        if (CustomPlayerPref.HasKey("WhatsNewVersion") && new System.Version(CustomPlayerPref.GetString("WhatsNewVersion")) < new System.Version(Utility.GetAPKVersion()) && new System.Version(CustomPlayerPref.GetString("WhatsNewVersion")) < new System.Version("1.0.99"))
        {
            // CRobotsInfo must be initialised before ReadOldUserPrefs and ConvertToNewPrefs,
            // because both resolve part abbreviations through it. The three migration steps depend
            // on each other's static lists and must keep this order.
            CRobotsInfo.Instance.Init();
            SDKIntialisation.ReadOldUserPrefs();
            SDKIntialisation.ConvertToNewPrefs();
            SDKIntialisation.DeleteOldKeysAndReleaseObjects();
        }
        if (CustomPlayerPref.HasKey("WhatsNewVersion"))
        {
            // x captures the stored version before WhatsNewVersion is overwritten below; read
            // afterwards, it would hold the current APK version.
            System.Version x = new System.Version(CustomPlayerPref.GetString("WhatsNewVersion"));
            if (new System.Version(CustomPlayerPref.GetString("WhatsNewVersion")) != new System.Version(Utility.GetAPKVersion()))
            {
                CustomPlayerPref.SetString("PreviousVersion", CustomPlayerPref.GetString("WhatsNewVersion"), false);
                CustomPlayerPref.SetString("WhatsNewVersion", Utility.GetAPKVersion(), false);
                CustomPlayerPref.SetString("GameCloudVersion", Utility.GetAPKVersion(), true);
                // Users whose previous version was 1.0.261 or lower are marked for the old-user
                // module reward with the value 1. This happens only when the reward is not already
                // at 2 and the BYOR tutorial is not active.
                if (x.CompareTo(new System.Version("1.0.261")) <= 0 && Globals.RewardOldUserModules != 2 && !Globals.BYORTutorialModeActive)
                {
                    Globals.RewardOldUserModules = 1;
                }
            }
        }
        else
        {
            // With no stored version there is nothing to migrate. The current APK version is
            // simply recorded.
            CustomPlayerPref.SetString("WhatsNewVersion", Utility.GetAPKVersion(), false);
            CustomPlayerPref.SetString("GameCloudVersion", Utility.GetAPKVersion(), true);
        }
        // Initialisation after migration, so the singletons load the converted data. On the
        // migration path CRobotsInfo.Init runs a second time.
        CRobotsInfo.Instance.Init();
        COwnedPartsInfo.Instance.Init();
        COwnedRobotsInfo.Instance.Init();
        AdMonetizationHandler.Instance.Init();
        ContextualOffersHandler.Instance.Init();
        CohortedInfoHandler.Instance.Init();
        // num counts the BYOR slots 0 to MAX_BYOR_SLOTS - 1 that hold a robot whose creation is
        // complete; count is the size of the owned robots list. Both are sent with the user level
        // in one analytics event.
        int num = 0;
        int count = COwnedRobotsInfo.Instance.GetOwnedRobotsList().Count;
        for (int i = 0; i < Globals.MAX_BYOR_SLOTS; i++)
        {
            if (CustomRobotHandler.Instance.IsBYORRobotExistInSlot(i))
            {
                CustomRobotData customRobotInfo = CustomRobotHandler.Instance.GetCustomRobotInfo(i);
                if (customRobotInfo.IsRobotCreationComplete())
                {
                    num++;
                }
            }
        }
        Globals.SendRGA("Robots_Owned", num.ToString(), count.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        // ServerTimer.Init must come before ServerTimer.Instance is used.
        ServerTimer.Init();
        ServerTimer.Instance.GetCurrentTimerDetails();
        // A finished tournament tier is advanced once. The Tournament_GameFinish flag is reset to
        // 0 before the tier moves, so the next launch does not advance again. For example, tier 2
        // with the flag at 1 becomes tier 3, with fight index 0 and UnLockedTier 3. Tier 4 and
        // above never advance here.
        if (Tournament.Instance.CurrentProgressedTier < 4 && CustomPlayerPref.HasKey("Tournament_GameFinish"))
        {
            int @int = CustomPlayerPref.GetInt("Tournament_GameFinish");
            if (@int == 1)
            {
                CustomPlayerPref.SetInt("Tournament_GameFinish", 0, true);
                Tournament.Instance.IsAllTournamentFightComplete = false;
                Tournament.Instance.CurrentProgressedTier++;
                Tournament.Instance.PlayerProgressionFightIndex = 0;
                CustomPlayerPref.SetInt("TournamentFightIndex", 0, true);
                CustomPlayerPref.SetInt("TournamentTier", Tournament.Instance.CurrentProgressedTier, true);
                Globals.bShowStarterPackPopUp = true;
                Tournament.Instance.UnLockedTier = Tournament.Instance.CurrentProgressedTier;
            }
        }
        Debug.Log("end.........");
    }

    /// <summary>
    /// Rewrites Owned_Parts_Data and the CUSTOM_ROBOT_ records. Each part entry has the form
    /// "partId,count,slots,stages,times,leagues", where the last four fields are '|'-separated
    /// lists with count items. The part id is "robot-type". Entries whose robot segment is empty
    /// are dropped from the rewritten string and re-added as "atomprime" parts through
    /// COwnedPartsInfo. Each custom robot is then re-parsed and saved through CustomRobotHandler.
    /// </summary>
    private static void CheckAndUpdateAtomprimeKeys()
    {
        Dictionary<string, COwnedPart> dictionary = null;
        List<AtomPrimeSlotInfo> list = null;
        if (dictionary == null)
        {
            dictionary = new Dictionary<string, COwnedPart>();
            list = new List<AtomPrimeSlotInfo>();
            if (CustomPlayerPref.HasKey("Owned_Parts_Data"))
            {
                string @string = CustomPlayerPref.GetString("Owned_Parts_Data");
                if (Debug.isDebugBuild)
                {
                    Debug.Log("-------------- " + @string);
                }
                if (!string.IsNullOrEmpty(@string))
                {
                    // Entries are separated by "|||", and the fields inside an entry by commas.
                    string[] array = Globals.Split(@string, "|||", false);
                    string[] array2 = array;
                    for (int i = 0; i < array2.Length; i++)
                    {
                        string arg = array2[i];
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log("-------------- " + arg);
                        }
                        string[] array3 = Globals.Split(arg, ',', false);
                        COwnedPart cOwnedPart = new COwnedPart();
                        cOwnedPart.m_sPartId = array3[0];
                        cOwnedPart.m_iCount = Convert.ToInt32(array3[1]);
                        // Item j of each '|'-separated list belongs to the j-th copy of the part.
                        // A list shorter than count throws IndexOutOfRangeException.
                        for (int j = 0; j < cOwnedPart.m_iCount; j++)
                        {
                            string[] array4 = Globals.Split(array3[2], '|', false);
                            string[] array5 = Globals.Split(array3[3], '|', false);
                            string[] array6 = Globals.Split(array3[4], '|', false);
                            string[] array7 = Globals.Split(array3[5], '|', false);
                            COwnedPartUpgrade cOwnedPartUpgrade = new COwnedPartUpgrade();
                            cOwnedPartUpgrade.m_iSlotsUsed = Convert.ToInt32(array4[j]);
                            cOwnedPartUpgrade.m_iUpgradeStage = Convert.ToInt32(array5[j]);
                            cOwnedPartUpgrade.m_lDeliveryTime = Convert.ToInt64(array6[j]);
                            cOwnedPartUpgrade.m_eCurrLeague = (eLeague)Globals.ConvertToInt(array7[j]);
                            cOwnedPartUpgrade.m_objCurrAPS = new APS();
                            string[] array8 = Globals.Split(cOwnedPart.m_sPartId, '-', false);
                            cOwnedPart.m_sRobotName = array8[0];
                            // The type segment is uppercased before Enum.Parse, so it must match
                            // an eBodyPartType name apart from case.
                            cOwnedPart.m_ePartType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), array8[1].ToUpper());
                            CPart partInfo = CRobotsInfo.Instance.GetPartInfo(array8[0], cOwnedPart.m_ePartType, cOwnedPartUpgrade.m_eCurrLeague);
                            cOwnedPartUpgrade.m_objCurrAPS = partInfo.GetPartStageAPS((eUpgradeStage)cOwnedPartUpgrade.m_iUpgradeStage);
                            cOwnedPart.m_lOwnedPartUpgradesInfo.Add(cOwnedPartUpgrade);
                            if (string.IsNullOrEmpty(cOwnedPart.m_sRobotName))
                            {
                                AtomPrimeSlotInfo atomPrimeSlotInfo = new AtomPrimeSlotInfo();
                                atomPrimeSlotInfo.eAP_PartType = cOwnedPart.m_ePartType;
                                atomPrimeSlotInfo.upgradeCnt = cOwnedPartUpgrade.m_iUpgradeStage;
                                atomPrimeSlotInfo.league = cOwnedPartUpgrade.m_eCurrLeague;
                                list.Add(atomPrimeSlotInfo);
                            }
                        }
                        if (!string.IsNullOrEmpty(cOwnedPart.m_sRobotName))
                        {
                            // Dictionary.Add throws on a repeated part id, so each id may appear
                            // only once in the stored string.
                            dictionary.Add(cOwnedPart.m_sPartId, cOwnedPart);
                        }
                    }
                }
            }
        }
        if (dictionary != null && dictionary.Count > 0)
        {
            string text = string.Empty;
            string text2 = string.Empty;
            string text3 = string.Empty;
            string text4 = string.Empty;
            string text5 = string.Empty;
            using (Dictionary<string, COwnedPart>.Enumerator enumerator = dictionary.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    COwnedPart value = enumerator.Current.Value;
                    // Serialises in the same layout as the parsing above. Only the last list item
                    // has no trailing '|': with count 2, the slots field becomes "s0|s1".
                    text = text + value.m_sPartId + "," + value.m_iCount + ",";
                    text2 = string.Empty;
                    text3 = string.Empty;
                    text4 = string.Empty;
                    text5 = string.Empty;
                    for (int k = 0; k < value.m_iCount; k++)
                    {
                        if (k == value.m_iCount - 1)
                        {
                            text2 = text2 + value.m_lOwnedPartUpgradesInfo[k].m_iSlotsUsed;
                            text3 = text3 + value.m_lOwnedPartUpgradesInfo[k].m_iUpgradeStage;
                            text4 = text4 + value.m_lOwnedPartUpgradesInfo[k].m_lDeliveryTime;
                            text5 = text5 + (int)value.m_lOwnedPartUpgradesInfo[k].m_eCurrLeague;
                        }
                        else
                        {
                            text2 = text2 + value.m_lOwnedPartUpgradesInfo[k].m_iSlotsUsed + '|';
                            text3 = text3 + value.m_lOwnedPartUpgradesInfo[k].m_iUpgradeStage + '|';
                            text4 = text4 + value.m_lOwnedPartUpgradesInfo[k].m_lDeliveryTime + '|';
                            text5 = text5 + (int)value.m_lOwnedPartUpgradesInfo[k].m_eCurrLeague + '|';
                        }
                    }
                    text = text + text2 + ',' + text3 + ',' + text4 + ',' + text5 + "|||";
                }
            }
            if (Debug.isDebugBuild)
            {
                Debug.Log("Before --- " + text);
            }
            // Each entry ends with "|||", so only the final separator is cut off. For example,
            // "p,2,1|0,3|4,0|0,2|2|||" becomes "p,2,1|0,3|4,0|0,2|2".
            text = text.Remove(text.LastIndexOf("|||"), 3);
            if (Debug.isDebugBuild)
            {
                Debug.Log("After --- " + text);
            }
            CustomPlayerPref.SetString("Owned_Parts_Data", text, true);
        }
        if (list != null && list.Count > 0)
        {
            using (List<AtomPrimeSlotInfo>.Enumerator enumerator2 = list.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    AtomPrimeSlotInfo current2 = enumerator2.Current;
                    // AddPartInOwnedList returns the new part's index, and UpgradePartToStage uses
                    // it to raise that same copy to the saved stage.
                    int partIndex = COwnedPartsInfo.Instance.AddPartInOwnedList("atomprime", current2.eAP_PartType, current2.league, eElement.NONE);
                    COwnedPartsInfo.Instance.UpgradePartToStage("atomprime", current2.eAP_PartType, partIndex, current2.upgradeCnt);
                }
            }
        }
        // Slots 0 to 11 are checked. A record has the form "slot,tier,dmg,hp,recharge|||name|||six
        // part abbreviations|||eleven animation abbreviations", optionally followed by "|||six
        // part indices".
        for (int l = 0; l < 12; l++)
        {
            if (CustomPlayerPref.HasKey("CUSTOM_ROBOT_" + l))
            {
                CustomRobotData customRobotData = new CustomRobotData();
                string @string = CustomPlayerPref.GetString("CUSTOM_ROBOT_" + l);
                string[] separator = new string[]
                {
                    "|||"
                };
                string[] array9 = @string.Split(separator, StringSplitOptions.None);
                string[] array10 = array9[0].Split(new char[]
                {
                    ','
                });
                customRobotData.CustomRobotSlot = int.Parse(array10[0].Trim());
                customRobotData.CustomRobotTier = (eTier)int.Parse(array10[1].Trim());
                customRobotData.CustomRobotDisplayName = array9[1].Trim();
                array10 = array9[2].Split(new char[]
                {
                    ','
                });
                for (int num = 0; num < 6; num++)
                {
                    customRobotData.CustomRobotPartInfo[num] = CRobotsInfo.Instance.GetRobotNameForAbbr(array10[num].Trim());
                }
                array10 = array9[3].Split(new char[]
                {
                    ','
                });
                for (int num2 = 0; num2 < 11; num2++)
                {
                    customRobotData.CustomRobotAnimInfo[num2] = CRobotsInfo.Instance.GetRobotNameForAbbr(array10[num2].Trim());
                }
                // The fifth segment holds part indices. Position n in it corresponds to
                // eBodyPartType n, which is why the loop index is cast to the enum.
                if (array9.Length > 4)
                {
                    array10 = array9[4].Split(new char[]
                    {
                        ','
                    });
                    string[] array11 = array9[2].Split(new char[]
                    {
                        ','
                    });
                    for (int num3 = 0; num3 < 6; num3++)
                    {
                        customRobotData.CustomRobotPartIndex[num3] = Convert.ToInt32(array10[num3].Trim());
                        // A part slot with the abbreviation "AP" and no stored index gets the
                        // index of the PLATINUM "atomprime" part of that type, and that part is
                        // equipped on this robot's slot.
                        if (!string.IsNullOrEmpty(array11[num3].Trim()) && array11[num3].Trim() == "AP" && customRobotData.CustomRobotPartIndex[num3] == -1)
                        {
                            customRobotData.CustomRobotPartIndex[num3] = COwnedPartsInfo.Instance.GetPartIndex("atomprime", (eBodyPartType)num3, eLeague.PLATINUM, eElement.NONE);
                            COwnedPartsInfo.Instance.EquipPart("atomprime", (eBodyPartType)num3, customRobotData.CustomRobotPartIndex[num3], customRobotData.CustomRobotSlot);
                        }
                    }
                }
                // The first segment is split again because array10 was reused for the other
                // segments. Fields 2 to 4 hold the APS values.
                array10 = array9[0].Split(new char[]
                {
                    ','
                });
                float aPS_DMG_PER_SEC = float.Parse(array10[2].Trim());
                float aPS_HP = float.Parse(array10[3].Trim());
                float recharge_amt_per_sec_for_bg = float.Parse(array10[4].Trim());
                customRobotData.CustomRobotHPS = new APS(aPS_DMG_PER_SEC, aPS_HP, recharge_amt_per_sec_for_bg);
                CustomRobotHandler.Instance.SaveCustomRobot(customRobotData);
            }
        }
    }

    /// <summary>
    /// Plain PlayerPrefs is used here, not CustomPlayerPref. The saved build version is written
    /// even when the deletion reports false, so the CDN_Files folder under persistentDataPath is
    /// cleared at most once per APK version. On a first install the saved value is empty, so the
    /// deletion is attempted.
    /// </summary>
    public static void DeleteCDNFolder()
    {
        string @string = PlayerPrefs.GetString("build_Version_saved", string.Empty);
        string aPKVersion = Utility.GetAPKVersion();
        if (@string == aPKVersion)
        {
            return;
        }
        bool flag = Util.DeleteDirectory(Application.persistentDataPath + "/dranolio/CDN_Files", true);
        ZalreLiaLogs.LogImportant("Is CDN Folder Deleted: " + flag);
        PlayerPrefs.SetString("build_Version_saved", aPKVersion);
        PlayerPrefs.Save();
    }

    private void InitialiseSDK()
    {
        // EnableDisableSDK must run first, because it sets the SDK and event flags that are read
        // afterwards.
        EnableDisableSDK();
        DeleteCDNFolder();
        if (Debug.isDebugBuild)
        {
            Debug.Log("--------------------------- Initialising Game Variables--------------------------- ");
        }
        // The stored language number is cast to eLangauges. Koriean is passed to the plugin as
        // "Korean"; every other value is passed as its enum name.
        eLangauges @int = (eLangauges)CustomPlayerPref.GetInt("CurrentLangauge");
        string nameofLanguage = eLangauges.English.ToString();
        if (@int == eLangauges.Koriean)
        {
            nameofLanguage = "Korean";
        }
        else
        {
            nameofLanguage = @int.ToString();
        }
        // The game variables plugin must be initialised before the GetVariableValue call further
        // down, which reads the enable switch for the manager initialised next.
        PluginsManager.InitializeRGGameVariablesPlugin(nameofLanguage, true);
        RGPushNotification.SetPushNotificationState(true);
        StartCoroutine(LoadPriceOnline());
        // These handlers are subscribed before RegisterRGPushNotification, so a registration
        // result delivered during or after that call reaches OnRemoteRegistrationSucceed.
        RGPushNotification.onPushNotificationRegistration += OnRemoteRegistrationSucceed;
        RGPushNotification.onNotificationOpened += new Action<PushNotificationData[]>(onNotificationOpened);
        PluginsManager.RegisterRGPushNotification();
        LogoVideo.CallBackGameVariableInitialise();

        RGGameOfWhalesManager.Initialize();
        Debug.Log("############## GOW RGGameOfWhalesManager Initialized");
        string isEnabledFromGameVariable = PluginsManager.GetVariableValue("GAMEOFWHALES_ENABLE");
        Debug.Log("################## IsEnabledFromGameVariable value :  " + isEnabledFromGameVariable);

        // Only the exact value "1" registers the manager's push notifications and adds its
        // registration handler. The handler sits next to OnRemoteRegistrationSucceed, so both
        // receive the token.
        if (!string.IsNullOrEmpty(isEnabledFromGameVariable) && isEnabledFromGameVariable == "1")
        {
            RGGameOfWhalesManager.RegisterGameOfWhalesPN();
            Debug.Log("############## GOW RGGameOfWhalesManager RegisterGameOfWhalesPN");
            RGPushNotification.onPushNotificationRegistration += RGGameOfWhalesManager.onPushNotificationRegistration;
            Debug.Log("############## GOW Callback register ==> onPushNotificationRegistration ");
        }

        // A failure while creating the ad handler object is logged and swallowed, so the rest of
        // the initialisation still runs.
        try
        {
            var gobj = new GameObject("FreeRewardWaterfallManager");
            gobj.AddComponent<FreeRewardAdHandler>();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

        MyFaceBook instance = MyFaceBook.Instance;
    }

    /// <summary>
    /// On devices with 1200 MB or less, five SDK enable flags are turned off and events and the
    /// social SDK are disabled. Larger devices keep their current values. The rest only logs, and
    /// only in debug builds.
    /// </summary>
    private void EnableDisableSDK()
    {
        if (SystemInfo.systemMemorySize <= 1200)
        {
            Globals.gPlayhavenEnable = false;
            Globals.gChartboostEnable = false;
            Globals.gAppLovinEnable = false;
            Globals.gSupersonicEnable = false;
            Globals.gFuseboxxEnable = false;
            Globals.gDisableEvents = true;
            Globals.gDisableFacebook = true;
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Globals.gPlayhavenEnable : " + Globals.gPlayhavenEnable);
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Globals.gChartboostEnable : " + Globals.gChartboostEnable);
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Globals.gRGAEnable : " + Globals.gRGAEnable);
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Globals.gFlurryEnable : " + Globals.gFlurryEnable);
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Globals.gAppLovinEnable : " + Globals.gAppLovinEnable);
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Globals.gMobileCoreEnable : " + Globals.gMobileCoreEnable);
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Globals.gStickeezEnable : " + Globals.gStickeezEnable);
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Globals.gSupersonicEnable : " + Globals.gSupersonicEnable);
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Globals.gFuseboxxEnable : " + Globals.gFuseboxxEnable);
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Globals.gRateUsEnable : " + Globals.gRateUsEnable);
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("--------------------------------------------------");
        }
    }

    /// <summary>
    /// Relies on gIsLDBuild, which CheckForLDDevices sets earlier in Start. Flagged devices mark
    /// the calendar as expired.
    /// </summary>
    private void EnableDisableFeatures()
    {
        if (Globals.gIsLDBuild)
        {
            Globals.IsChristmasCalenderExpired = 1;
        }
    }

    /// <summary>
    /// The pricing tool is initialised only while Globals.virtualItems is null. This happens in the
    /// coroutine's first step, which StartCoroutine runs at once. The coroutine then waits for the
    /// end of the frame and finishes.
    /// </summary>
    private IEnumerator LoadPriceOnline()
    {
        if (Globals.virtualItems == null)
        {
            PluginsManager.InitializeRGPricingTool();
            ItemCollection priceItems = PluginsManager.GetAllPricingToolItems();
            LogoVideo.CallBackPricingToolInitialise(priceItems);
        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Each registration overwrites Globals.PNAccessToken, so it holds the latest token.
    /// </summary>
    public static void OnRemoteRegistrationSucceed(string token)
    {
        Debug.Log("############## GOW $$PN OnRemoteRegistrationSucceed ");
        Debug.Log("############## GOW $$PN deviceToken " + token);
        Debug.Log("############## GOW $$PN DeviceUniqueIdentifier " + DeviceInfoManager.GetDeviceUniqueIdentifier());
        Globals.PNAccessToken = token;
    }

    /// <summary>
    /// An empty payload leaves the previous Globals.rewardDataPayload in place.
    /// </summary>
    public static void onRewardNotificationOpened(PushNotificationData push_data)
    {
        if (!string.IsNullOrEmpty(push_data.DataForDeveloper))
        {
            Globals.rewardDataPayload = push_data.DataForDeveloper;
            Debug.Log("rewardDataPayload = " + Globals.rewardDataPayload);
        }
    }

    /// <summary>
    /// The analytics event is sent even without a payload, with "Remote;" followed by an empty
    /// string.
    /// </summary>
    public static void onRemoteNotificationOpened(PushNotificationData push_data)
    {
        string empty = string.Empty;
        if (!string.IsNullOrEmpty(push_data.DataForDeveloper))
        {
            empty = push_data.DataForDeveloper;
        }
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Push_Note", "Remote;" + empty, string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Payloads containing "TimBasedChallenge" go to localTimeBasedChallengePayload; any other
    /// non-empty payload goes to localPushPayload. An empty payload does nothing.
    /// onNotificationOpened applies the same split to each item of a batch.
    /// </summary>
    public static void onLocalNotificationOpened(PushNotificationData push_data)
    {
        string empty = string.Empty;
        if (!string.IsNullOrEmpty(push_data.DataForDeveloper))
        {
            if (push_data.DataForDeveloper.Contains("TimBasedChallenge"))
            {
                Globals.localTimeBasedChallengePayload = push_data.DataForDeveloper;
                if (Globals.gRGAEnable)
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Push_Note", "Local;" + Globals.localTimeBasedChallengePayload, string.Empty, string.Empty, string.Empty);
                }
            }
            else
            {
                empty = push_data.DataForDeveloper;
                Globals.localPushPayload = push_data.DataForDeveloper;
                Debug.Log("rewardDataPayload = " + Globals.localPushPayload);
                if (Globals.gRGAEnable)
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Push_Note", "Local;" + empty, string.Empty, string.Empty, string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Handles a batch from the plugin. Only local notifications with a payload are used; remote
    /// items are only logged.
    /// </summary>
    private void onNotificationOpened(PushNotificationData[] push_data)
    {
        if (push_data != null)
        {
            PushNotificationData[] array = push_data;
            for (int i = 0; i < array.Length; i++)
            {
                PushNotificationData pushNotificationData = array[i];
                ZalreLiaLogs.Log("Notification Push Data: " + pushNotificationData.DataForDeveloper);
                ZalreLiaLogs.Log("Notification IsLocal: " + pushNotificationData.IsLocalNotification);
                if (!string.IsNullOrEmpty(pushNotificationData.DataForDeveloper) && pushNotificationData.IsLocalNotification)
                {
                    string empty = string.Empty;
                    if (pushNotificationData.DataForDeveloper.Contains("TimBasedChallenge"))
                    {
                        Globals.localTimeBasedChallengePayload = pushNotificationData.DataForDeveloper;
                        if (Globals.gRGAEnable)
                        {
                            RalletecMobileAnalyticsManager.getInstance().SendEvent("Push_Note", "Local;" + Globals.localTimeBasedChallengePayload, string.Empty, string.Empty, string.Empty);
                        }
                    }
                    else
                    {
                        empty = pushNotificationData.DataForDeveloper;
                        Globals.localPushPayload = pushNotificationData.DataForDeveloper;
                        Debug.Log("rewardDataPayload = " + Globals.localPushPayload);
                        if (Globals.gRGAEnable)
                        {
                            RalletecMobileAnalyticsManager.getInstance().SendEvent("Push_Note", "Local;" + empty, string.Empty, string.Empty, string.Empty);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Schedules at most seven notifications for 19:30 local time, starting today, with ids 951 + i
    /// tied to the loop index. Past times are skipped. At 20:00 today's slot has passed, so only
    /// ids 952 to 957 are scheduled. At 10:00 all seven are scheduled, and id 951 fires after 9.5 h
    /// = 34,200,000 ms.
    /// </summary>
    private void SetDailyChallengesNotification()
    {
        string valueText = BaseScreen.GetValueText("daily_challenge_pn_text");
        int num = 951;
        int day = Globals.GetDateTime().Day;
        int month = Globals.GetDateTime().Month;
        int year = Globals.GetDateTime().Year;
        DateTime dateTime = new DateTime(year, month, day, 19, 30, 0);
        for (int i = 0; i < 7; i++)
        {
            if (Globals.GetDateTime() < dateTime)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogError(string.Concat(new object[]
                    {
                        "SetDailyChallengesNotification -> ",
                        dateTime.Day,
                        " ",
                        dateTime.Month,
                        " ",
                        dateTime.Year,
                        " ",
                        dateTime.Hour,
                        " ",
                        dateTime.Minute,
                        " ",
                        dateTime.Second
                    }));
                }
                PushNotificationData pushNotificationData = new PushNotificationData(string.Empty, true);
                pushNotificationData.title = string.Empty;
                pushNotificationData.message = valueText;
                pushNotificationData.pnid = num + i;
                RGPushNotification.ScheduleLocalNotification(pushNotificationData, (long)(dateTime - Globals.GetDateTime()).TotalMilliseconds);
            }
            dateTime = dateTime.AddDays(1.0);
        }
    }

    /// <summary>
    /// Cancels the same 951 to 957 range used by SetDailyChallengesNotification, so the cancel
    /// followed by a reschedule in Start leaves no duplicates.
    /// </summary>
    private void CancelDailyChallengesNotifications()
    {
        int num = 951;
        for (int i = 0; i < 7; i++)
        {
            RGPushNotification.CancelLocalNotification(num + i);
        }
    }

    /// <summary>
    /// Nothing is scheduled when the handler returns no offer. Otherwise the old offer notification
    /// is cancelled, and a new one with two localized text pieces is scheduled
    /// iOfferPushNoteTimeInMins later.
    /// </summary>
    private void SetContextualOfferNotification()
    {
        ContextualOfferInfo contextualOfferInfo = ContextualOffersHandler.Instance.RegesterOfferInPushNotification();
        if (contextualOfferInfo != null)
        {
            RGPushNotification.CancelLocalNotification(iOfferPushNoteId);
            string message = BaseScreen.GetValueText("robotpopup_offer_text_header") + " " + BaseScreen.GetValueText("robotpopup_offer_gettext");
            PushNotificationData pushNotificationData = new PushNotificationData(string.Empty, true);
            pushNotificationData.title = string.Empty;
            pushNotificationData.message = message;
            pushNotificationData.pnid = iOfferPushNoteId;
            RGPushNotification.ScheduleLocalNotification(pushNotificationData, iOfferPushNoteTimeInMins * 60000L);
        }
    }

    private void CancleContextualOfferNotification()
    {
        RGPushNotification.CancelLocalNotification(iOfferPushNoteId);
    }

    /// <summary>
    /// Does nothing unless the reward push feature was enabled by a remote variable. Each of the
    /// three configured rewards that is active and not yet received is scheduled under id 901, 902
    /// or 903. Its payload is "pushNumber|Category|Type|Param1|Param2|Qty", which
    /// SetLocalPushNotification reads by position.
    /// </summary>
    private void SetLocalNotification()
    {
        if (!Globals.bIsLocalPushNotifiRewardActive)
        {
            return;
        }
        if (!Globals.IsFirstPushRewardRecieved && PushRewardData.Instance.m_PushDeveloperRewardData[0].m_Active == 1)
        {
            string developerData = string.Concat(new object[]
            {
                PushRewardData.Instance.m_PushDeveloperRewardData[0].m_pushNumber,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[0].m_Category,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[0].m_Type,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[0].m_Param1,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[0].m_Param2,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[0].m_Qty.ToString()
            });
            SetLocalPushNotification(901, developerData, PushRewardData.Instance.m_PushDeveloperRewardData[0].m_TimeInMinutes);
        }
        if (!Globals.IsSecondPushRewardRecieved && PushRewardData.Instance.m_PushDeveloperRewardData[1].m_Active == 1)
        {
            string developerData2 = string.Concat(new object[]
            {
                PushRewardData.Instance.m_PushDeveloperRewardData[1].m_pushNumber,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[1].m_Category,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[1].m_Type,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[1].m_Param1,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[1].m_Param2,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[1].m_Qty.ToString()
            });
            SetLocalPushNotification(902, developerData2, PushRewardData.Instance.m_PushDeveloperRewardData[1].m_TimeInMinutes);
        }
        if (!Globals.IsThirdPushRewardRecieved && PushRewardData.Instance.m_PushDeveloperRewardData[2].m_Active == 1)
        {
            string developerData3 = string.Concat(new object[]
            {
                PushRewardData.Instance.m_PushDeveloperRewardData[2].m_pushNumber,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[2].m_Category,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[2].m_Type,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[2].m_Param1,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[2].m_Param2,
                "|",
                PushRewardData.Instance.m_PushDeveloperRewardData[2].m_Qty.ToString()
            });
            SetLocalPushNotification(903, developerData3, PushRewardData.Instance.m_PushDeveloperRewardData[2].m_TimeInMinutes);
        }
    }

    /// <summary>
    /// Quitting schedules the same notifications as going into the background.
    /// </summary>
    private void OnApplicationQuit()
    {
        SetLocalNotification();
        SetContextualOfferNotification();
    }

    /// <summary>
    /// Pausing schedules the reward and offer notifications. Resuming cancels the reward
    /// notifications not yet received, plus the offer notification. Received rewards need no
    /// cancel, because SetLocalNotification never schedules them.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SetLocalNotification();
            SetContextualOfferNotification();
        }
        else
        {
            if (!Globals.IsFirstPushRewardRecieved)
            {
                RGPushNotification.CancelLocalNotification(901);
            }
            if (!Globals.IsSecondPushRewardRecieved)
            {
                RGPushNotification.CancelLocalNotification(902);
            }
            if (!Globals.IsThirdPushRewardRecieved)
            {
                RGPushNotification.CancelLocalNotification(903);
            }
            CancleContextualOfferNotification();
        }
    }

    /// <summary>
    /// The message defaults to "Push Notification &lt;id&gt;" and is replaced by localized text for
    /// known categories; an unknown category or type keeps the default. For example,
    /// "1|Currency|coins|a|b|500" gives "500", the silver coin text and the ready-to-claim text.
    /// developerData needs at least two fields, and the matched categories read up to index 5.
    /// </summary>
    public void SetLocalPushNotification(int id, string developerData, int mins)
    {
        int pnId = id;
        string message = "Push Notification " + id;
        string[] array = developerData.Split(new char[]
        {
            '|'
        });
        switch (array[1])
        {
            case "Currency":
                if (array[2] == "coins")
                {
                    message = array[5] + " " + BaseScreen.GetValueText("silver_coins_text") + " " + BaseScreen.GetValueText("readytoclaim");
                }
                else if (array[2] == "cash")
                {
                    message = array[5] + " " + BaseScreen.GetValueText("gold_coins_text") + " " + BaseScreen.GetValueText("readytoclaim");
                }
                break;
            case "Energy":
                message = array[5] + " " + BaseScreen.GetValueText("energy_core_txt") + " " + BaseScreen.GetValueText("readytoclaim");
                break;
            case "Booster":
                if (array[2] == "fullhealth")
                {
                    message = array[5] + " " + BaseScreen.GetValueText("boost_fh") + " " + BaseScreen.GetValueText("boost_txt") + " " + BaseScreen.GetValueText("readytoclaim");
                }
                else if (array[2] == "fullbattlegauge")
                {
                    message = array[5] + " " + BaseScreen.GetValueText("boost_fb") + " " + BaseScreen.GetValueText("boost_txt") + " " + BaseScreen.GetValueText("readytoclaim");
                }
                else if (array[2] == "doubledamage")
                {
                    message = array[5] + " " + BaseScreen.GetValueText("boost_dd") + " " + BaseScreen.GetValueText("boost_txt") + " " + BaseScreen.GetValueText("readytoclaim");
                }
                else if (array[2] == "fulldefense")
                {
                    message = array[5] + " " + BaseScreen.GetValueText("boost_fd") + " " + BaseScreen.GetValueText("boost_txt") + " " + BaseScreen.GetValueText("readytoclaim");
                }
                break;
            // A part message joins the quantity, the uppercased Param1, the text for Param2
            // lowercased plus "_text", the text for the type, and the ready-to-claim text.
            case "Part":
                message = array[5] + " " + array[3].ToUpper() + " " + BaseScreen.GetValueText(array[4].ToLower() + "_text") + " " + BaseScreen.GetValueText(array[2]) + " " + BaseScreen.GetValueText("readytoclaim");
                break;
        }
        PushNotificationData pushNotificationData = new PushNotificationData(developerData, true);
        pushNotificationData.title = string.Empty;
        pushNotificationData.message = message;
        pushNotificationData.pnid = pnId;
        // Cancelling first means a repeated call replaces the earlier notification. 60000L makes
        // the product a long: an int would overflow above about 35,791 minutes, whereas 1440
        // minutes gives 86,400,000 ms.
        RGPushNotification.CancelLocalNotification(pnId);
        RGPushNotification.ScheduleLocalNotification(pushNotificationData, mins * 60000L);
    }

    /// <summary>
    /// Reads the old save keys into the static lists. Robots come from OwnedRobot1 to OwnedRobotN,
    /// parts from the four tier strings, and custom slots from CUSTOM_ROBOT_0 to 11. An unfinished
    /// tutorial wipes the starter data, and a cash bonus based on the tournament tier is added.
    /// </summary>
    private static void ReadOldUserPrefs()
    {
        if (CustomPlayerPref.HasKey("OwnedRobotsListCount") && CustomPlayerPref.GetInt("OwnedRobotsListCount") > 0)
        {
            int @int = CustomPlayerPref.GetInt("OwnedRobotsListCount");
            old_ownedLegeds = new List<OldLegend>();
            // Old robot keys are numbered from 1, so the loop runs from 1 to the stored count
            // inclusive.
            for (int i = 1; i <= @int; i++)
            {
                SDKIntialisation.OldLegend oldLegend = new SDKIntialisation.OldLegend();
                oldLegend.legendName = CustomPlayerPref.GetString("OwnedRobot" + i);
                oldLegend.league = SDKIntialisation.GetRobotTier(oldLegend.legendName);
                if (CustomPlayerPref.HasKey(oldLegend.legendName + "_PurchasedMotherBoard"))
                {
                    oldLegend.MotherBoardUpgrade = CustomPlayerPref.GetInt(oldLegend.legendName + "_PurchasedMotherBoard");
                }
                if (CustomPlayerPref.HasKey(oldLegend.legendName + "_PurchasedMainFrame"))
                {
                    oldLegend.MainFrameUpgrade = CustomPlayerPref.GetInt(oldLegend.legendName + "_PurchasedMainFrame");
                }
                if (CustomPlayerPref.HasKey(oldLegend.legendName + "_PurchasedPowerCore"))
                {
                    oldLegend.PowerCoreUpgrade = CustomPlayerPref.GetInt(oldLegend.legendName + "_PurchasedPowerCore");
                }
                if (CustomPlayerPref.HasKey(oldLegend.legendName + "_PurchasedCoolent"))
                {
                    oldLegend.CoolentUpgrade = CustomPlayerPref.GetInt(oldLegend.legendName + "_PurchasedCoolent");
                }
                if (CustomPlayerPref.HasKey(oldLegend.legendName + "_PurchasedHydraulics"))
                {
                    oldLegend.HydraulicsUpgrade = CustomPlayerPref.GetInt(oldLegend.legendName + "_PurchasedHydraulics");
                }
                old_ownedLegeds.Add(oldLegend);
            }
        }
        RobotParts.Instance.Init();
        old_ownedparts = new List<OldParts>();
        for (int j = 0; j < 4; j++)
        {
            if (CustomPlayerPref.HasKey("Key_Tier" + (j + 1) + "_Owned_Parts_Data"))
            {
                string @string = CustomPlayerPref.GetString("Key_Tier" + (j + 1) + "_Owned_Parts_Data");
                if (!string.IsNullOrEmpty(@string))
                {
                    string[] separator = new string[]
                    {
                        "|||"
                    };
                    string[] array = @string.Split(separator, StringSplitOptions.None);
                    // Every entry ends with "|||", so the last split segment is empty and is
                    // skipped. "x|||y|||" splits into three pieces, of which two are parsed.
                    for (int k = 0; k < array.Length - 1; k++)
                    {
                        string[] array2 = array[k].Split(new char[]
                        {
                            ','
                        });
                        SDKIntialisation.OldParts oldParts = new SDKIntialisation.OldParts();
                        oldParts.robotName = CRobotsInfo.Instance.GetRobotNameForAbbr(array2[0]);
                        oldParts.ePart = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), array2[1]);
                        oldParts.league = Convert.ToInt32(array2[2]);
                        oldParts.totalCount = Convert.ToInt32(array2[3]);
                        oldParts.usedCount = Convert.ToInt32(array2[4]);
                        oldParts.remainingCount = Convert.ToInt32(array2[5]);
                        old_ownedparts.Add(oldParts);
                    }
                }
            }
        }
        old_slots = new List<OldSlots>();
        for (int l = 0; l < 12; l++)
        {
            if (CustomPlayerPref.HasKey("CUSTOM_ROBOT_" + l))
            {
                string @string = CustomPlayerPref.GetString("CUSTOM_ROBOT_" + l);
                string[] separator2 = new string[]
                {
                    "|||"
                };
                string[] array3 = @string.Split(separator2, StringSplitOptions.None);
                string[] array4 = array3[0].Split(new char[]
                {
                    ','
                });
                SDKIntialisation.OldSlots oldSlots = new SDKIntialisation.OldSlots();
                oldSlots.slotNo = int.Parse(array4[0].Trim());
                oldSlots.league = int.Parse(array4[1].Trim());
                // The key uses league + 1. League 0 in slot 3 reads
                // "custom_robot_1_3_PurchasedMotherBoard".
                if (CustomPlayerPref.HasKey(string.Concat(new object[]
                {
                    "custom_robot_",
                    oldSlots.league + 1,
                    "_",
                    oldSlots.slotNo,
                    "_PurchasedMotherBoard"
                })))
                {
                    oldSlots.MotherBoardUpgrade = CustomPlayerPref.GetInt(string.Concat(new object[]
                    {
                        "custom_robot_",
                        oldSlots.league + 1,
                        "_",
                        oldSlots.slotNo,
                        "_PurchasedMotherBoard"
                    }));
                }
                if (CustomPlayerPref.HasKey(string.Concat(new object[]
                {
                    "custom_robot_",
                    oldSlots.league + 1,
                    "_",
                    oldSlots.slotNo,
                    "_PurchasedMainFrame"
                })))
                {
                    oldSlots.MainFrameUpgrade = CustomPlayerPref.GetInt(string.Concat(new object[]
                    {
                        "custom_robot_",
                        oldSlots.league + 1,
                        "_",
                        oldSlots.slotNo,
                        "_PurchasedMainFrame"
                    }));
                }
                if (CustomPlayerPref.HasKey(string.Concat(new object[]
                {
                    "custom_robot_",
                    oldSlots.league + 1,
                    "_",
                    oldSlots.slotNo,
                    "_PurchasedPowerCore"
                })))
                {
                    oldSlots.PowerCoreUpgrade = CustomPlayerPref.GetInt(string.Concat(new object[]
                    {
                        "custom_robot_",
                        oldSlots.league + 1,
                        "_",
                        oldSlots.slotNo,
                        "_PurchasedPowerCore"
                    }));
                }
                if (CustomPlayerPref.HasKey(string.Concat(new object[]
                {
                    "custom_robot_",
                    oldSlots.league + 1,
                    "_",
                    oldSlots.slotNo,
                    "_PurchasedCoolent"
                })))
                {
                    oldSlots.CoolentUpgrade = CustomPlayerPref.GetInt(string.Concat(new object[]
                    {
                        "custom_robot_",
                        oldSlots.league + 1,
                        "_",
                        oldSlots.slotNo,
                        "_PurchasedCoolent"
                    }));
                }
                if (CustomPlayerPref.HasKey(string.Concat(new object[]
                {
                    "custom_robot_",
                    oldSlots.league + 1,
                    "_",
                    oldSlots.slotNo,
                    "_PurchasedHydraulics"
                })))
                {
                    oldSlots.HydraulicsUpgrade = CustomPlayerPref.GetInt(string.Concat(new object[]
                    {
                        "custom_robot_",
                        oldSlots.league + 1,
                        "_",
                        oldSlots.slotNo,
                        "_PurchasedHydraulics"
                    }));
                }
                old_slots.Add(oldSlots);
            }
        }
        // A tutorial state below 7 deletes the starter slot, coins, cash and the build cash
        // marker, and empties the part and slot lists so that only robots get converted.
        if (CustomPlayerPref.HasKey("New_Tutorial_State") && CustomPlayerPref.GetInt("New_Tutorial_State") < 7)
        {
            CustomPlayerPref.DeleteKey("New_Tutorial_State");
            if (CustomPlayerPref.HasKey("CUSTOM_ROBOT_0"))
            {
                CustomPlayerPref.DeleteKey("CUSTOM_ROBOT_0");
            }
            if (CustomPlayerPref.HasKey("USER_COIN"))
            {
                CustomPlayerPref.DeleteKey("USER_COIN");
            }
            if (CustomPlayerPref.HasKey("USER_CASH"))
            {
                CustomPlayerPref.DeleteKey("USER_CASH");
            }
            if (CustomPlayerPref.HasKey("IsBuildFTUECashGiven"))
            {
                CustomPlayerPref.DeleteKey("IsBuildFTUECashGiven");
            }
            old_ownedparts.Clear();
            old_slots.Clear();
        }
        // The bonus is added to the stored cash: tier 0 adds 5, tier 1 adds 7, tier 2 adds 10 and
        // tier 3 adds 12; other tiers add nothing. When the tutorial branch has just deleted
        // USER_CASH, num2 is 0, and the bonus becomes the whole balance.
        int num = 0;
        if (CustomPlayerPref.HasKey("TournamentTier"))
        {
            num = CustomPlayerPref.GetInt("TournamentTier");
        }
        int num2 = 0;
        if (CustomPlayerPref.HasKey("USER_CASH"))
        {
            num2 = CustomPlayerPref.GetInt("USER_CASH");
        }
        Debug.Log("old user tier>>" + num);
        switch (num)
        {
            case 0:
                CustomPlayerPref.SetInt("USER_CASH", num2 + 5, true);
                break;
            case 1:
                CustomPlayerPref.SetInt("USER_CASH", num2 + 7, true);
                break;
            case 2:
                CustomPlayerPref.SetInt("USER_CASH", num2 + 10, true);
                break;
            case 3:
                CustomPlayerPref.SetInt("USER_CASH", num2 + 12, true);
                break;
        }
    }

    /// <summary>
    /// The name is trimmed and lowercased before matching; unknown names give 0. The version check
    /// is reached only for the first group, and it returns 3 only for "atom" when the stored
    /// version is 1.0.20 or lower.
    /// </summary>
    private static int GetRobotTier(string robotName)
    {
        switch (robotName.Trim().ToLower())
        {
            case "atom":
            case "noisyboy":
            case "ambush":
                if (new System.Version(CustomPlayerPref.GetString("WhatsNewVersion")) <= new System.Version("1.0.20") && robotName.Trim().ToLower() == "atom")
                {
                    return 3;
                }
                return 0;
            case "sixshooter":
            case "metro":
            case "touchdown":
                return 1;
            case "twincities":
            case "midas":
                return 2;
            case "zeus":
            case "atomprime":
                return 3;
        }
        return 0;
    }

    /// <summary>
    /// Each robot and part is added to the new owned lists, and each custom slot's parts are
    /// equipped by index and upgraded. The slot's new part indices are then appended to its
    /// CUSTOM_ROBOT_ record. A null list means nothing is converted for that group.
    /// </summary>
    private static void ConvertToNewPrefs()
    {
        if (old_ownedLegeds != null)
        {
            COwnedRobotsInfo.Instance.Init();
            for (int i = 0; i < old_ownedLegeds.Count; i++)
            {
                COwnedRobotsInfo.Instance.AddRobotInOwnedList(old_ownedLegeds[i].legendName, (eLeague)old_ownedLegeds[i].league);
                // The stage is the rounded average of the five upgrade counts. 3 + 4 + 5 + 2 + 1 =
                // 15 gives 3, 12 gives 2.4 and so 2, and 13 gives 2.6 and so 3. A sum divided by 5
                // never ends in .5, so the rounding never has to break a tie.
                float num = (float)(old_ownedLegeds[i].MainFrameUpgrade + old_ownedLegeds[i].MotherBoardUpgrade + old_ownedLegeds[i].PowerCoreUpgrade + old_ownedLegeds[i].HydraulicsUpgrade + old_ownedLegeds[i].CoolentUpgrade);
                int stage = Mathf.RoundToInt(num / 5f);
                COwnedRobotsInfo.Instance.UpgradeRobotToStage(old_ownedLegeds[i].legendName, stage, eLeague.NONE);
            }
        }
        if (old_ownedparts != null)
        {
            COwnedPartsInfo.Instance.Init();
            for (int j = 0; j < old_ownedparts.Count; j++)
            {
                // One owned entry is added per copy, so a totalCount of 3 gives three separate
                // parts.
                for (int k = 0; k < old_ownedparts[j].totalCount; k++)
                {
                    COwnedPartsInfo.Instance.AddPartInOwnedList(old_ownedparts[j].robotName, old_ownedparts[j].ePart, (eLeague)old_ownedparts[j].league, eElement.NONE);
                }
            }
        }
        if (old_slots != null)
        {
            for (int l = 0; l < old_slots.Count; l++)
            {
                string @string = CustomPlayerPref.GetString("CUSTOM_ROBOT_" + old_slots[l].slotNo);
                string[] separator = new string[]
                {
                    "|||"
                };
                string[] array = @string.Split(separator, StringSplitOptions.None);
                string[] array2 = array[2].Split(new char[]
                {
                    ','
                });
                string[] array3 = new string[6];
                for (int m = 0; m < 6; m++)
                {
                    array3[m] = CRobotsInfo.Instance.GetRobotNameForAbbr(array2[m].Trim());
                }
                int[] array4 = new int[6];
                for (int n = 0; n < array3.Length; n++)
                {
                    // Body part positions with no part keep -1 in the appended index list.
                    array4[n] = -1;
                    if (string.IsNullOrEmpty(array3[n]))
                    {
                        // An empty part falls back to Temp_Parts_Data only when the selected
                        // robot's name contains "custom_robot" and its fourth '_' field is this
                        // slot's number. For example, "custom_robot_1_3" splits into "custom",
                        // "robot", "1" and "3", which matches slot 3.
                        if (!CustomPlayerPref.HasKey("SelectedRobotName") || !CustomPlayerPref.GetString("SelectedRobotName").Contains("custom_robot") || int.Parse(CustomPlayerPref.GetString("SelectedRobotName").Split(new char[]
                        {
                            '_'
                        })[3].Trim()) != old_slots[l].slotNo)
                        {
                            continue;
                        }
                        if (!CustomPlayerPref.HasKey("Temp_Parts_Data"))
                        {
                            continue;
                        }
                        string[] array5 = CustomPlayerPref.GetString("Temp_Parts_Data").Split(new char[]
                        {
                            ','
                        });
                        if (array5 == null || string.IsNullOrEmpty(array5[n]))
                        {
                            continue;
                        }
                        array3[n] = array5[n];
                    }
                    if (!string.IsNullOrEmpty(array3[n]))
                    {
                        int num = COwnedPartsInfo.Instance.GetPartIndex(array3[n], (eBodyPartType)n, (eLeague)old_slots[l].league, eElement.NONE);
                        if (num == -1)
                        {
                            Debug.Log("Part not found XXXXXXXXXXXXXXXXXXXXXXXXXX");
                        }
                        array4[n] = num;
                        COwnedPartsInfo.Instance.EquipPart(array3[n], (eBodyPartType)n, array4[n], old_slots[l].slotNo);
                        // Every part in the slot gets the same stage, the rounded average of the
                        // slot's five upgrade counts.
                        float num2 = (float)(old_slots[l].MainFrameUpgrade + old_slots[l].MotherBoardUpgrade + old_slots[l].PowerCoreUpgrade + old_slots[l].HydraulicsUpgrade + old_slots[l].CoolentUpgrade);
                        int stage = Mathf.RoundToInt(num2 / 5f);
                        COwnedPartsInfo.Instance.UpgradePartToStage(array3[n], (eBodyPartType)n, array4[n], stage);
                    }
                }
                // Appends "|||" followed by six comma-separated indices, such as
                // "|||-1,0,2,-1,1,0". This is the optional fifth segment that
                // CheckAndUpdateAtomprimeKeys reads.
                string text = string.Empty;
                text += "|||";
                for (int num3 = 0; num3 < array4.Length; num3++)
                {
                    string text2 = string.Empty;
                    text2 = array4[num3].ToString();
                    if (num3 == array4.Length - 1)
                    {
                        text += text2;
                    }
                    else
                    {
                        text = text + text2 + ",";
                    }
                }
                CustomPlayerPref.SetString("CUSTOM_ROBOT_" + old_slots[l].slotNo, @string + text, true);
            }
        }
    }

    /// <summary>
    /// Deletes the old robot, part and slot upgrade keys and nulls the static lists, so a repeated
    /// ConvertToNewPrefs finds nothing. The CUSTOM_ROBOT_ records stay, since ConvertToNewPrefs has
    /// rewritten them.
    /// </summary>
    private static void DeleteOldKeysAndReleaseObjects()
    {
        SDKIntialisation.CheckAndDeleteKey("OwnedRobotsListCount");
        if (old_ownedLegeds != null)
        {
            for (int i = 0; i < old_ownedLegeds.Count; i++)
            {
                SDKIntialisation.CheckAndDeleteKey("OwnedRobot" + (i + 1));
                SDKIntialisation.DeleteOldUpgrades(old_ownedLegeds[i].legendName);
            }
            old_ownedLegeds.Clear();
            old_ownedLegeds = null;
        }
        for (int j = 0; j < 4; j++)
        {
            if (CustomPlayerPref.HasKey("Key_Tier" + (j + 1) + "_Owned_Parts_Data"))
            {
                CustomPlayerPref.DeleteKey("Key_Tier" + (j + 1) + "_Owned_Parts_Data");
            }
        }
        if (old_ownedparts != null)
        {
            old_ownedparts.Clear();
            old_ownedparts = null;
        }
        if (old_slots != null)
        {
            for (int k = 0; k < old_slots.Count; k++)
            {
                SDKIntialisation.DeleteOldUpgrades(string.Concat(new object[]
                {
                    "custom_robot_",
                    old_slots[k].league + 1,
                    "_",
                    old_slots[k].slotNo
                }));
            }
            old_slots.Clear();
            old_slots = null;
        }
    }

    /// <summary>
    /// Deletes up to 20 keys: four suffixes (Purchased, Equipped, DeliveryTime, IgnoreDeliveryTime)
    /// for each of the five components. A missing key is skipped.
    /// </summary>
    private static void DeleteOldUpgrades(string robotName)
    {
        SDKIntialisation.CheckAndDeleteKey(robotName + "_PurchasedMainFrame");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_EquippedMainFrame");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_MainFrameDeliveryTime");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_MainFrameIgnoreDeliveryTime");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_PurchasedPowerCore");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_EquippedPowerCore");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_PowerCoreDeliveryTime");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_PowerCoreIgnoreDeliveryTime");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_PurchasedMotherBoard");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_EquippedMotherBoard");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_MotherBoardDeliveryTime");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_MotherBoardIgnoreDeliveryTime");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_PurchasedHydraulics");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_EquippedHydraulics");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_HydraulicsDeliveryTime");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_HydraulicsIgnoreDeliveryTime");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_PurchasedCoolent");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_EquippedCoolent");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_CoolentDeliveryTime");
        SDKIntialisation.CheckAndDeleteKey(robotName + "_CoolentIgnoreDeliveryTime");
    }

    private static void CheckAndDeleteKey(string key)
    {
        if (CustomPlayerPref.HasKey(key))
        {
            CustomPlayerPref.DeleteKey(key);
        }
    }

    /// <summary>
    /// The file is always read, but its contents are only acted on in debug builds. Each of the two
    /// substrings, if present, sets its flag to true; nothing here sets either flag back to false.
    /// </summary>
    private void ReadConfigFile()
    {
        Debug.Log(">>>> In ReadConfigFile");
        string empty = string.Empty;
        empty = ZalreLiaManager.ReadFromExternalStorage("rsc_config.txt");
        if (!Debug.isDebugBuild)
        {
            Debug.Log(">>>> rsc_config.txt is only read in development builds");
        }
        else if (!string.IsNullOrEmpty(empty))
        {
            Debug.Log(">>>> data : " + empty.ToString());
            if (empty.Contains("PBsandbox"))
            {
                Globals.IsPBSandboxOn = true;
            }
            if (empty.Contains("EnableDebugLog"))
            {
                Globals.isDebugLogOn = true;
            }
            Debug.Log(">>>> Globals.IsPBSandboxOn : " + Globals.IsPBSandboxOn);
            Debug.Log(">>>> Globals.isDebugLogOn  : " + Globals.isDebugLogOn);
        }
        else
        {
            Debug.Log(">>>> Error : rsc_config.txt file Not Found...........!");
        }
    }

    /// <summary>
    /// Each detector callback sends an ANTI_HACK analytics event named after the callback.
    /// </summary>
    void OnObscuredTypeCheatingDetected()
    {
        ZalreLiaManager.SendAnalyticsEvent("ANTI_HACK", "OnObscuredTypeCheatingDetected");
    }

    void OnAlterationDetected()
    {
        ZalreLiaManager.SendAnalyticsEvent("ANTI_HACK", "OnAlterationDetected");
    }

    /// <summary>
    /// Foreign saves are reported only when ObscuredPrefs is locked to the device at some level.
    /// </summary>
    void OnPossibleForeignSavesDetected()
    {
        if (ObscuredPrefs.lockToDevice != ObscuredPrefs.DeviceLockLevel.None)
        {
            ZalreLiaManager.SendAnalyticsEvent("ANTI_HACK", "OnPossibleForeignSavesDetected");
        }
    }
}
