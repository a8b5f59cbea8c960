/*
 * Serializable asset data for a daily challenge: a start date string, objectives with a condition
 * and a parameter, scoring conditions with points, and milestone numbers with score thresholds. It
 * also holds keyed reward sets. Each RewardSet holds RewardList entries, and each of those holds
 * RewardItem entries, giving two levels of grouping.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DailyChallengeSO : ScriptableObject
{	
	public string									m_StartDate=string.Empty;


	public List<ObjectiveInfo>						m_listObjectives	= new List<ObjectiveInfo>();
	public List<MilestoneInfo>						m_listMilestone		= new List<MilestoneInfo>();
	public List<ScoreInfo>							m_listScore			= new List<ScoreInfo>();
	public List<RewardSet>							m_listRewardSets	= new List<RewardSet>();
}

[System.Serializable]
public class ObjectiveInfo
{	
	public Ch_FtRw_Const		m_ChallengeCnd;

	public string												m_CndParam;
	
}

[System.Serializable]
public class ScoreInfo
{
	public eScoringCnd										m_ScoreCnd;
	public int												m_Score;
}


[System.Serializable]
public class MilestoneInfo
{
	public int												m_MilestoneNo;
	public int												m_MilestoneScore;
}

[System.Serializable]
public class RewardSet
{
	public string							m_SetKey=string.Empty;
	public List<RewardList>					m_listRewadItem=new List<RewardList>();
}

[System.Serializable]
public class RewardList
{
	public List<RewardItem>					m_listRewadItem=new List<RewardItem>();
}
