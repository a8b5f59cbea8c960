/*
 * Plain data record pairing a currency type and a start and end value range with a price and
 * product ID.
 */
using UnityEngine;

public class IAPRangeInfo
{
	public eCostType eCType;
	public int m_iStartVal;
	public int m_iEndVal;
	public int m_iPrice;
	public string m_sProductID = string.Empty;
}
