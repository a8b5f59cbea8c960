// Stand-in for the ironSource ads library (IronSource.Agent, IronSourceEvents, IronSourcePlacement, IronSourceError, IronSourceBannerSize, IronSourceConfig): a rewarded video is always ready and is watched to the end; banners, interstitials and the offerwall show nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
	private static readonly IronSource s_Agent = new IronSource();

	public static IronSource Agent
	{
		get { return s_Agent; }
	}

	public void init(string appKey)
	{
		NextFrame.Post(() => IronSourceEvents.onRewardedVideoAvailabilityChangedEvent?.Invoke(true));
	}

	public string getAdvertiserId()
	{
		return string.Empty;
	}

	public void setUserId(string userId)
	{
	}

	public void shouldTrackNetworkState(bool track)
	{
	}

	public void validateIntegration()
	{
		Debug.Log("IronSource stand-in: rewarded video only");
	}

	public void onApplicationPause(bool paused)
	{
	}

	public bool isRewardedVideoAvailable()
	{
		return true;
	}

	public bool isRewardedVideoPlacementCapped(string placement)
	{
		return false;
	}

	public void showRewardedVideo(string placement)
	{
		NextFrame.Post(delegate
		{
			IronSourceEvents.onRewardedVideoAdOpenedEvent?.Invoke();
			IronSourceEvents.onRewardedVideoAdStartedEvent?.Invoke();
			IronSourceEvents.onRewardedVideoAdEndedEvent?.Invoke();
			IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement(placement, placement, 1));
			IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke();
		});
	}

	public void loadInterstitial()
	{
	}

	public bool isInterstitialReady()
	{
		return false;
	}

	public bool isInterstitialPlacementCapped(string placement)
	{
		return false;
	}

	public void showInterstitial(string placement)
	{
		NextFrame.Post(() => IronSourceEvents.onInterstitialAdShowFailedEvent?.Invoke(new IronSourceError(0, "No interstitial to show")));
	}

	public void showOfferwall()
	{
		NextFrame.Post(() => IronSourceEvents.onOfferwallShowFailedEvent?.Invoke(new IronSourceError(0, "No offerwall to show")));
	}

	// position: the game's IronSourceBannerPosition (src/Enumeration.cs), taken as an Enum so this stand-in builds without that file.
	public void loadBanner(IronSourceBannerSize size, Enum position, string placement)
	{
	}

	public void displayBanner()
	{
	}

	public void hideBanner()
	{
	}

	public void destroyBanner()
	{
	}
}

public class IronSourceEvents : MonoBehaviour
{
	public static Action onRewardedVideoAdOpenedEvent;
	public static Action onRewardedVideoAdStartedEvent;
	public static Action onRewardedVideoAdEndedEvent;
	public static Action onRewardedVideoAdClosedEvent;
	public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
	public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static Action onInterstitialAdOpenedEvent;
	public static Action onInterstitialAdShowSucceededEvent;
	public static Action onInterstitialAdClosedEvent;
	public static Action onInterstitialAdReadyEvent;
	public static Action<IronSourceError> onInterstitialAdShowFailedEvent;
	public static Action onOfferwallOpenedEvent;
	public static Action onOfferwallClosedEvent;
	public static Action<bool> onOfferwallAvailableEvent;
	public static Action<IronSourceError> onOfferwallShowFailedEvent;
	public static Action<IronSourceError> onGetOfferwallCreditsFailedEvent;
	public static Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;

	// The plugin's event object keeps itself across scene loads.
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}

public class IronSourcePlacement
{
	private string m_sPlacementName;
	private string m_sRewardName;
	private int m_iRewardAmount;

	public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
	{
		m_sPlacementName = placementName;
		m_sRewardName = rewardName;
		m_iRewardAmount = rewardAmount;
	}

	public string getRewardName()
	{
		return m_sRewardName;
	}

	public int getRewardAmount()
	{
		return m_iRewardAmount;
	}

	public override string ToString()
	{
		return m_sPlacementName + " : " + m_sRewardName + " : " + m_iRewardAmount;
	}
}

public class IronSourceError
{
	private int m_iCode;
	private string m_sDescription;

	public IronSourceError(int code, string description)
	{
		m_iCode = code;
		m_sDescription = description;
	}

	public override string ToString()
	{
		return m_iCode + " : " + m_sDescription;
	}
}

public class IronSourceBannerSize
{
	public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize();
}

public class IronSourceConfig
{
	public static readonly IronSourceConfig Instance = new IronSourceConfig();

	public void setClientSideCallbacks(bool enabled)
	{
	}
}
