using UnityEngine;
using System.Collections.Generic;
using System;

/**
 * Info about opponent robot in Tag Ladder
 */ 
public class TagOpponetInfo
{
    public string m_sRobotName = string.Empty;
    // Behavior defense-offense/ aggressive, defensive, hardcounter
    public eRobotBehavior eRobotBehaviour = eRobotBehavior.DEFAGG;
    // Aggrresive / Powerstrike / Defensive
    public AITaggingController.AI_Type m_eTagAiType = AITaggingController.AI_Type.NORMAL;
    // Ripoff Veryhigh / High / Medium / Low / Very low (NONE -> Veryhigh)
    public eRipOffLevel m_eRipoffLevel = eRipOffLevel.Medium;
    // Special type
    public eSP_LEVEL m_eSPLevel;
    // particular ability
    public eRobotAbility m_eAbility = eRobotAbility.None;
    // This val will be taken APS later
    public string m_sAbilityVal = string.Empty;
    public eRpsElementCond m_eElementCond = eRpsElementCond.NONE;
    // Parttype for which element cond
    public eRobotCategory m_eElementPartCat = eRobotCategory.NONE;
    // Number of parts corresponding to element
    public int m_iNoOfElementParts;
    public eElement m_RobotElement = eElement.NONE;
	// APS APS
	public APS m_objAPS;
}

/**
 * Info about Fight in Tag Ladder
 */ 
public class TagFightInfo
{
    // Fight no wrt level
    public int m_iFightNo;
    public eCheckPointType m_eCheckPointType = eCheckPointType.NONE;
    public string m_sNodeReward = string.Empty;
    // Reward in this fight
    public int m_sFightReward;
    // Recommended rating
    public int m_iRecommendedRating;
    // random arena name
    public string m_sArenaName = string.Empty;
    public int boostPopupProbability;
    // number of robots Required to unlock this fight
    public int m_iReqRobots;
    public bool m_bIsAmbush;
    // Cap for arena difficulty
    public int m_iLowerCap;
    public int m_iUpperCap;
    public int m_iDifficulty;
    public List<TagOpponetInfo> m_lstOppRobots;
    // Special/ Valuable buffs which will appear on random screens in upper ladders
    public List<eTappableBuff> m_lstBuffs;
    public int showMixBoost;
    public override string ToString()
    {
        string _str = string.Format("m_iFightNo {0}, m_eCheckPointType {1}, m_sArenaName {2}, m_iReqRobots {3}",
                                    m_iFightNo, m_eCheckPointType.ToString(), m_sArenaName, m_iReqRobots
                                        );
        return _str;
    }
}

public class TagLadderInfo
{
    private static TagLadderInfo m_objInstance = null;
    
    // info for all fights of Tag ladder
    private List<TagFightInfo> m_lstLadderInfo;

    private TagLadderInfo()
    {
    }

    public static TagLadderInfo Instance
    {
        get
        {
            if (m_objInstance == null)
            {
                m_objInstance = new TagLadderInfo();
            }

            return m_objInstance;
        }
    }
    
    /// <summary>
    /// Lets LoadLadder skip re-reading when the same ladder is requested again.
    /// </summary>
    eTagLadderType loadedLadder;

    /// <summary>
    /// Each line must hold at least 45 comma-separated fields: 11 fight fields, three 10-field
    /// opponent blocks from index 11, buffs at 41 to 43 and the mix-boost flag at 44.
    /// </summary>
    public void LoadLadder(eTagLadderType eType)
    {
        if (m_lstLadderInfo == null)
        {
            m_lstLadderInfo = new List<TagFightInfo>();
        }
        else if (loadedLadder == eType) return;

        m_lstLadderInfo.Clear();

        string strFileData = Utility.GetFileData("game_modes" + "/" +eType.ToString().ToLower() + ".txt");
        string[] arrFileLines = Globals.Split(strFileData, '\n', false);

        // Read lines and Parse fight info
        foreach (string strLine in arrFileLines)
        {
            // Ignore lines which are commented or null or empty
            if ( string.IsNullOrEmpty(strLine) || strLine.StartsWith("#"))
            {
                continue;
            }

            // Parse line
            string[] arrInfo = Globals.Split(strLine, ',', false);

            // Parse & save fight info
            TagFightInfo objFightInfo = new TagFightInfo();
            objFightInfo.m_iFightNo = Convert.ToInt32(arrInfo[0]);
            objFightInfo.m_eCheckPointType = (eCheckPointType)Enum.Parse(typeof(eCheckPointType), arrInfo[1].ToUpper());
            objFightInfo.m_sNodeReward = arrInfo[2];
            objFightInfo.m_sFightReward = Convert.ToInt32(arrInfo[3]);
            objFightInfo.m_iRecommendedRating = Convert.ToInt32(arrInfo[4]);
            // The arena is picked at random on each load, so reloading a ladder can change arena
            // names.
            objFightInfo.m_sArenaName = Globals.GetRandomArenaName();
            objFightInfo.boostPopupProbability = Globals.ConvertToInt(arrInfo[5]);
            objFightInfo.m_iReqRobots = Convert.ToInt32(arrInfo[6]);
            objFightInfo.m_bIsAmbush =  arrInfo[7].Trim().ToLower().Contains("yes");
            objFightInfo.m_iLowerCap = Convert.ToInt32(arrInfo[8]);
            objFightInfo.m_iUpperCap = Convert.ToInt32(arrInfo[9]);
            objFightInfo.m_iDifficulty = Convert.ToInt32(arrInfo[10]);
            objFightInfo.m_lstOppRobots = new List<TagOpponetInfo>();
            for (int i = 0; i < 3; ++i)
            {
                // If opponent robot not present
                if (arrInfo[11+10*i].ToLower().Contains("none"))
                {
                    continue;
                }

                // Parse & Save robot info

                TagOpponetInfo objRoboInfo = new TagOpponetInfo();
                objRoboInfo.m_sRobotName = arrInfo[11+10*i];
                objRoboInfo.m_objAPS = new APS();
                objRoboInfo.eRobotBehaviour = (eRobotBehavior) Enum.Parse(typeof(eRobotBehavior), arrInfo[12+10*i]);
                objRoboInfo.m_eTagAiType = (AITaggingController.AI_Type) Enum.Parse(typeof(AITaggingController.AI_Type), arrInfo[13+10*i]);
                objRoboInfo.m_eRipoffLevel = (eRipOffLevel) Enum.Parse(typeof(eRipOffLevel), arrInfo[14+10*i]);
                objRoboInfo.m_eSPLevel = (eSP_LEVEL) Enum.Parse(typeof(eSP_LEVEL), arrInfo[15+10*i]);
                objRoboInfo.m_eAbility = (eRobotAbility) Enum.Parse(typeof(eRobotAbility), arrInfo[16+10*i]);
                objRoboInfo.m_sAbilityVal = arrInfo[17+10*i];
                objRoboInfo.m_eElementCond = (eRpsElementCond) Enum.Parse(typeof(eRpsElementCond), arrInfo[18+10*i]);
                // The literal "NONE" means no element parts; the check is case-sensitive, unlike
                // the "none" check on the robot name.
                objRoboInfo.m_iNoOfElementParts = (arrInfo[19+10*i] != "NONE") ? Globals.ConvertToInt(arrInfo[19+10*i]): 0;
                objRoboInfo.m_eElementPartCat = (eRobotCategory) Enum.Parse(typeof(eRobotCategory), arrInfo[20+10*i]);
                objFightInfo.m_lstOppRobots.Add(objRoboInfo);
            }

            // Load in buffs like held,ql,last fight obol
            objFightInfo.m_lstBuffs = new List<eTappableBuff>();
            for (int i = 41; i <= 43; ++i)
            {
                // INVALID marks an empty buff slot, so fights can carry zero to three buffs.
                eTappableBuff buff = (eTappableBuff)Enum.Parse(typeof(eTappableBuff), arrInfo[i]);
                if(buff != eTappableBuff.INVALID)
                {
                    objFightInfo.m_lstBuffs.Add(buff);
                }
            }

            objFightInfo.showMixBoost = Globals.ConvertToInt(arrInfo[44]);

            m_lstLadderInfo.Add(objFightInfo);
        }
        loadedLadder = eType;
    }

    /// <summary>
    /// Indexes by list position, so fight numbers must match line order starting at zero.
    /// </summary>
    public TagFightInfo GetLadderFightInfo(int iFightNo)
    {
        return m_lstLadderInfo[iFightNo];
    }

    /// <summary>
    /// Returns every fight from the checkpoint at or before iFightNo to the one at or after it,
    /// both ends included.
    /// </summary>
    public List<TagFightInfo> GetLadderInfo(int iFightNo)
    {
        List<TagFightInfo> lstInfo = new List<TagFightInfo>();

        int iPreviousCheckpoint = GetPreviousCheckpoint(iFightNo);
        int iNextCheckPoint = GetNextCheckpoint(iFightNo);
        // If no later checkpoint exists GetNextCheckpoint returns 0, and the loop then adds
        // nothing unless the previous checkpoint is also 0.
        for (int i = iPreviousCheckpoint, j = iNextCheckPoint; i <= j; ++i)
        {
            lstInfo.Add(m_lstLadderInfo[i]);
        }

        return lstInfo;
    }


    public int GetPreviousCheckpoint(int iFightNo)
    {
        // going backwards from fightNo till we find the checkpoint
        for (int i = iFightNo; i >= 0; --i)
        {
            if (m_lstLadderInfo[i].m_eCheckPointType != eCheckPointType.NONE)
            {
                return i;
            }
        }

        // PreviousCheckpoint will be ladder start
        return 0;
    }

    public int GetNextCheckpoint(int iFightNo)
    {
        // going forward from fightNo till we find the checkpoint
        for (int i = iFightNo; i < m_lstLadderInfo.Count; ++i)
        {
            if (m_lstLadderInfo[i].m_eCheckPointType != eCheckPointType.NONE)
            {
                return i;
            }
        }

        // NextCheckpoint will be ladder start
        return 0;
    }

    public int GetCompletedCheckpoints(int iFightNo)
    {
        int iNoOfCheckpoint = 0;
        // going backwards from fightNo till we find the checkpoint
        for (int i = iFightNo; i > 0; --i)
        {
            if (m_lstLadderInfo[i].m_eCheckPointType == eCheckPointType.CHECKPOINT)
            {
                iNoOfCheckpoint++;
            }
        }
        return iNoOfCheckpoint;
    }

    public int GetCompletedMilestones(int iFightNo)
    {
        int iNumOfMilestones = 0;
        // going backwards from fightNo till we find the checkpoint
        for (int i = iFightNo; i > 0; --i)
        {
            if (m_lstLadderInfo[i].m_eCheckPointType == eCheckPointType.MILESTONE)
            {
                iNumOfMilestones++;
            }
        }
        return iNumOfMilestones;
    }

    public bool IsThisCheckpoint(int iFightNo)
    {
        return (m_lstLadderInfo[iFightNo].m_eCheckPointType != eCheckPointType.NONE) ? true : false;
    }

    public int GetTotalFights()
    {
        return m_lstLadderInfo.Count;
    }

    /// <summary>
    /// A blank node reward means no reward box for the fight; otherwise the trimmed text names the
    /// box.
    /// </summary>
    public RewardBox isThisRewadFight(int iFightNo)
    {
        if(string.IsNullOrEmpty(  m_lstLadderInfo[iFightNo].m_sNodeReward.Trim()))
        {
            return null;
        }

        // Check for specific node reward from node if possible else send nul
        return RewardSystem.Instance.GetRewardBox(m_lstLadderInfo[iFightNo].m_sNodeReward.Trim()); 
    }
}
