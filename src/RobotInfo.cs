/*
 * Keeps a robot's paint choices and its fight data. RobotColorPackInfo holds three color slots
 * (main, second, third), the owned color packs and the selected texture, and stores them in
 * CustomPlayerPref under keys built from the robot name. RobotInfo builds one RobotColorPackInfo
 * per robot and resolves cost, tier and APS from the CRobot record picked in its constructor. An
 * APS override set through SetOverriddenAPS or SetMyAPS takes precedence over the base APS. The
 * offer classes at the end are plain data holders for robot offers.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class RobotColorPackInfo
{
	/// <summary>
	/// Used as the suffix or prefix of every pref key, so two instances with the same name share
	/// stored data.
	/// </summary>
	protected string m_strRobotName;
	protected eTextureType m_objSelectedTexture;
	/// <summary>
	/// Filled by GetPurchasedColorPackList from prefs and extended by AddColorPackToOwnedList; it
	/// starts empty, so nothing counts as purchased until prefs are read.
	/// </summary>
	protected List <COLOR_PACK_ID> m_objOwnedColorPacks = new List<COLOR_PACK_ID> ();
	/// <summary>
	/// Holds exactly three entries, at indexes 0, 1 and 2 for main, second and third, created by
	/// the constructor and never removed.
	/// </summary>
	protected List <SelectedColorInfo> m_objSelectedColorPackInfo = new List<SelectedColorInfo> ();

	public RobotColorPackInfo (string RobotName)
	{
		m_strRobotName = RobotName;
		InitSelectedColorPackData ();
	}

	public eTextureType SelectedTexture 
	{
		get 
	 	{
			// A stored value wins; NO_PAINT is replaced by METALLIC and written back, so the pref
			// never keeps NO_PAINT after a read.
			if(CustomPlayerPref.HasKey("Key_Selected_Texture_"+m_strRobotName))
			{
				m_objSelectedTexture = (eTextureType)CustomPlayerPref.GetInt("Key_Selected_Texture_"+m_strRobotName);
				if(m_objSelectedTexture == eTextureType.NO_PAINT)
				{
					m_objSelectedTexture = eTextureType.METALLIC;
					CustomPlayerPref.SetInt("Key_Selected_Texture_"+m_strRobotName,(int)m_objSelectedTexture,true);
				}
			}
			else if(LegendRobots.Instance.IsLegendRobot(m_strRobotName.ToLower()))
			{
				m_objSelectedTexture = LegendRobots.Instance.GetDefaultTextureType(m_strRobotName.ToLower());
			}
			else
			{
				m_objSelectedTexture = eTextureType.METALLIC;
			}

			return m_objSelectedTexture;
		}
		set
		{
			m_objSelectedTexture = value;
			CustomPlayerPref.SetInt("Key_Selected_Texture_"+m_strRobotName,(int)m_objSelectedTexture,true);
		}		 
	}

	public UnityEngine.Color MainColor 
	{
		get 
	 	{
			SelectedColorInfo objSelectedInfo = GetSelectedColorProperties(eRobotBodyColorOptions.MAIN_COLOR);
			return GetColorValue(objSelectedInfo.ColorPackId,objSelectedInfo.ColorIndex);
		}
	}

	public UnityEngine.Color SecondColor 
	{
		get 
	 	{
			SelectedColorInfo objSelectedInfo = GetSelectedColorProperties(eRobotBodyColorOptions.SECOND_COLOR);
			return GetColorValue(objSelectedInfo.ColorPackId,objSelectedInfo.ColorIndex);
		}
	}

	public UnityEngine.Color ThirdColor 
	{
		get 
	 	{
			SelectedColorInfo objSelectedInfo = GetSelectedColorProperties(eRobotBodyColorOptions.THIRD_COLOR);
			return GetColorValue(objSelectedInfo.ColorPackId,objSelectedInfo.ColorIndex);
		}
	}

	private void InitSelectedColorPackData()
	{
		// Each slot starts on DEFAULT_COLOR with color index 1, which GetColorValue turns into
		// that pack's Color1.
		SelectedColorInfo objData = new SelectedColorInfo();
		objData.BodyColorOption = eRobotBodyColorOptions.MAIN_COLOR;
		objData.ColorPackId= COLOR_PACK_ID.DEFAULT_COLOR;
		objData.ColorIndex = 1;
		m_objSelectedColorPackInfo.Add(objData);

		objData = new SelectedColorInfo();
		objData.BodyColorOption = eRobotBodyColorOptions.SECOND_COLOR;
		objData.ColorPackId= COLOR_PACK_ID.DEFAULT_COLOR;
		objData.ColorIndex = 1;
		m_objSelectedColorPackInfo.Add(objData);

		objData = new SelectedColorInfo();
		objData.BodyColorOption = eRobotBodyColorOptions.THIRD_COLOR;
		objData.ColorPackId= COLOR_PACK_ID.DEFAULT_COLOR;
		objData.ColorIndex = 1;
		m_objSelectedColorPackInfo.Add(objData);
	}

	/// <summary>
	/// Owned packs must be loaded before applied colors, because the purchase checks in the save
	/// and query methods read m_objOwnedColorPacks.
	/// </summary>
	public void ReadDataFromPrefs()
	{
		GetPurchasedColorPackList();
		GetAppliedColorProperties();
	}

	public void GetPurchasedColorPackList()
	{
		// The stored value is a comma-separated list of pack enum names with a trailing comma, for
		// example "A,B,"; the empty last piece is skipped below.
		string strOwnedPacks = CustomPlayerPref.GetString(m_strRobotName+"_Owned_ColorPacks");
		if(!string.IsNullOrEmpty(strOwnedPacks))
		{
			string[] arrOwnedPacks = strOwnedPacks.Split(new char[] {','});
			// Parsed ids are appended to whatever the list already holds, and a name that is not a
			// COLOR_PACK_ID member makes Enum.Parse throw.
			for(int i = 0; i < arrOwnedPacks.Length; i++)
			{
				if(!string.IsNullOrEmpty(arrOwnedPacks[i]))
				{
					COLOR_PACK_ID objPackId = (COLOR_PACK_ID)Enum.Parse(typeof(COLOR_PACK_ID),arrOwnedPacks[i]);
					m_objOwnedColorPacks.Add(objPackId);
				}
			}
		}
	}

	public void AddColorPackToOwnedList(COLOR_PACK_ID id)
	{
		string strOwnedPacks = string.Empty;
		// The id is added even if already present, and the whole list is then rewritten to prefs,
		// so the stored string always mirrors the in-memory list.
		m_objOwnedColorPacks.Add(id);
		foreach (COLOR_PACK_ID item in m_objOwnedColorPacks) 
		{
			strOwnedPacks += item.ToString()+",";
		}
		CustomPlayerPref.SetString(m_strRobotName+"_Owned_ColorPacks",strOwnedPacks,true);
	}

	public bool IsColorPackPurchased(COLOR_PACK_ID id)
	{
		if(m_objOwnedColorPacks.Contains(id))
			return true;

		return false;
	}

	public void GetAppliedColorProperties()
	{
		// Each slot is stored as "PACK_NAME,index"; an empty or missing value resets that slot to
		// DEFAULT_COLOR with index 1, and a value without a comma makes the [1] lookup throw.
		string strColorProperty = CustomPlayerPref.GetString("Key_MainColor_Property_"+m_strRobotName);
		if(!string.IsNullOrEmpty(strColorProperty))
		{
			string[] arrStrProperty = strColorProperty.Split(new char[] {','});
			SelectedColorInfo objInfo = GetSelectedColorProperties(eRobotBodyColorOptions.MAIN_COLOR);
			objInfo.BodyColorOption = eRobotBodyColorOptions.MAIN_COLOR;
			objInfo.ColorPackId = (COLOR_PACK_ID)Enum.Parse(typeof(COLOR_PACK_ID),arrStrProperty[0].Trim());
			objInfo.ColorIndex = int.Parse(arrStrProperty[1].Trim());
		}
		else
		{
			SelectedColorInfo objInfo = GetSelectedColorProperties(eRobotBodyColorOptions.MAIN_COLOR);
			objInfo.BodyColorOption = eRobotBodyColorOptions.MAIN_COLOR;
			objInfo.ColorPackId = COLOR_PACK_ID.DEFAULT_COLOR;
			objInfo.ColorIndex = 1;
		}

		strColorProperty = CustomPlayerPref.GetString("Key_SecondColor_Property_"+m_strRobotName);
		if(!string.IsNullOrEmpty(strColorProperty))
		{
			string[] arrStrProperty = strColorProperty.Split(new char[] {','});
			SelectedColorInfo objInfo = GetSelectedColorProperties(eRobotBodyColorOptions.SECOND_COLOR);
			objInfo.BodyColorOption = eRobotBodyColorOptions.SECOND_COLOR;
			objInfo.ColorPackId = (COLOR_PACK_ID)Enum.Parse(typeof(COLOR_PACK_ID),arrStrProperty[0].Trim());
			objInfo.ColorIndex = int.Parse(arrStrProperty[1].Trim());
		}
		else
		{
			SelectedColorInfo objInfo = GetSelectedColorProperties(eRobotBodyColorOptions.SECOND_COLOR);
			objInfo.BodyColorOption = eRobotBodyColorOptions.SECOND_COLOR;
			objInfo.ColorPackId = COLOR_PACK_ID.DEFAULT_COLOR;
			objInfo.ColorIndex = 1;
		}

		strColorProperty = CustomPlayerPref.GetString("Key_ThirdColor_Property_"+m_strRobotName);
		if(!string.IsNullOrEmpty(strColorProperty))
		{
			string[] arrStrProperty = strColorProperty.Split(new char[] {','});
			SelectedColorInfo objInfo = GetSelectedColorProperties(eRobotBodyColorOptions.THIRD_COLOR);
			objInfo.BodyColorOption = eRobotBodyColorOptions.THIRD_COLOR;
			objInfo.ColorPackId = (COLOR_PACK_ID)Enum.Parse(typeof(COLOR_PACK_ID),arrStrProperty[0].Trim());
			objInfo.ColorIndex = int.Parse(arrStrProperty[1].Trim());
		}
		else
		{
			SelectedColorInfo objInfo = GetSelectedColorProperties(eRobotBodyColorOptions.THIRD_COLOR);
			objInfo.BodyColorOption = eRobotBodyColorOptions.THIRD_COLOR;
			objInfo.ColorPackId = COLOR_PACK_ID.DEFAULT_COLOR;
			objInfo.ColorIndex = 1;
		}
	}


	public void SaveAppliedColorProperties()
	{
		// A slot is written only when it uses the default pack or a purchased one; an unpurchased
		// selection leaves the previous stored value untouched.
		SelectedColorInfo objInfo = m_objSelectedColorPackInfo[0];
		if(objInfo.ColorPackId == COLOR_PACK_ID.DEFAULT_COLOR || IsColorPackPurchased(objInfo.ColorPackId))
		{
			string strPrefValue = objInfo.ColorPackId.ToString()+","+objInfo.ColorIndex.ToString();
			CustomPlayerPref.SetString("Key_MainColor_Property_"+m_strRobotName,strPrefValue,true);
		}

		objInfo = m_objSelectedColorPackInfo[1];
		if(objInfo.ColorPackId == COLOR_PACK_ID.DEFAULT_COLOR || IsColorPackPurchased(objInfo.ColorPackId))
		{
			string strPrefValue = objInfo.ColorPackId.ToString()+","+objInfo.ColorIndex.ToString();
			CustomPlayerPref.SetString("Key_SecondColor_Property_"+m_strRobotName,strPrefValue,true);
		}

		objInfo = m_objSelectedColorPackInfo[2];
		if(objInfo.ColorPackId == COLOR_PACK_ID.DEFAULT_COLOR || IsColorPackPurchased(objInfo.ColorPackId))
		{
			string strPrefValue = objInfo.ColorPackId.ToString()+","+objInfo.ColorIndex.ToString();
			CustomPlayerPref.SetString("Key_ThirdColor_Property_"+m_strRobotName,strPrefValue,true);
		}

		// Reloading from prefs afterwards makes any unpurchased slot fall back to its last saved
		// value, or to the default when nothing was saved, so preview selections are discarded.
		GetAppliedColorProperties();
	}

	/// <summary>
	/// True as soon as any slot holds a pack that is neither DEFAULT_COLOR nor in the owned list,
	/// meaning a save would skip that slot.
	/// </summary>
	public bool IsNonPurchasedColorPackSet()
	{
		SelectedColorInfo objInfo = m_objSelectedColorPackInfo[0];
		if(objInfo.ColorPackId != COLOR_PACK_ID.DEFAULT_COLOR && !IsColorPackPurchased(objInfo.ColorPackId))
		{
			return true;
		}

		objInfo = m_objSelectedColorPackInfo[1];
		if(objInfo.ColorPackId != COLOR_PACK_ID.DEFAULT_COLOR && !IsColorPackPurchased(objInfo.ColorPackId))
		{
			return true;
		}

		objInfo = m_objSelectedColorPackInfo[2];
		if(objInfo.ColorPackId != COLOR_PACK_ID.DEFAULT_COLOR && !IsColorPackPurchased(objInfo.ColorPackId))
		{
			return true;
		}
		return false;
	}

	public bool IsAllDefaultColorSet()
	{
		SelectedColorInfo objInfo = m_objSelectedColorPackInfo[0];
		if(objInfo.ColorPackId != COLOR_PACK_ID.DEFAULT_COLOR)
		{
			return false;
		}

		objInfo = m_objSelectedColorPackInfo[1];
		if(objInfo.ColorPackId != COLOR_PACK_ID.DEFAULT_COLOR)
		{
			return false;
		}

		objInfo = m_objSelectedColorPackInfo[2];
		if(objInfo.ColorPackId != COLOR_PACK_ID.DEFAULT_COLOR)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// A DEFAULT_COLOR slot counts as not purchased here, so the result is false whenever any slot
	/// is on the default pack.
	/// </summary>
	public bool IsAllAppliedColorsPurchased()
	{
		SelectedColorInfo objInfo = m_objSelectedColorPackInfo[0];
		if(objInfo.ColorPackId == COLOR_PACK_ID.DEFAULT_COLOR || !IsColorPackPurchased(objInfo.ColorPackId))
		{
			return false;
		}

		objInfo = m_objSelectedColorPackInfo[1];
		if(objInfo.ColorPackId == COLOR_PACK_ID.DEFAULT_COLOR || !IsColorPackPurchased(objInfo.ColorPackId))
		{
			return false;
		}

		objInfo = m_objSelectedColorPackInfo[2];
		if(objInfo.ColorPackId == COLOR_PACK_ID.DEFAULT_COLOR || !IsColorPackPurchased(objInfo.ColorPackId))
		{
			return false;
		}
		return true;
	}

	public SelectedColorInfo GetMainColorProperties()
	{
		return m_objSelectedColorPackInfo[0];
	}

	public SelectedColorInfo GetSecondColorProperties()
	{
		return m_objSelectedColorPackInfo[1];
	}

	public SelectedColorInfo GetThirdColorProperties()
	{
		return m_objSelectedColorPackInfo[2];
	}

	/// <summary>
	/// The enum's integer value is used directly as the list index, so MAIN_COLOR, SECOND_COLOR and
	/// THIRD_COLOR must equal 0, 1 and 2 to match the order in which InitSelectedColorPackData adds
	/// the entries.
	/// </summary>
	public SelectedColorInfo GetSelectedColorProperties(eRobotBodyColorOptions BodyColOpt)
	{
		return m_objSelectedColorPackInfo[(int)BodyColOpt];
	}

	public UnityEngine.Color GetColorValue(COLOR_PACK_ID Packid,int ColorIndex)
	{
		ColorPack objOwnedPack = ColorPackInfo.Instance.GetColorPack(Packid);
		// Index 1 to 3 selects Color1 to Color3; any other value, such as 0 or 4, falls back to
		// Color1.
		switch (ColorIndex)
		{
		case 1:
			return objOwnedPack.Color1;
		case 2:
			return objOwnedPack.Color2;
		case 3:
			return objOwnedPack.Color3;
		default:
			return objOwnedPack.Color1;
		}
	}


	public bool IsDefaultColorSet(eRobotBodyColorOptions ColorType)
	{
		SelectedColorInfo objInfo = GetSelectedColorProperties(ColorType);
		if(objInfo.ColorPackId == COLOR_PACK_ID.DEFAULT_COLOR)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unlike SaveAppliedColorProperties, this writes the slot with no purchase check, and an
	/// option outside the three handled cases writes nothing.
	/// </summary>
	public void SaveAppliedColorForBodyColorType(eRobotBodyColorOptions ColorType)
	{
		SelectedColorInfo objInfo = GetSelectedColorProperties(ColorType);
		string strPrefValue = objInfo.ColorPackId.ToString()+","+objInfo.ColorIndex.ToString();
		switch (ColorType)
		{
		case eRobotBodyColorOptions.MAIN_COLOR:
			CustomPlayerPref.SetString("Key_MainColor_Property_"+m_strRobotName,strPrefValue,true);
			break;
		case eRobotBodyColorOptions.SECOND_COLOR:
			CustomPlayerPref.SetString("Key_SecondColor_Property_"+m_strRobotName,strPrefValue,true);
			break;
		case eRobotBodyColorOptions.THIRD_COLOR:
			CustomPlayerPref.SetString("Key_ThirdColor_Property_"+m_strRobotName,strPrefValue,true);
			break;
		}
	}
		
}

public class RobotInfo : BaseRobotInfo
{
	/// <summary>
	/// CRobot template for this robot, holding cost, league, hit reach, behavior, AI sheet name and
	/// upgrade stages.
	/// </summary>
	public CRobot m_objRobotInfo;
	protected eRobotAbility m_eRobotAbility= eRobotAbility.None;
	protected string m_strRobotDisplayName;
	protected bool m_bIsCustomRobot;
	protected RobotStats m_objRobotStats;
	/// <summary>
	/// Tier reported by MyTier while m_bIsOverrideAPS is set.
	/// </summary>
	protected int m_eOverrideTier;
	protected bool m_bIsOverrideAPS;
	public eLeague m_UpgradeBonusLeague=eLeague.NONE;
	public RobotType Type = RobotType.NONE;
	public eSP_LEVEL eSpLevel;
	public eTappableBuff tappableBuff = eTappableBuff.INVALID; 
	
	protected RobotColorPackInfo m_objRobotColorPackInfo;

	public CustomRobotData CustomRobotData;

	public RobotAbilityValues m_RobotAbilityValues;
	public PVPModValues m_objModValues;

	public AITaggingController.AI_Type m_tagTypeInitial;
	public AITaggingController.AI_Type m_tagTypeAfter;

	public RobotInfo(string strRobotName) : base(strRobotName)
	{
		m_RobotAbilityValues = new RobotAbilityValues();
		
		// Legend robots read their own BRONZE-league record and take the Base stage's APS from the
		// upgrade dictionary, keyed by the lowercase stage name; other robots share the "custom"
		// record and keep whatever base APS the base class set.
		if(CRobotsInfo.Instance.IsLegendRobot(strRobotName))
		{
			m_objRobotInfo = CRobotsInfo.Instance.GetRobotInfo(strRobotName,eLeague.BRONZE);
			m_objBaseAPS = m_objRobotInfo.m_dictUpgrades[eUpgradeStage.Base.ToString().ToLower()].m_objStageAps;
		}
		else
		{
			m_objRobotInfo= CRobotsInfo.Instance.GetRobotInfo("custom",eLeague.BRONZE);
		}
		m_objRobotStats = new RobotStats ();
		ReadRobotStats ();

		//Handle Custom Robots, If you need any changes handle it here. 
		if(strRobotName.Contains("custom_robot"))
		{
			m_bIsCustomRobot = true;
		}
		else
		{
			m_strRobotDisplayName = m_strRobotName;
		}

		m_eOverrideTier = m_eRobotTier;
		m_objRobotColorPackInfo = new RobotColorPackInfo (strRobotName);
	}

	/// <summary>
	/// This overload does not look up a CRobot record or create RobotAbilityValues; it only loads
	/// stats, sets the display name, seeds the override tier and builds the color info.
	/// </summary>
	public RobotInfo (string strRobotName, bool handicap) : base(strRobotName)
	{
		m_objRobotStats = new RobotStats ();
		ReadRobotStats ();
		m_strRobotDisplayName = m_strRobotName;
		m_eOverrideTier = m_eRobotTier;
		m_objRobotColorPackInfo = new RobotColorPackInfo (strRobotName);
	}

	public bool IsRobotPremium
	{
		get
		{
			// Premium means a cash-only price: Coins 0 with Cash 50 gives true, while Coins 0 with
			// Cash 0, or any coin price, gives false.
			if(m_objRobotInfo.m_objCost.Coins == 0 && m_objRobotInfo.m_objCost.Cash > 0)
			{
				return true;
			}
			return false;
		}
	}

	public string AISheetName
	{
		get
		{
			return m_objRobotInfo.m_sAISheetName;
		}
	}

	/// <summary>
	/// When non-null, MyAPS returns this ahead of both the override and the base APS.
	/// </summary>
	public APS tmpAPS; 
	public void SetMyAPS(APS obj) {
		tmpAPS = obj;
	}

	public override APS MyAPS
	{
		get
		{
			if(tmpAPS!=null) {
				return tmpAPS;
			}
			return CalculateAPS();;
		}
	}
	public void SetBaseAps(APS aps)
	{
		m_objBaseAPS = aps;
	}

	public GameCurrency Cost
	{
		get
		{
			return m_objRobotInfo.m_objCost;
		}
	}
	/// <summary>
	/// BaseCost and PrimeCost return the same CRobot cost as Cost.
	/// </summary>
	public GameCurrency BaseCost
	{
		get
		{
			return m_objRobotInfo.m_objCost;
		}
	}
	public GameCurrency PrimeCost
	{
		get
		{
			return m_objRobotInfo.m_objCost;
		}
	}

	public GameCurrency FullUpgradePrice
	{
		get
		{
			return m_objRobotInfo.m_objFullUpgradeCost;
		}
	}
	
	public RobotHitReachType HitReach
	{
		get
		{
			return m_objRobotInfo.m_eHitReach;
		}
	}
	
	public eRobotBehavior RobotBehavior
	{
		get
		{
			return m_objRobotInfo.m_eBehavior;
		}
	}

	public eRobotAbility RobotAbility
	{
		get
		{
			return m_eRobotAbility;
		}
		set
		{
			m_eRobotAbility = value;
		}
	}

	/// <summary>
	/// Once SetOverriddenAPS has run, the tier it passed is returned until ResetUpgradeBasedAPS
	/// clears the flag.
	/// </summary>
	public override int MyTier
	{
		get
		{
			if(m_bIsOverrideAPS)
			{
				return m_eOverrideTier;
			}
			return (int)m_objRobotInfo.m_eLeague;
		}
	}

	public override eDamageLevel RobotDamageLevel
	{
		get
		{
			return m_eDamageLevelStatus;
		}
	}

	public string RobotDisplayName
	{
		get
		{
			return m_strRobotDisplayName;
		}
	}

	public bool IsCustomRobot
	{
		get
		{
			return m_bIsCustomRobot;
		}
	}

	/// <summary>
	/// Returns the override APS only while the override flag is set, otherwise the base APS.
	/// </summary>
	APS CalculateAPS()
	{
		if(m_bIsOverrideAPS)
		{
			return m_objAPS;
		}
		return m_objBaseAPS;
	}

	public void SetOverriddenAPS(APS objOverrideAPS,int eOverrideTier)
	{
		m_objAPS = objOverrideAPS;
		m_eOverrideTier = eOverrideTier;
        m_bIsOverrideAPS = true;
	}

	/// <summary>
	/// The flag is cleared before CalculateAPS runs so that m_objAPS receives the base APS rather
	/// than the old override.
	/// </summary>
	public void ResetUpgradeBasedAPS()
	{
		m_eOverrideTier = (int)m_objRobotInfo.m_eLeague;
		m_bIsOverrideAPS = false;
		m_objAPS = CalculateAPS();
	}

	/// <summary>
	/// Each call reloads the stats from prefs and replaces the cached object, discarding any
	/// unsaved changes.
	/// </summary>
	public RobotStats getRobotStats()
	{
		m_objRobotStats = PlayerPrefData.LoadRobotStatsInfo (m_strRobotName);
		return m_objRobotStats;
	}

	public void ReadRobotStats()
	{
		m_objRobotStats = PlayerPrefData.LoadRobotStatsInfo (m_strRobotName);
	}

	/// <summary>
	/// A win adds one career win plus one rip-off success or failure, a loss adds only one career
	/// loss, and the bonus is added to total earnings in both cases before the stats are saved.
	/// </summary>
	void setRobotStatsForCareer(bool bIsCareerFightWin, bool bIsRipOffSucess, int iTotalBouns)
	{
		if (bIsCareerFightWin)
		{
			m_objRobotStats.IncrementCareerWinFights();
			if(bIsRipOffSucess)
			{
				m_objRobotStats.IncrementSucessRipOffFights();
			}
			else
			{
				m_objRobotStats.IncrementFailRipOffFights();
			}

		}
		else
		{
			m_objRobotStats.IncrementCareerLoseFights();
		}
		
		m_objRobotStats.AddTotalEarning (iTotalBouns);
		
		PlayerPrefData.SaveRobotStatsInfo (m_strRobotName, m_objRobotStats, eGameModes.NONE, bIsRipOffSucess);
	}

	/// <summary>
	/// Base version reports no upgrades; GetRobotStage below ignores its argument and returns
	/// eSpLevel.
	/// </summary>
	public virtual int GetUpgradeCount()
	{
		return 0;
	}
	
	public virtual eSP_LEVEL GetRobotStage(int UpgradeCount = 0)
	{
		return eSpLevel;
	}

	public virtual bool CheckIfRobotFullyUpgraded()
	{
		return false;
	}
	
	/// <summary>
	/// Base version returns the base APS for every stage.
	/// </summary>
	public virtual APS CalculateProjectedAPS(eUpgradeStage eStage)
	{
		return m_objBaseAPS;
	}

	public RobotColorPackInfo GetRobotColorPackInfo()
	{
		return m_objRobotColorPackInfo;
	}
}







//new  classes for BYOR
public class RobotOfferInfo
{
	/// <summary>
	/// The three arrays are parallel, one entry per part across six parts.
	/// </summary>
	public string[] m_arrParts = new string[6];
	public int[] m_arrPartLeague = new int[6];
	public int[] m_arrPartElement = new int[6];

	public eElement GetElement()
	{
		// Returns the first element value that is not -1; freshly created arrays hold 0, so an
		// unfilled offer yields (eElement)0 from index 0 rather than NONE.
		for(int i=0;i<m_arrPartElement.Length;i++)
		{
			if(m_arrPartElement[i] != -1)
			{
				return (eElement)m_arrPartElement[i];
			}
		}
		
		return eElement.NONE;
	}
}

public class BYOROfferInfo																								// offer data for byor offer view and banner.
{
	public int m_iRankRange;
	public int m_iCost;
	public int m_iRank;
	public RobotOfferInfo m_objRobotInfo;
	public int[] m_arrDisc = new int[4];
	public string m_sRobotName = string.Empty;
}

public class LegendOfferInfo																						// offer data for Legend offer view and banner.
{
	public int m_iRankRange;
	public string m_sRobotName;
	public eLeague m_eLeague;
	public int m_iCost;
	public int m_iRank;
	public int[] m_arrDisc = new int[4];
}
