/*
 * Pairs a player's mod with its potency.
 */
using UnityEngine;

public class PlayerModInfo
{
    public eMods m_eMod;
    public ePotency m_ePotency;

    public PlayerModInfo()
    {

    }
}
