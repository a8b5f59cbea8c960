using UnityEngine;

/// <summary>
/// This class is used to sync all the leaderboard data in foreground
/// </summary>
public class Leaderboard {
	private int m_PrizeMoneyEarned;			//Prize money earned by user
	private int m_PlayerLevel;				//Player current level
	private int m_RobotOwned;				//Robot owned by payer 
	private int m_TimePlayed;				//Time played by player
	private int m_UpgradesInstalled;		//Total upgrade done by plyaer
    private int m_AchievementPts;           //Total Achievement Earned by Player 
    private int m_OverAllFightPlay;         //Total Fight played by player
    private int m_OverAllCurrencySpent;     //Total Curreny spent by player
    /// <summary>
    /// Lazily created by Instance; the private constructor keeps callers from making a second copy.
    /// </summary>
    public static Leaderboard instance;     //reference to the current class instance

    /// <summary>
    /// To initialzed the varibale of the class
    /// </summary>
    private Leaderboard()
    {
        // Construction initialises Game Center and reads every stored statistic, so the first
        // Instance access does that work.
        Init();
    }

    /// <summary>
    /// To get the reference to the current class instance
    /// </summary>
    public static Leaderboard Instance
    {
        get
        {
            if(instance == null)
                instance = new Leaderboard ();

            return instance;
        }
    }

    /// <summary>
    /// To initialized the game center
    /// </summary>
    public void Init()
    {
        GameCenter.InitGameCenter();
        LoadData();
    }

    /// <summary>
    /// To load data of the leaderboard
    /// </summary>
    void LoadData()
    {
        m_PrizeMoneyEarned = CustomPlayerPref.GetInt ("SP_PME");				//To get value of prize money earned from the local data

        // A new install starts at level 1 rather than the default returned for a missing key.
        if (!CustomPlayerPref.HasKey ("USER_LEVEL")) 
            CustomPlayerPref.SetInt ("USER_LEVEL", 1, true);

        m_PlayerLevel = CustomPlayerPref.GetInt ("USER_LEVEL");											//To get value of user level from the local data

        m_RobotOwned = CustomPlayerPref.GetInt ("Stats_TotalRobotBought");									//To get value of robot own by player from the local data
        // Time played comes from the real-time counter, not from stored prefs, and is truncated to
        // whole units.
        m_TimePlayed = (int)CustomRealTimer.getCustomRealTime ();														//To get value of real time of player

        m_AchievementPts = CustomPlayerPref.GetInt("SP_ACHIEVEMENTPTS");
        m_UpgradesInstalled = CustomPlayerPref.GetInt ("HOF_UPDATES");						//To get value of total upgrade installed from the local install

        m_OverAllFightPlay = CustomPlayerPref.GetInt("OA_FP");                             //To get value of over all fight played from the local install
        m_OverAllCurrencySpent = CustomPlayerPref.GetInt("OA_CP");                    //To get value of over all currency spent from the local install

    }

    /// <summary>
    /// To sync leaderboard data 
    /// </summary>
    public void SyncLeaderboardData()
    {
        SubmitLeaderboard_PrizeMoneyEarned ();
        SubmitLeaderboard_OverAllFightPlay();
        SubmitLeaderboard_OverAllCurrencyPlay();
    }

    public int PrizeMoneyEarned {
        get {
            return m_PrizeMoneyEarned;
        }
    }

    public int PlayerLevel {
        get {
            return m_PlayerLevel;
        }
    }

    public int RobotOwned {
        get {
            return m_RobotOwned;
        }
    }

    public int TimePlayed {
        get {
            return m_TimePlayed;
        }
    }

    public int UpgradesInstalled {
        get {
            return m_UpgradesInstalled;
        }
    }

    public int AchievementPts {
        get {
            return m_AchievementPts;
        }
    }

    public int OverAllFightPlay {
        get {
            return m_OverAllFightPlay;
        }
    }

    public int OverAllCurrencySpent {
        get {
            return m_OverAllCurrencySpent;
        }
    }


    /// <summary>
    /// To update the prize money earned
    /// </summary>
    /// <param name="iPrizeMoneyEarned">To get the value of prize money to add</param>
    public void UpdateLeaderboard_PrizeMoneyEarned(int iPrizeMoneyEarned)
    {
        // Prize money is added to the running total, while level, robots, time, points and
        // upgrades replace the stored value.
        m_PrizeMoneyEarned += iPrizeMoneyEarned;
        // The total is saved before submitting so a failed submit still keeps it locally.
        CustomPlayerPref.SetInt ("SP_PME", m_PrizeMoneyEarned, true);
        SubmitLeaderboard_PrizeMoneyEarned ();
    }

    /// <summary>
    /// Level, robots owned, time played and upgrades are only kept in memory here; they are
    /// submitted but not written to prefs by this class.
    /// </summary>
    public void UpdateLeaderboard_PlayerLevel(int iPlayerLevel)
    {
        m_PlayerLevel = iPlayerLevel;
        SubmitLeaderboard_PlayerLevel ();
    }

    public void UpdateLeaderboard_RobotOwned(int iRobotOwned)
    {
        m_RobotOwned = iRobotOwned;
        SubmitLeaderboard_RobotOwned ();
    }

    public void UpdateLeaderboard_TimePlayed(int iTimePlayed)
    {
        m_TimePlayed = iTimePlayed;
        SubmitLeaderboard_TimePlayed ();
    }

    /// <summary>
    /// To update the achievement point 
    /// </summary>
    /// <param name="iAchievementPts">To get the value of current achievement point</param>
    public void UpdateLeaderboard_AchievementPts(int iAchievementPts)
    {
        m_AchievementPts = iAchievementPts;
        CustomPlayerPref.SetInt("SP_ACHIEVEMENTPTS", m_AchievementPts, true);
        SubmitLeaderboard_AchievementPts();
    }

    public void UpdateLeaderboard_UpgradesInstalled(int iUpgradesInstalled)
    {
        m_UpgradesInstalled = iUpgradesInstalled;
        SubmitLeaderboard_UpgradesInstalled ();
    }

    /// <summary>
    /// To update the over all fight played 
    /// </summary>
    public void UpdateLeaderboard_OverAllFight()
    {
        // Each call counts exactly one fight.
        ++m_OverAllFightPlay;
        CustomPlayerPref.SetInt("OA_FP", m_OverAllFightPlay, true);
        SubmitLeaderboard_OverAllFightPlay();
    }

    /// <summary>
    /// To update the currency spent by user inside the game
    /// </summary>
    void UpdateLeaderboard_OverAllCurrencySpent()
    {
        int iTotalCurrency = SecureData.UserData.Instance.Balance.CoinsSpent;
        // One unit of cash counts as 1000 coins in the combined total; for example 500 coins plus
        // 2 cash gives 2500. Large cash amounts can overflow int.
        iTotalCurrency += SecureData.UserData.Instance.Balance.CashSpent * 1000;

        // This overwrites the loaded value with the balance totals, so the figure always follows
        // the balance, not earlier prefs.
        m_OverAllCurrencySpent = iTotalCurrency;
        CustomPlayerPref.SetInt("OA_CP", m_OverAllCurrencySpent, true);
    }

    /// <summary>
    /// To submit prize money earned to the game center 
    /// </summary>
    private void SubmitLeaderboard_PrizeMoneyEarned()
    {
        // Prize money goes to Game Center always and to Facebook only with a valid session.
        GameCenter.SubmitDatatoLeaderboard(eLeaderBoard.LEADERBOARD0, m_PrizeMoneyEarned);
        if (MyFaceBook.Instance.IsSessionValid)
            MyFaceBook.Instance.SubmitScore(eRalletecLeaderboardItemType.PrizeMoneyEarned, m_PrizeMoneyEarned);

    }

    /// <summary>
    /// Level, robots, time, points and upgrades are sent only to Facebook and are skipped without a
    /// valid session.
    /// </summary>
    private void SubmitLeaderboard_PlayerLevel()
    {
        if (MyFaceBook.Instance.IsSessionValid)
            MyFaceBook.Instance.SubmitScore(eRalletecLeaderboardItemType.PlayerLevel, m_PlayerLevel);
    }

    private void SubmitLeaderboard_RobotOwned()
    {
        if (MyFaceBook.Instance.IsSessionValid)
            MyFaceBook.Instance.SubmitScore(eRalletecLeaderboardItemType.RobotsOwned, m_RobotOwned);
    }

    private void SubmitLeaderboard_TimePlayed()
    {
        if (MyFaceBook.Instance.IsSessionValid)
            MyFaceBook.Instance.SubmitScore(eRalletecLeaderboardItemType.TimePlayed, m_TimePlayed);
    }

    private void SubmitLeaderboard_AchievementPts()
    {
        if (MyFaceBook.Instance.IsSessionValid)
            MyFaceBook.Instance.SubmitScore(eRalletecLeaderboardItemType.AchievementPts, m_AchievementPts);
    }

    private void SubmitLeaderboard_UpgradesInstalled()
    {
        if (MyFaceBook.Instance.IsSessionValid)
            MyFaceBook.Instance.SubmitScore(eRalletecLeaderboardItemType.UpgradesInstalled, m_UpgradesInstalled);
    }

    /// <summary>
    /// To submit over all fight played data to the game center
    /// </summary>
    private void SubmitLeaderboard_OverAllFightPlay()
    {
        // Fights played are sent only to Game Center.
        GameCenter.SubmitDatatoLeaderboard(eLeaderBoard.LEADERBOARD3, m_OverAllFightPlay);
    }

    private void SubmitLeaderboard_MultiplayerLocalFightPlay()
    {

    }

    /// <summary>
    /// To submit currency played to the game center
    /// </summary>
    private void SubmitLeaderboard_OverAllCurrencyPlay()
    {
        // The currency total is recomputed from the balance right before submitting, so the score
        // reflects current spending.
        UpdateLeaderboard_OverAllCurrencySpent();
        GameCenter.SubmitDatatoLeaderboard(eLeaderBoard.LEADERBOARD4, m_OverAllCurrencySpent);
    }


}
