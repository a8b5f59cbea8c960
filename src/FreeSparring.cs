/*
 * Loads one tier's free sparring setup from a text file and answers queries about it by
 * difficulty. The constructor reads game_modes/freesparringN.txt. Its first six non-blank lines
 * that do not start with '#' fill, in order, the easy, medium and hard settings, the two arena
 * names, the opponent names and the matching opponent types. The constructor then makes sure the
 * rewards table is loaded. Getters switch on eFreeSparringDifficulty to pick one of the three
 * settings structs. Fight and win counters live in CustomPlayerPref under keys built from the
 * tier's eTier name, so the static increment methods and GetFightNo must build the same key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implementaion of Free sparring mode
/// </summary>
public class FreeSparring 
{
    #region Members

    /// <summary>
    /// One difficulty line of the tier file: reward, AI rip-off level, the three values later
    /// passed to APS, special level, critical damage file path and ability settings. Being a
    /// struct, each field of FreeSparring holds its own copy, which ReadAndLoadRobotData replaces
    /// whole and then fills in place.
    /// </summary>
    struct FreeSparringData
    {
        private string m_strRobotName;
        private int m_fFightReward;
        private eRipOffLevel  m_aiRipOffLevel;
        private float m_AI_A;
        private float m_AI_P;
        private float m_AI_S;
        private eSP_LEVEL m_spLevel;

        private string m_CriticalDamageFileName;
        public string CriticalDamageFileName
        {
            get { return m_CriticalDamageFileName; }
            set { m_CriticalDamageFileName = value; }
        }

        public string RobotName
        {
            get { return m_strRobotName; }
            set { m_strRobotName = value; }
        }
        public int FightReward
        {
            get { return m_fFightReward; }
            set { m_fFightReward = value; }
        }
        public eRipOffLevel AIRipOffLevel
        {
            get { return m_aiRipOffLevel; }
            set { m_aiRipOffLevel = value; }
        }
        public float AI_A
        {
            get { return m_AI_A; }
            set { m_AI_A = value; }
        }
        public float AI_P
        {
            get { return m_AI_P; }
            set { m_AI_P = value; }
        }
        public float AI_S
        {
            get { return m_AI_S; }
            set { m_AI_S = value; }
        }
        public eSP_LEVEL Sp_Level
        {
            get { return m_spLevel; }
            set { m_spLevel = value; }
        }

        private eRobotAbility m_eAbility;
        public eRobotAbility eAbility
        {
            get { return m_eAbility; }
            set { m_eAbility = value; }
        }

        private string m_abilityVal;
        public string abilityVal
        {
            get { return m_abilityVal; }
            set { m_abilityVal = value; }
        }

    }

    /// <summary>
    /// Tier number as passed to the constructor; GetFightNo casts it to eTier to build its counter
    /// key.
    /// </summary>
    private int m_eTier;
    private int m_iCurrentFightNo;

    private FreeSparringData freeSparringEasy;
    private FreeSparringData freeSparringMed;
    private FreeSparringData freeSparringHard;

    /// <summary>
    /// Set by the difficulty overload of GetOpponentRobot on its first call; once set, it is
    /// returned for every later call whatever difficulty is asked for.
    /// </summary>
    private RobotInfo m_objRobotInfo;

    /// <summary>
    /// Filled from the first two columns of the fourth data line; both slots stay null if the file
    /// has fewer data lines.
    /// </summary>
    private string[] m_arrArena = new string[2]; //Two Arenas for now

    /// <summary>
    /// Parallel to m_RobotsTypeInThisTier: the name at index i and the type at index i describe the
    /// same opponent, which the name-based GetOpponentRobot relies on.
    /// </summary>
    private List<string> m_RobotsNamesInThisTier = new List<string>();
    private List<string> m_RobotsTypeInThisTier = new List<string>();//Type of the Robots in this tier used to read the aps data encoded in the name

    #endregion

    #region Methods

    /// <summary>
    /// Order matters: the settings structs, arenas and lists are empty until ReadAndLoadRobotData
    /// runs. FreeSparringRewards.Init only builds the rewards singleton if it does not already
    /// exist.
    /// </summary>
    public FreeSparring(int tier)
    {
        m_eTier = tier;
        ReadAndLoadRobotData(tier);

        FreeSparringRewards.Init();
    }

    /// <summary>
    /// Any value other than the three handled ones returns the literal "no" instead of a path.
    /// </summary>
    public string GetCriticalDamageFileName(eFreeSparringDifficulty eDifficulty)
    {
        switch(eDifficulty)
        {
            case eFreeSparringDifficulty.EASY:
                return freeSparringEasy.CriticalDamageFileName;
            case eFreeSparringDifficulty.MEDIUM:
                return freeSparringMed.CriticalDamageFileName;
            case eFreeSparringDifficulty.HARD:
                return freeSparringHard.CriticalDamageFileName;
        }

        return "no";

    }


    /// <summary>
    /// The first call builds a RobotInfo from the chosen difficulty's RobotName.
    /// ReadAndLoadRobotData gives all three difficulties the same name. Later calls skip
    /// construction and return the cached object. A difficulty outside the three cases returns
    /// whatever is cached, possibly null.
    /// </summary>
    public RobotInfo GetOpponentRobot(eFreeSparringDifficulty difficulty)
    {
        switch (difficulty)
        {
            case eFreeSparringDifficulty.EASY:
                if (m_objRobotInfo == null)
                {
                    m_objRobotInfo = new RobotInfo(freeSparringEasy.RobotName, true);
                }
                break;
            case eFreeSparringDifficulty.MEDIUM:
                if (m_objRobotInfo == null)
                {
                    m_objRobotInfo = new RobotInfo(freeSparringMed.RobotName, true);
                }
                break;

            case eFreeSparringDifficulty.HARD:
                if (m_objRobotInfo == null)
                {
                    m_objRobotInfo = new RobotInfo(freeSparringHard.RobotName, true);
                }
                break;
          
        }

        return m_objRobotInfo;
    }


    /// <summary>
    /// If the name is not found, index equals the list count and the type lookup throws.
    /// </summary>
    public RobotInfo GetOpponentRobot(int aSelectedTier ,string RobotName, eFreeSparringDifficulty difficulty)
    {
        // Linear search; on a match the loop breaks with index at the matching position, which is
        // then used as the index into the type list.
        int index = 0;

        for (; index < m_RobotsNamesInThisTier.Count; index++)
        {
            if (Globals.Equals(m_RobotsNamesInThisTier[index], RobotName))
            {
                break;
            }
        }

        RobotInfo aOpponetRobot;


        // The custom-robot check is indexed by the found robot's position in the names list.
        if (Globals.StartsWith(m_RobotsTypeInThisTier[index],"CR"))
        {
            // Types starting with "CR" are generated through Globals.GenerateCustomRobot with no
            // league. The chosen difficulty line then overrides the robot's base APS, special
            // level and ability. A difficulty outside the three cases leaves the generated robot
            // as returned.
            aOpponetRobot = Globals.GenerateCustomRobot(aSelectedTier, m_RobotsTypeInThisTier[index], eLeague.NONE);

            if (difficulty == eFreeSparringDifficulty.EASY)
            {
                var m_aps = new APS(freeSparringEasy.AI_A, freeSparringEasy.AI_P, freeSparringEasy.AI_S);

                aOpponetRobot.SetBaseAps(m_aps);
                aOpponetRobot.eSpLevel = freeSparringEasy.Sp_Level;
                aOpponetRobot.RobotAbility = freeSparringEasy.eAbility;
                aOpponetRobot.m_RobotAbilityValues.LoadValues(freeSparringEasy.abilityVal, freeSparringEasy.eAbility);
            }
            else if (difficulty == eFreeSparringDifficulty.MEDIUM)
            {
                var m_aps = new APS(freeSparringMed.AI_A, freeSparringMed.AI_P, freeSparringMed.AI_S);

                aOpponetRobot.SetBaseAps(m_aps);
                aOpponetRobot.eSpLevel = freeSparringMed.Sp_Level;
                aOpponetRobot.RobotAbility = freeSparringMed.eAbility;
                aOpponetRobot.m_RobotAbilityValues.LoadValues(freeSparringMed.abilityVal, freeSparringMed.eAbility);
            }
            else if (difficulty == eFreeSparringDifficulty.HARD)
            {
                var m_aps = new APS(freeSparringHard.AI_A, freeSparringHard.AI_P, freeSparringHard.AI_S);

                aOpponetRobot.SetBaseAps(m_aps);
                aOpponetRobot.eSpLevel = freeSparringHard.Sp_Level;
                aOpponetRobot.RobotAbility = freeSparringHard.eAbility;
                aOpponetRobot.m_RobotAbilityValues.LoadValues(freeSparringHard.abilityVal, freeSparringHard.eAbility);
            }
        }
        else
        {
            // Any other type string is passed straight to the RobotInfo constructor, so here the
            // name only serves to find the index.
            aOpponetRobot = new RobotInfo(m_RobotsTypeInThisTier[index], true);
        }

        return aOpponetRobot;
    }

    /// <summary>
    /// Returns 0 for a difficulty outside the three handled cases.
    /// </summary>
    public int GetFightRewards(eFreeSparringDifficulty difficulty )
    {
        int iFightRewards = 0;


        switch (difficulty)
        {
            case eFreeSparringDifficulty.EASY:
                iFightRewards = freeSparringEasy.FightReward;
                break;
            case eFreeSparringDifficulty.MEDIUM:
                iFightRewards = freeSparringMed.FightReward;
                break;

            case eFreeSparringDifficulty.HARD:
                iFightRewards = freeSparringHard.FightReward;
                break;
        }

        return iFightRewards;
    }

    public string GetArenaName()
    {
        // Unity's integer Random.Range excludes the upper bound, so with two arenas this picks
        // index 0 or 1 with equal chance.
        return m_arrArena[UnityEngine.Random.Range(0, m_arrArena.Length)];
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by the caller also change what the
    /// name-based GetOpponentRobot searches.
    /// </summary>
    public List<string> GetFreesparringRobotlist()
    {
        return m_RobotsNamesInThisTier;
    }


    /// <summary>
    /// Falls back to eRipOffLevel.Low when no case matches.
    /// </summary>
    public eRipOffLevel GetAIRipOffLevel(eFreeSparringDifficulty difficulty)
    {
        eRipOffLevel e_RipOffLevel = eRipOffLevel.Low;
        switch (difficulty)
        {
            case eFreeSparringDifficulty.EASY:
                e_RipOffLevel = freeSparringEasy.AIRipOffLevel;
                break;
            case eFreeSparringDifficulty.MEDIUM:
                e_RipOffLevel = freeSparringMed.AIRipOffLevel;
                break;

            case eFreeSparringDifficulty.HARD:
                e_RipOffLevel = freeSparringHard.AIRipOffLevel;
                break;
        }

        return e_RipOffLevel;
    }


    //Get fight completed
    public int GetFightNo()
    {
        // Key example: tier 1 reads "CurrentFreesparringNo" followed by the name of (eTier)1. The
        // value is re-read from prefs on each call and also kept in m_iCurrentFightNo.
        m_iCurrentFightNo = CustomPlayerPref.GetInt("CurrentFreesparringNo" + ((eTier)m_eTier).ToString());
        return m_iCurrentFightNo;
    }


    //Increase the current fight no count:
    public static void IncrementFreeSparringFight(int tier)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("IncrementFreeSparringFight");

        }
        // Read, add one, write back on the same key GetFightNo reads; being static, it needs only
        // the tier, not a loaded FreeSparring.
        int iCount = CustomPlayerPref.GetInt("CurrentFreesparringNo" + ((eTier)tier).ToString());
        iCount += 1;
        CustomPlayerPref.SetInt("CurrentFreesparringNo" + ((eTier)tier).ToString(), iCount, true);

    }

    //Increase the current fight won count:
    public static void IncrementFreeSparringWonFight(int tier)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("IncrementFreeSparringWonFight");

        }
        // Counts wins under a separate key; FreeSparringRewards.GetFreeSparringWonFight sums this
        // key over tiers 0 to 4.
        int iCount = CustomPlayerPref.GetInt("CurrentFreesparringWonNo" + ((eTier)tier).ToString());
        iCount += 1;
        CustomPlayerPref.SetInt("CurrentFreesparringWonNo" + ((eTier)tier).ToString(), iCount, true);

    }
    

    private void ReadAndLoadRobotData(int tier)
    {
        // Unity's integer Random.Range excludes the upper bound, so Range(0, 1) returns 0 and the
        // first name for the tier is taken; this single name becomes RobotName for all three
        // difficulties.
        int i_RandomIndex = UnityEngine.Random.Range(0, 1);
        string RandomName = RobotsNameInfoInAllTiers.instance.GetRobotName(tier, i_RandomIndex);

        //2. Read the data from txt file
        string strFileData = Utility.GetFileData("game_modes/freesparring" + System.Convert.ToInt16(tier) + ".txt");
        // Each line is trimmed before testing, so a trailing '\r' or padding does not break
        // parsing. Blank lines and lines starting with '#' are skipped and do not advance lIndex.
        string[] strLines = Globals.Split(strFileData, '\n', false);

        //3. fill the local variable
        int lIndex = 0;
        foreach (string lineData in strLines)
        {
            string strTemp = lineData.Trim();
            if (!string.IsNullOrEmpty(strTemp) && !strTemp.StartsWith("#"))
            {
                // Columns 0 to 2 of a difficulty line are not read; columns 3 to 11 are required.
                // A short line throws IndexOutOfRangeException, and a bad number or enum name
                // throws from Convert or Enum.Parse.
                string[] aData = strTemp.Split(',');

                switch (lIndex)
                {
                    case 0:
                        {
                            freeSparringEasy = new FreeSparringData();
                           
                            freeSparringEasy.RobotName = RandomName;
                            freeSparringEasy.FightReward = System.Convert.ToInt32(aData[3]);
                            freeSparringEasy.AIRipOffLevel = (eRipOffLevel)Enum.Parse(typeof(eRipOffLevel), aData[4]);
                            freeSparringEasy.AI_A = Globals.ConvertToFloat(aData[5].Trim());
                            freeSparringEasy.AI_P = Globals.ConvertToFloat(aData[6].Trim());
                            freeSparringEasy.AI_S = Globals.ConvertToFloat(aData[7].Trim());
                            freeSparringEasy.Sp_Level = (eSP_LEVEL)Enum.Parse(typeof(eSP_LEVEL), aData[8].Trim());

                            //Added for create critical damage scenario based on aps file
                            freeSparringEasy.CriticalDamageFileName = "critical_damage/" + aData[9] + ".txt";


                            freeSparringEasy.eAbility = (eRobotAbility)Enum.Parse(typeof(eRobotAbility), aData[10].Trim());
                            freeSparringEasy.abilityVal = aData[11].Trim();
                        }
                        break;

                    case 1:
                        {
                            freeSparringMed = new FreeSparringData();
                           
                            freeSparringMed.RobotName = RandomName;
                            freeSparringMed.FightReward = System.Convert.ToInt32(aData[3]);
                            freeSparringMed.AIRipOffLevel = (eRipOffLevel)Enum.Parse(typeof(eRipOffLevel), aData[4]);
                            freeSparringMed.AI_A = Globals.ConvertToFloat(aData[5].Trim());
                            freeSparringMed.AI_P = Globals.ConvertToFloat(aData[6].Trim());
                            freeSparringMed.AI_S = Globals.ConvertToFloat(aData[7].Trim());
                            freeSparringMed.Sp_Level = (eSP_LEVEL)Enum.Parse(typeof(eSP_LEVEL), aData[8].Trim());

                            //Added for create critical damage scenario based on aps file
                            freeSparringMed.CriticalDamageFileName = "critical_damage/" + aData[9] + ".txt";

                            freeSparringMed.eAbility = (eRobotAbility)Enum.Parse(typeof(eRobotAbility), aData[10].Trim());
                            freeSparringMed.abilityVal = aData[11].Trim();
                        }
                        break;

                    case 2:
                        {
                            freeSparringHard = new FreeSparringData();
                           
                            freeSparringHard.RobotName = RandomName;
                            freeSparringHard.FightReward = System.Convert.ToInt32(aData[3]);
                            freeSparringHard.AIRipOffLevel = (eRipOffLevel)Enum.Parse(typeof(eRipOffLevel), aData[4]);
                            freeSparringHard.AI_A = Globals.ConvertToFloat(aData[5].Trim());
                            freeSparringHard.AI_P = Globals.ConvertToFloat(aData[6].Trim());
                            freeSparringHard.AI_S = Globals.ConvertToFloat(aData[7].Trim());
                            freeSparringHard.Sp_Level = (eSP_LEVEL)Enum.Parse(typeof(eSP_LEVEL), aData[8].Trim());

                            //Added for create critical damage scenario based on aps file
                            freeSparringHard.CriticalDamageFileName = "critical_damage/" + aData[9] + ".txt";

                            freeSparringHard.eAbility = (eRobotAbility)Enum.Parse(typeof(eRobotAbility), aData[10].Trim());
                            freeSparringHard.abilityVal = aData[11].Trim();

                        }
                        break;
                    case 3:
                        {
                            // Only the first two columns are taken; further arenas on this line
                            // are ignored.
                            m_arrArena[0] = aData[0];
                            m_arrArena[1] = aData[1];
                        }
                        break;
                    case 4:
                        {
                            // Column 0 is skipped. Empty entries are dropped, but kept entries are
                            // stored untrimmed, so a space after a comma becomes part of the name.
                            for (int i = 1; i < aData.Length; i++)
                            {
                                if (aData[i] != null && !string.IsNullOrEmpty(aData[i].Trim()))
                                {
                                    m_RobotsNamesInThisTier.Add(aData[i]);
                                }
                            }
                        }
                        break;
                    case 5:
                        {
                            // Built the same way as the names line, so the two lists line up only
                            // when both lines list their opponents in the same order.
                            for (int i = 1; i < aData.Length; i++)
                            {
                                if (aData[i] != null && !string.IsNullOrEmpty(aData[i].Trim()))
                                {
                                    m_RobotsTypeInThisTier.Add(aData[i]);
                                }
                            }
                        }
                        break;

                }
                // Data lines after the sixth still advance lIndex but match no case and are
                // ignored.
                lIndex++;
            }
        }
    }

    #endregion
}
