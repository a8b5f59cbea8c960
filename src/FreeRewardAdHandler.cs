/*
 * Picks rewarded video ad networks in an order that the server supplies and caps how many views
 * each reward type gets. Start keeps the first instance as the singleton and calls Initilize,
 * which reads the cap and the network order from Globals.virtualItems and falls back to defaults.
 * ShowAdForGold and ShowAdForEnergyCores record the reward type and then try each network in turn
 * through ShowSelectedAd, stopping at the first success. If none succeeds, they show a "no video"
 * popup. OnAdFailure restarts that walk just past a network that failed, and view counts are saved
 * to PlayerPrefs as they change.
 */
using System;
using System.Collections;
using UnityEngine;

public class FreeRewardAdHandler : PopupMessageScreen
{	
	/// <summary>
	/// PlayerPrefs keys that PutInPlayerPref writes the per-reward view counts under.
	/// </summary>
	public const string KEY_AD_SHOW_COUNT_GOLD = "adShowCountGold";
	public const string KEY_AD_SHOW_COUNT_ENERGY = "adShowCountEnergy";

	private const string KEY_SERVER_AD_WATERFALL = "ad_waterfall"; 
	private const string KEY_MAX_VIDEO_ADS = "max_videoads"; 

	private const string GOLD = "realgold";
	private const string ENERGY_CORES = "energycores";
	
	/// <summary>
	/// Network ids that ShowSelectedAd matches exactly; they are lowercase because Initilize
	/// lowercases the server entries.
	/// </summary>
	internal const string APP_LOVIN = "applovin";
	internal const string AD_COLONY = "adcolony";
	internal const string FUSEBOXX = "fuseboxx";

	private static FreeRewardAdHandler _instance = null;

	static string[] serverAdSeq;

	MusicController musicController;
	static int maxVideoAds;
	public static int adShowedForGold;
	public static int adShowedForEnergy;
	public static FreeReward m_objCurrFreeReward;
	/// <summary>
	/// Set before each waterfall runs, so ShowSelectedAd knows which counter to increment.
	/// </summary>
	private string rewardItem = GOLD;

	#region MonoBehaviour functions

	void Start ()
	{
		// enforce singleton pattern
		if (_instance == null)
		{
			// Only the first instance sets itself up, so GetInstance keeps returning it.
			name = "FreeRewardAdHandler";

			base.Start ();
			_instance = this;

			//Initialization
			Initilize ();

			// Kept across scene loads so the singleton and its popup stay usable.
			DontDestroyOnLoad (transform.gameObject);

			// initialize locally
			m_objCurrFreeReward	= new FreeReward();
		}
	}
	#endregion

	public void Initilize ()
	{
		// Virtual items may not have loaded yet, so the coroutine retries every second until they
		// exist.
		if(Globals.virtualItems == null)
		{
			StartCoroutine(Initilize_Delay(1));
			return;
		}

		string seq;
				
		string maxAds = Globals.virtualItems.GetItem(KEY_MAX_VIDEO_ADS).Discount.ToString();
		// Falls back to a cap of 4 views per reward type.
		maxVideoAds = maxAds != null ? int.Parse(maxAds) : 4;

		// Get data from server of ad waterfall to show.
		seq = Globals.virtualItems.GetItem(KEY_SERVER_AD_WATERFALL).Discount.ToString();
		if (seq != null)
		{
			string[] splitSeq = seq.Split(',');
			
			// Entries are lowercased, so "AdColony" becomes "adcolony" and matches the switch
			// cases.
			serverAdSeq = Array.ConvertAll<string, string>(splitSeq, (x => x.ToLower()));
		}

		PrintLog ("Server Ad Reward Waterfall");
		if (serverAdSeq != null)
		{
			foreach (string s in serverAdSeq)
			{
				PrintLog (s);
			}
		}

		// An empty or missing server list falls back to defaultAdSeq.
		if(serverAdSeq == null || serverAdSeq.Length <= 0)
			serverAdSeq = defaultAdSeq;
		
		InitAdColony ();
	}

	private IEnumerator Initilize_Delay(float seconds)
	{
		yield return new WaitForSeconds (seconds);
		Initilize ();
	}
	
	public static FreeRewardAdHandler GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// This parameter hides the static list, so OnAdFailure can pass in a shortened sequence.
	/// </summary>
	public void ShowAdForGold (string[] serverAdSeq)
	{
		rewardItem = GOLD;

		// Once the cap is reached, no network is tried and the popup shows straight away.
		if (adShowedForGold < maxVideoAds)
		{
			for (int i = 0; i < serverAdSeq.Length; i++)
			{
				if (ShowSelectedAd (serverAdSeq [i]))
					return; 
			}
		}
		ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, null, GetValueText("adcolony_no_video"),null, CallBackOk);
	}
	
	public void ShowAdForGold ()
	{
		if (Debug.isDebugBuild)
			Debug.Log ("Show Ad For Gold Coins");
	}
	
	public void ShowAdForEnergyCores (string[] serverAdSeq)
	{
		rewardItem = ENERGY_CORES;

		if (adShowedForEnergy < maxVideoAds)
		{
			for (int i = 0; i < serverAdSeq.Length; i++)
			{
				if (ShowSelectedAd (serverAdSeq [i]))
					return;
			}
		}
		ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, null, GetValueText("adcolony_no_video"),null, CallBackOk);
	}
	
	public void ShowAdForEnergyCores ()
	{
		if (Debug.isDebugBuild)
			Debug.Log ("Show Ad For Free Energy");
	}

	/// <summary>
	/// Returns true once a network shows its ad; an unknown name returns false, and the caller
	/// moves on to the next one.
	/// </summary>
	private bool ShowSelectedAd (string server)
	{
		switch (server)
		{
			case APP_LOVIN:
				if (ShowAppLovinAd ())
					return true;
				break;
			case AD_COLONY:
				if (ShowAdColonyAd ()) 
				{
					// Increment if video play successfully for gold or energy.
					switch (rewardItem)
					{
					// The count is saved immediately, so it persists even if the app closes.
					case GOLD:
						adShowedForGold++;
						PutInPlayerPref (KEY_AD_SHOW_COUNT_GOLD, adShowedForGold);
						break;
					case ENERGY_CORES:
						adShowedForEnergy++;
						PutInPlayerPref (KEY_AD_SHOW_COUNT_ENERGY, adShowedForEnergy);
						break;
					}
					return true;
				}
				break;
			case FUSEBOXX:
				return ShowFuseBoxxAd ();
		}
		return false;
	}
	
	private bool ShowAppLovinAd ()
	{
		return false;
	}
	
	private bool ShowAdColonyAd ()
	{
		return false;
	}

	private bool ShowFuseBoxxAd ()
	{
		return false;
	}

	/// <summary>
	/// Resumes the waterfall after the failed network. With {applovin, adcolony, fuseboxx} and
	/// "adcolony", the index is 1 and the length is 3-2=1, so {fuseboxx} is tried next. A failed
	/// last entry gives an empty array, and the show method then goes straight to the popup.
	/// </summary>
	internal void OnAdFailure (string removeAd, string rewardType)
	{
		try
		{
			if (serverAdSeq != null && removeAd != null)
			{
				if (Debug.isDebugBuild)
					Debug.Log (removeAd + " is not available");

				int index = Array.IndexOf (serverAdSeq, removeAd);

				if (Debug.isDebugBuild)
					Debug.Log (removeAd + " is At index : " + index);

				if (index >= 0)
				{
					int newStartIndex = index + 1;

					int length = serverAdSeq.Length - newStartIndex; 
					string[] newServerAdSeq = new string[length];

					if (newStartIndex <= serverAdSeq.Length)
					{
						Array.Copy (serverAdSeq, newStartIndex, newServerAdSeq, 0, length);

						if (Debug.isDebugBuild)
							Debug.Log ("New Ad Seq : " + String.Join (",", newServerAdSeq));

						if (Debug.isDebugBuild)
							Debug.Log ("Reward Type : " + rewardType);
						
						// Any other rewardType ends the call with no retry and no popup.
						if (rewardType == GOLD)
							ShowAdForGold (newServerAdSeq);
						else if (rewardType == ENERGY_CORES)
							ShowAdForEnergyCores (newServerAdSeq);
					}
					else
					{
						if (Debug.isDebugBuild)
							Debug.Log (removeAd + " is At last index");
						ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, null, GetValueText("adcolony_no_video"),null, CallBackOk);
					}
				}
				else
				{
					if (Debug.isDebugBuild)
						Debug.Log ("Item Not Found");
				}
			}
		}
		catch (Exception e)
		{
			// Any exception in the retry falls back to the "no video" popup.
			if (Debug.isDebugBuild)
				Debug.Log ("Exception : " + e.Message);
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, null, GetValueText("adcolony_no_video"),null, CallBackOk);
		}
	}

	/// <summary>
	/// Finds the "MusicController" object once and caches it, returning null if it is absent.
	/// </summary>
	MusicController getMusicController()
	{
		if(musicController == null)
		{
			GameObject go = GameObject.Find("MusicController");
			if(go != null)
			{
				musicController = go.GetComponent<MusicController>();
			}
		}
		
		return musicController;
	}

	private static void InitAdColony ()
	{
	}

	#region Callbacks

	/// <summary>
	/// Called by the "no video" popup: plays a tap sound, closes the popup and resumes music if a
	/// controller exists.
	/// </summary>
	public void CallBackOk (IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);	
		ClosePopUpMessage();
		MusicController mc = getMusicController();
		if (mc != null)
			mc.Resume();
	}
	#endregion

	private static void PrintLog (object message)
	{
		if(Debug.isDebugBuild)
			Debug.Log("Waterfall: " + message);
	}

	private static void PutInPlayerPref (string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Default order used when the server supplies no waterfall.
	/// </summary>
	private static string[] defaultAdSeq = new string[]{APP_LOVIN , AD_COLONY, FUSEBOXX};
}

/// <summary>
/// Holds one reward's type, subtype and quantity; Reset returns them to NONE, empty and zero.
/// </summary>
public class FreeReward
{
	public FreeRewardType eFRType;
	public string sFRSubType = string.Empty;
	public int iQuantity;

	public FreeReward ()
	{ }
	public void Reset ()
	{
		eFRType 	= FreeRewardType.NONE;
		sFRSubType  = string.Empty;
		iQuantity	= 0;
	}
}
