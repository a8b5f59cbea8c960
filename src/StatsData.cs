/*
 * Keeps running player statistics in a lazily created singleton, loaded from CustomPlayerPref keys
 * on first access and written back key by key. FightCompleted and MPFightCompleted are the entry
 * points after a match: they advance the counters, and FightCompleted persists its group through
 * SaveStatsToPref. Grind currency, robots owned and championship belts are each written to their
 * own key by their own updater, so SaveStatsToPref does not cover them. Some values, such as the
 * buff flag and the background time, live only in memory here.
 */
using UnityEngine;

/**
 * Class that holds all the stats
 */
public class StatsData
{
    private static StatsData instance;

    private int m_iTotalNoOfFights; 
    private int m_iTotalNoOfFightsWon; 
    private int m_iTotalNoOfFightsWonWithBuff ;
    private int m_iTotalNoOfSuccessiveFightsWon;
    /// <summary>
    /// Init does not read this and SaveStatsToPref does not write it, so it starts at zero each
    /// session unless set through its property.
    /// </summary>
    private float m_iTotalTimeSpanBackGndInSecs;
    private int m_iTotalGrindCurrencyEarnedCoin;
    private int m_iTotalGrindCurrencyEarnedCash;
    private int m_iTotalRobotBought;
    private float m_iBestKnockOutTime;
    private int m_iPerfectKnockOut;
    private int m_iTotalRipOffs;
    private int m_iTotalChampionshipBelts;
    /// <summary>
    /// Callers set this before a fight and FightCompleted consumes it on a win; it is not loaded or
    /// saved, so it does not survive a restart.
    /// </summary>
    private bool m_bIsBuffEquip;
    private int m_iFbShare_ResultScreen;
    private int m_iFbShare_EnergyCore;
    private int m_iFbShare_SnapShot;
    private int m_iTotalNoOfFightsWonInMP;
    private int m_iTotalNoOfFightsPlayedInMP;

    /// <summary>
    /// Loading in the constructor means the first Instance access reads every stored stat before
    /// any counter is changed.
    /// </summary>
    private StatsData()
    {
        Init();
    }

    public static StatsData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StatsData();
            }
            return instance;
        }
    }


    /// <summary>
    /// The three share counters change in memory only and reach prefs the next time SaveStatsToPref
    /// runs, for example at the end of FightCompleted.
    /// </summary>
    public int TotalNoOfFbShareResultScreen
    {
        get { return m_iFbShare_ResultScreen; }
        set { m_iFbShare_ResultScreen = value;}
    }

    public int TotalNoOfbShareEnergyCore
    {
        get { return m_iFbShare_EnergyCore; }
        set { m_iFbShare_EnergyCore = value;}
    }

    public int TotalNoOfbShareSnapShot
    {
        get { return m_iFbShare_SnapShot; }
        set { m_iFbShare_SnapShot = value;}
    }


    public bool IsBuffEquiped
    {
        get { return m_bIsBuffEquip; }
        set { m_bIsBuffEquip = value;}
    }


    public int TotalNoOfFights
    {
        get { return m_iTotalNoOfFights; }
    }

    public int TotalNoOfFightsWon
    {
        get { return m_iTotalNoOfFightsWon; }
    }

    public int TotalNoOfSuccessiveFightsWon
    {
        get { return m_iTotalNoOfSuccessiveFightsWon; }
    }

    public int TotalNoOfFightsWonWithBuff
    {
        get { return m_iTotalNoOfFightsWonWithBuff; }
        set { m_iTotalNoOfFightsWonWithBuff = value; }
    }

   

    public float TotalTimeSpanBackGndInSecs
    {
        get { return m_iTotalTimeSpanBackGndInSecs; }
        set { m_iTotalTimeSpanBackGndInSecs = value; }
    }

    public float BestKnockOutTime
    {
        get { return m_iBestKnockOutTime; }
    }

    public int TotalGrindCurrencyEarnedCoin
    {
        get { return m_iTotalGrindCurrencyEarnedCoin; }
    }

    public int TotalGrindCurrencyEarnedCash
    {
        get { return m_iTotalGrindCurrencyEarnedCash; }
    }

    /// <summary>
    /// Computed live from the owned robot list plus the custom robot count, not from the stored
    /// m_iTotalRobotBought field, which UpdateRobotOwned fills from the owned list alone.
    /// </summary>
    public int TotalRobotBought
    {
        get { return COwnedRobotsInfo.Instance.GetOwnedRobotsList().Count + Globals.GetNoOfCustomRobotsOwnedCountForStats(); }
    }

    public int PerfectKnockOut
    {
        get { return m_iPerfectKnockOut; }
    }

    public int TotalRipOffs
    {
        get { return m_iTotalRipOffs; }
    }

    public int TotalChampionshipBelts
    {
        get { return m_iTotalChampionshipBelts; }
    }

    /// <summary>
    /// Records one single-player fight. Perfect knockouts and rip-offs are counted whether the
    /// fight was won or lost, and the leaderboard time-played update runs on every call.
    /// </summary>
    public void FightCompleted(bool fightWon, float fightTimeInSecs, float userHealth, bool ripOff)
    {
        ++m_iTotalNoOfFights;

        if (fightWon)
        {
            ++m_iTotalNoOfFightsWon;
            ++m_iTotalNoOfSuccessiveFightsWon;

            // A buffed win is counted once and the flag is cleared, so a later win counts toward
            // this total only if the flag is set again.
            if (Instance.IsBuffEquiped)
            {
                Instance.TotalNoOfFightsWonWithBuff ++;
                Instance.IsBuffEquiped = false;
            }
        }
        else
        {
            // A loss resets the winning streak: three wins then a loss leaves the streak at 0
            // while total wins stays at 3.
            m_iTotalNoOfSuccessiveFightsWon = 0;
        }

        // Leader board:
        Leaderboard.Instance.UpdateLeaderboard_TimePlayed((int)CustomRealTimer.getCustomRealTime());
        // For Winning_wo_danger
        if (userHealth >= 100)
        {
            ++m_iPerfectKnockOut;
        }

        if (ripOff)
        {
            m_iTotalRipOffs ++;
        }

        if (fightWon)
        {
            // Check for the best knock out time. if less than the best knockout time then update.
            if ((m_iBestKnockOutTime > fightTimeInSecs) || (m_iBestKnockOutTime == 0.0f))
            {
                // A stored 0 means there is no best time yet, so the first win always sets it.
                // After that only a faster win replaces it: with a best of 45, a win in 30 gives
                // 30, while a win in 50 leaves 45.
                m_iBestKnockOutTime = fightTimeInSecs;
            }
        }

        SaveStatsToPref();
    }

    /// <summary>
    /// Adds to a lifetime total rather than replacing it, and writes the new total at once.
    /// </summary>
    public void SetGrindCurrencyEarnedCoin(int val)
    {
        m_iTotalGrindCurrencyEarnedCoin += val;
        CustomPlayerPref.SetInt("Stats_TotalGrindCurrencyEarned", m_iTotalGrindCurrencyEarnedCoin, true);
    }

    public void SetGrindCurrencyEarnedCash(int val)
    {
        m_iTotalGrindCurrencyEarnedCash += val;
        CustomPlayerPref.SetInt("Stats_TotalGrindCurrencyEarnedCash", m_iTotalGrindCurrencyEarnedCash, true);
    }

    public void UpdateRobotOwned()
    {
        m_iTotalRobotBought = COwnedRobotsInfo.Instance.GetOwnedRobotsList().Count;
        CustomPlayerPref.SetInt("Stats_TotalRobotBought", m_iTotalRobotBought, true);
    }

    /// <summary>
    /// Replaces the stored value with the current unlocked-achievement count instead of
    /// incrementing it.
    /// </summary>
    public void UpdateTotalChampionshipBelts()
    {
        m_iTotalChampionshipBelts = Achievement.Instance.NoOfAchievemntUnlocked();
        CustomPlayerPref.SetInt("Stats_TotalChampionshipBelts", m_iTotalChampionshipBelts, true);
    }

    /// <summary>
    /// Public, so state can be reloaded from prefs; doing so overwrites any in-memory counters not
    /// yet saved.
    /// </summary>
    public void Init()
    {
        m_iTotalNoOfFights = CustomPlayerPref.GetInt("Stats_TotalNoOfFights");
        m_iTotalNoOfFightsWon = CustomPlayerPref.GetInt("Stats_TotalNoOfFightsWon");
        m_iTotalGrindCurrencyEarnedCoin = CustomPlayerPref.GetInt("Stats_TotalGrindCurrencyEarned");
        m_iTotalGrindCurrencyEarnedCash = CustomPlayerPref.GetInt("Stats_TotalGrindCurrencyEarnedCash");
        m_iTotalRobotBought = CustomPlayerPref.GetInt("Stats_TotalRobotBought");
        m_iBestKnockOutTime = CustomPlayerPref.GetFloat("Stats_BestKnockOutTime");
        m_iPerfectKnockOut = CustomPlayerPref.GetInt("Stats_PerfectKnockOut");
        m_iTotalRipOffs = CustomPlayerPref.GetInt("Stats_TotalRipOffs");
        m_iTotalChampionshipBelts = CustomPlayerPref.GetInt("Stats_TotalChampionshipBelts");
        m_iTotalNoOfSuccessiveFightsWon = CustomPlayerPref.GetInt("Stats_SuccessiveFightsWon");
        m_iTotalNoOfFightsWonWithBuff = CustomPlayerPref.GetInt("Stats_FightsWon_Buff");
		
		m_iTotalNoOfFightsWonInMP    = CustomPlayerPref.GetInt("Stats_TotalNoOfFightsWonInMP");
		m_iTotalNoOfFightsPlayedInMP = CustomPlayerPref.GetInt("Stats_TotalNoOfFightsPlayedInMP");

        m_iFbShare_ResultScreen = CustomPlayerPref.GetInt("fshare_rs");
        m_iFbShare_EnergyCore = CustomPlayerPref.GetInt("fshare_ec");
        m_iFbShare_SnapShot = CustomPlayerPref.GetInt("fshare_snap");
    }

    /// <summary>
    /// Writes only the fight counters, the best time and the share counters; MP counters, grind
    /// currency, robots owned and belts are persisted by their own methods.
    /// </summary>
    public void SaveStatsToPref()
    {
        CustomPlayerPref.SetInt("Stats_TotalNoOfFights", m_iTotalNoOfFights, true);
        CustomPlayerPref.SetInt("Stats_TotalNoOfFightsWon", m_iTotalNoOfFightsWon, true);
        CustomPlayerPref.SetFloat("Stats_BestKnockOutTime", m_iBestKnockOutTime, true);
        CustomPlayerPref.SetInt("Stats_PerfectKnockOut", m_iPerfectKnockOut, true);
        CustomPlayerPref.SetInt("Stats_TotalRipOffs", m_iTotalRipOffs, true);
        CustomPlayerPref.SetInt("Stats_SuccessiveFightsWon", m_iTotalNoOfSuccessiveFightsWon, true);
        CustomPlayerPref.SetInt("Stats_FightsWon_Buff", m_iTotalNoOfFightsWonWithBuff, true);

        CustomPlayerPref.SetInt("fshare_rs", m_iFbShare_ResultScreen, true);
        CustomPlayerPref.SetInt("fshare_ec", m_iFbShare_EnergyCore, true);
        CustomPlayerPref.SetInt("fshare_snap", m_iFbShare_SnapShot, true);
    }
    
    public int TotalNoOfFightsWonInMP
    {
        get { return m_iTotalNoOfFightsWonInMP; }
    }

    public int TotalNoOfFightsPlayedInMP
    {
        get { return m_iTotalNoOfFightsPlayedInMP; }
    }

    /// <summary>
    /// The played count is written on every call and the won count only when it changes, so both
    /// keys stay in step with memory without a SaveStatsToPref call.
    /// </summary>
    public void MPFightCompleted(bool fightWon)
    {
		// This will tell us number of fights played in MP
        m_iTotalNoOfFightsPlayedInMP ++;
		
        if (fightWon)
        {
			// This will tell us number of fights won in MP
            m_iTotalNoOfFightsWonInMP ++;
            CustomPlayerPref.SetInt("Stats_TotalNoOfFightsWonInMP", m_iTotalNoOfFightsWonInMP, true);
        }

        CustomPlayerPref.SetInt("Stats_TotalNoOfFightsPlayedInMP", m_iTotalNoOfFightsPlayedInMP, true);
    }
}
