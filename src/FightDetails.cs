/*
 * Holds the game mode played and a flag for the fight button in one lazily created shared instance
 * reached through Instance.
 */
using UnityEngine;

public class FightDetails
{
    public eGameModes m_eGamemodePlayed;
    private static FightDetails instance = null;
    public bool m_bFightButtonPressed;

    public static FightDetails Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FightDetails();
            }
            return instance;
        }
    }
}
