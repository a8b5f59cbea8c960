using UnityEngine;
using ZalreLia.Utilities;
using ZalreLia.CPPHelper;

#if UNITY_ANDROID
using UnityEngine.Android;
#endif
#if UNITY_IOS
using UnityEngine.iOS;
#endif

namespace ZalreLia
{
    public class ZalreLiaManager : PluginsManager
    {
        private const string CLASS_NAME = "ZalreLiaManager";

        public ZalreLiaManager() { }

        public static ZalreLiaManager Initialize()
        {
            if(_instance==null)
            {
                InitializeUtilClasses();
                RGLocalReward_Temp.DeleteInboxCollectedData();
                ZalreLiaCloudPref.Initialize();
                GameObject rgPluginGameObject = new GameObject("RGPluginManager");
                return rgPluginGameObject.AddComponent<ZalreLiaManager>();
            }
            else
            {
                ZalreLiaLogs.LogImportant("ZalreLiaManagerInitialize()->>Already Initialized");
                return (ZalreLiaManager)_instance;
            }
        }

		protected override void Awake()
		{
            RGAndroidNativeManager.Initilize();
			base.Awake();

            InitializeAllZalreLia();

            ZalreLiaCPPManager.Initialize();

            ExcludePluginsDataFromICloud();

            DisableJNILogs_Native();
        }

        protected override void OnApplicationPause(bool isPaused)
        {
            base.OnApplicationPause(isPaused);
        }

        protected override void OnApplicationQuit()
        {
            base.OnApplicationQuit();
        }
        public static void InitializeUtilClasses()
        {
            PluginsManager.InitializeUtilClasses();

            DeviceInfoAndroid.Initialize();
            JsonHelper.Initialize(new RGJsonHelper());
            RGAndroidNativeManager.Initilize();
            if (!Application.isEditor)
            {
                ManageZalreLiaDebugger(ReadFromExternalStorage("ZalreLiaConfig.txt"));
            }
        }

        protected override void InitializeAllZalreLia()
        {
            base.InitializeAllZalreLia();
        }
        
        public static void SetTimeoutGameBalancingFileDownload(int timeOutInSeconds)
        {
            SetGameVariableFileDownloadTimeOut(timeOutInSeconds);
        }

        public static ZalreLiaManager GetRGPluginManager()
        {
            if (_instance == null)
            {
                _instance = Initialize();
            }
            return (ZalreLiaManager)_instance;
        }

        public static ZalreLiaManager GetManagerScript()
        {
            ZalreLiaManager manager = _instance.gameObject.GetComponent<ZalreLiaManager>();
            return manager;
        }

        internal static GameObject AddSeldeTroPluginManager()
        {
            if (_instance == null)
            {
                Debug.Log("Created new game Object");
                GameObject ob = GameObject.Find("RGPluginManager");
                if (ob == null)
                {
                    ob = CreateGameObjectInScene("RGPluginManager");
                    ZalreLiaManager manager = ob.GetComponent<ZalreLiaManager>();
                    if (manager == null)
                        manager = ob.AddComponent<ZalreLiaManager>();
                }
                PluginsManager manager1 = ob.GetComponent<ZalreLiaManager>();

                manager1.hideFlags = HideFlags.NotEditable;

                ob.transform.hideFlags = HideFlags.HideInInspector;
                return ob;
            }
            else
            {
                return _instance.gameObject;
            }
        }

        /// <summary>
        ///Use for creating new gameobject if not exist , else return existing one
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static GameObject CreateGameObjectInScene(string name)
        {
            GameObject ob = GameObject.Find(name);
            if (ob == null)
            {
                ob = new GameObject(name);
            }
            return ob;
        }

        private static Plateform GetPlateform()
        {
            Plateform platform = Plateform.Android;
#if UNITY_ANDROID
                platform = Plateform.Android;

#elif UNITY_IPHONE && !UNITY_EDITOR
		platform = Plateform.iOS;
#endif
            return platform;
        }


        public static string ReadFromExternalStorage(string fileName)
        {
            try
            {
                return Util.ReadFromExternalStorage_Android(fileName);
            }
            catch (System.Exception ex)
            {
                ZalreLiaLogs.Log(ex.Message);
            }
            return null; 
        }
        void ExcludePluginsDataFromICloud()
        {
        }

        protected override Object LoadAssetBundle(AssetBundle ab, string name, System.Type type)
        {
            return ab.LoadAsset(name, type);
        }

        protected override void SetPushNotificationStateForIOS(bool state)
        { }

        public override void DisableJNILogs_Native()
        {
            //For Android Sdk logs
            if (AndroidJNIHelper.debug)
            {
                AndroidJNIHelper.debug = false;
            }
        }

        public static void InitializeRGAnalytics()
        {
            ZalreLiaCPPManager.InitializeRGAnalytics();
        }

        public static void SendAnalyticsEvent(string eventName, string subEventName, string currencyName, string currencyValue, string accountBalance)
        {
            ZalreLiaCPPManager.SendRGAEvent(eventName, subEventName, currencyName, currencyValue, accountBalance);
        }

        public static void SendAnalyticsEvent(string eventName, string subEventName)
        {
            SendAnalyticsEvent(eventName, subEventName, string.Empty, string.Empty, string.Empty);
        }


    }
}
