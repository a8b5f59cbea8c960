// Stand-in for the company SDK's inbox (ZalreLia.InboxSystem): there is no inbox server, so the inbox
// holds the rewards the game pushes locally, kept in PlayerPrefs until collected.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace ZalreLia.InboxSystem
{
	public class Reward
	{
		public const long NO_EXPIRY = -1;

		public string rewardName;
		public string description;
		public string rewardData;
		// Milliseconds since 1970 (UTC) after which the reward is gone; NO_EXPIRY keeps it.
		public long expiredTimeStamp = NO_EXPIRY;
		public bool isCollected;

		private bool m_isExpired;

		[JsonIgnore]
		public string RewardName { get { return rewardName; } }

		[JsonIgnore]
		public string Description { get { return description; } }

		[JsonIgnore]
		public string RewardData { get { return rewardData; } }

		[JsonIgnore]
		public bool IsExpired
		{
			get { return m_isExpired || (expiredTimeStamp != NO_EXPIRY && RemainingTime <= 0); }
			set { m_isExpired = value; }
		}

		// Milliseconds left, or NO_EXPIRY.
		[JsonIgnore]
		public long RemainingTime
		{
			get
			{
				if (expiredTimeStamp == NO_EXPIRY)
				{
					return NO_EXPIRY;
				}
				return Math.Max(0, expiredTimeStamp - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
			}
		}

		public void SetIsRewardCollected(bool collected)
		{
			isCollected = collected;
			InboxSystem.Save();
		}
	}

	public static class InboxSystem
	{
		private const string PREF_KEY = "ZalreLia_Inbox_LocalRewards";

		private static List<Reward> s_rewards;

		internal static List<Reward> Rewards
		{
			get
			{
				if (s_rewards == null)
				{
					string json = PlayerPrefs.GetString(PREF_KEY, string.Empty);
					s_rewards = string.IsNullOrEmpty(json) ? new List<Reward>() : JsonConvert.DeserializeObject<List<Reward>>(json);
				}
				return s_rewards;
			}
		}

		// The SDK initialises over the network: its answer comes a frame later, and without a network it reports not ready.
		internal static void Initialize(Action<bool> callback)
		{
			bool ready = Application.internetReachability != NetworkReachability.NotReachable && Rewards != null;
			if (callback != null)
			{
				NextFrame.Post(() => callback(ready));
			}
		}

		public static void PushLocalRewardData(Reward reward)
		{
			Rewards.Add(reward);
			Save();
		}

		// The rewards not yet collected nor expired, from the SDK's copy at once; with none waiting it holds no list (null).
		public static void GetRewardList(Action<List<Reward>> callback, bool forceRefresh)
		{
			List<Reward> list = Rewards.FindAll(reward => !reward.isCollected && !reward.IsExpired);
			if (callback != null)
			{
				callback(list.Count > 0 ? list : null);
			}
		}

		internal static void Save()
		{
			PlayerPrefs.SetString(PREF_KEY, JsonConvert.SerializeObject(Rewards));
			PlayerPrefs.Save();
		}
	}
}

namespace ZalreLia.CPPHelper
{
	public static class RGLocalReward_Temp
	{
		public static void DeleteInboxCollectedData()
		{
			ZalreLia.InboxSystem.InboxSystem.Rewards.RemoveAll(reward => reward.isCollected);
			ZalreLia.InboxSystem.InboxSystem.Save();
		}
	}
}
