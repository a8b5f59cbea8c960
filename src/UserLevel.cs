using UnityEngine;
using System.Collections.Generic;

using System;

/// <summary>
/// Use:
/// 1. Store level, current xp and overall xp for leader board.
/// 2. Load xp for level management.
/// 3. Call with a UpdateXP event to manage change.
/// 4. Call IsNextLevelAchieved to check for achieved level.
/// 5. If level is up then pop up for any result you might want for your event.
/// Note:    Need a different behaviour for Gold or Currency spent.
/// </summary>
public class UserLevel
{
    /// <summary>
    /// Values index m_objXpData and must follow the order of the rows in level_data.txt;
    /// MAX_XP_DATA sets the array size.
    /// </summary>
    public enum eXPCategory : int
    {
        BUY_ROBOT = 0,
        STAGE1_UPGRADE_ROBOT,
        STAGE2_UPGRADE_ROBOT,
        STAGE3_UPGRADE_ROBOT,
        STAGE4_UPGRADE_ROBOT,
        STAGE5_UPGRADE_ROBOT,
        STAGE6_UPGRADE_ROBOT,
        STAGE7_UPGRADE_ROBOT,
        FULL_UPGRADE,
        BUY_CONSUMABLE,
        CUSTOMIZE_ROBOT,
        FREESPARRING_FIGHT_WON,
        FREESPARRING_FIGHT_LOSE,
        DAILYBATTLE_FIGHT_WON,
        DAILYBATTLE_FIGHT_LOSE,
        LADDER_FIGHT_WON,
        LADDER_FIGHT_LOSE,
        STORYMODE_FIGHT_WON,
        STORYMODE_FIGHT_LOSE,
        MULTIPLAYER_LOCAL_WON,
        MULTIPLAYER_LOCAL_LOSE,
        MULTIPLAYER_ONLINE_WON,
        MULTIPLAYER_ONLINE_LOSE,
        FIGHT_PASS_ACCEPT,
        TIER_UNLOCK,
        FREE_ROBOT_PASS_ACCEPT,
        GACHA_COLLECT_CARD,
        GACHA_SELL_CARD,
        GACHA_USE_CARD,
        CHALLENGE_REWARD_WON,
        CHALLENGE_REWARD_LOSE,
        TAG_FIGHT_WIN,
        TAG_FIGHT_WIN_EASY,
        TAG_FIGHT_WIN_MEDIUM,
        TAG_FIGHT_WIN_HARD,
        TAG_FIGHT_LOSE,
        GOLD_SPENT,
        SILVER_SPENT,
        LIVE_EVENT_WIN,
        LIVE_EVENT_LOSE,
        PVP_WIN,
        PVP_LOSE,
        MAX_XP_DATA
    };    
        
    private UserLevel()
    {
        Init();
    }

    private static UserLevel m_objInstance;
    
    private int m_iCurrentXp;
    private int m_iOverallXP;
    private float[] m_objXpData;

    private int m_iCurrentLevel = 1;
    private int m_iTargetedXP = 1000; //default base xp for next level
    private float m_iBaseFactor = 0.2f;
    Dictionary<int, RewardBox> dicLevelReward = new Dictionary<int, RewardBox>();

    /// <summary>
    /// Initiate your XP related thing.
    /// </summary>
    public void Init()
    {
        // Defaults are written on first run so later reads get level 1 and 0 XP.
        if (!CustomPlayerPref.HasKey("USER_LEVEL")) CustomPlayerPref.SetInt("USER_LEVEL", 1);
        if (!CustomPlayerPref.HasKey("USER_XP")) CustomPlayerPref.SetInt("USER_XP", 0);

        m_iCurrentLevel = CustomPlayerPref.GetInt("USER_LEVEL");
        m_iCurrentXp = CustomPlayerPref.GetInt("USER_XP");
        // OVERALL_XP gets no default here and is first written by CalculateNextLevel.
        m_iOverallXP = CustomPlayerPref.GetInt("OVERALL_XP");

        // Target XP is stored, not recomputed from level, so it must be saved each level-up to
        // survive restarts.
        if (!CustomPlayerPref.HasKey("BASE_XP")) CustomPlayerPref.SetInt("BASE_XP", 1000);
        m_iTargetedXP = CustomPlayerPref.GetInt("BASE_XP");
        m_iBaseFactor = 0.2f;

        // Sized before LoadXpData fills it; more data rows than categories throws IndexOutOfRange.
        m_objXpData = new float[(int)eXPCategory.MAX_XP_DATA];

        LoadXpData();
        LoadLevelRewadData();
    }

    /// <summary>
    /// To get singleton instance.
    /// </summary>
    public static UserLevel Instance
    {
        get
        {
            if (m_objInstance == null)
            {
                m_objInstance = new UserLevel();
            }
            return m_objInstance;
        }
    }

    /// <summary>
    /// To get current level for user.
    /// </summary>
    public int CurrentLevel { get { return m_iCurrentLevel; } }

    /// <summary>
    /// To get current xp at level for user.
    /// </summary>
    public int CurrentXp { get { return m_iCurrentXp; } }

    /// <summary>
    /// Total XP the user got in this phase/lifetime of game. 
    /// </summary>
    public int OverallXP { get {
            // Re-read from storage on every get, overwriting the cached value.
            m_iOverallXP = CustomPlayerPref.GetInt("OVERALL_XP");
            
            return m_iOverallXP; 
    } }

    /// <summary>
    /// To get next target xp for user to achieve new level.
    /// </summary>
    public int NextTargetedXP { get { return m_iTargetedXP; } }

    /// <summary>
    /// To check if next level is achieved or not.
    /// </summary>
    public bool IsNextLevelAchieved { get { return IsXpAchivedinCurrentLevel(); } }


    /// <summary>
    /// Calculate entering next level.
    /// </summary>
    /// <returns></returns>
    private bool CalculateNextLevel()
    {
        bool ret = false;
        // One level-up per call at most; with leftover XP still above the new target,
        // IsNextLevelAchieved stays true until the next call.
        if (m_iCurrentXp >= m_iTargetedXP)
        {
            m_iCurrentLevel++;
            // Surplus XP carries over, e.g. 1150 XP at a 1000 target leaves 150 at the next level.
            m_iCurrentXp = m_iCurrentXp - m_iTargetedXP;
            m_iTargetedXP = CalculateBaseXp();
            CustomPlayerPref.SetInt("BASE_XP", m_iTargetedXP);
            CustomPlayerPref.SetInt("USER_LEVEL", m_iCurrentLevel);    // go forward if xp meets in the current level
            ret = true;
        }
        // XP totals are saved on every call, levelled up or not.
        CustomPlayerPref.SetInt("USER_XP", m_iCurrentXp);
        CustomPlayerPref.SetInt("OVERALL_XP", m_iOverallXP);
        return ret;
    }

    private int CalculateBaseXp()
    {
        // Each target grows 20% from the previous and truncates: 1000, 1200, 1440, 1728, 2073.
        var xp = (int)(m_iTargetedXP + (m_iTargetedXP * m_iBaseFactor));

        return xp;
    }

    private bool IsXpAchivedinCurrentLevel()
    {
        if (m_iCurrentXp >= m_iTargetedXP)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The InGame Activity are recorded here and pass back the result if the level is achieved (to pop up) here.
    /// </summary>
    /// <param name="eventType"></param>
    /// <returns></returns>
    public bool UpdateXP(eXPCategory eventType,int qty=0)
    {
        bool ret = false;
        // Only gold or silver spending scales by qty; other events, or qty of 0 or less, add the
        // flat value once.
        if (qty > 0 && (eventType == eXPCategory.GOLD_SPENT || eventType == eXPCategory.SILVER_SPENT))
        {
            // Truncated after multiplying, e.g. 0.5 per coin times 3 coins gives 1 XP.
            m_iCurrentXp += (int)(m_objXpData[(int)eventType] * (qty));
            m_iOverallXP += (int)(m_objXpData[(int)eventType] * (qty));
        }
        else
        {
            m_iCurrentXp += (int)m_objXpData[(int)eventType];
            m_iOverallXP += (int)m_objXpData[(int)eventType];
        }
        ret = CalculateNextLevel();
        if(ret)
        {
            // Posted only on a level-up, with the new level.
            FBFeedsEventHandler.Instance.PostNewsFeed_LEVEL_UP(m_iCurrentLevel);
        }
        return ret;
    }

    /// <summary>
    /// Load xp data which gives u the control on xp data.
    /// </summary>
    private void LoadXpData()
    {
        string sData = Utility.GetFileData(("level_data" + "/" + "level_data" + ".txt"));
        string[] sLines = Globals.Split(sData, Globals.chrNewLine, false);

        int i = 0;
        foreach (string line in sLines)
        {
            if (line.StartsWith("#"))
                continue;

            if (line.Trim() == string.Empty)
                continue;

            string[] invdata = line.Split(',');
            // Value is the second comma column; the row position, not the first column, decides
            // the category.
            m_objXpData[i] = Globals.ConvertToFloat(invdata[1]);
            i++;
        }
    }

    private void LoadLevelRewadData()
    {
        string sData = Utility.GetFileData(("level_data" + "/" + "level_rewards" + ".txt"));
        string[] sLines = Globals.Split(sData, Globals.chrNewLine, false);
        dicLevelReward.Clear();
        for (int i = 0; i < sLines.Length; i++)
        {
            // Blank-line check does not trim, so a whitespace-only line reaches parsing and may
            // throw.
            if (string.IsNullOrEmpty(sLines[i]) || sLines[i].StartsWith("#"))
            {
                continue;
            }
            // Line format is "level,name;type;count,..." with any number of reward items after the
            // level.
            string[] sLineContent = Globals.Split(sLines[i], Globals.chrComma, false);
            RewardBox obj = new RewardBox();
            obj.m_boxID = (sLineContent[0]).ToString().Trim();
            obj.m_boxType = null;
            obj.m_rewardItems = new List<RewardItem>();

            for (int j = 1; j < sLineContent.Length; j++)
            {
                string[] contentPart = sLineContent[j].Split(';');
                obj.m_rewardItems.Add(new RewardItem(contentPart[0].ToString().Trim(), contentPart[1].ToString().Trim(), System.Convert.ToInt32(contentPart[2].ToString().Trim())));
            }
            // A repeated level number throws on Add.
            dicLevelReward.Add(Globals.ConvertToInt(obj.m_boxID), obj);
        }
    }

    /// <summary>
    /// Return reward package for target level.
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public RewardBox GetRewardBoxForLevel(int level)
    {
        RewardBox objBox = null;
        if (dicLevelReward.TryGetValue(level, out objBox))
        {
            return objBox;
        }
        // Unlisted levels fall back to the entry keyed by the reward count, assuming levels are
        // numbered 1..Count; otherwise this throws KeyNotFound.
        return dicLevelReward[dicLevelReward.Count];
    }
}
