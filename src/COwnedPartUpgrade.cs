/*
 * Tracks the state of one part upgrade: slots, stage, APS, league, element, and a delivery time in
 * ticks.
 */
using UnityEngine;

public class COwnedPartUpgrade
{
	public int	m_iSlotsUsed;
	public int	m_iUpgradeStage;
	public long m_lDeliveryTime;
	public APS	m_objCurrAPS;
	public int	m_iInstantCashDelivery;
	public eDeliveryStatus	m_eStatus;
	public eLeague	m_eCurrLeague;
	public eElement m_eElement = eElement.NONE; // resistant element against opponent Bot

	public COwnedPartUpgrade()
	{
	}

	public void UpdateDeliveryStatus()
	{
		// A delivery time of zero or any past tick counts as due. It is then reset to zero and
		// marked DELIVERED; otherwise it stays PENDING.
		if (m_lDeliveryTime <= Globals.GetDateTime().Ticks)
		{
			m_lDeliveryTime = 0;
			m_eStatus = eDeliveryStatus.DELIVERED;
		}
		else
		{
			m_eStatus = eDeliveryStatus.PENDING;
		}
	}

	public override string ToString ()
	{
		string message = string.Format(
			"m_iSlotsUsed {0}, m_iUpgrades {1}, m_dTimeRem{2}, m_eCurrLeague{3}",
			m_iSlotsUsed, m_iUpgradeStage, m_lDeliveryTime, m_eCurrLeague);

		return message;
	}
}
