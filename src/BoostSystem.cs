/*
 * Tracks three boost slots for the player and three for the AI opponent, with
 * eTappableBuff.INVALID marking an empty slot. Player slots are persisted through CustomPlayerPref
 * under the keys "Player_Boost0" to "Player_Boost2"; AI slots live only in memory.
 */
using UnityEngine;

public class BoostSystem  {
	
	/// <summary>
	/// Every loop runs to this count, so it must not exceed the length of the two arrays.
	/// </summary>
	private int MAX_BOOST_COUNT = 3;
	
	public eTappableBuff[] m_PlayerBoosts = new eTappableBuff[3] ;
	public eTappableBuff[] m_AIBoosts = new eTappableBuff[3];
	
	// Use this for initialization

	public BoostSystem()
	{
		for(int i = 0; i < MAX_BOOST_COUNT; i++)
		{
			m_PlayerBoosts[i] = eTappableBuff.INVALID;
			m_AIBoosts[i] = eTappableBuff.INVALID;
		}
	}
	
	void Start () 
	{
		
	}
	
	/// <summary>
	/// A missing key is written back as INVALID, so after this call all three keys exist.
	/// </summary>
	public void LoadBoostsFromPref()
	{
		for(int i = 0; i < MAX_BOOST_COUNT; i++)
		{
			if(!CustomPlayerPref.HasKey("Player_Boost" + i))
			{
				m_PlayerBoosts[i] = eTappableBuff.INVALID;
				CustomPlayerPref.SetInt("Player_Boost" + i, (int)m_PlayerBoosts[i],true); //for secure ,fix
			}
			else
			{
				m_PlayerBoosts[i] = (eTappableBuff)CustomPlayerPref.GetInt("Player_Boost" + i) ;
			}
		}
	}
	
	public void SavePlayerBoostsToPref()
	{
		for(int i = 0; i < MAX_BOOST_COUNT; i++)
		{
			CustomPlayerPref.SetInt("Player_Boost" + i, (int)m_PlayerBoosts[i],true); //for secure, fix
		}
	}
	
	/// <summary>
	/// Rereads the slot from prefs on every call, overwriting the in-memory value, and creates the
	/// key as INVALID if it is missing. An index outside 0..2 throws IndexOutOfRangeException.
	/// </summary>
	public eTappableBuff GetPlayerBoost(int index)
	{
		if(!CustomPlayerPref.HasKey("Player_Boost" + index))
			{
				m_PlayerBoosts[index] = eTappableBuff.INVALID;
				CustomPlayerPref.SetInt("Player_Boost" + index, (int)m_PlayerBoosts[index],true); //for secure ,fix
			}
			else
			{
				m_PlayerBoosts[index] = (eTappableBuff)CustomPlayerPref.GetInt("Player_Boost" + index) ;
			}
		
		return m_PlayerBoosts[index];
	}
	
	public void SavePlayerBoost(int index,eTappableBuff buff)
	{
		m_PlayerBoosts[index] = buff;
		CustomPlayerPref.SetInt("Player_Boost" + index, (int)m_PlayerBoosts[index],true); //for secure ,fix
	}
	
	public void UpdateOpponentBoost(int index, eTappableBuff buff)
	{
		m_AIBoosts[index] = buff;
	}
	
	/// <summary>
	/// Clears every slot that holds buff, in memory only; call SavePlayerBoostsToPref to persist
	/// the change.
	/// </summary>
	public void RemovePlayerBoost(eTappableBuff buff)
	{
		for(int i = 0; i < MAX_BOOST_COUNT; i++)
		{
			if(m_PlayerBoosts[i] == buff)
				m_PlayerBoosts[i] = eTappableBuff.INVALID;
		}
	}
	
	/// <summary>
	/// Returns the first matching slot, or -1 when no slot holds buff.
	/// </summary>
	public int GetPlayerBoostIndex(eTappableBuff buff)
	{
		for(int i = 0; i < MAX_BOOST_COUNT; i++)
		{
			if(m_PlayerBoosts[i] == buff)
				return i;
		}
		return -1;
	}
	
	public int GetPlayerBoostCount()
	{
		int num = 0;
		for(int i = 0; i < MAX_BOOST_COUNT; i++)
		{
			if(m_PlayerBoosts[i] != eTappableBuff.INVALID)
				num++;
		}
		return num;
	}
	
	public int GetAIBoostCount()
	{
		int num = 0;
		for(int i = 0; i < MAX_BOOST_COUNT; i++)
		{
			if(m_AIBoosts[i] != eTappableBuff.INVALID)
				num++;
		}
		return num;
	}
	
	
	
	public void RemoveALLAIBoost()
	{
		for(int i = 0; i < MAX_BOOST_COUNT; i++)
		{
			m_AIBoosts[i] = eTappableBuff.INVALID;
		}
	}

}
