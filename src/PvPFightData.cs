/*
 * Plain mutable record of one PvP fight's state, defaulting to one-versus-one mode with no active
 * potion; nothing here keeps its lists in step with the fight number.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PvPFightData
{
	public int m_currFightNo;
	public ePvPResult eResult;
	public ePVPMode m_eSelectedPVPMode = ePVPMode.ONE_VS_ONE;
	public ePotion m_eActivePotionType = ePotion.NONE;
	public int totalScore;
	public bool isPerfectWin;
	public int playerTotalRank;
	public List<PlayerRobotInfo> selectedRobots = new List<PlayerRobotInfo>();
	public List<int> m_listResult = new List<int> ();
	public List<int> m_listScore = new List<int> ();
	public string timeStamp;
}
