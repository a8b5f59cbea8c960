using UnityEngine;
#pragma warning disable 618
/// <summary>
/// Bonus amount paid in the given currency for a product and user type.
/// </summary>
public class BounsPayout
{
	public eUserType 					userType;		// corresponds to which numbered user
	public string						productId;
	public int							bonusValue;
	public eCostType					m_eCurrencyType;	// this is to signify if the type is GOLD or CASH
}
