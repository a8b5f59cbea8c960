/*
 * Holds static configuration for a Playblazer connection: app credentials, sandbox and live league
 * endpoints, notification polling and feature flags. It also creates a single PBManager on a new
 * GameObject. Init builds the singleton once, and its constructor, when enabled, creates the
 * manager, copies the poll settings to it and records the device id, game id and version. The
 * setters only change static fields, so credentials and the sandbox flag reach the manager only on
 * the next CreatePBManager call, and the poll settings only when the constructor runs.
 */
using UnityEngine;
using Playblazer;
using Playblazer.Apps;
using Playblazer.SDK;
using RG_Async;

namespace RG_Async
{
    public class RG_ServerLayer
    {

        /// <summary>
        /// Stored through DisplayNameSetting. Max is the count of real options, not a selectable
        /// value.
        /// </summary>
        public enum DisplayName
        {
            UserName = 0,
            FirstName = 1,
            FirstName_LastName = 2,
            Email = 3,
            Max
        }

        #region Init & Definitions

        private static RG_ServerLayer instance;
        /// <summary>
        /// Read only by the constructor. Setting IsEnabled to false before Init still creates an
        /// Instance, but no PBManager.
        /// </summary>
        private static bool bEnabled = true;
        protected static string appId = "YOUR_APP_ID";
        protected static string secretKey = "YOUR_SECRET_KEY";

        protected static string upcomingLeagueUrl_RG_Sandbox = "http://staging.leagues.example/leagueapi/fetchUpcomingLeague";
        protected static string upcomingLeagueUrl_RG_Live = "http://live.leagues.example/leagueapi/fetchUpcomingLeague";

        protected static string runningLeagueUrl_RG_Sandbox = "http://staging.leagues.example/leagueapi/fetchRunningLeague";
        protected static string runningLeagueUrl_RG_Live = "http://live.leagues.example/leagueapi/fetchRunningLeague";

        protected static string globalLeaderboardId = "YOUR_LEADERBOARD_ID";

        protected static string gameID = string.Empty;
        protected static string deviceID = string.Empty;
        protected static string version = string.Empty;

        protected static bool bUseRunningLeagues_RG = true;
        /// <summary>
        /// Copied to the manager only in the constructor, so later changes through
        /// NotificationPollInterval do not reach an existing manager.
        /// </summary>
        protected static int notificationPollInterval = 120;
        protected static int notificationMsgLimit = 50;
        protected static bool bSandbox = true;
        protected static bool bAutoSyncTime = true;
        /// <summary>
        /// Only stored and exposed through AutoSyncDuration; nothing here acts on it.
        /// </summary>
        protected static int syncDurationSec = 300;
        protected static bool bEnableChat = false;
        protected static bool bEnableGifting = false;

        protected static DisplayName displayName = DisplayName.FirstName;

        /// <summary>
        /// Calls after the first do nothing, and Instance stays null until this has run.
        /// </summary>
        public static void Init()
        {
            if (instance == null)
            {
                instance = new RG_ServerLayer();
            }
        }
        public static RG_ServerLayer Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Running the constructor again reuses the existing manager but reapplies settings and
        /// overwrites deviceID, gameID and version.
        /// </summary>
        public RG_ServerLayer()
        {
            if (RG_ServerLayer.bEnabled == true)
            {
                CreatePBManager();

                playblazerManager.notification_poll_interval = notificationPollInterval;
                playblazerManager.notification_msg_limit = notificationMsgLimit;

                deviceID = ZalreLia.Utilities.DeviceInfoManager.GetDeviceUniqueIdentifier();
                gameID = ZalreLia.PluginsManager.gameId;
                version = Utility.GetAPKVersion();


            }
        }

        private static Playblazer.PBManager playblazerManager;
        public static Playblazer.PBManager CreatePBManager()
        {

            // The manager is created lazily, once, on a GameObject named "PBManager". Each call
            // still reapplies credentials, environment, debug output and platform.
            if (playblazerManager == null)
            {
                GameObject pbManager = new GameObject("PBManager");
                playblazerManager = pbManager.AddComponent<Playblazer.PBManager>();
            }
            playblazerManager.app_id = RG_ServerLayer.appId;
            playblazerManager.secret_key = RG_ServerLayer.secretKey;
            playblazerManager.env = bSandbox == true ? ENVIRONMENT.Development : ENVIRONMENT.Production;

            // Debug output is forced on when Utility.isDebugLogOn is set, and otherwise is on only
            // in the Development environment, which is the sandbox.
            if (Utility.isDebugLogOn)
            {
                playblazerManager.debug_output = true;
            }
            else
            {
                playblazerManager.debug_output = (ENVIRONMENT.Development == playblazerManager.env);
            }
            playblazerManager.runtimePlatform = RG_ServerLayer.RunTimePlatform;
            return playblazerManager;
        }

        public static PBRuntimePlatform RunTimePlatform
        {
            get
            {
                // Returns the iOS platform whatever the actual runtime platform is.
                return PBRuntimePlatform.UNITY_IOS;
            }
        }

        #endregion

        public static bool IsEnabled
        {
            get
            {
                return RG_ServerLayer.bEnabled;
            }
            set
            {
                RG_ServerLayer.bEnabled = value;
            }
        }

        public static bool IsUsingRunningLeagues_RG
        {
            get
            {
                return RG_ServerLayer.bUseRunningLeagues_RG;
            }
            set
            {
                RG_ServerLayer.bUseRunningLeagues_RG = value;
            }
        }

        public static bool IsSandbox
        {
            get
            {
                return RG_ServerLayer.bSandbox;
            }
            set
            {
                RG_ServerLayer.bSandbox = value;
            }
        }

        public static bool IsAutoSyncTime
        {
            get
            {
                return bAutoSyncTime;
            }
            set
            {
                bAutoSyncTime = value;
            }
        }

        public static int AutoSyncDuration
        {
            get
            {
                return syncDurationSec;
            }
            set
            {
                syncDurationSec = value;
            }
        }

        public static bool IsChatEnabled
        {
            get
            {
                return bEnableChat;
            }
            set
            {
                bEnableChat = value;
            }
        }


        public static bool IsGiftingEnabled
        {
            get
            {
                return bEnableGifting;
            }
            set
            {
                bEnableGifting = value;
            }
        }

        /// <summary>
        /// Chosen by bSandbox at each read. For example, after IsSandbox is set to false this
        /// returns the live URL.
        /// </summary>
        public static string RunningLeaguesUrl_RG
        {
            get
            {
                return RG_ServerLayer.bSandbox == true ? runningLeagueUrl_RG_Sandbox : runningLeagueUrl_RG_Live;
            }
        }

        public static string UpcomingLeaguesUrl_RG
        {
            get
            {
                return RG_ServerLayer.bSandbox == true ? upcomingLeagueUrl_RG_Sandbox : upcomingLeagueUrl_RG_Live;
            }
        }

        /// <summary>
        /// Changing this alters what RunningLeaguesUrl_RG returns while sandbox mode is on.
        /// </summary>
        public static string RunningLeaguesUrl_RG_Sandbox
        {
            get
            {
                return RG_ServerLayer.runningLeagueUrl_RG_Sandbox;
            }
            set
            {
                RG_ServerLayer.runningLeagueUrl_RG_Sandbox = value;
            }
        }

        public static string RunningLeaguesUrl_RG_Live
        {
            get
            {
                return RG_ServerLayer.runningLeagueUrl_RG_Live;
            }
            set
            {
                RG_ServerLayer.runningLeagueUrl_RG_Live = value;
            }
        }

        public static string UpcomingLeaguesUrl_RG_Sandbox
        {
            get
            {
                return RG_ServerLayer.upcomingLeagueUrl_RG_Sandbox;
            }
            set
            {
                RG_ServerLayer.upcomingLeagueUrl_RG_Sandbox = value;
            }
        }

        public static string UpcomingLeaguesUrl_RG_Live
        {
            get
            {
                return RG_ServerLayer.upcomingLeagueUrl_RG_Live;
            }
            set
            {
                RG_ServerLayer.upcomingLeagueUrl_RG_Live = value;
            }
        }

        public static string GlobalLeaderboardId
        {
            get
            {
                return RG_ServerLayer.globalLeaderboardId;
            }
            set
            {
                RG_ServerLayer.globalLeaderboardId = value;
            }
        }

        public static int NotificationPollInterval
        {
            get
            {
                return notificationPollInterval;
            }
            set
            {
                notificationPollInterval = value;
            }
        }

        public static int NotificationPollMsgLimit
        {
            get
            {
                return notificationMsgLimit;
            }
            set
            {
                notificationMsgLimit = value;
            }
        }


        public static DisplayName DisplayNameSetting
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }
        }

        /// <summary>
        /// Overwritten by the constructor when the layer is enabled, so a value set before Init is
        /// replaced.
        /// </summary>
        public static string RG_GameID
        {
            get
            {
                return gameID;
            }
            set
            {
                gameID = value;
            }
        }

        public static string RG_DeviceID
        {
            get
            {
                return deviceID;
            }
            set
            {
                deviceID = value;
            }
        }
        public static string RG_Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        /// <summary>
        /// Reaches the manager only when CreatePBManager runs next.
        /// </summary>
        public static string AppId
        {
            get
            {
                return appId;
            }
            set
            {
                appId = value;
            }
        }

        public static string SecretKey
        {
            get
            {
                return secretKey;
            }
            set
            {
                secretKey = value;
            }
        }
    }
}
