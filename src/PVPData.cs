/*
 * Keeps PvP league state in one lazily created shared instance, and converts per-league win
 * streaks and daily scores to and from a delimited string. ParseLeagueData rebuilds LeagueData
 * from that string, and ConvertLeagueDataToStr writes it back in the same layout.
 * CheckForNewLeague and RemovePendingEntries keep its keys in step with the current player's
 * running leagues. The index helpers find the next completed league that still lacks details or a
 * game score.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Text.RegularExpressions;

public class PvPData
{
	public Dictionary<string, RG_Async.RG_GameScore> m_objLeagueGameScores = new Dictionary<string, RG_Async.RG_GameScore>();
	public static List<RG_Async.RG_RewardConfig> rewConfig = null;
	public static List<RG_Async.RG_CustomConfig> customConfig = null;
    	
	public List<string> CompletedLeagueList = new List<string>();
	public List<RG_Async.RG_League> CompletedLeagueInfo = new List<RG_Async.RG_League>();
	public RG_Async.RG_User RG_Opponent;
    public Dictionary<string, List<string>> multiplierData = new Dictionary<string, List<string>>();
	private string userName;
	public int FetchCompleteLeagueInfoCnt = 0;
	private static PvPData instance;
	private string mCurrentLeagueId = string.Empty;
	public List<RG_Async.RG_League> FutureLeagues = new List<RG_Async.RG_League>();
	public int MAX_COMPLETED_LEAGUE = 5;
	public int MAX_OPPONENTS = 9;
	public Dictionary<string, PvPLeague> LeagueData = new Dictionary<string, PvPLeague>();
	public string PrevLeagueId = string.Empty;
	
	private PvPData()
	{

	}

	public static PvPData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new PvPData();
			}

			return instance;
		}
	}

	public string UserName
	{
		get { return userName; }
		set
		{
			userName = value;
		}
	}

	public string CurrentLeagueId
	{
		get
		{
			// Reads the stored preference on every get, so the backing field only mirrors the last
			// read; a missing key yields an empty string.
			mCurrentLeagueId = (CustomPlayerPref.HasKey("PvP_CurrentLeagueId")) ? CustomPlayerPref.GetString("PvP_CurrentLeagueId") : string.Empty;
			return mCurrentLeagueId;
		}

		set
		{
			mCurrentLeagueId = value;
			CustomPlayerPref.SetString("PvP_CurrentLeagueId", mCurrentLeagueId, true);
		}
	}

	public string GetDisplayName(string uName, string firstName, string email)
	{

		Debug.LogError("uName :"+uName+ " firstName :"+firstName +"email :"+email);

		string user_name = string.Empty;

		// The first name is kept only when the pattern removes nothing from it; otherwise the part
		// of the email before the first '@' is used, and failing that uName.
		string str = string.IsNullOrEmpty(firstName) ? string.Empty : Regex.Replace(firstName, PVPLoginController.pattern_alphabet_numbers_some_specials_only, string.Empty);

		if (!string.IsNullOrEmpty(firstName) && str == firstName)
		{
			user_name = firstName;
		}
		else if (!string.IsNullOrEmpty(email))
		{
			string[] email_arr = email.Split('@');
			user_name = email_arr[0];
		}
		else
		{
			user_name = uName;
		}

		

		// Names longer than 12 characters become their first 11 characters plus "...", so a
		// 14-letter name becomes 11 letters and "..." (14 chars). Names already ending in "..."
		// are left alone.
		if (!user_name.EndsWith("...") && user_name.Length > 12)
		{			
			user_name = user_name.Substring(0, 11) + "...";
		}

		return user_name;
	}

	/// <summary>
	/// Entries are split by '|', each as id_streak_day,score;day,score. For example,
	/// "L1_3_1,50;2,20" gives LeagueData["L1"] with WinSteak 3 and DailyScore {1:50, 2:20}. A
	/// missing streak gives 0, an empty score part gives no scores, and a repeated id or day throws
	/// from Dictionary.Add.
	/// </summary>
	public void ParseLeagueData(string data)
	{
		if (LeagueData != null)
		{
			LeagueData = null;
			LeagueData = new Dictionary<string, PvPLeague>();
		}

		// LeagueData has already been replaced by an empty dictionary, so empty input clears all
		// league data.
		if (string.IsNullOrEmpty(data))
		{
			return;
		}
		string[] token = data.Split('|');
		for (int i = 0; i < token.Length; i++)
		{
			PvPLeague league = new PvPLeague();

			string[] token1 = token[i].Split('_');

			if (token1.Length > 1)
			{
				league.WinSteak = Globals.ConvertToInt(token1[1].Trim());
			}
			else
			{
				league.WinSteak = 0;
			}

			if (token1.Length > 2 && !string.IsNullOrEmpty(token1[2].Trim()))
			{
				string[] token2 = token1[2].Split(';');

				for (int j = 0; j < token2.Length; j++)
				{
					string[] token3 = token2[j].Split(',');
					league.DailyScore.Add(Globals.ConvertToInt(token3[0].Trim()), Globals.ConvertToInt(token3[1].Trim()));
				}
			}

			// The id is the text before the first '_', so an id containing '_' would shift the
			// streak and score fields.
			LeagueData.Add(token1[0].Trim(), league);
		}
	}

	//add new league entry
	public void CheckForNewLeague()
	{
		// Running leagues without an entry get an empty PvPLeague; existing entries keep their
		// streak and scores.
		for (int i = 0; i < RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues.Count; i++)
		{
			if (!PvPData.Instance.LeagueData.ContainsKey(RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues[i].id))
			{
				PvPLeague league = new PvPLeague();
				PvPData.Instance.LeagueData.Add(RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues[i].id, league);
			}
		}
	}

	//remove League Entries which are no longer available
	public void RemovePendingEntries()
	{
		// Despite its name, this list collects keys that match no running league. Removal waits
		// until after the loop because changing a Dictionary while enumerating it throws.
		List<string> ActiveLeagues = new List<string>();

		foreach (KeyValuePair<string, PvPLeague> val in PvPData.Instance.LeagueData)
		{
			bool flag = false;
			foreach (RG_Async.RG_League running_league in RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues)
			{
				if (val.Key == running_league.id)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				ActiveLeagues.Add(val.Key);
			}
		}

		foreach (string entry in ActiveLeagues)
		{
			if (PvPData.Instance.LeagueData.ContainsKey(entry))
			{
				PvPData.Instance.LeagueData.Remove(entry);
			}
		}

		AsyncController.Instance.UpdatePlayerAttributes();
	}

	public string ConvertLeagueDataToStr()
	{
		string finalStr = string.Empty;

		foreach (KeyValuePair<string, PvPLeague> val in LeagueData)
		{
			if (!string.IsNullOrEmpty(finalStr))
			{
				finalStr += "|";
			}

			string dailyScoreStr = string.Empty;
			int cnt = 0;

			foreach (KeyValuePair<int, int> val1 in val.Value.DailyScore)
			{
				// Semicolons go only between pairs, counted against DailyScore.Count, so the
				// output matches what ParseLeagueData splits. A league with no scores ends in '_',
				// which parses back to no scores.
				dailyScoreStr += val1.Key + "," + val1.Value + ((cnt < val.Value.DailyScore.Count - 1) ? ";" : string.Empty);
				cnt++;
			}

			finalStr += (val.Key + "_" + val.Value.WinSteak + "_" + dailyScoreStr);
		}

		return finalStr;
	}

	public string ConvertCompletedLeagueListToStr()
	{
		string finalStr = string.Empty;

		foreach (string entry in CompletedLeagueList)
		{
			if (!string.IsNullOrEmpty(finalStr))
			{
				finalStr += ",";
			}
			finalStr += (entry);
		}

		return finalStr;
	}

	public bool HasCompletedLeagueInfo(string league_id)
	{
		for (int i = 0; i < CompletedLeagueInfo.Count; i++)
		{
			if (CompletedLeagueInfo[i].id == league_id)
			{
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Returns the first index at or after current_index whose CompletedLeagueList id has no
	/// CompletedLeagueInfo, or -1. For list [A,B,C] with info for A only, current_index 0 gives 1.
	/// </summary>
	public int GetNextCompletedLeagueInfoIndex(int current_index)
	{
		for (int i = current_index; i < CompletedLeagueList.Count; i++)
		{
			if (!HasCompletedLeagueInfo(CompletedLeagueList[i]))
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns the first CompletedLeagueInfo index from current_index with no m_objLeagueGameScores
	/// entry, or -1 if none.
	/// </summary>
	public int GetNextCompletedLeagueGameScoreIndex(int current_index = 0)
	{
		for (int i = current_index; i < CompletedLeagueInfo.Count; i++)
		{
			if (!m_objLeagueGameScores.ContainsKey(CompletedLeagueInfo[i].id))
			{
				return i;
			}
		}

		return -1;
	}

}

public class PvPLeague
{
	public int WinSteak;
	public Dictionary<int, int> DailyScore;

	public PvPLeague()
	{
		WinSteak = 0;
		DailyScore = new Dictionary<int, int>();
	}

	/// <summary>
	/// Adds to the day's existing total instead of replacing it, so AddScore(2, 20) twice leaves
	/// DailyScore[2] at 40.
	/// </summary>
	public void AddScore(int day, int score)
	{
		if (DailyScore.ContainsKey(day))
		{
			DailyScore[day] += score;
		}
		else
		{
			DailyScore.Add(day, score);
		}
	}

}
