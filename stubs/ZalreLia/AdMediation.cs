// Stand-in for the company SDK's ad mediation (ZalreLia.AdMediation): it hands show/preload requests
// to the registered ad SDK (the game's RGIronSourceManager) and reports each result to the caller's
// callback, as the mediation layer does.
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalreLia.Utilities;

namespace ZalreLia.AdMediation
{
	public enum AdSdk
	{
		IRONSOURCE
	}

	public enum AdType
	{
		REWARDEDVIDEO,
		INTERSTIAL
	}

	public class AdRequestInfo
	{
		public string PlacementKey;
		public int Quantity;
		public bool IsRequestSuccessfull;
		public bool IsVGPRequested;
		public bool ShouldReleaseReward;

		public override string ToString()
		{
			return "AdRequestInfo placement: " + PlacementKey + ", quantity: " + Quantity + ", success: " + IsRequestSuccessfull
				+ ", VGP: " + IsVGPRequested + ", release reward: " + ShouldReleaseReward;
		}
	}

	// Base of the game's ad SDK bridges.
	public abstract class RGAdSDK : MonoBehaviour
	{
		protected void Awake()
		{
			ZalreLiaLogs.Log("RGAdSDK.Awake()->>" + GetType().Name);
		}

		protected abstract bool IsInterstitialAvailable(string placement);
		protected abstract bool IsRewardVideoAvailable(string placement);
		protected abstract void PreloadInterstitialAds(string placement);
		protected abstract void PreloadVideoAd(string placement);
		protected abstract void ShowInterstitialAds(string placement);
		protected abstract void ShowVideoAd(string placement);

		internal static bool IsAvailable(RGAdSDK sdk, AdType type, string placement)
		{
			return type == AdType.REWARDEDVIDEO ? sdk.IsRewardVideoAvailable(placement) : sdk.IsInterstitialAvailable(placement);
		}

		internal static void Preload(RGAdSDK sdk, AdType type, string placement)
		{
			if (type == AdType.REWARDEDVIDEO)
			{
				sdk.PreloadVideoAd(placement);
			}
			else
			{
				sdk.PreloadInterstitialAds(placement);
			}
		}

		internal static void Show(RGAdSDK sdk, AdType type, string placement)
		{
			if (type == AdType.REWARDEDVIDEO)
			{
				sdk.ShowVideoAd(placement);
			}
			else
			{
				sdk.ShowInterstitialAds(placement);
			}
		}
	}

	public static class AdMediationManager
	{
		public delegate void OnAdRequestResult(AdRequestInfo adRequestInfo);

		public static Action<AdType, bool> OnAdAvailabilityChange;

		private static readonly Dictionary<AdSdk, RGAdSDK> s_adSdks = new Dictionary<AdSdk, RGAdSDK>();
		private static OnAdRequestResult s_currentCallback;
		private static string s_currentPlacement;
		private static AdType s_currentType;

		public static void RegisterAdSDK(AdSdk sdk, RGAdSDK instance)
		{
			s_adSdks[sdk] = instance;
		}

		// A key the game variables give, else the default.
		public static string GetSDKKey(string keyName, string defaultValue)
		{
			string value = PluginsManager.GetVariableValue(keyName);
			return string.IsNullOrEmpty(value) ? defaultValue : value;
		}

		public static bool IsVideoAdAvailable(string placement)
		{
			return FindSdk(AdType.REWARDEDVIDEO, placement) != null;
		}

		public static bool IsInterstitialAdAvailable(string placement)
		{
			return FindSdk(AdType.INTERSTIAL, placement) != null;
		}

		public static void PreloadVideoAd(string placement, OnAdRequestResult callback)
		{
			Preload(AdType.REWARDEDVIDEO, placement);
		}

		public static void PreloadInterstitialAd(string placement, OnAdRequestResult callback)
		{
			Preload(AdType.INTERSTIAL, placement);
		}

		public static void ShowVideoAd(string placement, OnAdRequestResult callback)
		{
			Show(AdType.REWARDEDVIDEO, placement, callback);
		}

		public static void ShowInterstitialAd(string placement, OnAdRequestResult callback)
		{
			Show(AdType.INTERSTIAL, placement, callback);
		}

		// Called by the ad SDK bridge when the shown ad has finished (a video watched to the end).
		public static void OnAdRequestSuccess(string rewardName, int quantity, bool isVGPRequested)
		{
			AdRequestInfo info = NewRequestInfo(true);
			info.Quantity = quantity;
			info.IsVGPRequested = isVGPRequested;
			info.ShouldReleaseReward = s_currentType == AdType.REWARDEDVIDEO;
			Report(info);
		}

		public static void OnAdRequestFailed()
		{
			Report(NewRequestInfo(false));
		}

		private static RGAdSDK FindSdk(AdType type, string placement)
		{
			foreach (RGAdSDK sdk in s_adSdks.Values)
			{
				if (sdk != null && RGAdSDK.IsAvailable(sdk, type, placement))
				{
					return sdk;
				}
			}
			return null;
		}

		private static void Preload(AdType type, string placement)
		{
			foreach (RGAdSDK sdk in s_adSdks.Values)
			{
				if (sdk != null)
				{
					RGAdSDK.Preload(sdk, type, placement);
				}
			}
		}

		private static void Show(AdType type, string placement, OnAdRequestResult callback)
		{
			s_currentCallback = callback;
			s_currentPlacement = placement;
			s_currentType = type;
			RGAdSDK sdk = FindSdk(type, placement);
			if (sdk == null)
			{
				OnAdRequestFailed();
				return;
			}
			RGAdSDK.Show(sdk, type, placement);
		}

		private static AdRequestInfo NewRequestInfo(bool success)
		{
			AdRequestInfo info = new AdRequestInfo();
			info.PlacementKey = s_currentPlacement;
			info.IsRequestSuccessfull = success;
			return info;
		}

		// Each shown ad answers once.
		private static void Report(AdRequestInfo info)
		{
			OnAdRequestResult callback = s_currentCallback;
			s_currentCallback = null;
			ZalreLiaLogs.Log("AdMediationManager->>" + info.ToString());
			if (callback != null)
			{
				callback(info);
			}
		}
	}
}

namespace ZalreLia
{
	// The game starts its ad SDK bridges through this.
	public static class RGAdMediationManager
	{
		public static void Initialize()
		{
			RGIronSourceManager.Initialize();
		}
	}
}
