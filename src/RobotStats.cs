/*
 * Tracks fight counts for three scopes (global, local, career) and rip-off attempts, plus a
 * running earning total. The set methods take a total and a win or success count and derive losses
 * as the difference. The increment methods raise the total together with the win or loss count, so
 * total = wins + losses holds as long as the sets did. For example, setLocalFightsData(10, 7)
 * gives 3 losses, and a following IncrementLocalLoseFights makes the total 11 and the losses 4.
 */
using UnityEngine;

public class RobotStats
{
	int m_Global_WinFightCnt;
	int m_Global_LoseFightCnt;
	int m_Global_TotalFightCnt;
	
	int m_Local_WinFightCnt;
	int m_Local_LoseFightCnt;
	int m_Local_TotalFightCnt;
	
	int m_Career_WinFightCnt;
	int m_Career_LoseFightCnt;
	int m_Career_TotalFightCnt;
	
	int m_RipOff_SucessCnt;
	int m_RipOff_FailCnt;
	int m_RipOff_TotalCnt;
	
	int m_totalEarning;
	
	public RobotStats()
	{

	}
	public void setGlobalFightsData(int iGlobal_TotalFightCnt, int iGlobal_WinFightCnt)
	{
		m_Global_TotalFightCnt = iGlobal_TotalFightCnt;
		m_Global_WinFightCnt = iGlobal_WinFightCnt;
		// Losses are never passed in. With a total of 5 and 2 wins, losses become 3; a win count
		// above the total gives a negative loss count.
		m_Global_LoseFightCnt = m_Global_TotalFightCnt - m_Global_WinFightCnt;
	}
	
	public void setLocalFightsData(int iTotalFightCnt, int iWinFightCnt)
	{
		m_Local_TotalFightCnt = iTotalFightCnt;
		m_Local_WinFightCnt = iWinFightCnt;
		m_Local_LoseFightCnt = m_Local_TotalFightCnt - m_Local_WinFightCnt;
	}

	public void setCareerFightsData(int iTotalFightCnt, int iWinFightCnt)
	{
		m_Career_TotalFightCnt = iTotalFightCnt;
		m_Career_WinFightCnt = iWinFightCnt;
		m_Career_LoseFightCnt = m_Career_TotalFightCnt - m_Career_WinFightCnt;
	}


	public void setRipOffFightsData(int iRipOffTotalCnt, int iRipOffSucessCnt)
	{
		m_RipOff_TotalCnt = iRipOffTotalCnt;
		m_RipOff_SucessCnt = iRipOffSucessCnt;
		m_RipOff_FailCnt = m_RipOff_TotalCnt - m_RipOff_SucessCnt;
	}
	
	/// <summary>
	/// Replaces the total, while AddTotalEarning accumulates onto it.
	/// </summary>
	public void setTotalEarning(int iTotalEarning)
	{
		m_totalEarning = iTotalEarning;
	}

	public void AddTotalEarning(int iTotalEarning)
	{
		m_totalEarning += iTotalEarning;
	}

	public int getGlobalTotalNoOfFights
	{
		get
		{
			return m_Global_TotalFightCnt;
		}
	}
	
	public int getGlobalWinFights
	{
		get
		{
			return m_Global_WinFightCnt;
		}
	}
	
	public int getGlobalLoseFights
	{
		get
		{
			return m_Global_LoseFightCnt;
		}
	}
	
	/// <summary>
	/// Private so that a total only rises together with a win or a loss.
	/// </summary>
	void IncrementGlobalTotalNoOfFights()
	{
		m_Global_TotalFightCnt++;
	}
	
	public void IncrementGlobalWinFights()
	{
		IncrementGlobalTotalNoOfFights();
		m_Global_WinFightCnt++;
	}
	
	public void IncrementGlobalLoseFights()
	{
		IncrementGlobalTotalNoOfFights();
		m_Global_LoseFightCnt++;
	}
	
	public int getLocalTotalNoOfFights
	{
		get
		{
			return m_Local_TotalFightCnt;
		}
	}
	
	public int getLocalWinFights
	{
		get
		{
			return m_Local_WinFightCnt;
		}
	}
	
	public int getLocalLoseFights
	{
		get
		{
			return m_Local_LoseFightCnt;
		}
	}
	
	void IncrementLocalTotalNoOfFights()
	{
		m_Local_TotalFightCnt++;
	}
	
	public void IncrementLocalWinFights()
	{
		IncrementLocalTotalNoOfFights();
		m_Local_WinFightCnt++;
	}
	
	public void IncrementLocalLoseFights()
	{
		IncrementLocalTotalNoOfFights();
		m_Local_LoseFightCnt++;
	}

	public int getCareerTotalNoOfFights
	{
		get
		{
			return m_Career_TotalFightCnt;
		}
	}
	
	public int getCareerWinFights
	{
		get
		{
			return m_Career_WinFightCnt;
		}
	}
	
	public int getCareerLoseFights
	{
		get
		{
			return m_Career_LoseFightCnt;
		}
	}
	
	void IncrementCareerTotalNoOfFights()
	{
		m_Career_TotalFightCnt++;
	}
	
	public void IncrementCareerWinFights()
	{
		IncrementCareerTotalNoOfFights();
		m_Career_WinFightCnt++;
	}
	
	public void IncrementCareerLoseFights()
	{
		IncrementCareerTotalNoOfFights();
		m_Career_LoseFightCnt++;
	}
	
	public int getRipOffTotalCount
	{
		get
		{
			return m_RipOff_TotalCnt;
		}
	}
	
	public int getRipOffSucessCount
	{
		get
		{
			return m_RipOff_SucessCnt;
		}
	}
	
	public int getRipOfFailCount
	{
		get
		{
			return m_RipOff_FailCnt;
		}
	}
	
	/// <summary>
	/// Success and failure both raise the rip-off total through IncrementRipOfFights.
	/// </summary>
	public void IncrementSucessRipOffFights()
	{
		IncrementRipOfFights();
		m_RipOff_SucessCnt++;
	}
	
	public void IncrementFailRipOffFights()
	{
		IncrementRipOfFights();
		m_RipOff_FailCnt++;
	}
	
	void IncrementRipOfFights()
	{
		m_RipOff_TotalCnt++;		
	}
	
	public int getTotalEarning
	{
		get
		{
			return m_totalEarning;
		}
	}
}
