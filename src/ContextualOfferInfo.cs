/*
 * Holds the settings of one contextual offer: who it targets, deal and pack type, timing,
 * placement, conditions, cost and market tier. Only its status is persisted: it is read from and
 * written to CustomPlayerPref under m_sCOfferKey.
 */
using UnityEngine;


public class ContextualOfferInfo
{
    public string m_sCOfferKey = string.Empty;
    // Who
    public eUserType m_eUser;

    //What
    public eDealType m_eDealType;

    // When
    public long m_lTime;

    // Where
    public ePlacement m_ePlacement;

    //What - Type of Contextual offer - Pack and more
    public ePackType m_ePackType;

    //If It is pack - for how much discount
    public int m_iPackDisc;

    public string m_sPackContents = string.Empty;

    // Cond - used to determine if the offer is valid
    public eConditionType m_ePrimaryCondition;
    public eConditionType m_eSecondaryCondition;

    public string m_sPrimaryParam = string.Empty;
    public string m_sSecondaryParam = string.Empty;
	
	public eCostType m_eCostType;

    public bool m_bIsOfferAvailable;

    public bool m_bIsPushNoteEnabled;
    public int  m_iPackOriginalCost;

    /// <summary>
    /// Defaults to the ROW tier unless it is assigned.
    /// </summary>
    public eMarketTier m_eMarketTier = eMarketTier.ROW;
    public eOfferStatus m_eStatus
    {
        get
        {
            // A key that was never stored reads as 0, cast to eOfferStatus.
            return (eOfferStatus)(CustomPlayerPref.HasKey(m_sCOfferKey) ? CustomPlayerPref.GetInt(m_sCOfferKey) : 0);
        }
        set
        {
            CustomPlayerPref.SetInt(m_sCOfferKey, (int)value, false);
        }
    }
    public override string ToString()
    {
        // Logs only the primary condition and its parameter, not the secondary condition, pack
        // contents or original cost.
        string sOfferVals = string.Format("m_eUser {0}, m_eDealType {1}, m_iTime {2}, m_eConditionType {3},m_sConditionVals {4}, m_eOfferType {5}, m_sOfferDtls {6}, m_eCostType {7}, m_bIsPushNoteEnabled {8}, eMarketTier {9}",
            m_eUser, m_eDealType, m_lTime, m_ePrimaryCondition, m_sPrimaryParam, m_ePackType, m_iPackDisc, m_eCostType, m_bIsPushNoteEnabled, m_eMarketTier);
        return sOfferVals;
    }
}
