// Stand-in for the company SDK's push notifications (ZalreLia.PushNotification) and the Game of Whales
// wrapper: local notifications are recorded (scheduled, cancelled, opened) instead of shown, kept in the
// data folder as the phone keeps them between launches, and analytics go to the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using ZalreLia.Utilities;

namespace ZalreLia
{
	public class PushNotificationData
	{
		public int pnid;
		public string title;
		public string message;
		public string DataForDeveloper;
		public bool IsLocalNotification;

		public PushNotificationData(string dataForDeveloper, bool isLocalNotification)
		{
			DataForDeveloper = dataForDeveloper;
			IsLocalNotification = isLocalNotification;
		}
	}
}

namespace ZalreLia.PushNotification
{
	public static class RGPushNotification
	{
		public class ScheduledNotification
		{
			public PushNotificationData Data;
			public DateTime FireTime;
		}

		public static event Action<string> onPushNotificationRegistration;
		public static event Action<PushNotificationData[]> onNotificationOpened;

		// What the game has asked of the device, for the host and tests to read back.
		public static readonly Dictionary<int, ScheduledNotification> Scheduled = new Dictionary<int, ScheduledNotification>();
		public static readonly List<int> Cancelled = new List<int>();
		public static readonly List<PushNotificationData> Pending = new List<PushNotificationData>();
		public static bool IsEnabled = true;
		static string s_file;

		// The data folder's notifications, read again when the folder changes (a new launch).
		static void Load()
		{
			string file = Path.Combine(Application.persistentDataPath, "notifications.json");
			if (file == s_file)
			{
				return;
			}
			s_file = file;
			Scheduled.Clear();
			if (File.Exists(file))
			{
				foreach (KeyValuePair<int, ScheduledNotification> pair in JsonConvert.DeserializeObject<Dictionary<int, ScheduledNotification>>(File.ReadAllText(file)))
				{
					Scheduled[pair.Key] = pair.Value;
				}
			}
		}

		static void Save()
		{
			File.WriteAllText(s_file, JsonConvert.SerializeObject(Scheduled, Formatting.Indented));
		}

		public static void SetPushNotificationState(bool state)
		{
			IsEnabled = state;
		}

		public static void ScheduleLocalNotification(PushNotificationData data, long delayInMillis)
		{
			if (!IsEnabled)
			{
				return;
			}
			Load();
			ScheduledNotification notification = new ScheduledNotification();
			notification.Data = data;
			notification.FireTime = DateTime.Now.AddMilliseconds(delayInMillis);
			Scheduled[data.pnid] = notification;
			Save();
			ZalreLiaLogs.Log("RGPushNotification.ScheduleLocalNotification()->>" + data.pnid + " at " + notification.FireTime + ": " + data.message);
		}

		public static void CancelLocalNotification(int pnid)
		{
			Load();
			Scheduled.Remove(pnid);
			Cancelled.Add(pnid);
			Save();
		}

		// The player taps a shown notification: its payload waits for the game's next GetPendingPushData.
		public static bool OpenNotification(int pnid)
		{
			ScheduledNotification notification;
			Load();
			if (!Scheduled.TryGetValue(pnid, out notification))
			{
				return false;
			}
			Scheduled.Remove(pnid);
			Pending.Add(notification.Data);
			Save();
			return true;
		}

		// The player opens a notification that has shown (the host's `open ID`): its time has come. A game that
		// listens gets it through onNotificationOpened at once; one that the tap starts, at its GetPendingPushData.
		public static bool OpenDelivered(int pnid)
		{
			Load();
			ScheduledNotification notification;
			if (!Scheduled.TryGetValue(pnid, out notification) || notification.FireTime > DateTime.Now || !OpenNotification(pnid))
			{
				return false;
			}
			if (onNotificationOpened != null)
			{
				GetPendingPushData();
			}
			return true;
		}

		public static void GetPendingPushData()
		{
			if (Pending.Count == 0)
			{
				return;
			}
			PushNotificationData[] data = Pending.ToArray();
			Pending.Clear();
			if (onNotificationOpened != null)
			{
				onNotificationOpened(data);
			}
		}
	}
}

// Wraps the Game of Whales offers and analytics SDK; its events go to the log.
public static class RGGameOfWhalesManager
{
	public static bool IsGameOfWhalesEnable;
	public static bool IsOfferRunning;
	public static Action<string> OnOfferDisappearedItem;
	public static Action<string> OnPnOfferAppearedItem;

	public static void Initialize()
	{
		IsGameOfWhalesEnable = ZalreLia.PluginsManager.GetVariableValue("GAMEOFWHALES_ENABLE") == "1";
		Debug.Log("[GameOfWhales] Initialize, enabled: " + IsGameOfWhalesEnable);
	}

	public static void RegisterGameOfWhalesPN()
	{
		Debug.Log("[GameOfWhales] RegisterGameOfWhalesPN");
	}

	public static void onPushNotificationRegistration(string token)
	{
		Debug.Log("[GameOfWhales] push token " + token);
	}

	public static void Converting(string name, Dictionary<string, long> resources)
	{
		StringBuilder sb = new StringBuilder("[GameOfWhales] Converting ").Append(name);
		foreach (KeyValuePair<string, long> pair in resources)
		{
			sb.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
		}
		Debug.Log(sb.ToString());
	}

	public static void SendUserEventData(string key, int value)
	{
		Debug.Log("[GameOfWhales] UserData " + key + "=" + value);
	}

	// Seconds left as hh:mm:ss.
	public static string GetTimeRemainingText(double seconds)
	{
		TimeSpan time = TimeSpan.FromSeconds(Math.Max(0f, seconds));
		return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)time.TotalHours, time.Minutes, time.Seconds);
	}
}
