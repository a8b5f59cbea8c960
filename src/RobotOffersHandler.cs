/*
 * Loads robot offer tables from text resources once, when the lazy singleton is first accessed,
 * and picks an offer that suits the player's strongest robot. The constructor must read the
 * predefined robot table first. BYOR offers look up their parts in that dictionary and skip any
 * line whose robot name is missing from it. Legend and BYOR offers are kept separately for live
 * events and PvP. Each list is sorted by descending rank threshold, so the getters return the
 * first offer whose threshold the top robot's rank meets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RobotOffersHandler 
{
	private static RobotOffersHandler instance = null;
	
	/// <summary>
	/// Keyed by the trimmed, lower-cased first column of robot_offers.txt; a repeated name makes
	/// Dictionary.Add throw during construction.
	/// </summary>
	private Dictionary<string, RobotOfferInfo> m_dictOfferRobots = new Dictionary<string, RobotOfferInfo>();
	/// <summary>
	/// Each of these four lists is re-sorted by descending m_iRankRange after every insert, and
	/// each mode writes only its own pair.
	/// </summary>
	private List<BYOROfferInfo> m_listPvPBYOROffers = new List<BYOROfferInfo>();
	
	private List<LegendOfferInfo> m_listPvPLegendOffers = new List<LegendOfferInfo>();
	
	private List<BYOROfferInfo> m_listLEBYOROffers = new List<BYOROfferInfo>();
	
	private List<LegendOfferInfo> m_listLELegendOffers = new List<LegendOfferInfo>();
	
	private RobotOffersHandler()
	{
		ReadPredefinedRobots ();

		ReadLegendOffers (eGameModes.LIVE_EVENTS);
		ReadBYOROffers (eGameModes.LIVE_EVENTS);
		ReadLegendOffers (eGameModes.PVP);
		ReadBYOROffers (eGameModes.PVP);
	}
	
	public static RobotOffersHandler Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new RobotOffersHandler();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Does nothing itself; calling Instance.Init() only forces the singleton, and so all file
	/// parsing, to happen at that point.
	/// </summary>
	public void Init()
	{
		
	}
	
	void ReadLegendOffers(eGameModes eMode)
	{
		// Any other mode loads nothing, leaving both legend lists untouched.
		if(eMode == eGameModes.LIVE_EVENTS || eMode == eGameModes.PVP)
		{
			string strBuff = eMode == eGameModes.LIVE_EVENTS ? Utility.GetFileData("robot_offers/le_legend_offers.txt") : Utility.GetFileData("robot_offers/pvp_legend_offers.txt");
			
			string[] arrLO = strBuff.Split('\n');
			
			foreach(string line in arrLO)
			{
				if(string.IsNullOrEmpty(line) || line.StartsWith("#"))
					continue;
				
				// Columns are rank threshold, robot name, league, then four discount values; the
				// league is trimmed and upper-cased and must match an eLeague member name, or
				// Enum.Parse throws.
				string[] arrLineData = line.Split(',');
				
				LegendOfferInfo objOfferInfo = new LegendOfferInfo();
				
				objOfferInfo.m_iRankRange = Globals.ConvertToInt(arrLineData[0]);
				// Unlike the BYOR path, the name is not trimmed or lower-cased before being passed
				// to GetRobotInfo.
				objOfferInfo.m_sRobotName = arrLineData[1];
				objOfferInfo.m_eLeague =   (eLeague)System.Enum.Parse(typeof(eLeague), arrLineData[2].Trim().ToUpper());
				
				for(int iIndex =0; iIndex < 4; iIndex++)
				{
					objOfferInfo.m_arrDisc[iIndex] = Globals.ConvertToInt(arrLineData[iIndex+3]);
				}

				// Cost is the robot's cash price and rank comes from its "base" upgrade stage, so
				// the offer reflects the unupgraded robot.
				var objRobotInfo = CRobotsInfo.Instance.GetRobotInfo(objOfferInfo.m_sRobotName, objOfferInfo.m_eLeague);
				objOfferInfo.m_iCost = objRobotInfo.m_objCost.Cash; 
				objOfferInfo.m_iRank = objRobotInfo.m_dictUpgrades [eUpgradeStage.Base.ToString().ToLower ()].m_objStageAps.Rank;
				
				if(eMode == eGameModes.LIVE_EVENTS)
				{
					m_listLELegendOffers.Add(objOfferInfo);
					// OrderByDescending is stable, so offers with equal thresholds keep their file
					// order.
					m_listLELegendOffers = m_listLELegendOffers.OrderByDescending(OfferInfo => OfferInfo.m_iRankRange).ToList();
				}
				else
				{
					m_listPvPLegendOffers.Add(objOfferInfo);
					m_listPvPLegendOffers = m_listPvPLegendOffers.OrderByDescending(OfferInfo => OfferInfo.m_iRankRange).ToList();
				}
			}
		}
	}
	
	void ReadPredefinedRobots()
	{
		string strBuff = Utility.GetFileData("robot_offers/robot_offers.txt");
		
		string[] arrRobots = strBuff.Split('\n');
		
		foreach(string line in arrRobots)
		{
			if(string.IsNullOrEmpty(line) || line.StartsWith("#"))
				continue;
			
			string[] arrLineData = line.Split(',');
			
			RobotOfferInfo objRobotOffer = new RobotOfferInfo();
			
			string strName = arrLineData[0].Trim().ToLower();
			
			// Columns after the name come in pairs per body part, part name then league: part 0
			// uses columns 1 and 2, and part 1 uses columns 3 and 4.
			int iPartIndex = 0;
			int iInc = 2;
			for(;iPartIndex < (int)eBodyPartType.MAX; iPartIndex++)
			{
				objRobotOffer.m_arrParts[iPartIndex] = arrLineData[iPartIndex * iInc + 1];
				// An elemental league column is split on '-', and its second piece names the
				// eElement; non-elemental parts store -1 as their element.
				if(Globals.Contains(arrLineData[iPartIndex * iInc + 2], "ELEMENTAL"))
				{
					string[] arrTier = Globals.Split(arrLineData[iPartIndex * iInc + 2], '-', false);
					objRobotOffer.m_arrPartLeague[iPartIndex] = (int)eLeague.ELEMENTAL;
					objRobotOffer.m_arrPartElement[iPartIndex] =  (int)(eElement)System.Enum.Parse(typeof(eElement), arrTier[1]);
				}
				else
				{
					objRobotOffer.m_arrPartLeague[iPartIndex] = (int)(eLeague)System.Enum.Parse(typeof(eLeague), arrLineData[iPartIndex * iInc + 2]);
					objRobotOffer.m_arrPartElement[iPartIndex] =  -1;
				}
			}
			
			m_dictOfferRobots.Add(strName, objRobotOffer);
		}
	}
	
	void ReadBYOROffers(eGameModes eMode)
	{
		string strBuff = eMode == eGameModes.LIVE_EVENTS ? Utility.GetFileData("robot_offers/le_byor_offers.txt") :  Utility.GetFileData("robot_offers/pvp_byor_offers.txt");
		
		string[] arrLO = strBuff.Split('\n');
		
		foreach(string line in arrLO)
		{
			if(string.IsNullOrEmpty(line) || line.StartsWith("#"))
				continue;
			
			string[] arrLineData = line.Split(',');
			
			BYOROfferInfo objOfferInfo = new BYOROfferInfo();
			
			// Columns are rank threshold, robot name, then four discounts in columns 2 to 5; the
			// name is trimmed and lower-cased to match m_dictOfferRobots keys.
			objOfferInfo.m_iRankRange = Globals.ConvertToInt(arrLineData[0]);
			objOfferInfo.m_sRobotName = arrLineData[1].Trim().ToLower();
			objOfferInfo.m_objRobotInfo = null;
			
			for(int iIndex =0; iIndex < 4; iIndex++)
			{
				objOfferInfo.m_arrDisc[iIndex] = Globals.ConvertToInt(arrLineData[iIndex+2]);
			}
			
			// TryGetValue writes straight into the offer's field; when the name is unknown, the
			// offer is dropped and never added to a list.
			if(m_dictOfferRobots.TryGetValue(objOfferInfo.m_sRobotName, out objOfferInfo.m_objRobotInfo))
			{
				for(int iPartIndex = 0; iPartIndex < (int)eBodyPartType.MAX; iPartIndex++)
				{
					// Cost and rank are sums over every body part: each part's cash cost and its
					// "base" stage rank.
					var objPartInfo = CRobotsInfo.Instance.GetPartInfo(objOfferInfo.m_objRobotInfo.m_arrParts[iPartIndex], (eBodyPartType)iPartIndex, (eLeague)objOfferInfo.m_objRobotInfo.m_arrPartLeague[iPartIndex]);
					objOfferInfo.m_iCost += objPartInfo.m_objCost.Cash;
					objOfferInfo.m_iRank += objPartInfo.m_dictUpgrades[eUpgradeStage.Base.ToString().ToLower ()].m_objStageAps.Rank;
				}
				
				if(eMode == eGameModes.LIVE_EVENTS)
				{
					m_listLEBYOROffers.Add(objOfferInfo);
					m_listLEBYOROffers = m_listLEBYOROffers.OrderByDescending(OfferInfo => OfferInfo.m_iRankRange).ToList();
				}
				else
				{
					m_listPvPBYOROffers.Add(objOfferInfo);
					m_listPvPBYOROffers = m_listPvPBYOROffers.OrderByDescending(OfferInfo => OfferInfo.m_iRankRange).ToList();
				}
			}
		}
	}
	
	public LegendOfferInfo GetLegendOffer(eGameModes eMode)
	{
		if(eMode == eGameModes.LIVE_EVENTS)
		{
			// Uses the owned robot with the highest rank; an empty owned list makes the [0] index
			// throw.
			var lstRobots = LiveEventsController.Instance.m_lstOwnedRobots.OrderByDescending (PlayerRobotInfo => PlayerRobotInfo.MyAPS.Rank).ToList ();
			var robot = lstRobots [0];
			
			// Since the list is sorted descending, the first threshold at or below the rank is the
			// highest one reached. With thresholds 300, 200 and 100 and a rank of 250, the 200
			// offer is returned. If the rank is below every threshold, the result is null.
			foreach(var offer in m_listLELegendOffers)
			{
				if(robot.MyAPS.Rank >= offer.m_iRankRange)
				{
					return offer;
				}
			}
		}
		else if(eMode == eGameModes.PVP)
		{
			var lstRobots = PvPController.Instance.m_lstOwnedRobots.OrderByDescending (PlayerRobotInfo => PlayerRobotInfo.MyAPS.Rank).ToList ();
			var robot = lstRobots [0];
			
			foreach(var offer in m_listPvPLegendOffers)
			{
				if(robot.MyAPS.Rank >= offer.m_iRankRange)
				{
					return offer;
				}
			}
		}
		
		return null;
	}
	
	public BYOROfferInfo GetBYOROffer(eGameModes eMode)
	{
		if(eMode == eGameModes.LIVE_EVENTS)
		{
			// Same selection as GetLegendOffer, applied to the BYOR lists.
			var lstRobots = LiveEventsController.Instance.m_lstOwnedRobots.OrderByDescending (PlayerRobotInfo => PlayerRobotInfo.MyAPS.Rank).ToList ();
			var robot = lstRobots [0];
			
			foreach(var offer in m_listLEBYOROffers)
			{
				if(robot.MyAPS.Rank >= offer.m_iRankRange)
				{
					return offer;
				}
			}
		}
		else if(eMode == eGameModes.PVP)
		{
			var lstRobots = PvPController.Instance.m_lstOwnedRobots.OrderByDescending (PlayerRobotInfo => PlayerRobotInfo.MyAPS.Rank).ToList ();
			var robot = lstRobots [0];
			
			foreach(var offer in m_listPvPBYOROffers)
			{
				if(robot.MyAPS.Rank >= offer.m_iRankRange)
				{
					return offer;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Live-event offers are searched before PvP offers, so a name present in both returns the
	/// live-event entry; null if neither list has it.
	/// </summary>
	public BYOROfferInfo GetRobotOfferInfo(string robotName)
	{
		foreach(var offer in m_listLEBYOROffers)
		{
			if(Globals.Equals(offer.m_sRobotName, robotName))
			{
				return offer;
			}
		}
		
		foreach(var offer in m_listPvPBYOROffers)
		{
			if(Globals.Equals(offer.m_sRobotName, robotName))
			{
				return offer;
			}
		}
		return null;
	}
}
