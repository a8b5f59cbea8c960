/*
 * Returns the name key and robot of the first listed challenge whose grand reward is a robot the
 * player does not own. Returns null when every listed challenge is missing, already owned or has a
 * different reward shape.
 */
using UnityEngine;
using System.Collections.Generic;

public class RosterQuestData
{
    public string challengeNameKey;
    public string robotName;

    public RosterQuestData ()
    {
        challengeNameKey = string.Empty;
        robotName = string.Empty;
    }
}

public class RosterQuest
{
    #region CLASS_INSTANCE
    static RosterQuest m_objInstance;

    private RosterQuest()
    {
	    
    }

    public static RosterQuest Instance
    {
	    get
	    {
		    if (m_objInstance == null)
		    {
			    m_objInstance = new RosterQuest();
		    }

		    return m_objInstance;
	    }
    }
    #endregion

    #region MAIN_CODE
    /// <summary>
    /// Keys checked in this order against the first challenge category.
    /// </summary>
    string[] m_ChallengesQuest = 
    {
        "RC1_CH1",
        "RC1_CH7"
    };

    public RosterQuestData GetQuestChallenge()
    {
        ChCategory objCategory = ChallengesInfo.Instance.GetChCategories()[0];

        List<ChChallenge> listChs = objCategory.GetAllChallenges();

        for(int m = 0; m < m_ChallengesQuest.Length; m++)
        { 
            for(int i = 0;i < listChs.Count;++i)
            {
                if(listChs[i].m_Key == m_ChallengesQuest[m])
                {
                    // A reward that splits on '-' into exactly two parts counts as a robot reward;
                    // the second part, lowercased, is the robot name.
                    string strReward = listChs[i].GetGrandReward();

                    string[] tmpData = strReward.Split('-');

                    if(tmpData.Length == 2)
                    {
                        if(COwnedRobotsInfo.Instance.IsRobotOwned(tmpData[1].ToLower()) == false)
                        {
                            RosterQuestData obj = new RosterQuestData();

                            obj.challengeNameKey = listChs[i].m_ChNameKey;
                            obj.robotName = tmpData[1].ToLower();

                            return obj;
                        }
                    }

                    // Once the key's challenge is found, stop scanning and move to the next listed
                    // key, whether or not it gave a result.
                    break;
                }
            }
        }

        return null;
    }
    #endregion
}
