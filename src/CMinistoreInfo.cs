/*
 * Keeps a lazily created singleton that reads the contextual mini-store tables from the inapp_data
 * text files. Weightage and module pricing rows are read in the constructor, while coin and cash
 * ministore rows load together on the first call to either data getter. Each ministore row pairs
 * an inclusive range of how much the player is short with a store pack whose quantity and price
 * come from the virtual item catalog and in-app price data. Callers check whether a shortfall
 * falls in any range, look up pack quantities, pick a pack by spending segment, or convert a
 * module shortfall into gold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CMinistoreInfo
{
	public const int MINISTORE_COIN = 1;
	public	const int MINISTORE_CASH = 2;
	
	/// <summary>
	/// Created on first Instance access; nothing here resets it.
	/// </summary>
	static CMinistoreInfo m_objInstance;
	
	List<CCMinistore>	m_CMinistoreCoin;
	List<CCMinistore>	m_CMinistoreCash;
	

	
	/// <summary>
	/// Name-to-weight pairs from weightage.txt, with trimmed keys.
	/// </summary>
	public Dictionary<string, int>		m_dictWeightage	= new Dictionary<string, int>();
	
	List<CModuleMinistore> m_lstMinistoreModules= new List<CModuleMinistore>();
	
	/// <summary>
	/// Private, so Instance is the only way to build it; the ministore rows are read later by
	/// LoadData.
	/// </summary>
	CMinistoreInfo ()
	{
		ReadWeightageData();
		ReadModulesMinistoreData();
	}
	
	public static CMinistoreInfo	Instance
	{
		get
		{
			if( m_objInstance == null )
			{
				m_objInstance = new CMinistoreInfo();
			}		
			
			return m_objInstance;
		}
		
	}
	
	public List<CCMinistore> MinistoreCoinData()
	{	
		// Either getter loads both lists, since LoadData fills coin and cash together.
		if( m_CMinistoreCoin == null )
		{
			LoadData();	
		}
		
		return m_CMinistoreCoin;
	}
	
	public List<CCMinistore> MinistoreCashData()
	{	
		if( m_CMinistoreCash == null )
		{
			LoadData();	
		}
		
		return m_CMinistoreCash;
	}
	
	void ReadModulesMinistoreData()
	{
		string fData = Utility.GetFileData("inapp_data/contextual_modules.txt");
		string[] lines = fData.Split('\n');
		
		foreach(string sLine in lines)
		{	
			if(string.IsNullOrEmpty(sLine) || sLine.StartsWith("#")) 
				continue;
			
			string[] result = sLine.Split(',');
			
			if (result.Length > 1 && !string.IsNullOrEmpty(result[0]))
			{
				// Each row is "min-max,a-b" and the multiplier is b / a as a float, so "0-10,5-20"
				// gives the range 0 to 10 at 4 per module.
				var eachItem = result[0].Split('-');
				var objModule = new CModuleMinistore();
				objModule.m_iMin = Convert.ToInt32(eachItem[0]);
				objModule.m_iMax = Convert.ToInt32(eachItem[1]);

				eachItem = null;
				eachItem =  result[1].Split('-');
				
				var robot = Convert.ToInt32(eachItem[0]);
				var gold = Convert.ToInt32(eachItem[1]);

				objModule.m_fMultiplier = gold*1f/robot;
				m_lstMinistoreModules.Add(objModule); 
			}
		}
	}
	
	void ReadWeightageData()
	{
		string fData = Utility.GetFileData("inapp_data/weightage.txt");
		string[] lines = fData.Split('\n');
		
		foreach(string sLine in lines)
		{	
			if(string.IsNullOrEmpty(sLine) || sLine.StartsWith("#")) 
				continue;
			
			string[] result = sLine.Split(',');
			
			if (result.Length > 1 && !string.IsNullOrEmpty(result[0]))
			{
				// Dictionary.Add throws on a key seen twice.
				m_dictWeightage.Add(result[0].Trim(),Convert.ToInt32(result[1]));
			}
		}
	}
	
	void LoadData()
	{
		//Read by order of requirement
		m_CMinistoreCoin = new List<CCMinistore>();
		m_CMinistoreCash = new List<CCMinistore>();
		
		string fData = Utility.GetFileData("inapp_data/contextual_coin.txt");
		string[] lines = fData.Split('\n');
		
		foreach(string sLine in lines)
		{	
			// Blank and "#" rows are skipped; every other row is parsed by CCMinistore, which
			// reads comma fields 0, 2 and 5.
			if(sLine.StartsWith("#") || sLine.Trim() == string.Empty) 
				continue;
				
			CCMinistore obj = new CCMinistore(sLine, eStoreType.COIN);
			m_CMinistoreCoin.Add(obj);
		}

		fData = Utility.GetFileData("inapp_data/contextual_cash.txt");
		lines = fData.Split('\n');
		
		foreach(string sLine in lines)
		{	
			if(sLine.StartsWith("#") || sLine.Trim() == string.Empty) 
				continue;
			CCMinistore obj = new CCMinistore(sLine, eStoreType.CASH);
			m_CMinistoreCash.Add(obj);
		}
		
	}
	
	
	
	
	public bool CanShowMinistore(eStoreType aType, int aInsuffcientBy)
	{
		var lMinistore = MinistoreCashData();
		
		if( aType == eStoreType.COIN )
		{
			lMinistore = MinistoreCoinData();
		}	
			
		
		for(int iIndex=0; iIndex<lMinistore.Count; ++iIndex)
		{
			// Ranges are inclusive at both ends, so a row 100-500 accepts a shortfall of 100 or of
			// 500.
			if ( (aInsuffcientBy >= lMinistore[iIndex].iInsufficientByMin )  && (aInsuffcientBy <= lMinistore[iIndex].iInsufficientByMax ))
			{
				return true;	
			}
		}
		
		return false;
	}
	
	public CStorePack GetIIndPackAsPerSpendingBehavior(eStoreType aType, string aPackIDsToSelectFrom)
	{
		var lMaxSpend = CustomPlayerPref.GetInt("MaxSumSpend");
		// Segments are comma-separated "min-max" pairs. The first segment containing the stored
		// max spend picks the pack id at the same index in the '-'-separated list, so a spend of
		// 15 with segments "0-9,10-99" takes the second id. Returns null when no segment matches.
		var lSegmentation = Globals.Split(ZalreLia.PluginsManager.GetVariableValue("pu_segmentation"), ',');
		for(int i =0; i<lSegmentation.Length; i++)
		{
			var vVals = Globals.Split(lSegmentation[i],'-');
			if(lMaxSpend < Globals.ConvertToInt(vVals[0]) || lMaxSpend > Globals.ConvertToInt(vVals[1]))
				continue;
			var selectPackID = Globals.Split(aPackIDsToSelectFrom, '-')[i];
			return new CStorePack(aType, GetPackID(aType, selectPackID));
		}
		return null;
	}
	
	public int GetQuantity(eStoreType aType, string aID)
	{
		var lMinistore = MinistoreCashData();
		
		if( aType == eStoreType.COIN )
		{
			lMinistore = MinistoreCoinData();
		}	
		
		for(int iIndex=0; iIndex<lMinistore.Count; ++iIndex)
		{
			int iQuantity = lMinistore[iIndex].GetQuantity(aID) ;
			
			if ( iQuantity != -1)
			{
				return iQuantity;	
			}
		}
		
		// Returned when no row has a pack with this id.
		return -10000;
	}
	
	public static string GetPackID(eStoreType aType, string aID)
	{
		// Appends the id to a fixed prefix; any type other than COIN gets the cash prefix.
		if( aType == eStoreType.COIN )
		{
			return "com.seldetro.rschampions.cntxt_grind"+aID;
		}
		
		return "com.seldetro.rschampions.cntxt_premium"+aID;
		
	}
	
	public static string GetPackID(eStoreType aType, string[] aDataVals)
	{
		var packID = string.Empty;
		// The third comma field of a ministore row is the pack id.
		packID = aDataVals[2];
		return GetPackID(aType, packID);
	}
	
	public int GetRequiredGold( int iInsuffModules)
	{
		float iInsuffGold = 0;
		
		int iOffset = 0;
		
		// Rows are walked in file order. A row wholly below the shortfall adds (max - offset)
		// times its multiplier and grows the offset by its width; the row containing the shortfall
		// adds (shortfall - min) times its multiplier. With rows 0-10 at 2 and 10-30 at 3, a
		// shortfall of 25 gives 20 + 45 = 65.
		foreach( CModuleMinistore objModule in m_lstMinistoreModules )
		{
			if (iInsuffModules > objModule.m_iMax)
			{
				iInsuffGold += (objModule.m_iMax - iOffset)* objModule.m_fMultiplier ;
				iOffset += (objModule.m_iMax - objModule.m_iMin);
			}
			else if (iInsuffModules > objModule.m_iMin && iInsuffModules <= objModule.m_iMax)
			{
				iInsuffGold += (iInsuffModules - objModule.m_iMin)* objModule.m_fMultiplier ;
			}
			
		}
		return Mathf.RoundToInt(iInsuffGold);
	}
} // end of class


public class CCMinistore
{
	public int 			iInsufficientByMin;
	public int 			iInsufficientByMax;
	public List<CStorePack>	lPacksToShow ;
	public string m_sPack2IDs = string.Empty;
	
	public CCMinistore(string aLine, eStoreType aType)
	{
		var lItems = aLine.Split(',');

		// Field 0 is the inclusive "min-max" shortfall range; field 5 is kept as raw text in
		// m_sPack2IDs.
		var rangeTokens = Globals.Split(lItems[0], '-');
		iInsufficientByMin = Globals.ConvertToInt(rangeTokens[0]);
		iInsufficientByMax = Globals.ConvertToInt(rangeTokens[1]);
		
		lPacksToShow = new List<CStorePack>();
		
		CStorePack objPack = new CStorePack(aType, CMinistoreInfo.GetPackID(aType, lItems));
		lPacksToShow.Add(objPack);

		m_sPack2IDs = lItems[5];
	}
	
	public int GetQuantity(string aID)
	{
		for (int i =0; i<lPacksToShow.Count; i++)
		{
			if (Globals.Equals(aID, lPacksToShow[i].sProductID))
			{
				return lPacksToShow[i].iQuantity;	
			}
		}
		// -1 means no pack here has the id, so CMinistoreInfo.GetQuantity moves on to the next
		// row.
		return -1;
	}
}
  

public class CStorePack
{
	public string sProductID = string.Empty;
	public string sCost = string.Empty; // readable cost
	public int	  iQuantity;
	
	public CStorePack(eStoreType aType, string aID)
	{
		sProductID = aID;
		
		var product = Globals.virtualItems.GetItem(sProductID);

		// Cash packs take their quantity from the catalog item's Price2 and coin packs from
		// Price1; sCost holds the price string from InAppData.
		if( aType == eStoreType.CASH )
		{
			iQuantity = Convert.ToInt32(product.Price2);
		}
		else
		{
			iQuantity = Convert.ToInt32(product.Price1);
		}		
		
		sCost = SecureData.InAppData.Instance.getPrice(sProductID);
	}
}

public class CModuleMinistore
{
	public int m_iMin;
	public int m_iMax;
	public float m_fMultiplier;
}  
