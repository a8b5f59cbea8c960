/*
 * Tracks a battery that fights draw from and that refills one unit per fixed interval of real
 * time. Level, max level and last refill time are saved through CustomPlayerPref. The constructor
 * sets the max level and refill interval from stored prefs or the recharge pricing item, then
 * restores the saved level. Call UpdateBatteryLevel to credit elapsed time and to refresh the wait
 * seconds that WaitTime and GiveFullBatteryWaitSecs read. The consume and fill methods record
 * start and end indexes, and a consumed or made-full flag, for display code to read and reset.
 */
using System;

public class RobotBattery
{
	// Member Variables.
	
	int[]   m_iBatteryConsumeQtyInMode = new int[11] {0,1,1,1,1,1,1,1,1,1,1};
	int     m_iLevel;
	public int      m_iShowLevel;
	
	int		m_iBatteryLevelFillingTime	= 900;
	
	
	/// <summary>
	/// Ticks at which the refill clock last restarted; 0 when no value was stored.
	/// </summary>
	long	m_fLastFillingTick	= 0;
	/// <summary>
	/// Seconds until the next unit, as of the latest UpdateBatteryLevel call; never negative.
	/// </summary>
	int		m_waitSec;
	
	
	int             m_maxBatteryLevel;
	int 			m_IsFastRechargeEnable;
	
	int	 m_iStartBatteryIndex;
	int  m_iEndBatteryIndex;
	
	bool m_bBatteryConsumed;
	bool m_bBatteryMadeFull;
	
	string timedelimiter		= ":";

	ZalreLia.PricingTool.Item item;

	System.TimeSpan timeSpan;

	
	// End.
	protected virtual string LevelKey { get { return "userUSER_DEFAULT_BATTERY"; } }
	protected virtual string LastFillingTickKey { get { return "userLastFillingTick"; } }
	protected virtual string MaxLevelKey { get { return "USER_MAX_BATTERY_LEVEL"; } }
	protected virtual string RechargeItemKey { get { return "RECHARGE_BATTERY"; } }
	
	public RobotBattery()
	{
		
		
		int MaxLevel = CustomPlayerPref.GetInt(MaxLevelKey);
		// A stored max of 0 falls back to the recharge item's Price1, or to 5 when the item is
		// absent or Price1 is -1.
		if(MaxLevel == 0)
		{

				if(Globals.virtualItems != null)
				{
					item = Globals.virtualItems.GetItem(RechargeItemKey);
				}

			if(item == null)
				m_maxBatteryLevel = 5;
			else
			{
				if(item.Price1 == -1f)
					m_maxBatteryLevel = 5;
				else
					m_maxBatteryLevel = Convert.ToInt32(item.Price1);
			}
		}
		else
		{
			m_maxBatteryLevel = MaxLevel;
		}

				// Looked up again because the first lookup runs only when no max was stored;
				// Price3 supplies the interval, with 900 seconds as the fallback.
				if(Globals.virtualItems != null)
				{
					item = Globals.virtualItems.GetItem(RechargeItemKey);
				}

		if(item == null)
			m_iBatteryLevelFillingTime = 900;
		else
		{
			if(item.Price3 == -1f)
				m_iBatteryLevelFillingTime = 900;
			else
				m_iBatteryLevelFillingTime = Convert.ToInt32(item.Price3);
		}
		
		// The fast-recharge pref, read fresh on each access, replaces any interval with 2 seconds.
		if ( this.IsFastRechargeEnable == 1 )
		{
			m_iBatteryLevelFillingTime = 2;
		}
		
		m_iLevel = CustomPlayerPref.GetInt(LevelKey);
		string str = CustomPlayerPref.GetString(LastFillingTickKey);
		
		// No stored tick means the battery has never been drawn, so it starts full.
		if( str == string.Empty )
		{
			m_fLastFillingTick = 0;
			m_iLevel = m_maxBatteryLevel;
		}
		else
		{
			m_fLastFillingTick = Convert.ToInt64(str);
		}
		
		m_iShowLevel = m_iLevel;
	}
	
	
	private void IncrementBatteryLevelByValue(int iVal)
	{
		m_iLevel += iVal;
		
		if (m_iLevel > m_maxBatteryLevel)
		{
			m_iLevel = m_maxBatteryLevel;
		}
		CustomPlayerPref.SetInt(LevelKey, m_iLevel, true);
	}
	
	public void SetBatteryLevel(int iVal)
	{
		m_iLevel = iVal;
		
		if(m_iLevel > m_maxBatteryLevel)
		{
			m_iLevel = m_maxBatteryLevel;
		}
		
		CustomPlayerPref.SetInt(LevelKey, m_iLevel, true); 
	}
	
	public int BatteryRequiredForFight(eGameModes mode) 
	{
		return m_iBatteryConsumeQtyInMode[(int)mode];
	}
	
	public void SetBatteryRequiredForFight(eGameModes mode, int val)
	{
		m_iBatteryConsumeQtyInMode[(int)mode] = val;
	}
	
	public void WaitTime (ref string time)
	{
		if (m_iLevel == m_maxBatteryLevel)
		{
			time = string.Empty;
		}
		else
		{
			timeSpan = System.TimeSpan.FromSeconds ((double)(this.m_waitSec));
			
			time = string.Empty 
				+ ((timeSpan.Minutes < 10) ? "0" + timeSpan.Minutes.ToString() : timeSpan.Minutes.ToString()) + timedelimiter
				+ ((timeSpan.Seconds < 10) ? "0" + timeSpan.Seconds.ToString() : timeSpan.Seconds.ToString());
		}
	}
	
	public bool UpdateBatteryLevel() // Replenish Battery
	{
		if (BatteryLevel < m_maxBatteryLevel)
		{
			int prevBatteryLevel = BatteryLevel;
			
			long currentTicks = Globals.GetDateTime().Ticks;
			// With a 900 s interval and 2000 s elapsed, m_waitSec is 0 and the loop adds units
			// below; with 300 s elapsed, m_waitSec is 600 and false is returned.
			long totalsecs = (long)TimeSpan.FromTicks(currentTicks - m_fLastFillingTick).TotalSeconds ;
			m_waitSec = (m_iBatteryLevelFillingTime - (int)totalsecs) > 0 ?
				(m_iBatteryLevelFillingTime - (int)totalsecs) : 0;    // Max(0, value) i.e if int value is -1 then it will return 0
			
			// The comparison is strict, so exactly one interval elapsed adds no unit.
			while (totalsecs > m_iBatteryLevelFillingTime)
			{
				totalsecs -= m_iBatteryLevelFillingTime; // finding extra seconds
				IncrementBatteryLevelByValue(1);		// one value is added Battery level
				// Reaching max returns without saving a new tick; ConsumeBatteryLevelByValue
				// restarts the clock when drawing from full.
				if (BatteryLevel == m_maxBatteryLevel)
				{
					m_iStartBatteryIndex	=prevBatteryLevel;
					m_iEndBatteryIndex		= BatteryLevel;
					totalsecs = 0;
					
					return true;
				}
				// At level 2 of 5 with 2000 s elapsed, two units are added and 200 s remain, so
				// the tick moves to 200 s before now to keep that part-interval.
				if (totalsecs <= m_iBatteryLevelFillingTime)
				{
					m_iStartBatteryIndex	=	prevBatteryLevel;
					m_iEndBatteryIndex		= BatteryLevel;
					m_fLastFillingTick = Globals.GetDateTime().AddSeconds(-totalsecs).Ticks;
					CustomPlayerPref.SetString(LastFillingTickKey, m_fLastFillingTick.ToString(), true); // extra seconds subtracted from current time;
					return true;
				}
			}
		}
		return false;
	}
	
	public void FillFullBattery()
	{
		m_iStartBatteryIndex	= BatteryLevel;
		SetBatteryLevel(this.MaxBatteryLevel);
		m_iEndBatteryIndex		= BatteryLevel;
		this.BatteryMadeFull	= true;
	}
	
	public void ConsumeBatteryLevelByValue(int iVal, bool bShowAnimation = true)
	{
		// Drawing from a full battery starts the refill clock at this moment.
		if (BatteryLevel == m_maxBatteryLevel) // first time decrease battery
		{
			m_fLastFillingTick = Globals.GetDateTime().Ticks;
			CustomPlayerPref.SetString(LastFillingTickKey, m_fLastFillingTick.ToString(), true);
		}
		
		if (BatteryLevel - iVal >= 0)
		{
			// End holds the old level and start the new one: drawing 1 from 5 gives end 5, start
			// 4. With too little charge nothing is drawn, but the level is still saved.
			m_iEndBatteryIndex		= m_iLevel;
			m_iLevel -= iVal;
			m_iStartBatteryIndex	= m_iLevel;
			
			if(bShowAnimation)
			{
				m_bBatteryConsumed	= true;
			}
			
		}
		CustomPlayerPref.SetInt(LevelKey, m_iLevel, true);
	}
	
	public void FillBatteryLevelByValue(int iVal, bool bShowAnimation = true)
	{
		if (m_iLevel >= m_maxBatteryLevel)
		{
			return;
		}
		
		m_iStartBatteryIndex	=	BatteryLevel;
		IncrementBatteryLevelByValue(iVal);
		m_iEndBatteryIndex		=	BatteryLevel;
		
		// Set even when the fill leaves the battery below max, the same flag that FillFullBattery
		// sets.
		this.BatteryMadeFull	=	true;
	}
	
	/// <summary>
	/// Refreshes the wait first. At level 2 of 5 with 300 s left and a 900 s interval, the result
	/// is 300 + 2 × 900 = 2100 s; a full battery gives 0.
	/// </summary>
	public int GiveFullBatteryWaitSecs()
	{
		UpdateBatteryLevel();
		int waitSec		=	0;
		int wBatteryLevel =	BatteryLevel;
		if(BatteryLevel < m_maxBatteryLevel)
		{
			waitSec			+= m_waitSec;
			wBatteryLevel++;
			for(int i = wBatteryLevel; i < m_maxBatteryLevel; i++)
				waitSec += m_iBatteryLevelFillingTime;
			
		}
		return waitSec;
	}
	
	
	//--------------
	// a. Accessor & Mutator
	//--------------
	
	public int BatteryStartIndex
	{
		get { return m_iStartBatteryIndex; }
	}
	
	public int BatteryEndIndex
	{
		get { return m_iEndBatteryIndex; }
	}
	
	public int BatteryLevel
	{
		get { return m_iLevel; }
	}
	
	public bool BatteryMadeFull
	{
		set { m_bBatteryMadeFull = value	; }
		get { return m_bBatteryMadeFull 	; }
	}
	
	public bool BatteryConsumed
	{
		set { m_bBatteryConsumed = value	; }
		get { return m_bBatteryConsumed 	; }
	}
	
	public int MaxBatteryLevel
	{
		set {m_maxBatteryLevel = value; CustomPlayerPref.SetInt(MaxLevelKey, m_maxBatteryLevel, true);}
		get { return m_maxBatteryLevel; }
	}
	
	public void SetBatteryLevelFillingTime(int secs)
	{
		m_iBatteryLevelFillingTime = secs;
	}
	
	public int GetBatteryLevelFillingTime
	{
		get 
		{
			return m_iBatteryLevelFillingTime;
		}
	}
	
	public int IsFastRechargeEnable
	{
		get
		{
			// Read from prefs on every access, so a value stored elsewhere is seen at once.
			m_IsFastRechargeEnable = CustomPlayerPref.GetInt("FastBatteryRecharge");
			return m_IsFastRechargeEnable;
		}
		set
		{
			m_IsFastRechargeEnable = value;
			CustomPlayerPref.SetInt("FastBatteryRecharge", m_IsFastRechargeEnable, true);
			
		}
	}
}
