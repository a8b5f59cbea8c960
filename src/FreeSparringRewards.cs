/*
 * Singleton that loads game_modes/freesparring_rewards.txt once and maps a fight number to five
 * reward IDs, one per tier index. Instance and Init both create it lazily; ClearInstance drops it
 * so the next access reloads the file. It also totals free sparring wins across tiers from the
 * counters FreeSparring writes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  Manages the rewards for freeshparring fight wins
/// </summary>
public class FreeSparringRewards
{
    public int MAX_REWARD_FIGHT = 100;

    #region Members

    static FreeSparringRewards instance;

    //Rewards per fight number
    private Dictionary<int, string[]> m_dictRewards = null;

    #endregion


    #region Methods

    private FreeSparringRewards()
    {
        LoadTagData();
    }

    public static FreeSparringRewards Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FreeSparringRewards();
            }

            return instance;
        }
    }


    public static void Init()
    {
        if (instance == null)
        {
            instance = new FreeSparringRewards();
        }
    }

    public static void ClearInstance()
    {
        instance = null;
    }



    //Private fun which fills the reward data for every fight number
    private void LoadTagData()
    {
        string strData = Utility.GetFileData("game_modes/freesparring_rewards.txt");
        string[] strLines = Globals.Split(strData, '\n', false);

        foreach (string strTemp in strLines)
        {
            string lineData = strTemp.Trim();
            if (!string.IsNullOrEmpty(lineData) && !lineData.StartsWith("#"))
            {
                string[] strWords = lineData.Split(',');

                // The dictionary is created on the first data line, so a file with no data lines
                // leaves it null.
                if (m_dictRewards == null)
                {
                    m_dictRewards = new Dictionary<int, string[]>();
                }

                //STORE rewards in dict
                int fightNo = Globals.ConvertToInt(strWords[0]);
                // Each data line is the fight number followed by five reward columns. A line with
                // fewer than six columns throws, and a repeated fight number makes Add throw
                // ArgumentException.
                string[] rewards = new string[] { strWords[1].Trim(), strWords[2].Trim(), strWords[3].Trim(), strWords[4].Trim(), strWords[5].Trim() };
               
                m_dictRewards.Add(fightNo, rewards);
            }
        }
    }


    public string GetRewadIDForFight(int fightNo, int TierNo)
    {
        string[] rewards;

        if (m_dictRewards.TryGetValue(fightNo, out rewards))
        {
            // TierNo must be 0 to 4 to index the five stored IDs; an unknown fight number returns
            // null.
            return rewards[TierNo];
        }

        return null;
        
    }


    public int GetFreeSparringWonFight()
    {
        int iCount = 0;
        // Sums the won counters for eTier values 0 through 4, using the same key
        // FreeSparring.IncrementFreeSparringWonFight writes.
        for (int i = 0; i < 5; i++)
        {
            iCount += CustomPlayerPref.GetInt("CurrentFreesparringWonNo" + ((eTier)i).ToString());
        }
        return iCount;
    }

    #endregion
}
