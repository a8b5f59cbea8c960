/*
 * Holds one purchasable robot part as filled in by RobotParts. The coin and cash prices are stored
 * in CodeStage ObscuredInt fields and exposed as plain ints through its implicit conversions. The
 * other members are simple get/set properties; only RobotNameAbr changes its value on the way in.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RobotPartsData
{
	string 				m_robot_name;
	string				m_robot_name_abbr;
	eBodyPartType 		m_part_type;
	eTier 				m_tier;
	APS 				m_hps;

	/// <summary>
	/// Converted implicitly to and from int by the CoinPrice and CashPrice properties.
	/// </summary>
	ObscuredInt m_CoinsValue;
	ObscuredInt m_CashValue;

	string 				m_UnlockCondition;
	string 				m_Discount;
	bool 				m_IsHotSelling;
	bool 				m_IsNewSelling;

	public RobotPartsData()
	{} 

	public string RobotName
	{
		get
		{
			return this.m_robot_name;
		}
		set
		{
			this.m_robot_name = value;
		}
	}

	public string RobotNameAbr
	{
		get
		{
			return this.m_robot_name_abbr;
		}
		set
		{
			// Stored upper-cased; a null value makes ToUpper throw.
			this.m_robot_name_abbr = value.ToUpper();
		}
	}

	public eBodyPartType PartType
	{
		get
		{
			return this.m_part_type;
		}
		set
		{
			this.m_part_type = value;
		}
	}

	public string UnlockCondition
	{
		get
		{
			return this.m_UnlockCondition;
		}
		set
		{
			this.m_UnlockCondition = value;
		}
	}

	public APS HPS
	{
		get
		{
			return this.m_hps;
		}
		set
		{
			this.m_hps = value;
		}
	}

	public int CoinPrice
	{
		get
		{
			return m_CoinsValue;
		}
		set
		{
			this.m_CoinsValue = value;
		}
	}

	public int CashPrice
	{
		get
		{
			return m_CashValue;
		}
		set
		{
			this.m_CashValue = value;
		}
	}

	public string Discount
	{
		get
		{
			return this.m_Discount;
		}
		set
		{
			this.m_Discount = value;
		}
	}

	public bool IsHotSelling
	{
		get
		{
			return this.m_IsHotSelling;
		}
		set
		{
			this.m_IsHotSelling = value;
		}
	}

	public bool IsNewSelling
	{
		get
		{
			return this.m_IsNewSelling;
		}
		set
		{
			this.m_IsNewSelling = value;
		}
	}

	public override string ToString()
	{
		// Debug text; it leaves out HPS, the abbreviation and the unlock condition.
		string debugData = string.Format("Robot Name : {0}, Body Part Type : {1}, Cash Price {2}, Coin Price {3}, Discount : {4}, IsHotSelling : {5}, IsNewSelling : {6}",RobotName, PartType, CashPrice, CoinPrice, Discount, IsHotSelling, IsNewSelling);
		return debugData;
	}
	
}
