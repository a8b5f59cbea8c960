/*
 * Loads two kinds of roster offers for a ladder from text files and decides which one to show.
 * Offer 1 rows name a legend robot. ReadRosterOffersData fills them along with the league ranges,
 * IsOffer1Available walks them from a saved rotating pointer, and GetOffer1Item prices the chosen
 * row for the current league and user type. Offer 2 rows describe six custom parts tied to a fight
 * number. IsOffer2Available matches them against ladder progress and a saved list of bought IDs,
 * and ClaimOffer2 grants the parts and builds a robot. The pointer and the bought list are kept in
 * player prefs, per selected ladder.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// One offer-2 row: six parts, each with a name, a league and an optional element, plus a fight
/// threshold and four discount percentages chosen by user type.
/// </summary>
public class RosterOffer2Data
{
	public int m_OfferID;
	public int m_FightID;
	public int m_Discount;
	public int m_Cost;
	public int m_Rank;
	public int m_DiscountedCost;
	public string[] m_custom_robot_part_info = new string[6];
	/// <summary>
	/// Filled by ClaimOffer2 with the indices COwnedPartsInfo returns as each part is added.
	/// </summary>
	public int[] m_custom_robot_part_index = new int[6];
	public int[] m_custom_robot_part_league = new int[6];
	/// <summary>
	/// -1 marks a part whose league cell had no element.
	/// </summary>
	public int[] m_custom_robot_part_element = new int[6];
	public int[] m_DiscountArr = new int[4];

	/// <summary>
	/// Returns the element of the first part, in body-part order, that has one, or eElement.NONE
	/// when all six are -1.
	/// </summary>
	public eElement IsAnyPartElement()
	{
		for (int i = 0; i < 6; i++)
		{
			if (m_custom_robot_part_element[i] != -1)
				return (eElement)m_custom_robot_part_element[i];
		}

		return eElement.NONE;
	}
}

public class RosterOffers
{
	#region CLASS_INSTANCE
	static RosterOffers m_objInstance;

	private RosterOffers()
	{

	}

	public static RosterOffers Instance
	{
		get
		{
			if (m_objInstance == null)
			{
				m_objInstance = new RosterOffers();
			}

			return m_objInstance;
		}
	}
	#endregion

	#region MAIN_CODE

	static int MAX_LADDER = 2;

	List<RosterOffer1Data> m_Offer_1 = new List<RosterOffer1Data>();
	List<RosterOffer2Data> m_Offer_2 = new List<RosterOffer2Data>();

	/// <summary>
	/// Read after the "#Range" line; GetLeagueForOffer1 scans them to choose the offered robot's
	/// league.
	/// </summary>
	public List<RosterOffer1LeagueRange> m_LeagueOffer_1 = new List<RosterOffer1LeagueRange>();

	/// <summary>
	/// Reloaded from prefs before each use, so this field only mirrors the stored value for the
	/// selected ladder.
	/// </summary>
	int m_PointerOffer1Index = 0;

	List<int> m_BoughtOffer_2 = new List<int>();

	/// <summary>
	/// Clears all three lists first, so calling it again replaces the data rather than appending to
	/// it.
	/// </summary>
	public void ReadRosterOffersData(int ladderNo)
	{
		m_Offer_1.Clear();
		m_Offer_2.Clear();
		m_LeagueOffer_1.Clear();

		string offerFileName = string.Format("roster_ladder{0}_offer1.txt", ladderNo);

		string data = Utility.GetFileData(offerFileName);

		string[] strRows = Globals.Split(data, '\n', false);

		// Becomes true at the "#Range" marker; every data row after it is parsed as a range and
		// league pair.
		bool isLeagueData = false;

		foreach (string strRow in strRows)
		{
			// Checked before the general '#' test, which would otherwise skip the marker line.
			if (strRow.StartsWith("#Range"))
			{
				isLeagueData = true;
				continue;
			}

			if (strRow.StartsWith("#"))
				continue;

			if (string.IsNullOrEmpty(strRow.Trim()))
				continue;

			if (isLeagueData == false)
			{
				// Offer-1 columns: ID, legend robot name (lowercased), then four discount
				// percentages, one per user type.
				string[] tmpData = strRow.Split(',');
			
					RosterOffer1Data obj = new RosterOffer1Data();
				obj.m_OfferID = System.Convert.ToInt32(tmpData[0].ToString().Trim());
				obj.m_LegendRobotName = tmpData[1].ToString().ToLower().Trim();
				obj.m_DiscountArr[0] = System.Convert.ToInt32(tmpData[2].ToString().Trim());
				obj.m_DiscountArr[1] = System.Convert.ToInt32(tmpData[3].ToString().Trim());
				obj.m_DiscountArr[2] = System.Convert.ToInt32(tmpData[4].ToString().Trim());
				obj.m_DiscountArr[3] = System.Convert.ToInt32(tmpData[5].ToString().Trim());
				
				m_Offer_1.Add(obj);
			}
			else
			{
				string[] tmpData = strRow.Split(',');
			
					RosterOffer1LeagueRange obj = new RosterOffer1LeagueRange();
					obj.m_Range = System.Convert.ToInt32(tmpData[0].ToString().Trim());
				obj.m_eLeague = (eLeague)Enum.Parse(typeof(eLeague), tmpData[1].Trim().ToUpper());
					
				m_LeagueOffer_1.Add(obj);
			}
		}

		string offer2FileName = string.Format("roster_ladder{0}_offer2.txt", ladderNo);

		string data2 = Utility.GetFileData(offer2FileName);

		string[] strRows2 = Globals.Split(data2, '\n', false);

		foreach (string strRow in strRows2)
		{ 
			if (strRow.StartsWith("#"))
				continue;

			if (string.IsNullOrEmpty(strRow.Trim()))
				continue;

			int totalOfferCost = 0;
			APS instAps = new APS();

			// Offer-2 columns: 0 is the ID and 1 the fight number. Each part i (0 to 5) takes a
			// name at 2+2i and a league at 3+2i, and discounts sit in columns 14 to 17.
			string[] tmpData = strRow.Split(',');

			RosterOffer2Data obj = new RosterOffer2Data();
			obj.m_OfferID = System.Convert.ToInt32(tmpData[0].ToString().Trim());
			obj.m_FightID = System.Convert.ToInt32(tmpData[1].ToString().Trim());
			
			for(int i = 0; i < 6; i++)
			{
				obj.m_custom_robot_part_info[i]	= tmpData[(i*2)+2].ToString().ToLower().Trim();

				// The league cell may carry an element after a '-'; both halves are uppercased and
				// parsed as enum names.
				if(Globals.Contains(tmpData[(i*2)+3].ToString(), "-"))
				{
					string[] tmpPartData = Globals.Split(tmpData[(i*2)+3].Trim().ToUpper(), '-', false);

					obj.m_custom_robot_part_league[i] = (int)((eLeague)Enum.Parse(typeof(eLeague), tmpPartData[0].ToUpper()));
					obj.m_custom_robot_part_element[i] = (int)((eElement)Enum.Parse(typeof(eElement), tmpPartData[1].ToUpper()));
				}
				else
				{
					obj.m_custom_robot_part_league[i] = (int)((eLeague)Enum.Parse(typeof(eLeague), tmpData[(i*2)+3].Trim().ToUpper()));
					obj.m_custom_robot_part_element[i] = -1;
				}

				// i doubles as the body part type, so the six pairs must appear in eBodyPartType
				// order.
				CPart tmpInstPart = CRobotsInfo.Instance.GetPartInfo(obj.m_custom_robot_part_info[i], (eBodyPartType)i, (eLeague)obj.m_custom_robot_part_league[i]);

				if(tmpInstPart != null)
				{
					// Only parts found with a positive cash price add to the total cost and to the
					// summed APS whose rank becomes m_Rank.
					if(tmpInstPart.m_objCost.Cash > 0)
					{
						totalOfferCost += tmpInstPart.m_objCost.Cash;	

						instAps += tmpInstPart.GetPartStageAPS(eUpgradeStage.Base);
					}
				}
			}

			obj.m_Cost = totalOfferCost;

			obj.m_DiscountArr[0] = System.Convert.ToInt32(tmpData[14].ToString().Trim());
			obj.m_DiscountArr[1] = System.Convert.ToInt32(tmpData[15].ToString().Trim());
			obj.m_DiscountArr[2] = System.Convert.ToInt32(tmpData[16].ToString().Trim());
			obj.m_DiscountArr[3] = System.Convert.ToInt32(tmpData[17].ToString().Trim());

			obj.m_Rank = instAps.Rank;

			m_Offer_2.Add(obj);
		}
	}

	/// <summary>
	/// Returns the first offer whose robot is unowned and has no running legend offer, starting at
	/// the saved pointer and wrapping around; returns -1 if none qualifies. With 4 offers and
	/// pointer 2, it checks 2, 3, 0, 1. An empty list skips the loop, so no modulo by zero occurs.
	/// </summary>
	public int IsOffer1Available()
	{
		LoadPointerOffer1();

		int tmpPointer = m_PointerOffer1Index;

		for(int i = 0; i < m_Offer_1.Count; i++)
		{
			int curIndex = (tmpPointer+i) % m_Offer_1.Count;

			RosterOffer1Data offerObj = m_Offer_1[curIndex];

			if(COwnedRobotsInfo.Instance.IsRobotOwned(offerObj.m_LegendRobotName.ToLower()) == false)
			{
				if(ContextualOffersHandler.Instance.IsAnyLegendOfferRunning(offerObj.m_LegendRobotName.ToLower()) == false)
				{
					return curIndex;			
				}
			}
		}

		return -1;
	}

	public int IsOffer2Available()
	{
		if(CustomRobotHandler.Instance.GiveBYOREmptySlot() == -1)
		{
			return -1;
		}

		if(m_Offer_2.Count == 0)
		{
			return -1;		
		}

		bool isStagehigher = false;

		LoadBoughtOffer2List();

		TagFightInfo lastLadderFight = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);

		// Picks the first offer whose threshold is at or above the current fight; if that one is
		// bought, nothing is offered. With thresholds 5, 10, 15 and fight 7, index 1 is chosen.
		for(int i = 0; i < m_Offer_2.Count; i++)
		{
			if(lastLadderFight.m_iFightNo <= m_Offer_2[i].m_FightID)
			{
				if(m_BoughtOffer_2.Contains(m_Offer_2[i].m_OfferID) == true)
					return -1;

				return i;
			}
		}

		// Past the last threshold, for example fight 20 against 15, the latest unbought offer is
		// returned, scanning from the end.
		if(lastLadderFight.m_iFightNo > m_Offer_2[m_Offer_2.Count - 1].m_FightID)
			isStagehigher = true;

		if(isStagehigher)
		{
			for(int i = m_Offer_2.Count-1; i >= 0; i--)
			{
				if(m_BoughtOffer_2.Contains(m_Offer_2[i].m_OfferID) == false)
					return i;			
			}
		}

		return -1;
	}

	/// <summary>
	/// Out-of-range indices, including -1, do nothing. Uses the league set by GetOffer1Item, so
	/// that must run first.
	/// </summary>
	public void ClaimOffer1(int index)
	{
		if(index >= 0 && index < m_Offer_1.Count)
		{
			RosterOffer1Data objOffer = m_Offer_1[index];

			COwnedRobotsInfo.Instance.AddRobotInOwnedList(objOffer.m_LegendRobotName, objOffer.m_RobotLeague);
		}
	}

	/// <summary>
	/// Grants and saves the parts before looking for a slot. If no slot is free, it returns with
	/// the parts kept and the offer not recorded as bought.
	/// </summary>
	public void ClaimOffer2(int index)
	{
		RosterOffer2Data objOffer = m_Offer_2[index];

		for (int j = 0; j < 6; j++)
		{	
			objOffer.m_custom_robot_part_index[j] = COwnedPartsInfo.Instance.AddPartInOwnedList(objOffer.m_custom_robot_part_info[j], 
				(eBodyPartType)j, (eLeague)objOffer.m_custom_robot_part_league[j], (eElement)objOffer.m_custom_robot_part_element[j]);
		}
								
		COwnedPartsInfo.Instance.SaveDataToPrefs();

		int tmpIndex = CustomRobotHandler.Instance.GiveBYOREmptySlot();

		if(tmpIndex == -1)
			return;

		string custom_robot_name = BaseScreen.GetValueText("roster_offer_robot_" + objOffer.m_OfferID);

		Globals.CreateNewByorRobot(tmpIndex, objOffer.m_custom_robot_part_info, objOffer.m_custom_robot_part_league, objOffer.m_custom_robot_part_element, objOffer.m_custom_robot_part_index, custom_robot_name);

		PurchasedOffer2(objOffer.m_OfferID);
	}

	/// <summary>
	/// Walks the ranges from last to first and returns the league of the first range the current
	/// fight number exceeds, falling back to BRONZE. With ranges 0 and 10, fight 12 gives the
	/// second league and fight 5 the first.
	/// </summary>
	eLeague GetLeagueForOffer1()
	{
		TagFightInfo lastLadderFight = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);

		for(int i = m_LeagueOffer_1.Count-1; i >= 0; i--)
		{
			if(lastLadderFight.m_iFightNo > m_LeagueOffer_1[i].m_Range)
			{
				return m_LeagueOffer_1[i].m_eLeague;			
			}
		}
		
		return eLeague.BRONZE;			
	}

	void LoadBoughtOffer2List()
	{
		int ladderNo = (int)TagProgressionController.Instance.SelectedLadderType;

		m_BoughtOffer_2.Clear();

		if(CustomPlayerPref.HasKey("RosterOffer2Bought" + ladderNo)) 
		{
			string data = CustomPlayerPref.GetString("RosterOffer2Bought" + ladderNo);

			if(string.IsNullOrEmpty(data) == false)
			{
				string[] tmpList = data.Split(',');

				for(int i = 0; i < tmpList.Length; i++)
				{
					m_BoughtOffer_2.Add(Convert.ToInt32(tmpList[i].ToString().Trim()));
				}
			}
		}
	}

	/// <summary>
	/// Joins IDs with no trailing comma, so [3, 7] is stored as "3,7", the form
	/// LoadBoughtOffer2List splits.
	/// </summary>
	void SaveBoughtOffer2List()
	{
		int ladderNo = (int)TagProgressionController.Instance.SelectedLadderType;

		string tmpStr = string.Empty;

		for(int i = 0; i < m_BoughtOffer_2.Count; i++)
		{
			if(i != m_BoughtOffer_2.Count-1)
				tmpStr += m_BoughtOffer_2[i].ToString() + ",";
			else
				tmpStr += m_BoughtOffer_2[i].ToString();
		}

		CustomPlayerPref.SetString("RosterOffer2Bought" + ladderNo, tmpStr, true);
	}

	/// <summary>
	/// Reloads before adding, so the list written back matches the selected ladder's stored IDs.
	/// </summary>
	public void PurchasedOffer2(int offerID)
	{
		LoadBoughtOffer2List();

		m_BoughtOffer_2.Add(offerID);

		SaveBoughtOffer2List();
	}

	/// <summary>
	/// Wraps to 0 at the list count, so the next IsOffer1Available scan starts at the following
	/// offer.
	/// </summary>
	public void UpdatePointerOffer1()
	{
		LoadPointerOffer1();

		m_PointerOffer1Index++;

		if(m_PointerOffer1Index >= m_Offer_1.Count)
			m_PointerOffer1Index = 0;

		SavePointerOffer1();
	}

	void LoadPointerOffer1()
	{
		int ladderNo = (int)TagProgressionController.Instance.SelectedLadderType;

		m_PointerOffer1Index = 0;

		if(CustomPlayerPref.HasKey("PointerOffer1Index" + ladderNo)) 
		{
			m_PointerOffer1Index = CustomPlayerPref.GetInt("PointerOffer1Index" + ladderNo);
		}
	}

	void SavePointerOffer1()
	{
		int ladderNo = (int)TagProgressionController.Instance.SelectedLadderType;

		CustomPlayerPref.SetInt("PointerOffer1Index" + ladderNo, m_PointerOffer1Index, true);
	}

	/// <summary>
	/// Updates the cached offer in place and returns that same object. UpdateUserTypeAndMarketTier
	/// runs before Globals.UserType is read, so the discount index is current. Example: cash 1000
	/// and discount 25 give (int)(1000 * 0.75) = 750.
	/// </summary>
	public RosterOffer1Data GetOffer1Item(int index)
	{	
		m_Offer_1[index].m_RobotLeague = GetLeagueForOffer1();

		CRobot objRobot = CRobotsInfo.Instance.GetRobotInfo(m_Offer_1[index].m_LegendRobotName.ToLower(), m_Offer_1[index].m_RobotLeague);
		m_Offer_1[index].m_Cost = (objRobot.m_objCost.Cash);

		APS robotAPS = CRobotsInfo.Instance.GetRobotAPS(m_Offer_1[index].m_LegendRobotName.ToLower(), m_Offer_1[index].m_RobotLeague, eUpgradeStage.Base);

		ContextualOffersHandler.Instance.UpdateUserTypeAndMarketTier();

		int usertype = (int)Globals.UserType;

		m_Offer_1[index].m_Discount = m_Offer_1[index].m_DiscountArr[usertype];

		m_Offer_1[index].m_DiscountedCost = (int)(objRobot.m_objCost.Cash * ((100 - m_Offer_1[index].m_Discount)/100.0f));

		m_Offer_1[index].m_Rank = robotAPS.Rank;

		return m_Offer_1[index];
	}

	/// <summary>
	/// Same discount step as GetOffer1Item, applied to the part total summed at load time.
	/// </summary>
	public RosterOffer2Data GetOffer2Item(int index)
	{
		ContextualOffersHandler.Instance.UpdateUserTypeAndMarketTier();

		int usertype = (int)Globals.UserType;

		m_Offer_2[index].m_Discount = m_Offer_2[index].m_DiscountArr[usertype];

		m_Offer_2[index].m_DiscountedCost = (int)(m_Offer_2[index].m_Cost * ((100 - m_Offer_2[index].m_Discount)/100.0f));

		return m_Offer_2[index];
	}

	#endregion
}
