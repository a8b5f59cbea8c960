/*
 * Connects the game to Google Play Games for sign-in, achievements and leaderboards.
 * InitGameCenter loads the achievement and leaderboard id tables from text assets into two static
 * dictionaries, activates the Play Games platform and signs in once per Globals flag.
 * UnlockAchievement and SubmitDatatoLeaderboard then translate the game's enum values into Play
 * Games ids through those dictionaries. SyncAchievementsWithGameCenter replays every locally
 * achieved achievement to the service after sign-in.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class GameCenter
{
	private const string ACHIVEMENT_KEY = "grp.RSCACH_";

	private const string LEADERBOARD_KEY = "grp.RSCLB_";

	/// <summary>
	/// Holds the Play Games id for one achievement or leaderboard, as read from the data files.
	/// </summary>
	private struct IdStruct
	{
		public string GPGS_Id;

		public string GameCenter_Id;
	}

	/// <summary>
	/// Filled by LoadGPGSAchievementData, keyed by the parsed eAchievement name.
	/// </summary>
	private static Dictionary<eAchievement, IdStruct> D_Achievement = new Dictionary<eAchievement, IdStruct>();

	/// <summary>
	/// Filled by LoadGPGSLeaderboardData, keyed by row order rather than by any name in the file.
	/// </summary>
	private static Dictionary<eLeaderBoard, IdStruct> D_Leaderboard = new Dictionary<eLeaderBoard, IdStruct>();

	public static void InitGameCenter()
	{
		Debug.Log("GameCenter InitGameCenter " + Environment.StackTrace);
		// The id tables are loaded before activation, so that unlock and report calls can resolve
		// ids.
		LoadGPGSAchievementData();
		LoadGPGSLeaderboardData();
		PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(configuration);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
		// The flag limits the sign-in prompt to the first call; later calls only re-activate the
		// platform.
		if (Globals.GooglePlayServiceInitialised == 0)
		{
			Social.localUser.Authenticate(delegate(bool success)
			{
				Debug.Log(success + " Authenticate>>" + Social.localUser.authenticated);
			});
			Globals.GooglePlayServiceInitialised = 1;
		}
	}

	private static void Authenticate()
	{
		Social.localUser.Authenticate(ConfirmAuthenticated);
	}

	/// <summary>
	/// Callback for Authenticate; after a successful sign-in it requests the friend list, and on
	/// failure it only logs in debug builds.
	/// </summary>
	private static void ConfirmAuthenticated(bool success)
	{
		if (success)
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("SUCESS  GAME CENTER SUCESS  ");
			}
			if (Debug.isDebugBuild)
			{
				Debug.Log("***************************GAME CENTER Authenticate F/B");
			}
			Social.localUser.LoadFriends(ConfirmFriendsLoaded);
		}
		else if (Debug.isDebugBuild)
		{
			Debug.Log("FAILED  GAME CENTER FAILED  ");
		}
	}

	private static void ConfirmFriendsLoaded(bool success)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("***************************GAME CENTER ConfirmFriendsLoaded ");
		}
	}

	public static bool IsUserLoggedIn()
	{
		if (Social.localUser.authenticated)
		{
			return true;
		}
		return false;
	}

	public void ReportProgress(string achievementId, double progress)
	{
	}

	/// <summary>
	/// Does nothing unless the user is signed in, and silently skips ids that have no entry in the
	/// table; progress 100.0 marks the achievement fully unlocked.
	/// </summary>
	public static void UnlockAchievement(eAchievement id)
	{
		if (IsUserLoggedIn())
		{
			// An empty table means the id data has not been loaded, so re-initialisation is
			// requested before the lookup.
			if (D_Achievement.Count == 0)
			{
				if (Debug.isDebugBuild)
				{
					Debug.Log("Re-Initialised " + Environment.StackTrace);
				}
				Leaderboard.Instance.Init();
			}
			if (D_Achievement.ContainsKey(id))
			{
				Social.ReportProgress(D_Achievement[id].GPGS_Id, 100.0, delegate(bool success)
				{
					Debug.Log("Achievement ReportProgress>>" + success);
				});
			}
		}
	}

	private static void LoadachivementScore(eAchievement id)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!LoadachivementScore " + id);
		}
	}

	/// <summary>
	/// Unlike UnlockAchievement, there is no sign-in or key check here, so an id that is absent
	/// from D_Leaderboard makes the indexer throw KeyNotFoundException.
	/// </summary>
	public static void SubmitDatatoLeaderboard(eLeaderBoard id, int iData)
	{
		Social.ReportScore(iData, D_Leaderboard[id].GPGS_Id, delegate(bool success)
		{
			Debug.Log("Leaderboard ReportScore>>" + success);
		});
	}

	public static void SyncAchievementsWithGameCenter()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("SyncAchievementsWithGameCenter00");
		}
		if (IsUserLoggedIn())
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("SyncAchievementsWithGameCenter:USerLog in");
			}
			// Walks the enum values 0 through 90 by casting, so the local achievement data must
			// hold an entry for each of those 91 values.
			for (int i = 0; i < 91; i++)
			{
				if (Achievement.Instance.m_dAchievementData[(eAchievement)i].isAchieved)
				{
					if (Debug.isDebugBuild)
					{
						Debug.Log("SyncAchievementsWithGameCenter:achivement unlock so sync with game center");
					}
					UnlockAchievement((eAchievement)i);
				}
			}
		}
	}

	public static void LoadGPGSAchievementData()
	{
		TextAsset textAsset = AssetBundles.LoadResource("data/profile_screen/gpgs_achievement_data", null, typeof(TextAsset)) as TextAsset;
		// Each usable line has the form "EnumName,playGamesId"; lines that start with # or are
		// blank are skipped.
		string[] array = textAsset.ToString().Split('\n');
		D_Achievement.Clear();
		string[] array2 = array;
		foreach (string text in array2)
		{
			if (!text.StartsWith("#") && !(text.Trim() == string.Empty))
			{
				string[] array3 = text.Split(',');
				IdStruct value = default(IdStruct);
				value.GPGS_Id = array3[1].Trim();
				// Enum.Parse throws if the first column is not an eAchievement name, and Add
				// throws on a duplicate name, so the data file must match the enum exactly.
				eAchievement key = (eAchievement)Enum.Parse(typeof(eAchievement), array3[0].Trim());
				D_Achievement.Add(key, value);
			}
		}
	}

	public static void LoadGPGSLeaderboardData()
	{
		TextAsset textAsset = AssetBundles.LoadResource("data/profile_screen/gpgs_leaderboard_data", null, typeof(TextAsset)) as TextAsset;
		// Same line format as the achievement file, but the first column is ignored.
		string[] array = textAsset.ToString().Split('\n');
		D_Leaderboard.Clear();
		int num = 0;
		string[] array2 = array;
		foreach (string text in array2)
		{
			if (!text.StartsWith("#") && !(text.Trim() == string.Empty))
			{
				string[] array3 = text.Split(',');
				IdStruct value = default(IdStruct);
				value.GPGS_Id = array3[1].Trim();
				if (Debug.isDebugBuild)
				{
					Debug.Log("### Leaderboard id : " + num + " : " + value.GPGS_Id);
				}
				// The key is the count of data lines seen so far, so the third non-comment line
				// becomes eLeaderBoard value 2; reordering the file remaps the ids.
				D_Leaderboard.Add((eLeaderBoard)num, value);
				num++;
			}
		}
	}
}
