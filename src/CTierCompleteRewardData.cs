using UnityEngine;
using System;

// This class is to store the reward data used after finish of the TIER.

/**
 * Reward for completing a tier
 */ 
public class TierCompleteReward
{
    // Reward coin
    public int m_arrTierCompleteReward_Coins; 

    // Reward cash
    public int m_arrTierCompleteReward_Cash; 

    public TierCompleteReward()
    {
    }

    public int GetRewardCoins
    {
        get { return m_arrTierCompleteReward_Coins;}
    }

    public int GetRewardCash
    {
        get { return m_arrTierCompleteReward_Cash;}
    }
}//CTierCompleteReward


/**
 * Tier complete rewards for all tiers
 */ 
public class TierCompleteRewardData
{
    // Info about all tier rewards
    private TierCompleteReward[] tierRewardData;

    private static TierCompleteRewardData m_objInstance;

    private TierCompleteRewardData()
    {
        LoadRewardValues();
    }

    public static TierCompleteRewardData Instance
    {
        get
        {
            if ( m_objInstance == null)
            {
                m_objInstance = new TierCompleteRewardData();
            }

            return m_objInstance;
        }
    }

    /**
     * Read tier reward values from file
     */ 
    private void LoadRewardValues()
    {
        // Read data from file
        string strFileData = Utility.GetFileData("game_modes" + "/" + "tiercomplitionrewardvalues.txt");
        string[] arrFileLines = Globals.Split(strFileData, '\n', false);

        int iTierRewardIndex = 0;
        int iTotalFightRewardCount = 0;

        // Count reward lines
        foreach (string strLine in arrFileLines)
        {
            // Counting first sizes the array exactly; the same skip rules must stay in both loops
            // or the index will overrun.
            if (  strLine.StartsWith("#") || string.IsNullOrEmpty(strLine.Trim()) == true)
            {
                continue;
            }
            iTotalFightRewardCount++;
        }//foreach

        tierRewardData = new TierCompleteReward[iTotalFightRewardCount];

        foreach (string strLine in arrFileLines)
        {
            // Ignore lines which are commented or null or empty
            if ( strLine.StartsWith("#") == false && strLine.Trim() != string.Empty)
            {
                // Parse line
                string[] arrInfo = strLine.Split(new char[] {','});

                //init dynamic class data here
                tierRewardData[iTierRewardIndex] = new TierCompleteReward();

                tierRewardData[iTierRewardIndex].m_arrTierCompleteReward_Coins = Convert.ToInt32(arrInfo[1]);
                tierRewardData[iTierRewardIndex].m_arrTierCompleteReward_Cash = Convert.ToInt32(arrInfo[2]);

                iTierRewardIndex++;
            }//if
        }//foreach-strLine
    }//LoadRewardValues

    public int GetTierRewardCoins(int iTierNo)
    {
        // iTierNo must be below the number of data lines or this throws.
        return tierRewardData[iTierNo].GetRewardCoins;
    }//GetTierRewardCoins

    public int GetTierRewardCash(int iTierNo)
    {
        return tierRewardData[iTierNo].GetRewardCash;
    }//GetTierRewardCash
}//CTierCompleteReward
