/*
 * Holds one mod slot's mod, potency, currency and cost.
 */
using UnityEngine;

public class ModSlotInfo
{
    public eMods m_eMod;
    public ePotency m_ePotency;
    public eModCurrency m_eModCurrency;
    public int m_iModCost;

    public ModSlotInfo()
    {

    }

    /// <summary>
    /// Formats as "mod,potency,currency,cost" using enum names and the cost number.
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0},{1},{2},{3}", m_eMod.ToString(), m_ePotency.ToString(), m_eModCurrency.ToString(), m_iModCost.ToString());
    }
}
