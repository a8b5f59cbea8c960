/// <summary>
/// Stores one part's data for each upgrade stage (stats, price, delivery time and cash for instant
/// delivery) in parallel arrays indexed by eUpgradeStage. The Base stage is filled with explicit
/// zeros, and the other stages with default-constructed values. Every accessor indexes the arrays
/// directly, so eUpgradeStage.Count or a larger value throws. RosterOffer1Data and
/// RosterOffer1LeagueRange are plain public-field records for roster offers.
/// </summary>
public class APSUpgradeDataSinglePart
{
	APS[] m_arrUpgradeStageAPS;
	GameCurrency[] m_arrUpgradeStagePrice;
	float[] m_arrDeliveryTimeSec;
	int[] m_arrCashForInstantDelivery;
	public APSUpgradeDataSinglePart()
	{
		m_arrUpgradeStageAPS 			= new APS[(int)eUpgradeStage.Count];
		m_arrUpgradeStagePrice 			= new GameCurrency[(int)eUpgradeStage.Count];
		m_arrDeliveryTimeSec			= new float[(int)eUpgradeStage.Count];
		m_arrCashForInstantDelivery		= new int[(int)eUpgradeStage.Count];
		for(int i=0; i < (int)eUpgradeStage.Count; i++)
		{
			// Only the Base stage gets an explicit zero APS and GameCurrency(0,0,0); the other
			// stages use the parameterless constructors.
			if(i == (int)eUpgradeStage.Base)
			{
				m_arrUpgradeStageAPS[i] 		= new APS(0.0f,0.0f,0.0f);
				m_arrUpgradeStagePrice[i] 		= new GameCurrency(0,0,0);
				m_arrDeliveryTimeSec[i]			= 0f;
				m_arrDeliveryTimeSec[i]			= 0f;
				m_arrCashForInstantDelivery[i]	= 0;
				m_arrCashForInstantDelivery[i]	= 0;
			}
			else
			{
				m_arrUpgradeStageAPS[i] 		= new APS();
				m_arrUpgradeStagePrice[i] 		= new GameCurrency();
				m_arrDeliveryTimeSec[i]			= 0f;
				m_arrCashForInstantDelivery[i]	= 0;
			}
		}
	}
	
	public APS GetUpgradeValuesForStage(eUpgradeStage eStage)
	{
		return m_arrUpgradeStageAPS[(int)eStage];
	}
	
	public void SetUpgradeValuesForStage(eUpgradeStage eStage, float fA, float fP, float fS)
	{
		// Builds a new APS from the three values in the order A, P, S, replacing the stage's
		// previous one.
		m_arrUpgradeStageAPS[(int)eStage] = new APS(fA, fP, fS);
	}

	public GameCurrency GetUpgradeCostForStage(eUpgradeStage eStage)
	{
		return m_arrUpgradeStagePrice[(int)eStage];
	}
	
	public void SetUpgradeCostForStage(eUpgradeStage eStage, GameCurrency price)
	{
		m_arrUpgradeStagePrice[(int)eStage] = price;
	}

	public float GetDeliveryTimeInSecForStage(eUpgradeStage eStage)
	{
		return m_arrDeliveryTimeSec[(int)eStage];
	}
	
	public void SetDeliveryTimeInSecForStage(eUpgradeStage eStage, float fDeltime)
	{
		m_arrDeliveryTimeSec[(int)eStage] = fDeltime;
	}

	public int GetCashForInstantDelivery(eUpgradeStage eStage)
	{
		return m_arrCashForInstantDelivery[(int)eStage];
	}
	public void SetCashForInstantDelivery(eUpgradeStage eStage, int iCash)
	{
		m_arrCashForInstantDelivery[(int)eStage] = iCash;
	}
}



public class RosterOffer1Data
{
	public int m_OfferID;
	public string m_LegendRobotName;
	public eLeague m_RobotLeague;
	public int m_Cost;
	public int m_Discount;
	public int m_Rank;
	public int m_DiscountedCost;
	/// <summary>
	/// Fixed at four discount slots when the object is created.
	/// </summary>
	public int[] m_DiscountArr = new int[4];
	public RosterOffer1Data()
	{
		
	}
}

/// <summary>
/// Pairs one range value with a league.
/// </summary>
public class RosterOffer1LeagueRange
{
	public int m_Range;
	public eLeague m_eLeague;
	public RosterOffer1LeagueRange()
	{
		
	}
}
