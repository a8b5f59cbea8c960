/*
 * Holds the current challenge selection in static fields shared by the whole program; both getters
 * look up the fight from ChallengesInfo by category index, challenge key and fight index, so those
 * three must be set first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChStaticData
{
	public static int m_CHCatSelected = -1;
	public static int m_CHFtSelected = 0;
	public static string m_CHSelectedCatKey = string.Empty;
	public static string m_CHSelectedChKey = string.Empty;
	public static string m_CHSelectedFtKey = string.Empty;
	public static bool m_bPlayAnimation = true;
	public static string m_PrvsArenaName = string.Empty;

	public static List<ChFight.ModifierData> GetCurrentChFtMods()
	{
		return ChallengesInfo.Instance.GetFight(m_CHCatSelected, m_CHSelectedChKey, m_CHFtSelected).GetAllMods();
	}

	public static ChFight GetSelectedFt()
	{
		return ChallengesInfo.Instance.GetFight(m_CHCatSelected, m_CHSelectedChKey, m_CHFtSelected);
	}
}
