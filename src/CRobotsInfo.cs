using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
#region class CRobotsInfo
/// <summary>
/// Catalogue of robots and body parts, built once from text data and reached through Instance.
/// </summary>
public class CRobotsInfo
{
	#region Constructor

	private Dictionary<string, CRobot> m_dictRobots;
	private Dictionary<string, CPart> m_dictParts;
	
	/// <summary>
	/// The load order matters: parts must be in m_dictParts before their upgrade files are read,
	/// and robots must be in m_dictRobots before legend upgrades are read, since both lookups index
	/// those dictionaries directly.
	/// </summary>
	private CRobotsInfo ()
	{
		if (this.m_dictRobots == null) {
			this.m_dictRobots = new Dictionary<string, CRobot>();
		}
		if (this.m_dictParts == null) {
			this.m_dictParts = new Dictionary<string, CPart>();
		}

		ReadRobotInformationFile();
		
		LoadBYORData ();
		LoadLegendData ();

		ReadConversionCostData();
	}

	#endregion Constructor
	
	/// <summary>
	/// Lazy singleton with no locking, so the first access does all file parsing on the calling
	/// thread.
	/// </summary>
	public static CRobotsInfo Instance {
		get {
			if (m_objInstance == null) {
				m_objInstance = new CRobotsInfo();
			}
			return m_objInstance;
		}
	}
	
	public void Init ()
	{
	}
	
	/// <summary>
	/// Each non-comment line is one part in one league, keyed "robot-parttype-league" in lower
	/// case. A duplicate key throws from Dictionary.Add.
	/// </summary>
	private void LoadBYORData ()
	{
		string sData = Utility.GetFileData ("parts_info/Parts_Info.txt");
		
		string[] sSubData = Globals.Split (sData, '\n', true);
		
		foreach (string item in sSubData) {

			if (string.IsNullOrEmpty (item) || item.StartsWith ("#")) {
				continue;
			}

			string[] sSplit = Globals.Split (item, ',', true);

			CPart objPart = new CPart();
			objPart.m_sRobotName = sSplit [0];
			objPart.m_ePartType = (eBodyPartType)System.Enum.Parse (typeof(eBodyPartType), sSplit [1].ToUpper ());
			objPart.m_eLeague = (eLeague)System.Enum.Parse (typeof(eLeague), sSplit [2].ToUpper ());

			if (objPart.m_dictUpgrades == null) {
				objPart.m_dictUpgrades = new Dictionary<string, CUpgrade> ();
			}

			CUpgrade objUpgrade = new CUpgrade ();
			objUpgrade.m_objStageAps = new APS (Globals.ConvertToFloat (sSplit [3]), Globals.ConvertToFloat (sSplit [4]), Globals.ConvertToFloat (sSplit [5]));
			objUpgrade.m_objPrice = new GameCurrency ();
			objUpgrade.m_iCashForInstDelivery = 0;
			objUpgrade.m_lDeliveryDuration = 0;

			// Every part gets a "base" stage with zero price and delivery, holding the raw stats
			// from columns 3 to 5.
			objPart.m_dictUpgrades.Add (eUpgradeStage.Base.ToString().ToLower(), objUpgrade);

			int iElementalCost	= System.Convert.ToInt32( sSplit[9] );
			objPart.m_objCost = new GameCurrency (Globals.ConvertToInt (sSplit [8]), Globals.ConvertToInt (sSplit [7]), Globals.ConvertToInt (sSplit[14]), Globals.ConvertToInt (sSplit [15]), (iElementalCost>0), iElementalCost.ToString(), false, false); 
			objPart.m_objTransformCost = new GameCurrency (Globals.ConvertToInt (sSplit [11]), 0, Globals.ConvertToInt (sSplit [10]), false, string.Empty, false, false); 
			objPart.m_iTransformCards = Globals.ConvertToInt (sSplit [12]);
			objPart.m_bIsAvailable = Globals.Equals(sSplit[13], "Y");

			string sKey = (sSplit [0] + "-" + sSplit [1] + "-" + sSplit [2]).ToLower ();
			this.m_dictParts.Add (sKey, objPart);
		}

		LoadBYORUpgradeData ();
	}

	/// <summary>
	/// A line starting with "t_" selects the stage table file that later lines use. Every other
	/// line names a robot and league, and the last selected table is applied to it.
	/// </summary>
	private void LoadBYORUpgradeData ()
	{
		string sData 		= Utility.GetFileData ("parts_info/BYOR_Upgrade.txt");
		string[] sSubData 	= Globals.Split (sData, '\n', true);
		string sPartData	= string.Empty;

		foreach (string item in sSubData) {

			if (string.IsNullOrEmpty (item) || item.StartsWith ("#")) {
				continue;
			}

			if (item.StartsWith ("t_")) {
				sPartData = Utility.GetFileData ("parts_info/" + item.ToUpper().Trim()+".txt");
			} else {
				string[] sSplit				= Globals.Split (item, ',', true);
				string[] sSubPartData		= Globals.Split (sPartData, '\n', true);

				// A column value of 20 gives a multiplier of 1.2. A value of -10 gives 0.9.
				float fPriceDisc				= Convert.ToInt32(sSplit[2])/100f + 1;
				int iCashDelivery				= Convert.ToInt32(sSplit[3]);
				int iCashInstant				= Convert.ToInt32(sSplit[4]);

				// There is one extra stat bonus per body part type, indexed by the eBodyPartType
				// value, so that enum must have exactly these six members in this order.
				APS[] arrUpgFix 				= new APS[6];
				arrUpgFix[ 0 ] 		= new APS(Globals.ConvertToFloat (sSplit[5]), Globals.ConvertToFloat (sSplit[6]), Globals.ConvertToFloat (sSplit[7]));
				arrUpgFix[ 1 ] 		= new APS(Globals.ConvertToFloat (sSplit[8]), Globals.ConvertToFloat (sSplit[9]), Globals.ConvertToFloat (sSplit[10]));
				arrUpgFix[ 2 ] 		= new APS(Globals.ConvertToFloat (sSplit[11]), Globals.ConvertToFloat (sSplit[12]), Globals.ConvertToFloat (sSplit[13]));
				arrUpgFix[ 3 ] 		= new APS(Globals.ConvertToFloat (sSplit[14]), Globals.ConvertToFloat (sSplit[15]), Globals.ConvertToFloat (sSplit[16]));
				arrUpgFix[ 4 ] 		= new APS(Globals.ConvertToFloat (sSplit[17]), Globals.ConvertToFloat (sSplit[18]), Globals.ConvertToFloat (sSplit[19]));
				arrUpgFix[ 5 ] 		= new APS(Globals.ConvertToFloat (sSplit[20]), Globals.ConvertToFloat (sSplit[21]), Globals.ConvertToFloat (sSplit[22]));

				CPart objPart				= null;
				eBodyPartType eCurrType		= eBodyPartType.HEAD;
				APS objCharAPS 				= null;

				foreach (string sLine in sSubPartData) {

					if (string.IsNullOrEmpty (sLine) || sLine.StartsWith ("#")) {
						continue;
					}

					// A part-name line switches the current part. Stage lines before the first
					// part-name line are skipped because objPart is still null.
					if (sLine.StartsWith ("head") || sLine.StartsWith ("torso") || sLine.StartsWith ("r_hands") || sLine.StartsWith ("l_hands") ||
					    sLine.StartsWith ("l_legs") || sLine.StartsWith ("r_legs")) {
						string sOppKey			= sSplit[0] + "-" + sLine.Trim () + "-" + sSplit[1];
						sOppKey								= sOppKey.ToLower();
						// This throws KeyNotFoundException if Parts_Info.txt has no matching
						// robot, part and league.
						objPart = this.m_dictParts[ sOppKey ];
						objCharAPS = new APS(objPart.m_dictUpgrades[ eUpgradeStage.Base.ToString().ToLower() ].m_objStageAps);
						eCurrType = (eBodyPartType)System.Enum.Parse(typeof(eBodyPartType), sLine.ToUpper().Trim ());
					} else {
						if (objPart != null) {
							string[] sSplitLine				= Globals.Split (sLine, ',', false);
							CUpgrade objUpgrade 			= new CUpgrade();

							objUpgrade.m_objStageAps	= new APS (Globals.ConvertToFloat (sSplitLine[1]), Globals.ConvertToFloat (sSplitLine[2]), Globals.ConvertToFloat (sSplitLine[3]));
							// Stats accumulate: each stage is the previous stage plus its table
							// delta plus the league fix. With base 10, deltas 2 then 3 and fix 1,
							// the stages are 13 and then 17.
							objCharAPS = objCharAPS + objUpgrade.m_objStageAps + arrUpgFix [(int) eCurrType];
							objUpgrade.m_objStageAps	= objCharAPS;
							objUpgrade.m_objPrice		= new GameCurrency ((int)(Convert.ToInt32 (sSplitLine [4]) * fPriceDisc), Convert.ToInt32 (sSplitLine [5]) + iCashDelivery, 0);
							objUpgrade.m_lDeliveryDuration 				= System.Convert.ToInt64 (sSplitLine [6]);
							objUpgrade.m_iCashForInstDelivery			= Convert.ToInt32 (sSplitLine [7]) + iCashInstant;
							
							// The module requirement column is optional and defaults to 0.
							int iReqModules								= ( sSplitLine.Length > 8 ) ? Convert.ToInt32 (sSplitLine [8]) : 0;
							objUpgrade.m_iReqModules					= iReqModules;
		
							objPart.m_dictUpgrades.Add (sSplitLine[0].ToLower(), objUpgrade);
						}
					}
				}
			}
		}
	}

	private void PrintPartDictValues ()
	{
	}
	
	/// <summary>
	/// Loads robot rows keyed "robot-league" in lower case. Names containing "custom" are marked
	/// non-legendary.
	/// </summary>
	private void LoadLegendData ()
	{
		string sData = Utility.GetFileData ("parts_info/Legendary_Info.txt");
		
		string[] sSubData = Globals.Split (sData, '\n', false);
		
		foreach (string item in sSubData) {
			
			if (string.IsNullOrEmpty (item) || item.StartsWith ("#")) {
				continue;
			}

			string[] sSplit = item.Split (new char[] {','});
			//	0	-	robot_name : aniyathan
			//	1	-	league : bronze
			//	2	-	robot_abbr	: sz1r
			//	3	-	hostile	: none
			//	4	-	robo_sheet : UW1
			//	5	-	hit_reach	: NORMAL, SHORT, LONG
			//	6	-	behavior : none
			//	7	-	skill type : none
			//	8	-	ability_value : none
			//	9	-	win_type : death,timeout
			//	10 	-	PWR : 500
			//	11	-	PRC : 16
			//	12	-	CNT : 20
			//	13	-	stage : base,ugr(1-7),max
			//	14	-	coins
			//	15	-	cash
			//	16	-	elemental_modules
			//	17	-	elemental_cost
			//	18	-	trans_cost_coins
			//	19	-	trans_cost_cash
			//	20	-	transform_card_needed
			//	21	-	exclusive
			//	22	-	is_available_movie
			//	23	- number representing league wise upgrade discount
			//	24	-  IN STORE
			
			CRobot objPart = new CRobot ();

			objPart.m_sRobotName 	= sSplit [0].Trim ();
			objPart.m_eLeague 		= (eLeague)System.Enum.Parse (typeof(eLeague), sSplit [1]);
			objPart.m_sAbbr 		= sSplit[2];
			objPart.m_eRegion 		= (eRegion)System.Enum.Parse (typeof(eRegion), sSplit [3]);
			objPart.m_sAISheetName 	= sSplit[4];
			objPart.m_eHitReach		= (RobotHitReachType)System.Enum.Parse (typeof(RobotHitReachType), sSplit [5]);

			objPart.m_eBehavior 	= (eRobotBehavior)System.Enum.Parse (typeof(eRobotBehavior), sSplit[6].ToUpper());
			objPart.m_eAbility 		= (eRobotAbility)System.Enum.Parse (typeof(eRobotAbility), sSplit [7]);
			objPart.m_AbilityValue 	= sSplit [8].Trim ();
			objPart.m_eVictory 		= (eVictory)System.Enum.Parse (typeof(eVictory), sSplit [9].ToUpper()); 
			objPart.bLegendary		= !sSplit[0].Contains("custom");
			
			if (objPart.m_dictUpgrades == null) {
				objPart.m_dictUpgrades = new Dictionary<string, CUpgrade> ();
			}
			
			CUpgrade objUpgrade = new CUpgrade ();
			objUpgrade.m_objStageAps = new APS (Globals.ConvertToFloat (sSplit [10]), Globals.ConvertToFloat (sSplit [11]), Globals.ConvertToFloat (sSplit [12]));
			objUpgrade.m_objPrice = new GameCurrency ();
			objUpgrade.m_iCashForInstDelivery = 0;
			objUpgrade.m_lDeliveryDuration = 0;
			objUpgrade.m_iElementalModulesQty = 0;
			
			objPart.m_dictUpgrades.Add (eUpgradeStage.Base.ToString().ToLower(), objUpgrade);

			int iElementalCost	= System.Convert.ToInt32( sSplit[17] );
			objPart.m_objCost = new GameCurrency (Globals.ConvertToInt (sSplit [15]), Globals.ConvertToInt (sSplit [14]), Globals.ConvertToInt (sSplit[16]), (iElementalCost>0), iElementalCost.ToString(), Globals.Equals(sSplit[21], "Y"), Globals.Equals(sSplit[22], "Y"));
			objPart.m_objTransformCost = new GameCurrency (Globals.ConvertToInt (sSplit [19]), Globals.ConvertToInt (sSplit [18]), Globals.ConvertToInt (sSplit [20]), false, string.Empty, false, false); 
			objPart.m_iLeagueWiseUpgradeDisc = Globals.ConvertToInt (sSplit [23]);
			objPart.m_bIsAvailableInStore = Globals.Equals(sSplit[24], "Y");

			string sKey = (sSplit [0] + "-" + sSplit [1]).ToLower ();
			this.m_dictRobots.Add (sKey, objPart);
		}
		
		LoadLegendUpgradeData ();
	}

	/// <summary>
	/// First groups the league stage tables by league header line, then applies the table for each
	/// robot's league to build stages ugr1 to ugr7.
	/// </summary>
	private void LoadLegendUpgradeData ()
	{
		string sData 		= Utility.GetFileData ("parts_info/Legend-CAT_3.txt");
		string[] sLevelData = Globals.Split (sData, '\n', false);
		Dictionary<eLeague, List<string>> dictLevelData = new Dictionary <eLeague, List<string>> ();
		eLeague eCurrLevel = eLeague.BRONZE;

		foreach (string item in sLevelData) {

			if (string.IsNullOrEmpty (item) || item.StartsWith ("#")) {
				continue;
			}

			if (item.StartsWith (eLeague.BRONZE.ToString()) ||
			    item.StartsWith (eLeague.SILVER.ToString()) ||
			    item.StartsWith (eLeague.GOLD.ToString()) ||
			    item.StartsWith (eLeague.PLATINUM.ToString()) ||
			    item.StartsWith (eLeague.ELEMENTAL.ToString())) {

				eCurrLevel = (eLeague)System.Enum.Parse (typeof(eLeague), item.ToUpper());
				dictLevelData.Add (eCurrLevel, new List<string>());
			} else {
				// A stage line that comes before any league header throws here, because the BRONZE
				// key has not been added yet.
				if (dictLevelData [eCurrLevel] != null) {
					dictLevelData [eCurrLevel].Add (item);
				}
			}
		}

		string sPartData 	= Utility.GetFileData ("parts_info/Legendary_Upgrade.txt");
		string[] sSubData 	= Globals.Split (sPartData, '\n', true);

		foreach (string item in sSubData) {
			
			if (string.IsNullOrEmpty (item) || item.StartsWith ("#")) {
				continue;
			}

			string[] sSplit				= Globals.Split (item, ',', true);
			//	0	-	robot_name
			//	1	- 	league
			//	2 	-	price discount
			//	3 	-	cash delivery
			//	4 	-	cash instant
			//	5	- 	extra aps
			//	6	- 	extra aps
			//	7	- 	extra aps
			CRobot objRobot				= this.m_dictRobots[ (sSplit[0] + "-" + sSplit[1]).ToLower() ];

			eLeague eLevel				= (eLeague)System.Enum.Parse (typeof(eLeague), sSplit[1].ToUpper());
			float fPriceDisc			= Convert.ToInt32(sSplit[2])/100f + 1;
			int iCashDelivery			= Convert.ToInt32(sSplit[3]);
			int iCashInstant			= Convert.ToInt32(sSplit[4]);
			APS objExtraAps				= new APS(Globals.ConvertToFloat (sSplit[5]), Globals.ConvertToFloat (sSplit[6]), Globals.ConvertToFloat (sSplit[7]));

			APS objCharAPS 				= new APS(objRobot.m_dictUpgrades[ eUpgradeStage.Base.ToString().ToLower() ].m_objStageAps);
			
			// Exactly seven stage rows are read per league. Fewer rows in the table throw an
			// out-of-range error.
			for (int iCount=1; iCount<=7; iCount++) {
				string[] sSplitLeg		= dictLevelData[ eLevel ][iCount-1].Split (new char[] {','});

				CUpgrade objUpgrade 			= new CUpgrade();
				objUpgrade.m_objStageAps	= new APS (Globals.ConvertToFloat (sSplitLeg[1]), Globals.ConvertToFloat (sSplitLeg[2]), Globals.ConvertToFloat (sSplitLeg[3]));
				objCharAPS = objCharAPS + objUpgrade.m_objStageAps + objExtraAps;
				objUpgrade.m_objStageAps	= objCharAPS;
				objUpgrade.m_objPrice		= new GameCurrency ( (int)(Convert.ToInt32 (sSplitLeg [4]) * fPriceDisc), Convert.ToInt32 (sSplitLeg [5]) + iCashDelivery, 0);
				objUpgrade.m_iCashForInstDelivery	= Convert.ToInt32 (sSplitLeg [7]) + iCashInstant;
				objUpgrade.m_lDeliveryDuration 		= System.Convert.ToInt64 (sSplitLeg [6]);
				objUpgrade.m_iElementalModulesQty	= Convert.ToInt32 (sSplitLeg [8]);
				objRobot.m_dictUpgrades.Add (sSplitLeg[0].ToLower(), objUpgrade);
			}
		}
	}
	#region Getter / Setter

	/// <summary>
	/// An unknown robot falls back to the "atom" part of the same type and league. If that is
	/// missing too, it throws.
	/// </summary>
	public CPart GetPartInfo (string sRobotName, eBodyPartType ePartType, eLeague eLeague) {
		string sOppKey			= sRobotName+"-"+ePartType.ToString()+"-"+eLeague.ToString();
		sOppKey		= sOppKey.ToLower();
		CPart objRef;
		if ( !m_dictParts.TryGetValue( sOppKey, out objRef ) ) {
			sRobotName	= "atom";
			sOppKey		= sRobotName+"-"+ePartType.ToString()+"-"+eLeague.ToString();
			sOppKey		= sOppKey.ToLower();
			objRef	= m_dictParts[sOppKey];
		}
		return objRef;
	}
	
	/// <summary>
	/// Returns null when the robot and league pair is not loaded.
	/// </summary>
	public CRobot GetRobotInfo (string sRobotName, eLeague eLeague)
	{
		string sOppKey		= sRobotName+"-"+eLeague.ToString();
		sOppKey		= sOppKey.ToLower();
		CRobot objRef;
		m_dictRobots.TryGetValue( sOppKey, out objRef );
		return objRef;
	}

	public bool IsLegendRobot (string sRobotName)
	{
		return !sRobotName.Contains("custom");
	}

	public List<CPart> GetPartsInfoList(eBodyPartType ePartType, eLeague eLeague)
	{
		List<CPart> lstRobotParts = new List<CPart> ();
		foreach (KeyValuePair<string, CPart> kvp in this.m_dictParts) {
			// The key match is a substring test on "-type". It relies on no robot name containing
			// such a fragment.
			if ( kvp.Key.Contains("-" + ePartType.ToString().ToLower()) && kvp.Value.m_eLeague == eLeague && kvp.Value.m_bIsAvailable ) {
				lstRobotParts.Add ( kvp.Value );
			}
		}

		return lstRobotParts;
	}

	public List<CRobot> GetRobotsList(eLeague eLeague = eLeague.BRONZE)
	{
		List<CRobot> lstRobotParts = new List<CRobot> ();

		foreach (KeyValuePair<string, CRobot> kvp in this.m_dictRobots) {

			if ( kvp.Value.bLegendary && kvp.Value.m_eLeague==eLeague && kvp.Value.m_bIsAvailableInStore ) {
				lstRobotParts.Add ( kvp.Value );
			}
		}
			
		return lstRobotParts;
	}

	public List<CRobot> GetNonOwnedRobotsList(eLeague eLeague = eLeague.BRONZE)
	{
		List<CRobot> lstRobotParts = new List<CRobot> ();
		
		foreach (KeyValuePair<string, CRobot> kvp in this.m_dictRobots) {
			
			if ( kvp.Value.bLegendary && kvp.Value.m_eLeague==eLeague && !COwnedRobotsInfo.Instance.IsRobotOwned(kvp.Value.m_sRobotName) && !Globals.IsMovieRobot(kvp.Value.m_sRobotName) &&  
			    kvp.Value.m_bIsAvailableInStore && !Globals.IsExclusiveRobot(kvp.Value.m_sRobotName) ){

				lstRobotParts.Add ( kvp.Value );
			}
		}
		
		return lstRobotParts;
	}

	/// <summary>
	/// Both APS getters throw on an unknown key or stage, and return a copy so callers cannot
	/// change the stored stats.
	/// </summary>
	public APS GetPartAPS(string sRobotName, eBodyPartType ePartType, eLeague eLeague, eUpgradeStage eStage) {
		string sOppKey		= sRobotName+"-"+ePartType.ToString()+"-"+eLeague.ToString();
		sOppKey		= sOppKey.ToLower();
		APS objAPS = new APS(m_dictParts[sOppKey].m_dictUpgrades[ eStage.ToString().ToLower() ].m_objStageAps);
		return objAPS;
	}

	public APS GetRobotAPS(string sRobotName, eLeague eLeague, eUpgradeStage eStage) {
		string sOppKey		= sRobotName+"-"+eLeague.ToString();
		sOppKey				= sOppKey.ToLower();
		APS objAPS = new APS(m_dictRobots[sOppKey].m_dictUpgrades[ eStage.ToString().ToLower() ].m_objStageAps);
		return objAPS;
	}

	Dictionary<string, RobotCommonInfo> m_robot_info = new Dictionary<string, RobotCommonInfo>();
	private void ReadRobotInformationFile()
	{
		string robot_information	= Utility.GetFileData("parts_info/robots_information.txt");
		string[] arrRoboInfo		= Globals.Split(robot_information, '\n', false);

		for (int i = 0; i < arrRoboInfo.Length; i++) {

			if (string.IsNullOrEmpty(arrRoboInfo[i].Trim()) || arrRoboInfo[i].Trim().StartsWith("#")) {
				continue;
			}
			string[] sRoboInfo				= arrRoboInfo[i].Split(new char[]{','});

			RobotCommonInfo robot_data		= new RobotCommonInfo();
			string robo_name				= sRoboInfo[0].Trim();
			robot_data.robot_name			= robo_name;
			robot_data.robot_name_abbr		= sRoboInfo[1].Trim();
			robot_data.tier					= (eTier)System.Enum.Parse(typeof(eTier), sRoboInfo[2].Trim());
			robot_data.eRoboCategory		= (eRobotCategory)System.Enum.Parse(typeof(eRobotCategory), sRoboInfo[3].Trim());

			m_robot_info.Add(robo_name, robot_data);
		}
	}
	/// <summary>
	/// Keys come from the file's trimmed names, so a mixed-case name in the file never matches the
	/// lowercased argument.
	/// </summary>
	public string GetRobotAbbreviation(string robot_name)
	{
		robot_name = robot_name.ToLower();

		string robot_abbr = string.Empty;
		foreach (var robot_info in m_robot_info)
		{
			if (Globals.Equals(robot_info.Key, robot_name))
			{
				robot_abbr = robot_info.Value.robot_name_abbr;
			}
		}

		return robot_abbr;
	}

	public string GetRobotNameForAbbr(string robot_abbr)
	{
		// "AP1" shares a name entry with "AP".
		if (robot_abbr == "AP1") robot_abbr = "AP";

		foreach (var robot_info in m_robot_info) {
			if (Globals.Equals(robot_info.Value.robot_name_abbr, robot_abbr)) {
				return robot_info.Key;
			}
		}

		return string.Empty;
	}

	public eTier GetRobotTier(string robot_name)
	{
		// UW1 is returned when the robot is unknown.
		eTier eRequiredTier = eTier.UW1;

		robot_name = robot_name.ToLower();
		if (m_robot_info.ContainsKey(robot_name) == true) {
			eRequiredTier = m_robot_info[robot_name].tier;
		}

		return eRequiredTier;
	}

	public eRobotCategory GetRobotCategory(string robot_name)
	{
		robot_name = robot_name.ToLower();
		if (m_robot_info.ContainsKey(robot_name) == true) {
			return m_robot_info[robot_name].eRoboCategory;
		}

		return eRobotCategory.NONE;
	}

	public List<RobotCommonInfo> GetRobotsFromCategory(eRobotCategory eCat)
	{
		List<RobotCommonInfo> lstPartInfo = m_robot_info.Where( conf => conf.Value.eRoboCategory==eCat && !IsOnlyLegend(conf.Value.robot_name) && !Globals.IsMovieRobot(conf.Value.robot_name) ).Select(conf => conf.Value).ToList();
		return lstPartInfo;
	}

	private bool IsOnlyLegend (string robotName)
	{
		if ( Globals.Equals (robotName, "beast") ||
		    Globals.Equals (robotName, "quarterback") ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// UnityEngine.Random.Range with int arguments excludes the maximum. An empty category list
	/// makes the index 0 throw.
	/// </summary>
	public RobotCommonInfo GetRandomRobotPartFromCategory(eRobotCategory eCat)
	{
		var lstPartInfo = GetRobotsFromCategory(eCat);
		return lstPartInfo [UnityEngine.Random.Range (0, lstPartInfo.Count)];
	}

	public CRobot GetRandomRobotFromCategory(eRobotCategory eCat, eLeague eLeague = eLeague.BRONZE)
	{
		var lstPartInfo 	= this.m_dictRobots.Where( conf => (conf.Value.m_bIsAvailableInStore && !Globals.Equals(conf.Value.m_sRobotName, "beast")
		                                                        && !Globals.IsMovieRobot(conf.Value.m_sRobotName)
		                                                        && conf.Value.m_eLeague==eLeague && GetRobotCategory(conf.Value.m_sRobotName)==eCat) ).Select(conf => conf.Value).ToList();
		return lstPartInfo [UnityEngine.Random.Range (0, lstPartInfo.Count)];
	}

	/// <summary>
	/// Sums stage prices from the stage after eFromStage up to eToStage, crossing leagues. At each
	/// league change it adds the transform cost and restarts at stage 1. Returns null if the target
	/// is not strictly higher.
	/// </summary>
	public GameCurrency GetLeagueUpgradeCost(string robot_name, eUpgradeStage eFromStage, eLeague eFromLeague, eUpgradeStage eToStage, eLeague eToLeague)
	{
		if ( eToLeague<eFromLeague || (eToLeague==eFromLeague && eToStage<=eFromStage) ) {
			Debug.LogError ("Upgragde stage/leage must be greater");
			return null;
		}
		
		GameCurrency objGold = new GameCurrency();

		// Stage counters assume the eUpgradeStage values run 1 to 7 for upgrades, with 8 ending a
		// league.
		int iStageCounter = ((int)eFromStage) + 1;
		for (int iLeagCounter=(int)eFromLeague; iLeagCounter<=(int)eToLeague; iLeagCounter++) {

			CRobot objRobot = GetRobotInfo(robot_name, (eLeague)iLeagCounter);
			while ( iStageCounter<8) {

				if ( eToStage == eUpgradeStage.Base && eToLeague == (eLeague)iLeagCounter ) {
					break;
				}

				if ( eToLeague == (eLeague)iLeagCounter && iStageCounter>(int)eToStage) {
					break;
				}

				objGold.AddCash ( objRobot.m_dictUpgrades[ ((eUpgradeStage)iStageCounter).ToString().ToLower() ].m_objPrice.Cash );  
			
				objGold.AddCoins ( objRobot.m_dictUpgrades[ ((eUpgradeStage)iStageCounter).ToString().ToLower() ].m_objPrice.Coins );

				iStageCounter++;
			}
			
			if ( iStageCounter==8 && eToLeague>(eLeague)iLeagCounter ) {
				// Cash is added from the gold value of the transform coin cost, not from the
				// transform cash field.
				objGold.AddCash ( Globals.GetGoldValue( objRobot.m_objTransformCost.Coins ) );
				objGold.AddCoins ( objRobot.m_objTransformCost.Coins );
				iStageCounter = 1;
			}
		}

		CRobot objToRobot = GetRobotInfo(robot_name, eToLeague);

		// The target league's discount is applied to both totals. With a discount of 10 and 1000
		// cash, 100 is subtracted.
		objGold.SubtractCash( (int)( (float)objGold.Cash * (float)objToRobot.m_iLeagueWiseUpgradeDisc/100f) );

		objGold.SubtractCoins( (int)( (float)objGold.Coins * (float)objToRobot.m_iLeagueWiseUpgradeDisc/100f) );

		return objGold;
	}

	/// <summary>
	/// Same walk as GetLeagueUpgradeCost, but for one part and without the league discount.
	/// </summary>
	public GameCurrency GetPartLeagueUpgradeCost(string sRoboName, eBodyPartType ePartType, eUpgradeStage eFromStage, eLeague eFromLeague, eUpgradeStage eToStage, eLeague eToLeague)
	{
		if ( eToLeague<eFromLeague || (eToLeague==eFromLeague && eToStage<=eFromStage) ) {
			Debug.LogError ("Upgragde stage/leage must be greater");
			return null;
		}
		
		GameCurrency objGold = new GameCurrency();
		
		int iStageCounter = ((int)eFromStage) + 1;
		for (int iLeagCounter=(int)eFromLeague; iLeagCounter<=(int)eToLeague; iLeagCounter++) {
			
			CPart objPart = GetPartInfo(sRoboName, ePartType, (eLeague)iLeagCounter);
			while ( iStageCounter<8) {
				
				if ( eToStage == eUpgradeStage.Base && eToLeague == (eLeague)iLeagCounter ) {
					break;
				}
				
				if ( eToLeague == (eLeague)iLeagCounter && iStageCounter>(int)eToStage) {
					break;
				}
				
				objGold.AddCash ( objPart.m_dictUpgrades[ ((eUpgradeStage)iStageCounter).ToString().ToLower() ].m_objPrice.Cash );  
				
				objGold.AddCoins ( objPart.m_dictUpgrades[ ((eUpgradeStage)iStageCounter).ToString().ToLower() ].m_objPrice.Coins );
				
				iStageCounter++;
			}
			
			if ( iStageCounter==8 && eToLeague>(eLeague)iLeagCounter ) {
				objGold.AddCash ( Globals.GetGoldValue( objPart.m_objTransformCost.Coins ) );
				objGold.AddCoins ( objPart.m_objTransformCost.Coins );
				iStageCounter = 1;
			}
		}

		return objGold;
	}

	/// <summary>
	/// Rows are robot categories and columns are head, torso, hands and legs. Category values must
	/// fall below 4.
	/// </summary>
	int[,] m_arrElCoversionCost = new int[4,4];
	private void ReadConversionCostData()
	{
		string robot_information	= Utility.GetFileData("parts_info/elemental_conversion_cost.txt");
		string[] arrElInfor			= Globals.Split(robot_information, '\n', false);

		for (int i = 0; i < arrElInfor.Length; i++) {

			if (string.IsNullOrEmpty(arrElInfor[i]) || arrElInfor[i].StartsWith("#")) {
				continue;
			}

			string[] sElInfo			= arrElInfor[i].Split(new char[]{','});

			// Lines with fewer than five fields are skipped silently.
			if ( sElInfo.Length > 4 ) {
				eRobotCategory eRoboCat			= (eRobotCategory)System.Enum.Parse(typeof(eRobotCategory), sElInfo[0].ToUpper().Trim());
				m_arrElCoversionCost[(int)eRoboCat, 0]	= System.Convert.ToInt32( sElInfo[1] );
				m_arrElCoversionCost[(int)eRoboCat, 1]	= System.Convert.ToInt32( sElInfo[2] );
				m_arrElCoversionCost[(int)eRoboCat, 2]	= System.Convert.ToInt32( sElInfo[3] );
				m_arrElCoversionCost[(int)eRoboCat, 3]	= System.Convert.ToInt32( sElInfo[4] );
			}
		}
	}

	public int GetConversionCost( eBodyPartType ePartType, eRobotCategory eRoboCat) {
		int iCost	= 0;
		if ( ePartType==eBodyPartType.HEAD || ePartType==eBodyPartType.TORSO ) {
			// This relies on HEAD and TORSO having the enum values 0 and 1.
			iCost		= m_arrElCoversionCost[(int)eRoboCat, (int)ePartType];
		} else if ( ePartType==eBodyPartType.L_HANDS || ePartType==eBodyPartType.R_HANDS ) {
			iCost		= m_arrElCoversionCost[(int)eRoboCat, 2];
		} else if ( ePartType==eBodyPartType.L_LEGS || ePartType==eBodyPartType.R_LEGS ) {
			iCost		= m_arrElCoversionCost[(int)eRoboCat, 3];
		}
		return iCost;
	}	

	/// <summary>
	/// Returns the league of the first entry for this robot whose ability values enable the
	/// ability. Order follows the dictionary's enumeration order. NONE means none was found.
	/// </summary>
	public eLeague GetAbilityUnlockStage(string sRobotName, eExclusiveRobotAbility eAbility) {

		foreach (KeyValuePair<string, CRobot> kvp in m_dictRobots) {
			if ( Globals.Equals(kvp.Value.m_sRobotName, sRobotName ) ) {
				string[] sSplit			= kvp.Value.m_AbilityValue.Split( new char[] { '|' } );

				// lstnd
				// 0 - gold
				// 1 - steel
				if (eAbility==eExclusiveRobotAbility.LAST_STAND) {
					int iGold		= Globals.ConvertToInt(sSplit[0]);
					int iSteel		= Globals.ConvertToInt(sSplit[1]);

					if ( iGold!=-1 && iSteel!=-1 ) {
						return kvp.Value.m_eLeague;
					}
				}
				// scwn
				// 2 - gold
				// 3 - steel
				else if (eAbility==eExclusiveRobotAbility.SECOND_WIND) {
					int iGold		= Globals.ConvertToInt(sSplit[2]);
					int iSteel		= Globals.ConvertToInt(sSplit[3]);
					
					if ( iGold!=-1 && iSteel!=-1 ) {
						return kvp.Value.m_eLeague;
					}
				} else if (eAbility==eExclusiveRobotAbility.ENCORE) {
					int iRoundCount	= Globals.ConvertToInt(sSplit[4]);
					if ( iRoundCount > 1 ) {
						return kvp.Value.m_eLeague;
					}
				}
			}
		}

		return eLeague.NONE;
	}

	#endregion Getter / Setter
	
	#region Member  Variables
	
	private static CRobotsInfo m_objInstance = null;

	#endregion Member  Variables
}
#endregion class CRobotsInfo

#if REPEAT_COPY // built from 13_RobotsInfo.cs
#region class CRobot
/// <summary>
/// Robot catalogue entry for one league. The stage key "base" or an upgrade name maps to cumulative
/// stats and price.
/// </summary>
public class CRobot
{

	#region Serialized Fields

	public eLeague		m_eLeague;
	public string 		m_sRobotName;
	public eRobotCategory	m_eRobotCategory;
	public Dictionary<string, CUpgrade> m_dictUpgrades ;
	public GameCurrency m_objCost;
	public GameCurrency m_objTransformCost;
	public int 			m_iTransformCards;
	public bool		m_bIsAvailableInStore;

	#region Legend-Only Fields
	
	public string		m_sAbbr;
	public eRegion		m_eRegion;
	public string		m_sAISheetName;
	public RobotHitReachType m_eHitReach;
	public eRobotBehavior		m_eBehavior;

	public eRobotAbility 	m_eAbility;
	public string		m_AbilityValue ;
	public eVictory		m_eVictory;
	public bool 		bLegendary;
	public int 			m_iLeagueWiseUpgradeDisc;

	#endregion Legend-Only Fields
	#endregion Serialized Fields

}
#endregion class CRobot

#region class CPart
/// <summary>
/// Body part entry for one robot, part type and league, with stages built the same way as robot
/// stages.
/// </summary>
public class CPart
{

	#region Serialized Fields

	public string		m_sRobotName;
	public eLeague		m_eLeague;
	public eBodyPartType		m_ePartType;
	public Dictionary<string, CUpgrade> m_dictUpgrades ;
	public GameCurrency m_objCost;
	public GameCurrency m_objTransformCost;
	public int			m_iTransformCards;
	public bool			m_bIsAvailable;

	#endregion Serialized Fields
}

#endregion class CPart

#region class CUpgrade
/// <summary>
/// One upgrade stage. The stats are cumulative totals, not deltas.
/// </summary>
public class CUpgrade
{
	#region Serialized Fields

	public APS 			m_objStageAps;
	public GameCurrency m_objPrice;
	public long 		m_lDeliveryDuration;
	public int 			m_iCashForInstDelivery;
	public int 			m_iReqModules;
	public int 			m_iElementalModulesQty;

	#endregion Serialized Fields
}

#endregion class CUpgrade
#endif
