// Stand-in for the company SDK's utility layer (ZalreLia.Utilities): logs, JSON, device info,
// Android permissions and native calls, as a desktop machine can answer them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace ZalreLia.Utilities
{
	public static class ZalreLiaLogs
	{
		public static bool isZalreLiaDebugOn;

		public static void Log(string msg)
		{
			Debug.Log("[ZalreLia] " + msg);
		}

		public static void LogImportant(string msg)
		{
			Debug.Log("[ZalreLia] " + msg);
		}

		public static void LogError(string msg)
		{
			Debug.LogError("[ZalreLia] " + msg);
		}
	}

	public static class Util
	{
		public static string GetUnityDeviceID()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}

		// Deletes the folder; false when it was not there or could not be removed.
		public static bool DeleteDirectory(string path, bool recursive)
		{
			try
			{
				if (!Directory.Exists(path))
				{
					return false;
				}
				Directory.Delete(path, recursive);
				return true;
			}
			catch (Exception ex)
			{
				ZalreLiaLogs.LogError("DeleteDirectory()->>" + ex.Message);
				return false;
			}
		}

		// The device's external storage is the persistent-data folder here; null when the file is absent.
		public static string ReadFromExternalStorage_Android(string fileName)
		{
			string path = Path.Combine(Application.persistentDataPath, fileName);
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}

		public static string GetStringFromJson(Dictionary<string, object> dict, string key, string defaultValue)
		{
			object value;
			if (dict != null && dict.TryGetValue(key, out value) && value != null)
			{
				return value.ToString();
			}
			return defaultValue;
		}
	}

	// Parses JSON into plain objects: Dictionary<string, object>, List<object>, string, long, double, bool, null.
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			try
			{
				JsonTextReader reader = new JsonTextReader(new StringReader(json));
				reader.DateParseHandling = DateParseHandling.None;
				return ToPlain(JToken.ReadFrom(reader));
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object ToPlain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JProperty property in ((JObject)token).Properties())
					{
						dict[property.Name] = ToPlain(property.Value);
					}
					return dict;
				case JTokenType.Array:
					List<object> list = new List<object>();
					foreach (JToken item in (JArray)token)
					{
						list.Add(ToPlain(item));
					}
					return list;
				case JTokenType.Integer:
					return token.Value<long>();
				case JTokenType.Float:
					return token.Value<double>();
				case JTokenType.Boolean:
					return token.Value<bool>();
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return token.ToString();
			}
		}
	}

	public static class JsonHelper
	{
		private static ZalreLia.CPPHelper.RGJsonHelper s_helper = new ZalreLia.CPPHelper.RGJsonHelper();

		public static void Initialize(ZalreLia.CPPHelper.RGJsonHelper helper)
		{
			s_helper = helper;
		}

		public static string SerializeObject(object obj)
		{
			return s_helper.SerializeObject(obj);
		}

		public static T DeserializeObject<T>(string json)
		{
			return s_helper.DeserializeObject<T>(json);
		}
	}

	public static class DeviceInfoManager
	{
		private static DeviceInformation s_deviceInfo;

		public static void Initialize(DeviceInformation deviceInfo)
		{
			s_deviceInfo = deviceInfo;
		}

		private static DeviceInformation Info
		{
			get
			{
				if (s_deviceInfo == null)
				{
					s_deviceInfo = new DeviceInfoAndroid();
				}
				return s_deviceInfo;
			}
		}

		public static string GetDeviceUniqueIdentifier()
		{
			return Info.GetDeviceUniqueIdentifier();
		}

		public static Plateform GetPlatform()
		{
			return Info.GetPlatform();
		}

		public static string GetBuildVersion()
		{
			return Info.GetBuildVersion();
		}
	}

	// Answers from the machine the game runs on.
	public abstract class DeviceInformation
	{
		protected string deviceCurrentCountry = RGCountryUtil.GetCountryCode();

		public virtual string GetDeviceUniqueIdentifier() { return Util.GetUnityDeviceID(); }
		public virtual string GetVendorId() { return string.Empty; }
		public virtual string GetDeviceOSVersion() { return SystemInfo.operatingSystem; }
		public virtual string GetDeviceModel() { return SystemInfo.deviceModel; }
		public virtual string GetDeviceMACId() { return string.Empty; }
		public virtual string GetDeviceMACIdSHA1() { return string.Empty; }
		public virtual string GetDeviceODIN1() { return string.Empty; }
		public virtual string GetDeviceManufacturer() { return string.Empty; }
		public virtual int GetDeviceAPILevel() { return 0; }
		public virtual string GetBuildVersion() { return Application.version; }
		public virtual string GetAdvertiserId() { return string.Empty; }
		public virtual string GetBundleIdentifier() { return string.Empty; }
		public virtual string GetApplicationName() { return string.Empty; }
		public virtual string GetDeviceCurrentCountry() { return deviceCurrentCountry; }
		public virtual string GetCPU_ABI1() { return string.Empty; }
		public virtual string GetCPU_ABI2() { return string.Empty; }
		// No store installation vouches for this build.
		public virtual bool IsBuildPirated() { return true; }
		public abstract Plateform GetPlatform();
	}

	public class DeviceInfoAndroid : DeviceInformation
	{
		public static void Initialize()
		{
			DeviceInfoManager.Initialize(new DeviceInfoAndroid());
		}

		public override Plateform GetPlatform()
		{
			return Plateform.Android;
		}
	}

	public class PermissionData
	{
		public string name;
		public bool isGranted;

		public override string ToString()
		{
			return name + ":" + isGranted;
		}
	}

	// Every permission counts as granted, so the callbacks answer at once.
	public static class AndroidPermissionUtil
	{
		public const string PERMISSION_RECORD_AUDIO = "android.permission.RECORD_AUDIO";
		public const string PERMISSION_FINE_LOCATION = "android.permission.ACCESS_FINE_LOCATION";

		public static Action<bool> onAllRequiredPermissionGrantedCallback;
		public static Action<PermissionData[]> OnPermissionRequestCallback;

		public static bool IsPermissionGranted(string permission)
		{
			return true;
		}

		public static bool CanAskForPermission(string permission)
		{
			return true;
		}

		public static void AskAndroidPermissionsOnStart()
		{
			ZalreLiaLogs.Log("AndroidPermissionUtil.AskAndroidPermissionsOnStart()->>All required permissions granted");
			if (onAllRequiredPermissionGrantedCallback != null)
			{
				onAllRequiredPermissionGrantedCallback(true);
			}
		}

		public static void RequestSelectiveAndroidPermission(string educationalMsg, string appSettingDialogMsg, string permissions, Action<PermissionData[]> callback)
		{
			OnPermissionRequestCallback = callback;
			List<PermissionData> result = new List<PermissionData>();
			foreach (string permission in permissions.Split(','))
			{
				PermissionData data = new PermissionData();
				data.name = permission.Trim();
				data.isGranted = IsPermissionGranted(data.name);
				result.Add(data);
			}
			if (OnPermissionRequestCallback != null)
			{
				OnPermissionRequestCallback(result.ToArray());
			}
		}
	}

	public static class AndroidNativeManager
	{
		public static bool IsAppInPinnedMode()
		{
			return false;
		}

		public static object GetContextForAndroid()
		{
			return null;
		}

		public static void CallStatic(string className, string methodName, params object[] args)
		{
			ZalreLiaLogs.Log("AndroidNativeManager.CallStatic()->>" + className + "." + methodName + " (no Android runtime)");
		}
	}
}

namespace ZalreLia
{
	public enum Plateform
	{
		Android,
		iOS,
		Amazon,
		UNITY_EDITOR
	}

	public static class RGCountryUtil
	{
		// The machine's region; null when the culture names none.
		public static string GetCountryCode()
		{
			try
			{
				if (CultureInfo.CurrentCulture.Equals(CultureInfo.InvariantCulture))
				{
					return null;
				}
				return RegionInfo.CurrentRegion.TwoLetterISORegionName;
			}
			catch (ArgumentException)
			{
				return null;
			}
		}
	}
}

namespace ZalreLia.Location
{
	public class LocationPopupParams
	{
		public string serviceDisabledTitle;
		public string serviceDisabledMsg;
		public string permissionDisabledTitle;
		public string permissionDisabledMsg;
		public string okText;
		public string settingsText;
		public string cancelText;
	}
}
