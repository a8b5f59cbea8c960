// Stand-in for the company SDK's plugin core (ZalreLia.PluginsManager, the base of ZalreLiaManager):
// game variables and pricing items from data files under Resources/ZalreLia, CDN file data from the
// downloaded copies under persistentDataPath, the update check, and the native helper plugins.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using ZalreLia.PricingTool;
using ZalreLia.Utilities;
using Object = UnityEngine.Object;

namespace ZalreLia
{
	public abstract class PluginsManager : MonoBehaviour
	{
		public const string GAME_VARIABLES_RESOURCE = "ZalreLia/game_variables";
		public const string PRICING_ITEMS_RESOURCE = "ZalreLia/pricing_items";
		public const string CDN_FOLDER = "dranolio/CDN_Files";

		public static PluginsManager _instance;
		public static string gameId = "YOUR_GAME_ID";

		private static Dictionary<string, string> s_gameVariables;
		private static ItemCollection s_pricingItems;
		private static int s_gameVariableDownloadTimeOut;

		protected virtual void Awake()
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}

		protected virtual void OnApplicationPause(bool isPaused)
		{
			ZalreLiaLogs.Log("PluginsManager.OnApplicationPause()->>" + isPaused);
		}

		protected virtual void OnApplicationQuit()
		{
			ZalreLiaLogs.Log("PluginsManager.OnApplicationQuit()");
		}

		protected virtual void InitializeAllZalreLia()
		{
			ZalreLiaLogs.Log("PluginsManager.InitializeAllZalreLia()");
		}

		protected abstract Object LoadAssetBundle(AssetBundle ab, string name, Type type);

		protected abstract void SetPushNotificationStateForIOS(bool state);

		public abstract void DisableJNILogs_Native();

		public static void InitializeUtilClasses()
		{
			ZalreLiaLogs.Log("PluginsManager.InitializeUtilClasses()");
		}

		// A config file is only there for debugging, so its presence turns the SDK's debug logs on.
		public static void ManageZalreLiaDebugger(string config)
		{
			ZalreLiaLogs.isZalreLiaDebugOn = !string.IsNullOrEmpty(config);
		}

		public static void SetGameVariableFileDownloadTimeOut(int timeOutInSeconds)
		{
			s_gameVariableDownloadTimeOut = timeOutInSeconds;
		}

		public static void InitializeRGAnalytics(string analyticsGameId, string url)
		{
			if (!string.IsNullOrEmpty(analyticsGameId))
			{
				gameId = analyticsGameId;
			}
			ZalreLiaLogs.Log("PluginsManager.InitializeRGAnalytics()->>gameId: " + gameId + " url: " + url);
		}

		#region Game variables
		public static void InitializeRGGameVariablesPlugin(string language, bool isCDNEnabled)
		{
			s_gameVariables = null;
			LoadGameVariables();
			ZalreLiaLogs.Log("PluginsManager.InitializeRGGameVariablesPlugin()->>language: " + language + ", variables: " + s_gameVariables.Count);
		}

		// The value of a key=value line of the game variables file; null for a key it lacks.
		public static string GetVariableValue(string key)
		{
			string value;
			return LoadGameVariables().TryGetValue(key, out value) ? value : null;
		}

		private static Dictionary<string, string> LoadGameVariables()
		{
			if (s_gameVariables == null)
			{
				s_gameVariables = new Dictionary<string, string>();
				string text = ReadResourceText(GAME_VARIABLES_RESOURCE);
				foreach (string rawLine in text.Split('\n'))
				{
					string line = rawLine.Trim();
					int separator = line.IndexOf('=');
					if (line.Length == 0 || line.StartsWith("#") || separator <= 0)
					{
						continue;
					}
					s_gameVariables[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
				}
			}
			return s_gameVariables;
		}
		#endregion

		#region Pricing tool
		public static void InitializeRGPricingTool()
		{
			s_pricingItems = new ItemCollection();
			string json = ReadResourceText(PRICING_ITEMS_RESOURCE);
			if (json.Length > 0)
			{
				foreach (Item item in JsonConvert.DeserializeObject<List<Item>>(json))
				{
					s_pricingItems.Add(item);
				}
			}
			ZalreLiaLogs.Log("PluginsManager.InitializeRGPricingTool()->>items: " + s_pricingItems.Count);
		}

		public static ItemCollection GetAllPricingToolItems()
		{
			if (s_pricingItems == null)
			{
				InitializeRGPricingTool();
			}
			return s_pricingItems;
		}
		#endregion

		// The downloaded copy of a CDN file, or null when none was downloaded.
		public static string GetFileData(string path)
		{
			string fullPath = Path.Combine(Application.persistentDataPath, CDN_FOLDER, path);
			return File.Exists(fullPath) ? File.ReadAllText(fullPath) : null;
		}

		public static void InitializeRGInboxSystem(Action<bool> callback, bool isCDNEnabled, string language)
		{
			ZalreLia.InboxSystem.InboxSystem.Initialize(callback);
		}

		// No push service is reachable, so no registration token ever arrives.
		public static void RegisterRGPushNotification()
		{
			ZalreLiaLogs.Log("PluginsManager.RegisterRGPushNotification()->>no push service on this machine");
		}

		private static string ReadResourceText(string resource)
		{
			TextAsset asset = Resources.Load<TextAsset>(resource);
			if (asset == null || asset.text == null)
			{
				ZalreLiaLogs.LogError("Missing data file Resources/" + resource);
				return string.Empty;
			}
			return asset.text;
		}
	}

	public class GameUpdateConfigData
	{
		public bool IsVersionChanged;
		public bool IsForceUpdateEnable;
		public string NewBuildVersion;
	}

	// There is no store to ask, so the running build is the newest.
	public static class RGGameUpdateManager
	{
		public static GameUpdateConfigData CheckForGameUpdate()
		{
			GameUpdateConfigData data = new GameUpdateConfigData();
			data.NewBuildVersion = Application.version;
			return data;
		}

		public static void OpenAppStore()
		{
			ZalreLiaLogs.Log("RGGameUpdateManager.OpenAppStore()->>no app store on this machine");
		}
	}
}

namespace ZalreLia.GameUpdate
{
	public class AppStoreData
	{
	}
}

namespace ZalreLia.CPPHelper
{
	public static class ZalreLiaCPPManager
	{
		public static void Initialize()
		{
			ZalreLiaLogs.Log("ZalreLiaCPPManager.Initialize()");
		}

		public static void InitializeRGAnalytics()
		{
			ZalreLiaLogs.Log("ZalreLiaCPPManager.InitializeRGAnalytics()");
		}

		public static void SendRGAEvent(string eventName, string subEventName, string currencyName, string currencyValue, string accountBalance)
		{
			Debug.Log("[RGA] " + eventName + " | " + subEventName + " | " + currencyName + " | " + currencyValue + " | " + accountBalance);
		}
	}

	public static class ZalreLiaCloudPref
	{
		public static void Initialize()
		{
			ZalreLiaLogs.Log("ZalreLiaCloudPref.Initialize()->>no cloud backup on this machine");
		}
	}

	public static class RGAndroidNativeManager
	{
		public static void Initilize()
		{
			ZalreLiaLogs.Log("RGAndroidNativeManager.Initilize()");
		}
	}

	public class RGJsonHelper
	{
		public string SerializeObject(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		public T DeserializeObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}

// Namespaces the game's files import that hold nothing the game uses.
namespace ZalreLia.AnalyticsModule { }
namespace ZalreLia.GameBalancing { }
namespace ZalreLia.Purchasing { }
