/*
 * DeviceInfo is a DeviceInfoAndroid with nothing added. DeviceInfoUnityEditor is a
 * DeviceInformation whose overrides return fixed editor values: the text "null" for most
 * identifiers, empty CPU ABIs, API level 8, manufacturer "Unity Editor", not pirated and platform
 * UNITY_EDITOR. Only the unique identifier and the current country come from elsewhere.
 */
using UnityEngine;

namespace ZalreLia.Utilities
{
	public class DeviceInfo : DeviceInfoAndroid
	{
		public DeviceInfo()
		{
		}
	}

	public class DeviceInfoUnityEditor : DeviceInformation
	{
		private static DeviceInfoUnityEditor _instance;
		
		public DeviceInfoUnityEditor()
		{
		}
		
		/// <summary>
		/// The first call creates the instance and registers it with DeviceInfoManager. Later calls
		/// return that instance without registering it again. An object built with the public
		/// constructor is not registered.
		/// </summary>
		static public DeviceInfoUnityEditor Initialize()
		{
			if(_instance == null)
			{
				_instance = new DeviceInfoUnityEditor();
				DeviceInfoManager.Initialize(_instance);
			}
			return _instance;	
		}

		public override string GetDeviceUniqueIdentifier ()
		{
			// Delegates to Util.GetUnityDeviceID, so the identifier varies by machine, unlike the
			// fixed values below.
			return ZalreLia.Utilities.Util.GetUnityDeviceID();
		}
		
		//for unity Editor
		public override string GetVendorId ()
		{
			// This is the four-letter string "null", not a null reference, so callers that test
			// for null or empty will see a value.
			return "null";
		}
		
		//for unity Editor
		public override string GetDeviceOSVersion ()
		{
			return "null";
		}
		
		//for unity Editor
		public override string GetDeviceModel ()
		{
			return "null";
		}

        public override string GetDeviceMACId()
        {
            return "null";
        }

        public override string GetDeviceMACIdSHA1()
        {
            return "null";
        }

        public override string GetDeviceODIN1()
        {
            return "null";
        }

        public override string GetDeviceManufacturer()
        {
            return "Unity Editor";
        }

        public override int GetDeviceAPILevel()
        {
            return 8;
        }

        public override string GetBuildVersion()
        {
            return "null";
        }

		public override string GetAdvertiserId()
		{
			return "null";
		}
		
		public override string GetBundleIdentifier()
		{
			return "null";
		}
		
		/// <summary>
		/// Gets the name of the application. Overrides the base for returning the correct value.
		/// </summary>
		/// <returns>The application name.</returns>
		public override string GetApplicationName()
		{
			return "null";
		}
		
		public override string GetDeviceCurrentCountry()
		{
			// Returns the inherited deviceCurrentCountry field unchanged.
			return deviceCurrentCountry;
		}
		
		public override string GetCPU_ABI1()
		{
			return string.Empty; 
		}
		
		public override string GetCPU_ABI2()
		{
			return string.Empty; 
		}
		
		public override bool IsBuildPirated()
		{
			return false;
		}
		
		public override ZalreLia.Plateform GetPlatform()
		{
			return ZalreLia.Plateform.UNITY_EDITOR;                     
		}
	}
}
