using UnityEngine;
#pragma warning disable 618
/// <summary>
/// Offer entry gated by user type and required tier.
/// </summary>
public class MostPopulatPackInfo
{
	public eUserType			m_eUserType;		// corresponds to which numbered user
	public int					m_iReqTier;			// requried tier for the offer to appear
	public eCOfferType			m_eOfferType;		// offer will be aps or currency
	public string				m_sOfferContents;	// will contain currency value or tier to unlock
	
	public eCostType			m_eCostType;			// this is to signify if the type is GOLD or CASH
	public string				m_sProductID	;		// Saleable ID of the product
	public int					m_iQuantity;		// how much the person gets if he purchases this
}

/// <summary>
/// Timed pack shown after a set number of sessions.
/// </summary>
public class SilverBonusPackInfo
{
	public eUserType			m_eUserType;		// corresponds to which numbered user
	public int					m_iReqSessions;		// how many sessions before showing offer
	public long					m_lTime;				// time for how long the pack stays
	public int					m_iQuantity;			// how much the person gets if he purchases this
	public string				m_sProductID	;		// Saleable ID of the product
	public eOfferStatus			m_eOfferStatus;			// Specifies the status of the offer
}
