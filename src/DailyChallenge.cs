using System;
using UnityEngine;

/// <summary>
/// The daily challenge: one objective a day (day N since m_StartDate, "d-m-y", picks objective
/// N mod count), a score that fights add to, and milestones reached by that score. Progress is
/// kept in prefs for the day it belongs to and starts over on the next day.
/// </summary>
public class DailyChallenge
{
	public DailyChallengeSO m_objDailyChallengeSO;
	public int m_iCurrObjectiveID;
	public int m_iCurrChallengeCat;
	public int m_iCurrMilestone = -1;
	public int m_iObjectiveCurrScore;
	public int m_iObjectiveTotalScore;
	public DateTime m_objDayEndTimer;
	public int iHour;
	public int iMin;
	public int iSec;

	int m_iDay;
	int m_iClaimedMilestones;
	static DailyChallenge m_objInstance = null;

	public static DailyChallenge Instance
	{
		get
		{
			if (m_objInstance == null)
			{
				m_objInstance = new DailyChallenge();
			}
			return m_objInstance;
		}
	}

	DailyChallenge()
	{
		m_objDailyChallengeSO = (DailyChallengeSO)Resources.Load("DailyChallenge/DailyChallengeSO", typeof(DailyChallengeSO));
		if (m_objDailyChallengeSO == null)
		{
			m_objDailyChallengeSO = ScriptableObject.CreateInstance<DailyChallengeSO>();
		}
		CheckAndUpdateTheChallenge();
	}

	DateTime StartDate
	{
		get
		{
			string[] arrDate = Globals.Split(m_objDailyChallengeSO.m_StartDate, '-');
			if (arrDate.Length < 3)
			{
				return Globals.GetDateTime().Date;
			}
			return new DateTime(Globals.ConvertToInt(arrDate[2]), Globals.ConvertToInt(arrDate[1]), Globals.ConvertToInt(arrDate[0]), iHour, iMin, iSec);
		}
	}

	/// <summary>
	/// Starts the day over when the saved progress belongs to another day, else reads it back.
	/// </summary>
	public void CheckAndUpdateTheChallenge()
	{
		int iDay = Math.Max(0, (int)(Globals.GetDateTime() - StartDate).TotalDays);
		if (!CustomPlayerPref.HasKey("DC_Day") || CustomPlayerPref.GetInt("DC_Day") != iDay)
		{
			ResetDailyChallenge();
			return;
		}
		m_iDay = iDay;
		m_iObjectiveTotalScore = CustomPlayerPref.GetInt("DC_Score");
		m_iClaimedMilestones = CustomPlayerPref.GetInt("DC_Claimed");
		UpdateState();
	}

	public void ResetDailyChallenge()
	{
		m_iDay = Math.Max(0, (int)(Globals.GetDateTime() - StartDate).TotalDays);
		m_iObjectiveTotalScore = 0;
		m_iObjectiveCurrScore = 0;
		m_iClaimedMilestones = 0;
		CustomPlayerPref.SetInt("DC_Day", m_iDay, true);
		CustomPlayerPref.SetInt("DC_Score", 0, true);
		CustomPlayerPref.SetInt("DC_Claimed", 0, true);
		UpdateState();
	}

	void UpdateState()
	{
		int iObjectives = m_objDailyChallengeSO.m_listObjectives.Count;
		m_iCurrObjectiveID = iObjectives > 0 ? m_iDay % iObjectives : 0;
		m_iCurrChallengeCat = m_iCurrObjectiveID;
		m_objDayEndTimer = StartDate.AddDays(m_iDay + 1);
		m_iCurrMilestone = m_objDailyChallengeSO.m_listMilestone.FindIndex(m => m.m_MilestoneScore > m_iObjectiveTotalScore);
		if (m_iCurrMilestone == -1 && m_objDailyChallengeSO.m_listMilestone.Count > 0)
		{
			m_iCurrMilestone = m_objDailyChallengeSO.m_listMilestone.Count;
		}
	}

	public bool AllMilestonesAchieved()
	{
		return m_iCurrMilestone >= m_objDailyChallengeSO.m_listMilestone.Count;
	}

	public bool IsMilestonesAchieved(int iMilestone)
	{
		return iMilestone < m_iClaimedMilestones;
	}

	/// <summary>
	/// Adds a won fight's score (the daily-objective score plus the BYOR or legend score); true when
	/// a new milestone was reached.
	/// </summary>
	public bool UpdateScore()
	{
		eScoringCnd eRobotCnd = Globals.playerRobot != null && Globals.playerRobot.IsCustomRobot ? eScoringCnd.BYOR : eScoringCnd.LEGEND;
		m_iObjectiveCurrScore = 0;
		foreach (ScoreInfo objScore in m_objDailyChallengeSO.m_listScore)
		{
			if (objScore.m_ScoreCnd == eScoringCnd.COMPLETE_DAILY_OBJECTIVE || objScore.m_ScoreCnd == eRobotCnd)
			{
				m_iObjectiveCurrScore += objScore.m_Score;
			}
		}
		int iPrevMilestone = m_iCurrMilestone;
		m_iObjectiveTotalScore += m_iObjectiveCurrScore;
		CustomPlayerPref.SetInt("DC_Score", m_iObjectiveTotalScore, true);
		UpdateState();
		return m_iCurrMilestone > iPrevMilestone;
	}

	/// <summary>
	/// Marks every milestone reached so far as claimed.
	/// </summary>
	public void UpdateMilestonesInPrefs()
	{
		m_iClaimedMilestones = m_iCurrMilestone;
		CustomPlayerPref.SetInt("DC_Claimed", m_iClaimedMilestones, true);
	}

	public RewardSet GetRewardSet()
	{
		int iSets = m_objDailyChallengeSO.m_listRewardSets.Count;
		return iSets > 0 ? m_objDailyChallengeSO.m_listRewardSets[m_iCurrObjectiveID % iSets] : new RewardSet();
	}
}
