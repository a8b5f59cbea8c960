/*
 * Reads reward box definitions from a text resource into a lazily created singleton, hands out
 * copies of those boxes by ID, and applies a box's items to the player's balances, gacha
 * inventory, owned parts, robots and animations when it is claimed. RewardItem also builds the
 * display text and analytics description for a single item, and RewardBox groups items under an ID
 * and type. Claim applies one box and can send an analytics event per item. ClaimAllBoxes claims
 * every box in m_PlayerRewardBoxes with per-item events turned off, then sends two summary events
 * built from coin and cash totals that Claim adds to on every call.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Plain holder that GetRewadDiscription fills; every field starts empty and stays empty for reward
/// types that method does not handle.
/// </summary>
public class RewardDiscription
{
	public string qty  	   = string.Empty;
	public string rgaId    = string.Empty;
	public string sourceStr = string.Empty;
	public string balance  = string.Empty;
}

[System.Serializable]
public class RewardItem
{
	public eRewardType m_type;     // Contains information of type of reward item
	public string      m_name;     // Contains name of item
	public int         m_quantity; // Qunatitys of the item
	
	/// <summary>
	/// a_type must be an eRewardType member name; Enum.Parse is case-sensitive here and throws on
	/// unknown text. The RewardBox copy constructor depends on this by passing m_type.ToString()
	/// back in.
	/// </summary>
	public RewardItem(string a_type, string a_name, int a_quantity)
	{
		m_type     = (eRewardType)Enum.Parse(typeof(eRewardType), a_type);
		m_name     = a_name;
		m_quantity = a_quantity;
	}

	public override string ToString()
	{
		string itemString = string.Format("Type {0}, Name {1}, Qty {2}", m_type, m_name, m_quantity);
		return itemString;
	}

	/// <summary>
	/// Only Currency (coin or cash names), Modules with a positive quantity, Shards, Steel and Core
	/// get values; every other type returns the description with all fields empty. The balance is
	/// the player's current value at the moment of the call, read as a string.
	/// </summary>
	public RewardDiscription GetRewadDiscription()
	{
		RewardDiscription rewardDis = new RewardDiscription();
		switch ( m_type )
		{
		case eRewardType.Currency:
			// A currency name that matches neither check leaves the description empty.
			if( Globals.Contains(m_name, "coin") )
			{
				rewardDis.qty     = m_quantity.ToString();
				rewardDis.rgaId   = "1";
				rewardDis.sourceStr = "Source";
				rewardDis.balance = SecureData.UserData.Instance.Balance.Coins.ToString();
			}
			else if( Globals.Contains(m_name, "cash") )
			{
				rewardDis.qty     = m_quantity.ToString();
				rewardDis.rgaId   = "3";
				rewardDis.sourceStr = "Source";
				rewardDis.balance = SecureData.UserData.Instance.Balance.Cash.ToString();
			}
			break;
		case eRewardType.Energycore:
			break;
		case eRewardType.Boost:
			break;
		case eRewardType.Parts:
			break;
		case eRewardType.Legend:
			break;
		case eRewardType.Modules:
			// The name is trimmed and upper-cased first, so " fire" parses as FIRE; parsing
			// happens before the quantity test, so an unknown element name throws even when the
			// quantity is zero.
			eElement elem = (eElement) Enum.Parse(typeof(eElement), m_name.Trim().ToUpper());
			if( m_quantity > 0 )
			{
				rewardDis.qty     = m_quantity.ToString();
				// The id is the element's integer value plus 4, so an element whose value is 2 is
				// reported as "6".
				rewardDis.rgaId   = ((int)elem + 4).ToString();
				rewardDis.sourceStr = "Source";
				rewardDis.balance = SecureData.UserData.Instance.Balance.GetElementalCurrency(elem).ToString();
			}
			break;
		case eRewardType.Moves:
			break;
		case eRewardType.Shards:
			rewardDis.qty     = m_quantity.ToString();
			rewardDis.rgaId   = "10";
			rewardDis.sourceStr = "Source";
			GachaCard card = GachaInventoryData.Instance.GetGachaCardInfo(eCardType.Shards);
			// When the inventory has no shards card, the balance is reported as "0" instead of
			// throwing.
			rewardDis.balance = (card == null)? "0" : card.Qty.ToString();
			break;
		case eRewardType.PvPEnergycore:
			break;
		case eRewardType.Steel:
			rewardDis.qty     = m_quantity.ToString();
			rewardDis.rgaId   = "8";
			rewardDis.sourceStr = "Source";
			rewardDis.balance = SecureData.UserData.Instance.Balance.Steel.ToString();
			break;
		case eRewardType.Mod:
			break;
		case eRewardType.Core:
			rewardDis.qty     = m_quantity.ToString();
			// The id joins "9_" with the lower-cased name, so a core named "Drago" gives
			// "9_drago", and the same lower-cased name is used for the balance lookup.
			rewardDis.rgaId   = "9_"+m_name.ToLower();
			rewardDis.sourceStr = "Source";
			rewardDis.balance = SecureData.UserData.Instance.Balance.GetRobotCores(m_name.ToLower()).ToString();
			break;
		default:
			break;
		}
		return rewardDis;
	}

	/// <summary>
	/// Builds the display text; most types use the shared item name, several add a localized
	/// description on a second line, and Parts and Mod build their text by splitting the name. A
	/// Boost whose name matches none of the four checks, and any unhandled type, returns an empty
	/// string.
	/// </summary>
	public string GetRewadText()
	{
		string rewardText = string.Empty;
		switch ( m_type )
		{
		case eRewardType.Currency:
			rewardText = Globals.GetRewardItemName(this);
			break;
		case eRewardType.Energycore:
			rewardText = Globals.GetRewardItemName(this);
			break;
		case eRewardType.Boost:
			if( Globals.Contains(m_name, "fullhealth") )
			{
				rewardText = Globals.GetRewardItemName(this) + Environment.NewLine + BaseScreen.GetValueText("desc_text_FULL_HEALTH");
			}
			else if( Globals.Contains(m_name, "fullbattlegauge") )
			{
				rewardText = Globals.GetRewardItemName(this) + Environment.NewLine + BaseScreen.GetValueText("desc_text_FULL_BATTLEGUAGE");
			}
			else if( Globals.Contains(m_name, "doubledamage") )
			{
				// The buff's active duration is placed into the localized format string, so that
				// text must hold a {0} placeholder.
				rewardText = Globals.GetRewardItemName(this) + Environment.NewLine + string.Format(BaseScreen.GetValueText("desc_text_DOUBLE_DAMAGE"), TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.DOUBLE_DAMAGE).BuffActiveDuration.ToString());
			}
			else if( Globals.Contains(m_name, "fulldefense") )
			{
				rewardText = Globals.GetRewardItemName(this) + Environment.NewLine + string.Format(BaseScreen.GetValueText("desc_text_FULL_DEFENSE"), TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.FULL_DEFENSE).BuffActiveDuration.ToString());
			}
			break;
		case eRewardType.Parts:
			// Parts names have the form robot-bodypart-league with a fourth element segment for
			// elemental parts; for example "drago-HEAD-ELEMENTAL-FIRE" becomes "DRAGO" plus the
			// localized head text, a line break and the localized fire text. Fewer than three
			// segments, or ELEMENTAL with no fourth, throws an index error.
			string[] tempArray = m_name.Split( new char[]{'-'} );
			string robotname = tempArray[0].ToUpper();
			string body;
			switch((eBodyPartType) Enum.Parse(typeof(eBodyPartType), tempArray[1].ToUpper()))
			{
				case eBodyPartType.HEAD			: body = BaseScreen.GetValueText("HEAD").ToUpper();
					break;
				case eBodyPartType.L_HANDS		: body = BaseScreen.GetValueText("left_hand_text").ToUpper();
					break;
				case eBodyPartType.L_LEGS		: body = BaseScreen.GetValueText("left_leg_text").ToUpper();
					break;
				case eBodyPartType.R_HANDS		: body = BaseScreen.GetValueText("right_hand_text").ToUpper();
					break;
				case eBodyPartType.R_LEGS		: body = BaseScreen.GetValueText("right_leg_text").ToUpper();
					break;
				case eBodyPartType.TORSO		: body = BaseScreen.GetValueText("TORSO").ToUpper();
					break;
				// Body parts with no case here are shown as "Empty" rather than failing.
				default							: body = "Empty";
					break;
			}
			string version;
			// Segments are upper-cased before parsing, so the league and element parts of the name
			// may be in any case here.
			switch((eLeague) Enum.Parse(typeof(eLeague), tempArray[2].ToUpper()))
			{
				case eLeague.BRONZE		: version = BaseScreen.GetValueText("bronze_text").ToUpper();
					break;
				case eLeague.GOLD		: version = BaseScreen.GetValueText("gold_text").ToUpper();
					break;
				case eLeague.PLATINUM	: version = BaseScreen.GetValueText("platinum_text").ToUpper();
					break;
				case eLeague.SILVER		: version = BaseScreen.GetValueText("silver_text").ToUpper();
					break;
				case eLeague.ELEMENTAL	:
					switch((eElement) Enum.Parse(typeof(eElement), tempArray[3].ToUpper()))
					{
						case eElement.FIRE			: version = BaseScreen.GetValueText("fire_text").ToUpper();
							break;
						case eElement.DARKMATTER	: version = BaseScreen.GetValueText("darkmatter_text").ToUpper();
							break;
						case eElement.ELECTRIC		: version = BaseScreen.GetValueText("electric_text").ToUpper();
							break;
						case eElement.ICE			: version = BaseScreen.GetValueText("ice_text").ToUpper();
							break;
						default						: version = "Empty";
							break;
					}
					break;
				default			: version = "Empty";
					break;
			}
			// The two lines are joined with "\n" here, not Environment.NewLine as in the other
			// cases.
			rewardText = robotname + " " + body + "\n" + (version);
			break;
		case eRewardType.Legend:
			rewardText = Globals.GetRewardItemName(this);
			break;
		case eRewardType.Modules:
			rewardText = Globals.GetRewardItemName(this) + " " + BaseScreen.GetValueText("module_text").ToUpper() + Environment.NewLine + BaseScreen.GetValueText("module_use_text");
			break;
		case eRewardType.Moves:
			rewardText = Globals.GetRewardItemName(this);
			break;
		case eRewardType.Shards:
			rewardText = Globals.GetRewardItemName(this) + Environment.NewLine + BaseScreen.GetValueText("carboncore_use_text");
			break;
		case eRewardType.PvPEnergycore:
			rewardText = Globals.GetRewardItemName(this);
			break;
		case eRewardType.Steel:
			rewardText = Globals.GetRewardItemName(this) + Environment.NewLine + BaseScreen.GetValueText("steel_disc_txt");
			break;
		case eRewardType.Mod:
			// Mod names have the form number_number; the first becomes the eMods value and the
			// second the ePotency value, and their lower-cased enum names form the localization
			// keys, such as the mod name followed by "_header".
			string[] tempArr = m_name.Split(new char[]{'_'});
			eMods  _mod    = (eMods)Globals.ConvertToInt( tempArr[0] );
			ePotency _mod_potency  = (ePotency) Globals.ConvertToInt( tempArr[1] );
			rewardText = BaseScreen.GetValueText(_mod.ToString().ToLower() + "_header") + " : " + BaseScreen.GetValueText(_mod_potency.ToString().ToLower() + "_text") + "\n" + Globals.GeModDescText( _mod, _mod_potency);
			break;
		case eRewardType.Core:
			rewardText = Globals.GetRewardItemName(this) + Environment.NewLine + BaseScreen.GetValueText("core_disc_text");
			break;
		default:
			break;
		}
		return rewardText;
	}
}

/// <summary>
/// For each level multiple Reward boxes will be given.
/// </summary>
public class RewardBox
{
	/// <summary>
	/// Key that GetRewardBox matches exactly and case-sensitively.
	/// </summary>
	public string           m_boxID;
	/// <summary>
	/// Group key used by GetAllByBoxType.
	/// </summary>
	public string           m_boxType;
	public List<RewardItem> m_rewardItems;

	/// <summary>
	/// Copies each item by rebuilding it through the string constructor, so changing the copy's
	/// items leaves the template list inside RewardSystem unchanged.
	/// </summary>
	public RewardBox (RewardBox _box)
	{
		m_boxID = _box.m_boxID;
		m_boxType = _box.m_boxType;
		m_rewardItems = new List<RewardItem>();
		for(int i = 0 ; i < _box.m_rewardItems.Count;i++)
		{
			m_rewardItems.Add(new RewardItem(_box.m_rewardItems[i].m_type.ToString(),
		                                 _box.m_rewardItems[i].m_name,
		                                 _box.m_rewardItems[i].m_quantity));
		}
	}

	/// <summary>
	/// Leaves m_rewardItems null; Parse assigns the list right after using this constructor, and
	/// ToString and the copy constructor both need it set.
	/// </summary>
	public RewardBox ()
	{
	
	}


	public override string ToString()
	{
		string boxString = string.Format("ID {0}, Type {1}, Count {2}", m_boxID, m_boxType, m_rewardItems.Count);
		return boxString;
	}

}

/// <summary>
/// This Data structure will maintain all the rewards that player can get
/// Each reward box will be identified by a name.
/// </summary>
public class RewardSystem
{
	/// <summary>
	/// Template boxes parsed from the resource file; GetRewardBox returns copies of these,
	/// GetAllByBoxType returns them directly.
	/// </summary>
	private List<RewardBox> m_rewardBoxes = null;
	/// <summary>
	/// Only read in this class, by ClaimAllBoxes; nothing here adds to it or clears it.
	/// </summary>
	public List<RewardBox> m_PlayerRewardBoxes = null;
	private static RewardSystem m_objInstance = null;
	
	/// <summary>
	/// Running cash total that Claim adds to on every call, whether or not sendRGA is set; only
	/// ClaimAllBoxes resets it.
	/// </summary>
	private int m_GoldEarnedRGA = 0;
	/// <summary>
	/// Running coin total, kept the same way as the cash total.
	/// </summary>
	private int m_SilverEarnedRGA = 0;
	

	/// <summary>
	/// Private constructor so that only instance inside class
	/// can call it to avoid creation of object
	/// </summary>
	private RewardSystem()
	{
		// Both lists must exist before Parse runs, because Parse adds to m_rewardBoxes.
		m_rewardBoxes 		 = new List<RewardBox>();
		m_PlayerRewardBoxes  = new List<RewardBox>();
		Parse();
	}

	/// <summary>
	/// This will singleton instance of the data structure
	/// As we need only single copy to avoid unecessary memory allocation
	/// for all data defined inside this class.
	/// </summary>
	/// <value>The instance.</value>
	public static RewardSystem Instance
	{
		get
		{
			// The first access builds the instance, and that reads and parses the whole reward
			// file.
			if( m_objInstance == null )
			{
				m_objInstance = new RewardSystem();
			}
			return m_objInstance;
		}
	}

	/// <summary>
	/// This will parse data from Text file stored in resources and initialize the member
	/// variables.
	/// </summary>
	private void Parse()
	{
		// Each line that is not blank and not a comment has the form boxID,boxType followed by
		// type,name,quantity triples; for example "b1,level,Currency,coin,100" makes box b1 of
		// type level holding 100 coins.
		string tempStr = Utility.GetFileData("tag_rewards.txt");
		string[] items = Globals.Split(tempStr, '\n', false);
		int index = 0;
		foreach (string item in items)
		{
			// The "#" test is made on the untrimmed line, so a line with spaces before its "#" is
			// parsed as data.
			if( !item.StartsWith("#") && !string.IsNullOrEmpty(item.Trim())	)
			{
				string[] data = item.Split(new char[]{','});

				RewardBox box = new RewardBox();
				box.m_boxID = data[0].ToString().Trim();
				box.m_boxType = data[1].ToString().Trim();
				box.m_rewardItems = new List<RewardItem>();
				// Items are read three fields at a time from index 2; an incomplete final triple
				// throws an index error, and a quantity that is not an integer makes
				// Convert.ToInt32 throw.
				for(int i = 2 ; i < data.Length ; i+=3)
				{
					box.m_rewardItems.Add(new RewardItem(data[i].ToString().Trim(), 
					                                     data[i+1].ToString().Trim(), 
					                                     Convert.ToInt32(data[i+2].ToString().Trim()))); 
				}
				
				m_rewardBoxes.Add(box);
				index++;
			}
		}
	}
	
	/// <summary>
	/// The box IDs are joined with "|", so boxes "a", "b" and "c" give "a|b|c". Each box is claimed
	/// with per-item events off, and one summary is then sent with the totals gathered by those
	/// claims.
	/// </summary>
	public void ClaimAllBoxes()
	{
		m_GoldEarnedRGA = 0;
		m_SilverEarnedRGA = 0;

		string boxStr = string.Empty;
		for(int i = 0; i < m_PlayerRewardBoxes.Count; i++)
		{
			boxStr += m_PlayerRewardBoxes[i].m_boxID;
			
			if(i < m_PlayerRewardBoxes.Count - 1)
			{
				boxStr += "|";
			}
			Claim(m_PlayerRewardBoxes[i],false);
		}

		SendRGA(boxStr, m_SilverEarnedRGA, m_GoldEarnedRGA);
	}

	/// <summary>
	/// Claim the reward items.
	/// </summary>
	/// <param name="_box">Reward Box.</param>
	public void Claim(RewardBox _box, bool sendRGA = true, string fightMode = null, string fightName = null)
	{
		string RGASource = string.Empty;
		string RGAID = string.Empty;
		string RGAQty = string.Empty;
		string RGABalance = string.Empty;

		foreach(RewardItem item in _box.m_rewardItems)
		{
			switch(item.m_type)
			{
			case eRewardType.Currency:
				// Exact, case-sensitive name match; any currency name other than "coin" or "cash",
				// and any quantity of zero or less, grants nothing.
				if( item.m_name == "coin" )
				{
					if(item.m_quantity > 0)
					{
						SecureData.UserData.Instance.Balance.AddCoins(item.m_quantity);
						m_SilverEarnedRGA += item.m_quantity;

						if(sendRGA)
						{
							RGASource = "Source";
							RGAID = "1";
							RGAQty = item.m_quantity.ToString();
							RGABalance = SecureData.UserData.Instance.Balance.Coins.ToString();
						}
					}
				}
				else if( item.m_name == "cash" )
				{
					if(item.m_quantity > 0)
					{
						SecureData.UserData.Instance.Balance.AddCash(item.m_quantity);
						m_GoldEarnedRGA += item.m_quantity;

						if(sendRGA)
						{
							RGASource = "Source";
							RGAID = "3";
							RGAQty = item.m_quantity.ToString();
							RGABalance = SecureData.UserData.Instance.Balance.Cash.ToString();
						}
					}
				}
				break;
			case eRewardType.Energycore:
				// Energy cores, boosts, shards, PvP energy cores and mods are all added as gacha
				// cards, with the quantity wrapped in ObscuredInt and no check for positive
				// values.
				GachaCard card = new GachaCard();
				card.CardType  = eCardType.EnergyCore;
				card.Item      = item.m_name;
				card.SubItem   = string.Empty;
				card.Qty       = (ObscuredInt)item.m_quantity;
				GachaInventoryData.Instance.AddGachaCard(card);
				break;
			case eRewardType.Boost:
				card = new GachaCard();
				card.CardType  = eCardType.Booster;
				card.Item      = item.m_name.ToLower();
				card.SubItem   = string.Empty;
				card.Qty       = (ObscuredInt)item.m_quantity;
				GachaInventoryData.Instance.AddGachaCard(card);
				break;
			case eRewardType.Parts:
				// Same robot-bodypart-league[-element] form as in GetRewadText, but the league and
				// element segments are parsed without upper-casing, so they must match the enum
				// names exactly.
				string[] names = item.m_name.Split( new char[]{'-'} );
				string robotName = names[0].ToLower();
				eBodyPartType bodyPartType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), names[1].ToUpper());
				eLeague leagueType = (eLeague) Enum.Parse(typeof(eLeague), names[2]);
				eElement elementType = eElement.NONE;
				if( names.Length > 3 )
				{
					elementType = (eElement)Enum.Parse(typeof(eElement), names[3]);
				}

				// The element is kept only for elemental-league parts; every other part is stored
				// with eElement.NONE.
				if (leagueType == eLeague.ELEMENTAL && elementType != eElement.NONE)
				{
					COwnedPartsInfo.Instance.AddPartInOwnedList(robotName, bodyPartType, leagueType, elementType);
				}
				else
				{
					COwnedPartsInfo.Instance.AddPartInOwnedList(robotName, bodyPartType, leagueType, eElement.NONE);
				}
				// Saved after each part item, so a box holding several parts saves several times.
				COwnedPartsInfo.Instance.SaveDataToPrefs();
				break;
			case eRewardType.Legend:
				// Legend names have the form robot-league; a robot the player already owns is
				// upgraded, otherwise it is added to the owned list.
				string[] legend = item.m_name.Split( new char[]{'-'} );
				string robName = legend[0].ToLower();
				eLeague leagType = (eLeague) Enum.Parse(typeof(eLeague), legend[1]);
				if( COwnedRobotsInfo.Instance.IsRobotOwned(robName.ToLower()) )
				{
					COwnedRobot robot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(robName.ToLower());
					COwnedRobotsInfo.Instance.UpgradeRobotDuplicationToStage(robName, leagType, eRobotPurchaseType.NONE);
					// If the upgraded robot is the one currently selected, its stats are refreshed
					// so the change shows at once.
					if(SecureData.UserData.Instance.SelectedRobot.RobotName == robName.ToLower()) {
						SecureData.UserData.Instance.SelectedRobot.UpdateAps();
					}
				}
				else
				{
					COwnedRobotsInfo.Instance.AddRobotInOwnedList(robName, leagType);
				}
				break;
			case eRewardType.Modules:
				// The element is parsed before the quantity check, as in GetRewadDiscription, so
				// an unknown module name throws even for a zero quantity.
				eElement module = (eElement) Enum.Parse(typeof(eElement), item.m_name.Trim().ToUpper());
				if(item.m_quantity > 0)
				{
					SecureData.UserData.Instance.Balance.AddElementalCurrency(module, item.m_quantity);

					if(sendRGA)
					{
						RGASource = "Source";
						RGAID = Globals.GetElementRGAId(module);
						RGAQty = item.m_quantity.ToString();
						RGABalance = SecureData.UserData.Instance.Balance.GetElementalCurrency(module).ToString();
					}
				}
				break;

			case eRewardType.Moves:
				// Moves names have the form robot-animation; only positive quantities are added.
				string[] animNames = item.m_name.Split( new char[]{'-'} );
				string animRobotName = animNames[0].ToLower();
				eCustomRobotAnimTypes animType = (eCustomRobotAnimTypes)Enum.Parse(typeof(eCustomRobotAnimTypes), animNames[1].ToUpper());
				
				if( item.m_quantity > 0 )
				{
					OwnedAnims.Instance.AddAnimInOwnedList(animType, animRobotName, item.m_quantity);
				}
				break;

			case eRewardType.Shards:
				card = new GachaCard();
				card.CardType  = eCardType.Shards;
				card.Item      = "shards";
				card.SubItem   = string.Empty;
				card.Qty       = (ObscuredInt)item.m_quantity;
				GachaInventoryData.Instance.AddGachaCard(card);
				break;
			case eRewardType.PvPEnergycore:
				card = new GachaCard();
				card.CardType  = eCardType.PvPEnergyCore;
				card.Item      = "pvpenergycore";
				card.SubItem   = string.Empty;
				card.Qty       = (ObscuredInt)item.m_quantity;
				GachaInventoryData.Instance.AddGachaCard(card);
				break;
			case eRewardType.Steel:
				if(item.m_quantity > 0)
				{
					SecureData.UserData.Instance.Balance.AddSteel(item.m_quantity);
				}
				break;
			case eRewardType.Mod:
				// Mod names split on "_" into the card's item and sub-item, so a name with no "_"
				// throws an index error.
				string[] modData = item.m_name.Split( new char[]{'_'} );
				card = new GachaCard();
				card.CardType  = eCardType.Mod;
				card.Item      = modData[0];
				card.SubItem   = modData[1];
				card.Qty       = (ObscuredInt)item.m_quantity;
				GachaInventoryData.Instance.AddGachaCard(card);
				break;
			case eRewardType.Core:
				if (Globals.Equals(item.m_name.Trim(),"core"))
				{
					// A bare "core" name grants no robot cores; the claim goes on with the next
					// item.
					break;
				}
				SecureData.UserData.Instance.Balance.AddRobotCores(item.m_name.ToLower(), item.m_quantity);
				break;
			default:
				break;
			}

			// The per-item event needs both the global analytics switch and sendRGA; ClaimAllBoxes
			// passes false, so it gets only its summary events.
			if(Globals.gRGAEnable && sendRGA)
			{
				Globals.SendRGA("Reward_Box_Collected", fightMode, fightName, 
				                _box.m_boxID, item.m_type.ToString(), 
				                item.m_name, item.m_quantity.ToString(),
				                string.Empty, string.Empty, string.Empty, 
				                string.Empty, RGASource, RGAID, RGAQty, RGABalance);
			}
		}

		// Each check scans the whole box again, so a Parts item whose name has fewer than three
		// segments throws here as well.
		if( DoesBoxHaveItemType(_box, eRewardType.Parts, "drago" ,eLeague.BRONZE) )
			Globals.bIsBronzeDragoPartOwned = true;
		if( DoesBoxHaveItemType(_box, eRewardType.Parts, "drago" ,eLeague.SILVER) )
			Globals.bIsSilverDragoPartOwned = true;
		if( DoesBoxHaveItemType(_box, eRewardType.Parts, "drago" ,eLeague.GOLD) )
			Globals.bIsGoldDragoPartOwned = true;
		if( DoesBoxHaveItemType(_box, eRewardType.Parts, "drago" ,eLeague.PLATINUM) )
			Globals.bIsPlatinumDragoPartOwned = true;
		if( DoesBoxHaveItemType(_box, eRewardType.Parts, "drago" ,eLeague.ELEMENTAL) )
			Globals.bIsElementalDragoPartOwned = true;

	}

	/// <summary>
	/// Gets the reward box via boxID.
	/// </summary>
	/// <returns>The reward box.</returns>
	/// <param name="a_boxID">A box I.</param>
	public RewardBox GetRewardBox(string a_boxID)
	{
		// The first box with a matching ID wins, so later duplicates in the file can never be
		// returned.
		for(int i = 0; i < m_rewardBoxes.Count; i++)
		{
			if( a_boxID == m_rewardBoxes[i].m_boxID )
			{
				// Returns a copy so callers can change the items without altering the template.
				return new RewardBox(m_rewardBoxes[i]);
			}
		}
		
		if(UnityEngine.Debug.isDebugBuild)
			UnityEngine.Debug.Log("NO BOX FOUND BY THAT KEY");
		
		// Callers get null for an unknown ID and must check for it.
		return null;
	}

	/// <summary>
	/// Gets all reward boxes by box type.
	/// </summary>
	/// <returns>The reward box.</returns>
	/// <param name="a_boxType">A box type.</param>
	public List<RewardBox> GetAllByBoxType(string a_boxType)
	{
		// Unlike GetRewardBox, the stored template boxes are returned themselves, so changing them
		// also changes every later copy made by GetRewardBox.
		List<RewardBox> matchingBoxes = new List<RewardBox>();
		for(int i = 0; i < m_rewardBoxes.Count; i++)
		{
			if( m_rewardBoxes[i].m_boxType == a_boxType )
			{
				matchingBoxes.Add( m_rewardBoxes[i] );
			}
		}
		
		return matchingBoxes;
	}

	/// <summary>
	/// Checks whether the box holds an item of the given type for the given robot and league.
	/// </summary>
	/// <returns>True if such an item is found.</returns>
	/// <param name="a_box">The reward box.</param>
	public bool DoesBoxHaveItemType(RewardBox a_box, eRewardType a_type, string a_robotName = null, eLeague a_league = eLeague.NONE)
	{
		// True only when a_robotName is given and an item of a_type has that robot segment and
		// league; the robot segment is lower-cased before comparison, so "drago" matches
		// "Drago-HEAD-GOLD" but "Drago" matches nothing. The league segment is parsed
		// case-sensitively.
		for(int i = 0; i < a_box.m_rewardItems.Count; i++)
		{
			if( a_box.m_rewardItems[i].m_type == a_type )
			{
				if(a_robotName != null)
				{
					string[] names = a_box.m_rewardItems[i].m_name.Split(new char[]{'-'} );
					string robotName = names[0].ToLower();
					eBodyPartType bodyPartType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), names[1].ToUpper());
					eLeague leagueType = (eLeague) Enum.Parse(typeof(eLeague), names[2]);

					if(robotName == a_robotName && leagueType == a_league)
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}

	private void SendRGA(string _boxID, int coin, int cash)
	{
		// The fight label comes from the selected ladder and its current progress; for example
		// ladder type Normal at fight 3 gives "normal;Fight_3.Reward_Stat". This lookup runs even
		// when analytics is turned off.
		string ladderType = TagProgressionController.Instance.SelectedLadderType.ToString().ToLower();
		string fightName;
		string fightNo 	= TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo.ToString();
		fightName 		= ladderType+";Fight_"+fightNo+".Reward_Stat";

		if(Globals.gRGAEnable)
		{
			// Two summary events are sent, cash with id "3" and coins with id "1", each carrying
			// the total earned and the balance read after all claims have been applied.
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_Team_Fight_Reward_Cash", fightName+";"+_boxID+";;;;;;;;Source", "3",
			                                                    cash.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_Team_Fight_Reward", fightName+";"+_boxID+";;;;;;;;Source", "1",
			                                                    coin.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
		}
	}
}
