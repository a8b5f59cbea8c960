using UnityEngine;
using ZalreLia.Utilities;

#if UNITY_IOS
using UnityEngine.iOS;
#endif


namespace ZalreLia.Location
{
    public class AndroidLocation
    {

        internal static RGLocation lastKnownLocation = new RGLocation();
        public AndroidLocation()
        {
        }
        internal static void Initialize()
        { }

        internal static string GetUserLastKnownLocation()
        {
            return null;
        }

        internal static bool IsLocationServiceEnabled()
        {
            return false;
        }

        internal static void AskForLocationService()
        {
        }

        internal static bool IsLocationPermissionGranted()
        {
            return false;
        }
        
        internal static void RequestLocationPermissionForAndroid(string educationalMsg, string appSettingDialogMsg, System.Action<bool> callback)
        {
            string onlyRequiredPermissions = AndroidPermissionUtil.PERMISSION_FINE_LOCATION;
            if (string.IsNullOrEmpty(onlyRequiredPermissions))
            {
                ZalreLiaLogs.LogError("RequestAndroidPermission()->>No Location permission is added in Manifest, Please Add permissions in Manifest");
            }

            AndroidPermissionUtil.RequestSelectiveAndroidPermission(educationalMsg, appSettingDialogMsg, onlyRequiredPermissions, (permissionData) =>
               {
                   bool isLocationPermissionAllowed = false;
                   foreach (PermissionData data in permissionData)
                   {
                       ZalreLiaLogs.Log("RGLocationManager.RequestLocationPermission_Callback()->>Permission: " + data.name);
                       if (data.name ==AndroidPermissionUtil.PERMISSION_FINE_LOCATION)
                       {
                           isLocationPermissionAllowed = AndroidPermissionUtil.IsPermissionGranted(data.name);
                           break;
                       }
                   }
                   ZalreLiaLogs.Log("RGLocationManager.AskForLocationPermission()->>Is location permission granted" + isLocationPermissionAllowed);
                   if (isLocationPermissionAllowed)
                   {
                       //Start getting location updates, if user have given permission once. So it can now ask for location uopdadte because, it wiill show system dialog now.

                       AndroidNativeManager.CallStatic("com.seldetro.plugins.location.RGFuseLocationService", "startLocationUpdates", AndroidNativeManager.GetContextForAndroid());
                   }
                   if (callback != null)
                   {
                       callback(isLocationPermissionAllowed);
                   }
               });
        }

    }

    public class IOSLocation
    {
        public IOSLocation()
        {
        }

        internal static void InitializeRGLocationService()
        {}

        internal static bool IsLocationServiceEnabled()
        {
            return false;
        }

        internal static bool IsLocationPermissionGranted()
        {
            return false;
        }

        internal static void AskForLocationPermission(string locationPermissionDisabledTitle, string locationPermissionDisabledMsg, string settingsText, string cancelText)
        {
        }

        internal static string GetLastKnownUserLocation()
        {
            return string.Empty;
        }

        internal static void AskForLocationService(string locationServiceDisabledTitle, string locationServiceDisabledMsg, string okText)
        {
            
        }
    }

    [System.Serializable]
    public class RGLocation
    {
        public double longitude;
        public double latitude;
        public string name;
        public string countryCode;
        public string country;
        public string postalAddress;
        public string postalCode;
        public string administrativeArea;
        public string subAdministrativeArea;
        public string locality;
        public string subLocality;
        public string throughFare;
        public string subThroughFare;

        public RGLocation()
        { }

        public override string ToString()
        {
            return JsonHelper.SerializeObject(this);
        }
    }


    public class RGLocationManager : MonoBehaviour
    {
        internal static RGLocation lastKnownLocation = new RGLocation();

        private static RGLocationManager instance;
        public RGLocationManager() 
        {
        
        }

        private static void CreateGameObject()
        {
            if (instance == null)
            {
                GameObject newGameObject = new GameObject("RGLocationManager");
                instance = newGameObject.AddComponent<RGLocationManager>();
            }
        }

		void Awake()
		{
            DontDestroyOnLoad(this);
		}

		void OnApplicationPause(bool isPaused)
		{
            RGLocationPermission.OnApplicationPause(isPaused);
            if(!isPaused)
            {
                GetUserLocation();   
            }
		}

		public static void Initialize()
        {
            CreateGameObject();
            if (!Application.isEditor)
            {
                Plateform platform = DeviceInfoManager.GetPlatform();
                {
                    switch (platform)
                    {
                        case Plateform.Android:
                        case Plateform.Amazon:
                            {
                                AndroidLocation.Initialize();
                            }
                            break;

                        case Plateform.iOS:
                            {
                                IOSLocation.InitializeRGLocationService();
                            }
                            break;
                    }
                }
            }
        }

        public static RGLocation GetUserLocation()
        {
            Initialize();
            if (!Application.isEditor)
            {
                Plateform platform = DeviceInfoManager.GetPlatform();
                string locationString = string.Empty;
                {
                    switch (platform)
                    {
                        case Plateform.Amazon:
                        case Plateform.Android:
                            {
                                locationString = AndroidLocation.GetUserLastKnownLocation();
                            }
                            break;

                        case Plateform.iOS:
                            {
                                locationString = IOSLocation.GetLastKnownUserLocation();
                            }
                            break;
                    }
                    if (!string.IsNullOrEmpty(locationString))
                    {
                        ZalreLiaLogs.Log("RGLocationManager.GetUserLocation()->>Location Received from Native: " + locationString);
                        RGLocation savedLocation = JsonHelper.DeserializeObject<RGLocation>(locationString);

                        if (savedLocation.latitude != 0 || savedLocation.longitude != 0)
                        {
                            lastKnownLocation = savedLocation;
                        }
                    }
                }
            }
            return lastKnownLocation;
        }

        public static bool IsLocationPermissionGranted()
        {
            if (!Application.isEditor)
            {
                Plateform platform = DeviceInfoManager.GetPlatform();
                {
                    switch (platform)
                    {
                        case Plateform.Amazon:
                        case Plateform.Android:
                            {
                                return AndroidLocation.IsLocationPermissionGranted();
                            }
                        case Plateform.iOS:
                            {
                                return IOSLocation.IsLocationPermissionGranted();
                            }
                    }
                }
            }
            return true;
        }

        public static bool IsLocationServiceEnabled()
        {
            if (!Application.isEditor)
            {
                Plateform platform = DeviceInfoManager.GetPlatform();
                {
                    switch (platform)
                    {
                        case Plateform.Amazon:
                        case Plateform.Android:
                            {
                                return AndroidLocation.IsLocationServiceEnabled();
                            }
                        case Plateform.iOS:
                            {
                                return IOSLocation.IsLocationServiceEnabled();
                            }
                    }
                }
            }
            return true;
        }

        public static void AskForLocationPermissionAndService(LocationPopupParams popupMessagesParams, System.Action<bool, bool> callback)
        {
            Initialize();
            RGLocationPermission.AskForLocationPermissionAndService(popupMessagesParams, callback);
        }

        public void OnIOSLocationPermissionNativeCallback(string msg)
        {
            RGLocationPermission.OnIOSLocationPermissionNativeCallback(msg);
        }

        public void OnLocationServiceNativeCallback(string msg)
        {
            RGLocationPermission.OnLocationServiceNativeCallback(msg);
        }
    }
}
