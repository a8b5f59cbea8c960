/*
 * A lazily created singleton loads every tier's fight table from text files and the per-tier
 * reward values, then tracks the player's progress frontier (a tier and a fight index) separately
 * from the tier and fight currently selected. Progress comes back from CustomPlayerPref on first
 * access, and the selection starts at the frontier. Callers set SelectedTier and
 * SelectedTournamentFight, then read that fight's reward, time limit, arena, decal or AI settings,
 * or build the opponent with GetOpponentRobot. WinTournamentFight moves the frontier and saves it,
 * and HasPlayerDefeatedIt compares any fight against that frontier.
 */
using UnityEngine;
using System;
public class Tournament
{
    /// <summary>
    /// One parsed fight row. Column 0 is never read; columns 1 through 16 map in order onto the
    /// fields below.
    /// </summary>
    public struct TournamentFightInfo
    {
        string m_strRobotName;//!< Robot Name
        eCustomizationDecal m_eRobotDecal;
        int m_fFightReward;//!< Fight Reward
        string m_fRewardBox;
        float m_fTimeLimit; //!< Fight Time Limit
        string m_strArenaName;//!< ArenaName
        eRipOffLevel m_aiRipOffLevel; //!< AI RipOff Level
        eTappableBuff m_objAITappableBuff;//!< AI Tappable Buff
        public string m_OpponentRobot;
        public string m_HiddenReward;
        float m_AI_A;
        float m_AI_P;
        float m_AI_S;
        eSP_LEVEL m_spLevel;
        eRobotAbility m_eAbility;
        string m_abilityVal;

        /// <summary>
        /// Needs at least 17 values. Enum.Parse throws on a name the enum lacks, and Convert throws
        /// on non-numeric text, so one bad row stops the whole tier from loading. Columns 9 and 10
        /// are kept as given, without trimming.
        /// </summary>
        public TournamentFightInfo(string[] FightDataValues)
        {
            m_strRobotName = FightDataValues[1].Trim();
            m_eRobotDecal = (eCustomizationDecal)System.Enum.Parse(typeof(eCustomizationDecal), FightDataValues[2].Trim());
            m_fFightReward = Convert.ToInt32(FightDataValues[3].Trim());
            m_fRewardBox = FightDataValues[4].Trim();
            m_strArenaName = FightDataValues[5].Trim();
            m_aiRipOffLevel = (eRipOffLevel)Enum.Parse(typeof(eRipOffLevel), FightDataValues[6]);
            m_fTimeLimit = Convert.ToSingle(FightDataValues[7].Trim());
            m_objAITappableBuff = (eTappableBuff)Enum.Parse(typeof(eTappableBuff), FightDataValues[8].Trim());
            m_OpponentRobot = FightDataValues[9];
            m_HiddenReward = FightDataValues[10];
            m_AI_A = Globals.ConvertToFloat(FightDataValues[11].Trim());
            m_AI_P = Globals.ConvertToFloat(FightDataValues[12].Trim());
            m_AI_S = Globals.ConvertToFloat(FightDataValues[13].Trim());
            m_spLevel = (eSP_LEVEL)Enum.Parse(typeof(eSP_LEVEL), FightDataValues[14].Trim());
            m_eAbility = (eRobotAbility)Enum.Parse(typeof(eRobotAbility), FightDataValues[15].Trim());
            m_abilityVal = FightDataValues[16].ToString().Trim();
        }
        /// <summary>
        /// The three AI values are packed into an APS by GetOpponentRobot and set as the opponent's
        /// base stats.
        /// </summary>
        public float AI_A { get { return m_AI_A; } set{ m_AI_A =  value; } }
        public float AI_P { get { return m_AI_P; } set { m_AI_P = value; } }
        public float AI_S { get { return m_AI_S; } set { m_AI_S = value; } }
        public eSP_LEVEL Sp_Level { get { return m_spLevel; } set { m_spLevel = value; } }
        public eRobotAbility eAbility { get { return m_eAbility; } set { m_eAbility = value; } }
        public string abilityVal { get { return m_abilityVal; } set { m_abilityVal = value; } }
        /// <summary>
        /// Robot Name
        /// </summary>
        public string RobotName
        {
            get
            {
                return m_strRobotName;
            }
        }

        public eCustomizationDecal RobotDecal
        {
            get { return m_eRobotDecal; }
        }

        /// <summary>
        /// Fight Reward
        /// </summary>
        public int FightReward
        {
            get
            {
                return m_fFightReward;
            }
        }
        /// <summary>
        /// Reward Box
        /// </summary>
        public string RewardBox
        {
            get
            {
                return m_fRewardBox;
            }
        }

        /// <summary>
        /// Fight Time Limit
        /// </summary>
        public float TimeLimit
        {
            get
            {
                return m_fTimeLimit;
            }
            set
            {
                m_fTimeLimit = value;
            }
        }

        /// <summary>
        /// ArenaName
        /// </summary>
        public string ArenaName
        {
            get
            {
                return m_strArenaName;
            }
        }

        /// <summary>
        /// AI RipOff Level
        /// </summary>
        public eRipOffLevel AIRipOffLevel
        {
            get
            {
                return m_aiRipOffLevel;
            }
        }

        /// <summary>
        /// AI Tappable Buff
        /// </summary>
        public eTappableBuff AITappableBuff
        {
            get
            {
                return m_objAITappableBuff;
            }
        }
    }

    /// <summary>
    /// One tier's fights. Tier index i reads "game_modes/story_t{i+1}.txt", so tier 0 reads
    /// story_t1.txt.
    /// </summary>
    public struct TournamentTierInfo
    {
        TournamentFightInfo[] m_arrSingleTierFightsData;
        int m_eTier;
        public int m_iTotalFights;

        public TournamentTierInfo(int iTier)
        {
            m_eTier = iTier;
            string strFileData = Utility.GetFileData("game_modes/story_t" + (iTier + 1).ToString() + ".txt");
            string[] strFileLines = Globals.Split(strFileData, '\n', false);
            //
            m_iTotalFights = 0;
            // The first pass only counts rows to size the array. It uses the same skip rule as the
            // second pass so the indices match. A line that is empty or only whitespace is
            // skipped, as is a line starting with '#'. A line with spaces before the '#' is not
            // skipped.
            foreach (string strFileLine in strFileLines)
            {
                if (strFileLine.StartsWith("#") || string.IsNullOrEmpty(strFileLine.Trim()))
                    continue;

                m_iTotalFights++;
            }

            m_arrSingleTierFightsData = new TournamentFightInfo[m_iTotalFights];
            int iIndex = 0;
            foreach (string strFileLine in strFileLines)
            {
                if (strFileLine.StartsWith("#") || string.IsNullOrEmpty(strFileLine.Trim()))
                    continue;
                // Fields are split on ',' with no quoting, so a value cannot contain a comma.
                string[] sapFightData = strFileLine.Split(',');
                m_arrSingleTierFightsData[iIndex] = new TournamentFightInfo(sapFightData);
                iIndex++;
            }
        }//~ constructor

        #region GETTERS
        /// <summary>
        /// No bounds check: an index outside 0 to m_iTotalFights-1 throws.
        /// </summary>
        public TournamentFightInfo GetFightData(int iFightIndex)
        {
            return m_arrSingleTierFightsData[iFightIndex];
        }

        /// <summary>
        /// Tournament Tier Enum
        /// </summary>
        public int MyTier
        {
            get
            {
                return m_eTier;
            }
        }//~MyTier
        #endregion

    }//~ struct TournamentTierInfo

    /// <summary>
    /// Five slots, indexed by tier, filled by Init.
    /// </summary>
    public TournamentTierInfo[] m_objTierWiseFightsData = new TournamentTierInfo[5];

    /// <summary>
    /// Created on the first read of Instance.
    /// </summary>
    static Tournament m_objInstance;

    bool m_IsTierClearRewardPopup;

    int m_iPlayerProgressionTier;    //!< Player progression pushes the game to unlock further Tiers

    int m_eSelectedTier; //!< Currently Selected/Running TournamentTier

    int m_iPlayerProgressionFightIndex;  //!< Player progression pushes the game to unlock further Fights

    int m_iSelectedTournamentFight; //!< Currently Selected/Running Tournament Fight

    /// <summary>
    /// Saved under "TournamentUnLockedTier". Writing it through UnLockedTier also moves
    /// CurrentProgressedTier.
    /// </summary>
    int m_eUnlockedTier;

    /// <summary>
    /// Stored as an int so it can be saved directly; any value above 0 means the final fight has
    /// been won.
    /// </summary>
    int m_iAllTournamentFightComplete;

    /// <summary>
    /// Private, so Instance is the only way to create one, and that first access triggers all the
    /// file and pref loading in Init.
    /// </summary>
    Tournament()
    {
        Init();
    }//~constructor

    #region PROPERTIES
    public int CurrentProgressedTier
    {
        get { return m_iPlayerProgressionTier; }
        set { m_iPlayerProgressionTier = value; }
    }

    public int SelectedTier
    {
        get { return m_eSelectedTier; }
        set { m_eSelectedTier = value; }
    }

    public int PlayerProgressionFightIndex
    {
        get { return m_iPlayerProgressionFightIndex; }
        set { m_iPlayerProgressionFightIndex = value; }
    }

    public int SelectedTournamentFight
    {
        get { return m_iSelectedTournamentFight; }
        set { m_iSelectedTournamentFight = value; }
    }
    #endregion

    /// <summary>
    /// A fixed 5, used by IsItAsuraFight. Init and LoadCareerData take their tier count from
    /// RobotsNameInfoInAllTiers instead.
    /// </summary>
    public int GetTierCount()
    {
        return 5;
    }

    /// <summary>
    /// The order is fight tables, then rewards, then saved progress. The selection is copied from
    /// the frontier last, so a fresh session opens on the next unbeaten fight.
    /// </summary>
    public void Init()
    {
        // Load Tournament Fights Data
        for (int i = 0; i < RobotsNameInfoInAllTiers.Instance.GetTierCount(); i++)
        {
            m_objTierWiseFightsData[i] = new TournamentTierInfo(i);
        }

        LoadCareerData();

        CurrentProgressedTier = CustomPlayerPref.GetInt("TournamentTier");

        PlayerProgressionFightIndex = CustomPlayerPref.GetInt("TournamentFightIndex");

        m_iAllTournamentFightComplete = CustomPlayerPref.GetInt("Tournament_GameFinish");

        m_eUnlockedTier = CustomPlayerPref.GetInt("TournamentUnLockedTier");

        // Saved as an int; any non-zero value reads as true.
        m_IsTierClearRewardPopup = Convert.ToBoolean(CustomPlayerPref.GetInt("TierRewardScreen"));

        SelectedTournamentFight = PlayerProgressionFightIndex;
        SelectedTier = CurrentProgressedTier;

        string playerRobotName = SecureData.UserData.Instance.PlayerRobotName;
    }

    public int[,] tournamentRewards;
    public int[] timeAttackRewards;
    private void LoadCareerData()
    {

        // Logic to read rewards per tier
        tournamentRewards = new int[2, RobotsNameInfoInAllTiers.Instance.GetTierCount()];
        timeAttackRewards = new int[RobotsNameInfoInAllTiers.Instance.GetTierCount()];

        string strFileData = Utility.GetFileData("game_modes/career_variables.txt");
        string[] strFileLines = Globals.Split(strFileData, '\n', false);

        // Counts every line, including comments and blanks, so the case labels are raw 0-based
        // positions in the file. For example, the second physical line is case 1 even if the first
        // line is a comment.
        int lineNumber = -1;
        foreach (string strFileLine in strFileLines)
        {
            ++lineNumber;
            if (string.IsNullOrEmpty(strFileLine) || strFileLine.StartsWith("#"))
                continue;

            string[] sapFightData = Globals.Split(strFileLine, ',', false);
            // Each used line needs at least one value per tier. Lines at any other position are
            // parsed but ignored.
            switch (lineNumber)
            {
                case 1: // Faction Reward
                    for (var i = 0; i < RobotsNameInfoInAllTiers.Instance.GetTierCount(); i++)
                    {
                        tournamentRewards[0, i] = Convert.ToInt32(sapFightData[i]);
                    }
                    break;

                case 2: //Trial reward
                    for (var i = 0; i < RobotsNameInfoInAllTiers.Instance.GetTierCount(); i++)
                    {
                        tournamentRewards[1, i] = Convert.ToInt32(sapFightData[i]);
                    }
                    break;

                case 5: //Traing Reward
                    for (var i = 0; i < RobotsNameInfoInAllTiers.Instance.GetTierCount(); i++)
                    {
                        timeAttackRewards[i] = Convert.ToInt32(sapFightData[i]);
                    }
                    break;



            }
        }//~ foreach

    }



    /// <summary>
    /// The first access builds the instance, which loads files and prefs synchronously inside this
    /// getter.
    /// </summary>
    public static Tournament Instance
    {
        get
        {
            if (m_objInstance == null)
            {
                m_objInstance = new Tournament();
            }
            return m_objInstance;
        }
    }//~Instance

    /// <summary>
    /// Returns the frontier fight, not the selected one.
    /// </summary>
    public int GetFightIndexAsPerPriority()
    {
        return PlayerProgressionFightIndex;

    }//~GetFightIndexAsPerPriority

    public string GetRobotName(int aT, int aFIndex)
    {
        return m_objTierWiseFightsData[aT].GetFightData(aFIndex).RobotName;
    }

    /// <summary>
    /// Builds the opponent for the current selection. An opponent column starting with "CR" is
    /// generated by Globals.GenerateCustomRobot for the selected tier; any other value loads a
    /// robot by the row's name column. In both cases the row's AI stats, special level and ability
    /// then override what the robot came with.
    /// </summary>
    public RobotInfo GetOpponentRobot()
    {
        int tf = SelectedTournamentFight;
        TournamentFightInfo r_Info = m_objTierWiseFightsData[SelectedTier].GetFightData(tf);
        RobotInfo rInfo;

        if (Globals.StartsWith(r_Info.m_OpponentRobot, "CR"))
        {
            rInfo = Globals.GenerateCustomRobot(SelectedTier, r_Info.m_OpponentRobot, eLeague.NONE);
        }
        else
        {
            rInfo = new RobotInfo(GetRobotName(SelectedTier, tf));
        }

        rInfo.SetBaseAps(new APS(r_Info.AI_A, r_Info.AI_P, r_Info.AI_S));
        rInfo.eSpLevel = r_Info.Sp_Level;
        rInfo.RobotAbility = r_Info.eAbility;
        rInfo.m_RobotAbilityValues.LoadValues(r_Info.abilityVal, r_Info.eAbility);
        return rInfo;
    }

    public TournamentFightInfo GetTournamentFightInfo(int TierIndex,int FightIndex)
    {
        return m_objTierWiseFightsData[TierIndex].GetFightData(FightIndex);
    }

    /// <summary>
    /// The setter saves at once, as 0 or 1, under "TierRewardScreen".
    /// </summary>
    public bool IsTierClearRewardPopupDisplay
    {
        get
        {
            return m_IsTierClearRewardPopup;
        }
        set
        {
            m_IsTierClearRewardPopup = value;
            int bResult = Convert.ToInt16(value);
            CustomPlayerPref.SetInt("TierRewardScreen", bResult, true);
        }
    }

    /// <summary>
    /// The win is always recorded in ReplaybilityInfo. Progress moves only when the selected fight
    /// is the frontier fight and the tournament is not finished, so replaying an earlier fight
    /// changes nothing else. For example, at tier 1 with 6 fights and the frontier on fight 5 (the
    /// last), winning it when tier 1 is not the last tier sets the tier to 2 and the fight to 0,
    /// and saves both.
    /// </summary>
    public void WinTournamentFight()
    {
        ReplaybilityInfo.ModifyRobotRecord(SecureData.UserData.Instance.PlayerRobotName, Instance.SelectedTier, SelectedTournamentFight);
        if (SelectedTier == CurrentProgressedTier && SelectedTournamentFight == PlayerProgressionFightIndex && !IsAllTournamentFightComplete)
        {
            // Not yet the tier's last fight, so only the fight index moves on and is saved.
            if (SelectedTournamentFight < m_objTierWiseFightsData[SelectedTier].m_iTotalFights - 1)
            {
                PlayerProgressionFightIndex++;
                CustomPlayerPref.SetInt("TournamentFightIndex", PlayerProgressionFightIndex, true);
            }
            else if (RobotsNameInfoInAllTiers.Instance.IsItLastTier(SelectedTier))
            {
                // The last tier's final fight: the frontier stays on it, and the finished flag is
                // what makes HasPlayerDefeatedIt(int, int) count it.
                IsTierClearRewardPopupDisplay = true;
                Globals.bShowStarterPackPopUp = true;
                m_iAllTournamentFightComplete = 1;
                CustomPlayerPref.SetInt("Tournament_GameFinish", 1, true);
                Debug.LogError("Last Tier : " + Globals.bShowStarterPackPopUp);
            }
            else
            {
                // CurrentProgressedTier is set here and again to the same value by UnLockedTier
                // below, which also saves the unlocked tier.
                CurrentProgressedTier = SelectedTier + 1;
                PlayerProgressionFightIndex = 0;

                CustomPlayerPref.SetInt("TournamentFightIndex", 0, true);
                CustomPlayerPref.SetInt("TournamentTier", CurrentProgressedTier, true);

                IsTierClearRewardPopupDisplay = true;
                Globals.bShowStarterPackPopUp = true;

                Debug.LogError("Not Last Tier : " + Globals.bShowStarterPackPopUp);

                UnLockedTier = CurrentProgressedTier;
                // CurrentProgressedTier - 1 equals SelectedTier here, so the starter pack marked
                // expired is the one for the tier just cleared.
                if (!StarterPackData.Instance.IsStarterPackExpired((eTier)(CurrentProgressedTier - 1)))
                {
                    StarterPackData.Instance.SetStarterPackExpired((eTier)(CurrentProgressedTier - 1));
                }
            }
        }
    }//~WinTournamentFight

    /// <summary>
    /// The setter changes only memory. The saved "Tournament_GameFinish" value is written only by
    /// WinTournamentFight.
    /// </summary>
    public bool IsAllTournamentFightComplete
    {
        get { return m_iAllTournamentFightComplete > 0 ? true : false; }
        set { m_iAllTournamentFightComplete = value == true ? 1 : 0; }
    }

    /// <summary>
    /// Every fight in a tier before the frontier tier counts as defeated, whatever its index.
    /// </summary>
    public bool HasPlayerDefeatedIt(int aTierIndex, int aFightIndex)
    {
        if (aTierIndex < CurrentProgressedTier)
            return true;
        
        // A fight counts here when its index is below the frontier index. The frontier fight
        // itself counts only once the whole tournament is finished.
        if (CurrentProgressedTier == aTierIndex && (aFightIndex < PlayerProgressionFightIndex || (IsAllTournamentFightComplete && aFightIndex == PlayerProgressionFightIndex)))
            return true;

        return false;
    }

    /// <summary>
    /// A linear search by exact name that returns the first match. When nothing matches, the loop
    /// runs to the end and returns GetTotalFights(aT); a tier with no fights returns 0.
    /// </summary>
    public int GetRobotIndex(int aT,string robotname)
    {
        int fIndex = -1;
        for (fIndex = 0; fIndex < GetTotalFights(aT); fIndex++)
        {

                TournamentFightInfo singleFightInfo = GetOpponentFightInfo(aT,fIndex);
                if(robotname== singleFightInfo.RobotName)
                {
                    break;
                }
        }

        return fIndex;
    }
    /// <summary>
    /// Unlike the index overload, this one does not count the frontier fight as defeated after the
    /// tournament is finished.
    /// </summary>
    public bool HasPlayerDefeatedIt(int aTierIndex, string robotname)
    {
        int aFightIndex = GetRobotIndex(aTierIndex, robotname);
        if (aFightIndex==-1 || aFightIndex >= GetTotalFights(aTierIndex))
        {
            return false;
        }
        if (aTierIndex < CurrentProgressedTier)
            return true;

        if (CurrentProgressedTier == aTierIndex && aFightIndex < PlayerProgressionFightIndex)
            return true;

        return false;
    }
    /// <summary>
    /// -1 means the current selection: GetCurrentFightRewards() reads SelectedTier and
    /// SelectedTournamentFight, while GetCurrentFightRewards(2) reads tier 2 with the selected
    /// fight index. The getters below follow the same pattern.
    /// </summary>
    public int GetCurrentFightRewards(int aT=-1,int aF =-1)
    {
        if(aT==-1)
        {
            aT = SelectedTier;
        }
        if(aF==-1)
        {
            aF = SelectedTournamentFight;
        }
        int reward = m_objTierWiseFightsData[aT].GetFightData(aF).FightReward;

        return reward;
    }

    public float GetCurrentFightTimeLimit(int aT = -1, int aF = -1)
    {
        if (aT == -1)
        {
            aT = SelectedTier;
        }
        if (aF == -1)
        {
            aF = SelectedTournamentFight;
        }
        float time = m_objTierWiseFightsData[aT].GetFightData(aF).TimeLimit;

        return time;
    }

    public string GetCurrentFightArenaName(int aT = -1, int aF = -1)
    {
        if (aT == -1)
        {
            aT = SelectedTier;
        }
        if (aF == -1)
        {
            aF = SelectedTournamentFight;
        }
        return m_objTierWiseFightsData[aT].GetFightData(aF).ArenaName;
    }

    public eRipOffLevel GetCurrentFightAIRipOffLevel(int aT = -1, int aF = -1)
    {
        if (aT == -1)
        {
            aT = SelectedTier;
        }
        if (aF == -1)
        {
            aF = SelectedTournamentFight;
        }
        return m_objTierWiseFightsData[aT].GetFightData(aF).AIRipOffLevel;
    }
    public eCustomizationDecal GetCurrentFightRobotDecal(int aT = -1, int aF = -1)
    {
        if (aT == -1)
        {
            aT = SelectedTier;
        }
        if (aF == -1)
        {
            aF = SelectedTournamentFight;
        }
        return m_objTierWiseFightsData[aT].GetFightData(aF).RobotDecal;
    }

    public eTappableBuff GetCurrentFightAITappableBuff(int aT=-1,int aF=-1)
    {
        if (aT == -1)
        {
            aT = SelectedTier;
        }
        if (aF == -1)
        {
            aF = SelectedTournamentFight;
        }
        return m_objTierWiseFightsData[aT].GetFightData(aF).AITappableBuff;
    }

    /// <summary>
    /// Builds the robot by name only; unlike the parameterless overload, it applies no AI stats,
    /// special level or ability.
    /// </summary>
    public RobotInfo GetOpponentRobot(int et, int iFightNo)
    {
        RobotInfo rInfo = new RobotInfo(m_objTierWiseFightsData[et].GetFightData(iFightNo).RobotName);
        return rInfo;
    }

    /// <summary>
    /// Same lookup as GetTournamentFightInfo.
    /// </summary>
    public TournamentFightInfo GetOpponentFightInfo(int aT, int aFightNo)
    {
        return m_objTierWiseFightsData[aT].GetFightData(aFightNo);
    }

    public int GetTotalFights(int aT)
    {
        return m_objTierWiseFightsData[aT].m_iTotalFights;
    }

    /// <summary>
    /// True only for the last fight of the final two tiers counted by GetTierCount, which are tiers
    /// 3 and 4 of 5. For example, tier 3 with 7 fights and fight 6 selected gives true; any fight
    /// in tier 2 gives false.
    /// </summary>
    public bool IsItAsuraFight()
    {
        if (SelectedTier < GetTierCount() - 2)
            return false;

        if (SelectedTournamentFight == GetTotalFights(SelectedTier) - 1)
            return true;

        return false;
    }

    /// <summary>
    /// Uses RobotsNameInfoInAllTiers to decide the last tier, not GetTierCount.
    /// </summary>
    public bool IsItLastBossFight()
    {
        if (!RobotsNameInfoInAllTiers.Instance.IsItLastTier(SelectedTier))
            return false;

        if (SelectedTournamentFight == (GetTotalFights(SelectedTier) - 1))
            return true;

        return false;
    }

    /// <summary>
    /// Input.GetKeyDown is true only on the frame the key goes down, so this must be called every
    /// frame. Each press of T counts as a win of the selected fight.
    /// </summary>
    public static void TestTournamentClass()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            Tournament.Instance.WinTournamentFight();
        }
    }



    /// <summary>
    /// The setter also moves CurrentProgressedTier but saves only "TournamentUnLockedTier", not
    /// "TournamentTier".
    /// </summary>
    public int UnLockedTier
    {
        get
        {
            return m_eUnlockedTier;
        }
        set
        {
            m_eUnlockedTier = value;
            CurrentProgressedTier = m_eUnlockedTier;
            CustomPlayerPref.SetInt("TournamentUnLockedTier", m_eUnlockedTier, true);
        }
    }
}//~ class Tournament
