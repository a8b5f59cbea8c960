/*
 * Declares the option enums used across the partial RG_AsyncMultiplayer class and adds three
 * server calls: reading another user's saved data, saving the logged-in player's data, and posting
 * a notification to a named user. Each call returns silently, with no callback, when a
 * precondition fails: no server layer, no login, empty arguments, no PBUser found, or a failed
 * InitialCheck. The first two calls work on the app state named "latest" through PBUser.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Playblazer;

namespace RG_Async
{
	public partial class RG_AsyncMultiplayer : MonoBehaviour
	{
		public enum RG_Login_Type { None = 0, UserName, Guest, Facebook, Twitter, Google, Email, RG_ID, Max };
		public enum RG_Device_Type { None = 0, Android, Amazon, Samsung, iOS, Windows, UnityEditor, Max };

		/// <summary>
		/// None is -1 here, so PvP is 0, Event_1 to Event_3 are 1 to 3, and Max equals 4, the
		/// number of real game types.
		/// </summary>
		public enum RG_Game_Type { None = -1, PvP = 0, Event_1, Event_2, Event_3, Max };
		public enum RG_LeagueStatus { None = 0, Started, Completed, UpComing, Max };
		/// <summary>
		/// As with RG_Game_Type, None is -1 so that All starts at 0.
		/// </summary>
		public enum RG_Friend_Status { None = -1, All = 0, Playing, NonPlaying, Max };

		public enum RG_Role_Type { None = 0, Normal, Bot, Admin, Test, Guest, Max };
		public enum RG_Session_State { None = 0, CanTakeRevenge, CannotTakeRevenge, RevengeTaken, RevengeTakenAgainst, Max };
		public enum RG_Score_Save_Type { None = 0, Replace, Add, Max };
		public enum RG_Score_Order_Type { None = 0, Ascending, Descending, Max };
		public enum RG_OrderBy_Type { None = 0, Ascending, Descending, Max };
		public enum RG_Result_Type { None = 0, Win, Loss, Tie, Max };

		public void GetUserSavedData(string uName, List<string> keys = null, string tag = null)
		{
			if(RG_ServerLayer.IsEnabled == false || string.IsNullOrEmpty(uName) == true) return;

			PBUser user = GetUser(RG_Login_Type.UserName, uName);

			if(user == null || InitialCheck(tag, false) == false) return;

			user.FetchAppState("latest", keys, tag);
		}

		public void UpdatePlayerSavedData(Dictionary<string, string> data, string tag = null)
		{
			if(IsLoginCreated == false || RG_ServerLayer.IsEnabled == false || data == null || data.Count <= 0) return;

			// The caller's dictionary is changed in place. Only keys it lacks are copied from
			// savedData, so the caller's values win. For example, data {a:1} with savedData {a:0,
			// b:2} becomes {a:1, b:2}.
			if(savedData != null)
			{
				foreach(KeyValuePair<string, object> pair in savedData)
					if(data.ContainsKey(pair.Key) == false) data.Add(pair.Key, (string)pair.Value);
			}
			PBUser user = GetUser(loginType, userName);

			if(user == null || InitialCheck(tag, false) == false) return;

			user.UpdateAppState(data, "latest", tag);
		}

		public void PostNotification(string uName, string msg, int config = 1, bool bPushOnly = true, Dictionary<string, string> customData = null, string tag = null)
		{
			if(IsLoginCreated == false || string.IsNullOrEmpty(uName) == true || string.IsNullOrEmpty(msg) == true) return;

			PBUser user = GetUser(RG_Login_Type.UserName, uName);

			if(user == null || InitialCheck(tag, false) == false) return;

			// A config of -1 forces a non-push-only post, whatever bPushOnly was passed as.
			if(config == -1) bPushOnly = false;

			PBManager.PostNotification(user, msg, customData, null, null, config, bPushOnly, tag);
		}
	}
}
