/*
 * Runs an in-game inbox screen: it starts the inbox plugin, downloads the player's reward list,
 * builds one scroll-list row per unexpired reward, counts down each row's expiry timer every
 * frame, and grants rewards when the player collects them one at a time or all at once. Start
 * finds the UI parts and a host controller (main-menu or PVP), then the plugin callback chain runs
 * from initialise to RefreshList to OnRewardListDownload to CreateRewardList to FetchRewardData.
 * Static fields hold the reward list and the parallel countdown arrays, indexed by each reward's
 * list position, so they outlive any one screen instance. A collected reward is parsed from its
 * JSON, applied by ClaimReward, sent to analytics, and followed by a list refresh and navigation
 * pop-ups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using MiniJSON;
using ZalreLia.InboxSystem;

/// <summary>
/// Screen that shows the inbox inside the popup framework from PopupMessageScreen and implements
/// IScreen so a controller can show it, hide it and navigate back from it.
/// </summary>
public class InBoxScreen : PopupMessageScreen, IScreen
{
	
	void Start()
	{
		// The base setup runs first so inherited members such as the popup support are ready
		// before this screen looks up its own children.
		base.Start();

		// Handlers must be found before InitScreen, because the download callback chain ends in
		// CreateRewardList, which writes into the scroll list, slider and button fetched here.
		GetAllHandler();
		
		// Starts the inbox plugin, and the rest of the reward loading follows from its callback.
		InitScreen();
		
	}
	
	void Update()
	{
		// Runs every frame so each row's remaining-time label counts down live and a reward that
		// reaches zero triggers a refresh.
		UpdateRewardTimer();
	}
	
	void LateUpdate()
	{
	
	}
	
	/// <summary>
	/// Resolves scene references once; at most one host controller ends up set, because the PVP
	/// controller is only searched for when the main controller is absent.
	/// </summary>
	public void GetAllHandler()
	{
	
		GameObject obj = null; 
		obj = GameObject.Find("MainUIController");

		if(obj != null)
			m_objMainControllerHandle = obj.GetComponent<MainController>();

		// The PVP lookup only happens when MainUIController is missing, so every later branch
		// checks the main controller first and the PVP controller second.
		if (obj == null)
		{
			obj = GameObject.Find("PVPUIController");
			if (obj != null)
				m_objPVPController = obj.GetComponent<PVPUIController>();
		}

		// These child lookups under m_CM have no null check, so the prefab must contain every
		// named child or this method throws.
		m_ObjInboxAchList = m_CM.Find("inboxachlist").GetComponent<UIScrollList>();

		m_tcollectAllButton = m_CM.Find("CollectAll_btn").GetComponent<UIButton>();

		m_objCollectAllBtnTxt = Utility.FindTransform(m_CM, "collectall_btn_text").GetComponent<SpriteText>();
		
		m_ObjInbox_header_text =  m_CM.Find("inbox_header_text").GetComponent<SpriteText>();
		
		m_obRewardSlider = m_CM.Find("inboxachlistscroller").GetComponent<UISlider>();
			
		// Routes the collect-all button to CollectAllRewardButtonClicked.
		m_tcollectAllButton.SetValueChangedDelegate(CollectAllRewardButtonClicked);
		
	}
	
	public void InitScreen()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("------------------------- InitializeInboxSystem --------------------------");
		}
		InitializeInboxSystem();
	}
	
	public void ShowScreen(int index = 0, int subIndex = 0)
	{
		// A zero argument keeps the index stored before, so ShowScreen() with no arguments reuses
		// the last index; the fields are static and so shared by all instances.
		if (index != 0)
			m_iIndex = index;
		if (subIndex != 0)
			m_iSubIndex = subIndex;
		
		// Updates the data before activating the object, then swaps the sprite texts and fills in
		// the localised labels.
		UpdateScreen();
		gameObject.SetActive(true);
		ChangSpriteTextObject(this.gameObject);
		Updatetext();
	}
	
	public void Updatetext()
	{
		m_objCollectAllBtnTxt.Text = GetValueText("inbox_collect_all_btn_text");
		// Adds the count only when rewards are pending; with inboxCount 3 the header reads the
		// localised title followed by " - 3", and with 0 it reads the bare title.
		m_ObjInbox_header_text.Text = GetValueText("inbox_header_text") + (inboxCount > 0 ? " - " + inboxCount : string.Empty);
	}
	
	public void HideScreen()
	{
		gameObject.SetActive(false);
	}
	
	public void UpdateScreen()
	{
		// isFromInappOrProfile is a one-shot flag: when it is set, the stored back-screen is kept
		// instead of being overwritten by the controller's previous screen, and the flag is
		// cleared right after.
		if (!isFromInappOrProfile)
		{
			if(m_objMainControllerHandle != null)
				m_objPrevScreen = m_objMainControllerHandle.PreviousScreenName;
			else if (m_objPVPController != null)
				m_objPrevScreen = m_objPVPController.sPrevScreen;
		}
		isFromInappOrProfile = false;
		
		if(Utility.CheckInternetConnection() == true)
		{
			// Initialising again on every show gets a fresh reward list from the plugin each time
			// the screen opens.
			InitializeInboxSystem();	
			// ShowNoRewardPopUp reads inboxCount from the last download, so it is skipped until a
			// list has arrived at least once.
			if(m_rewardList != null)
				ShowNoRewardPopUp();//if no reward
		} 
		else if(m_objPVPController == null)
		{
			// Offline in the main-menu context, the warning's OK goes through CallBackOK, which
			// sends the player back to the previous screen.
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK);	
		}
	}
	
	public void ShowPanel(string strPanelName)
	{
	}
	
	public void HidePanel()
	{
	}
	
	public string GetBackScreenName()
	{
		// Turns the host's inbox and inventory buttons back on before handing over the stored
		// back-screen name.
		if(m_objMainControllerHandle != null)
		{
		    m_objMainControllerHandle.ActivateGachaInventoryBtn();
			m_objMainControllerHandle.EnableInbox();
		}
		else if(m_objPVPController != null)
		{
			m_objPVPController.UserDataScreenObject.ActivateInboxBtn();
		}
			
		return m_objPrevScreen;
	}

	public int GetIndex()
	{
		return m_iIndex;
	}
	
	public int GetSubIndex()
	{
		return m_iSubIndex;
	}
	
	/// <summary>
	/// Plays the pending achievement animation once; setting the current achievement back to
	/// NoOfAchievement, the value meaning none pending, stops it from playing again on the next
	/// callback.
	/// </summary>
	private void AchievementCallBACK()
	{
		if (Achievement.Instance.m_eCurrAchievment != eAchievement.NoOfAchievement)
		{
			if (m_objMainControllerHandle != null)
			{
				m_objMainControllerHandle.RunAnimation(Achievement.Instance.m_eCurrAchievment);
			}
			else if (m_objPVPController != null)
			{
				m_objPVPController.RunAnimation(Achievement.Instance.m_eCurrAchievment);
			}
			Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
		}
	}
	
	/// <summary>
	/// Bounds-checked lookup into the shared list: it returns null for a negative or too-large
	/// index or before any download, and callers skip the reward in that case.
	/// </summary>
	public static Reward GetReward(int index)
	{
		if(m_rewardList != null && index >= 0 && index < m_rewardList.Count)
		{
			return m_rewardList[index];
		}
		return null;
	}
	
	public void CollectAllRewardButtonClicked(IUIObject obj)
	{
		// Collecting needs the plugin initialised and a downloaded list; otherwise only the sound,
		// text, popup and achievement steps below run.
		if(UserDataScreen.m_inboxSystemInitialized && m_rewardList != null)
		{
			int index = 0;
			// index counts every entry, including ones skipped as expired or already collected, so
			// it always matches the list position used for the countdown arrays.
			foreach (Reward item in m_rewardList)
			{
				CollectAllReward(item, index);
				index++;
			}
			// The list is refreshed once after the loop rather than once per reward;
			// CollectAllReward does not refresh by itself, unlike CollectSingleReward.
			RefreshList();
		}
		
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		Updatetext();
		ShowRewardCollectedPopUp();
		// The achievement is submitted whether or not anything was collected, with
		// AchievementCallBACK playing any animation it unlocks.
		Achievement.Instance.Submit_CoolAndCollected(AchievementCallBACK);
		
	}
	
	public void CollectAllReward(Reward rwd, int index)
	{
		// HashSet.Add returns false when the set already holds this reward, so a reward already
		// collected on this instance is not granted a second time.
		if(rwd != null && !rwd.IsExpired && m_collectedRewards.Add(rwd))
		{
			// RewardData is a JSON object whose "REWARD" member carries qty, cardtype and item; a
			// missing key leaves its variable null.
			Hashtable rewardTable = MiniJSON.MiniJSON.jsonDecode(rwd.RewardData) as Hashtable;
			Hashtable inboxReward = rewardTable["REWARD"] as Hashtable;
			string cardType = null;
			string item = null; 
			string qty =null;
			if(inboxReward.ContainsKey("qty"))
				qty = inboxReward["qty"].ToString(); 
			if(inboxReward.ContainsKey("cardtype"))
				cardType = inboxReward["cardtype"].ToString();
			if(inboxReward.ContainsKey("item"))
				item = inboxReward["item"].ToString();
      		
			// The balance is changed before the analytics block, so the balance sent below already
			// includes this reward.
			ClaimReward (cardType, item, qty);
			rwd.SetIsRewardCollected(true);
			
			if (Globals.gRGAEnable)
			{
				string walletType = string.Empty;
				string itemValue = string.Empty;
				string balanceAmount = string.Empty;
				// Wallet type "1" marks coins and "3" marks cash; other items send empty wallet,
				// value and balance strings.
				if (item.Equals("coin"))
				{ 
					walletType = "1";
					itemValue = qty;
					balanceAmount = SecureData.UserData.Instance.Balance.Coins.ToString();
				}
				else if (item.Equals("cash"))
				{
					walletType = "3";
					itemValue = qty;
					balanceAmount = SecureData.UserData.Instance.Balance.Cash.ToString();
				}

				// currenttime holds milliseconds, so a value of 120000 is sent as "120" seconds
				// left at collection time.
				System.TimeSpan t = System.TimeSpan.FromMilliseconds(currenttime[index]);
				string rewardsSubEvent = GetSubEvent("Collect_All", cardType.ToLower().ToString(), item.ToLower().ToString(), qty, t.TotalSeconds.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Inbox_Reward", rewardsSubEvent, walletType, itemValue, balanceAmount);
			}		
		}
	}
	
	/// <summary>
	/// Same claim flow as CollectAllReward for one list position, except that it refreshes the list
	/// itself and tags analytics with "Collect".
	/// </summary>
	public void CollectSingleReward(int index)
	{
		Reward rwd = GetReward(index);
		// GetReward returns null for a stale or out-of-range index, which makes the whole call a
		// no-op.
		if(rwd != null && !rwd.IsExpired && m_collectedRewards.Add(rwd))
		{
			Hashtable rewardTable = MiniJSON.MiniJSON.jsonDecode(rwd.RewardData) as Hashtable;
			Hashtable inboxReward = rewardTable["REWARD"] as Hashtable;
			string cardType = null;
			string item = null; 
			string qty =null;
			if(inboxReward.ContainsKey("qty"))
				qty = inboxReward["qty"].ToString(); 
			if(inboxReward.ContainsKey("cardtype"))
				cardType = inboxReward["cardtype"].ToString();
			if(inboxReward.ContainsKey("item"))
				item = inboxReward["item"].ToString();
      		
			ClaimReward (cardType, item, qty);
			rwd.SetIsRewardCollected(true);
			
			if (Globals.gRGAEnable)
			{	
				string walletType = string.Empty;
				string itemValue = string.Empty;
				string balanceAmount = string.Empty;
				if (item.Equals("coin"))
				{ 
					walletType = "1";
					itemValue = qty;
					balanceAmount = SecureData.UserData.Instance.Balance.Coins.ToString();
				}
				else if (item.Equals("cash"))
				{
					walletType = "3";
					itemValue = qty;
					balanceAmount = SecureData.UserData.Instance.Balance.Cash.ToString();
				}

				System.TimeSpan t = System.TimeSpan.FromMilliseconds(currenttime[index]);
				string rewardsSubEvent = GetSubEvent("Collect", cardType.ToLower().ToString(), item.ToLower().ToString(), qty, t.TotalSeconds.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Inbox_Reward", rewardsSubEvent, walletType, itemValue, balanceAmount);
			}
			RefreshList();
		}
	}
	
	private void ClaimReward(string cardtype, string item, string qty)
	{
		// The card-type match is case-sensitive, so some types list both spellings; a null or
		// unknown type matches no case and grants nothing.
		switch(cardtype)
		{
			case "EnergyCore" :
				GachaCard card = new GachaCard();
				card.CardType = eCardType.EnergyCore;
				card.Item = "energycore";
				card.Qty = Globals.ConvertToInt(qty);
				GachaInventoryData.Instance.AddGachaCard(card);
				break;
			case "PvPEnergycore" :
				GachaCard pvpEnergyCore = new GachaCard();
				pvpEnergyCore.CardType = eCardType.PvPEnergyCore;
				pvpEnergyCore.Item = "pvpenergycore";
				pvpEnergyCore.Qty = Globals.ConvertToInt(qty);
				GachaInventoryData.Instance.AddGachaCard(pvpEnergyCore);
				break;
			case "Currency" :
			case "currency" :
			{
				// Only "cash" adds cash; any other currency item, such as "coin", is added as
				// coins.
				if (item.Equals("cash"))
				{
					int amount = Globals.ConvertToInt(qty);
					SecureData.UserData.Instance.Balance.AddCash(amount);
					//Game of whales gold coins source tracking
					if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
					{
						Dictionary<string, long> goldCoins = new Dictionary<string, long>();
						// The Game of Whales conversion gets -1 under the reward key and the
						// granted amount under the source key.
						goldCoins.Add("INBOX_REWARD", -1L);
						goldCoins.Add("GOLD_COINS_SOURCE", amount);
						RGGameOfWhalesManager.Converting("INBOX_REWARD", goldCoins);
					}
				}
				else
				{
					int amount = Globals.ConvertToInt(qty);
					SecureData.UserData.Instance.Balance.AddCoins(amount);
					//Game of whales silver coins source tracking
					if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
					{
						Dictionary<string, long> silverCoins = new Dictionary<string, long>();
						silverCoins.Add("INBOX_REWARD", -1L);
						silverCoins.Add("SILVER_COINS_SOURCE", amount);
						RGGameOfWhalesManager.Converting("INBOX_REWARD", silverCoins);
					}
				}
				// The on-screen balance is refreshed through whichever host controller was found.
				if(m_objMainControllerHandle != null)
				{
					m_objMainControllerHandle.UpdateUserDataOnScreen();
				}
				else if(m_objPVPController != null)
				{
					m_objPVPController.UpdateUserDataOnScreen();
				}
			}
			break;
			case "Modules" :
			case "elementalcurrency" :
			{
				int amount = Globals.ConvertToInt(qty);
				// The upper-cased item must exactly name an eElement value, because Enum.Parse
				// throws otherwise.
				eElement ele = (eElement)System.Enum.Parse(typeof(eElement), item.ToUpper());
				SecureData.UserData.Instance.Balance.AddElementalCurrency(ele,amount);
				if(m_objMainControllerHandle != null)
				{
					m_objMainControllerHandle.UpdateUserDataOnScreen();
				}
				else if(m_objPVPController != null)
				{
					m_objPVPController.UpdateUserDataOnScreen();
				}
			}
			break;
			case "Boost" :
			case "booster" :
				GachaCard  boostCard = new GachaCard();
				boostCard.CardType = eCardType.Booster;
				// Only these four booster names are copied into Item; any other item leaves Item
				// unassigned here while the card is still added with its quantity.
				if (item.Equals("doubledamage"))
				{
					boostCard.Item = "doubledamage";
				}
				else if (item.Equals("fullhealth"))
				{
					boostCard.Item = "fullhealth";
				}
				else if (item.Equals("fulldefense"))
				{
					boostCard.Item = "fulldefense";
				}
				else if (item.Equals("fullbattlegauge"))
				{
					boostCard.Item = "fullbattlegauge";
				}
				boostCard.Qty = Globals.ConvertToInt(qty);
				GachaInventoryData.Instance.AddGachaCard(boostCard);
				break;
			case "Legend" :
				// Capitalised "Legend" items split on '-', while the lowercase case below splits
				// on ','; in both, part 0 is the robot name and part 1 the eLeague name.
				string[] dataVal1 = item.Split('-');
				string robot1 = dataVal1[0].ToLower();
				eLeague league1 = (eLeague) System.Enum.Parse(typeof(eLeague),dataVal1[1]);
				if(COwnedRobotsInfo.Instance.IsRobotOwned(robot1.ToLower()))
				{
					COwnedRobot crobot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(robot1.ToLower());
					// Each duplicate robot raises iRobotDupCount, which CallBackRewardCollectedOK
					// uses to pick the pop-up for one duplicate or several.
					iRobotDupCount ++;
					COwnedRobotsInfo.Instance.UpgradeRobotDuplicationToStage(robot1,league1, eRobotPurchaseType.NONE);
					if(SecureData.UserData.Instance.SelectedRobot.RobotName == robot1.ToLower())
					{
							// Recomputes the selected robot's stats when the upgraded duplicate is
							// the robot currently in use.
							SecureData.UserData.Instance.SelectedRobot.UpdateAps();
					}
				}
				else
				{
					COwnedRobotsInfo.Instance.AddRobotInOwnedList(robot1,league1);
				}
				break;
			case "legend":
				string[] dataVal = item.Split(',');
				string robot2 = dataVal[0].ToLower();
				eLeague league2 = (eLeague) System.Enum.Parse(typeof(eLeague),dataVal[1]);
				if(COwnedRobotsInfo.Instance.IsRobotOwned(robot2.ToLower()))
				{
					
					COwnedRobot crobot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(robot2.ToLower());
					iRobotDupCount ++;
					COwnedRobotsInfo.Instance.UpgradeRobotDuplicationToStage(robot2,league2, eRobotPurchaseType.NONE);
					if(SecureData.UserData.Instance.SelectedRobot.RobotName == robot2.ToLower())//User is owning this robot and he is selected this too
					{
							SecureData.UserData.Instance.SelectedRobot.UpdateAps();//This is used to update APS for the giver user
					}
					
				}
				else
				{
					COwnedRobotsInfo.Instance.AddRobotInOwnedList(robot2,league2);
				}
				break;
			case "Parts" :
			case "robotpart" :

				// Parts items split into part name, body-part type, league, and an element used
				// only when the league is ELEMENTAL; "Parts" uses '-' and "robotpart" uses ','.
				char seperator = cardtype == "Parts" ? '-' : ',';
				string[] partSplit = Globals.Split(item, seperator, false);
				eBodyPartType partType = (eBodyPartType)System.Enum.Parse(typeof(eBodyPartType), partSplit[1].ToUpper());
				eLeague league = (eLeague)System.Enum.Parse(typeof(eLeague), partSplit[2].ToUpper());
				if (league ==  eLeague.ELEMENTAL)
				{
				 	eElement element = (eElement)System.Enum.Parse(typeof(eElement), partSplit[3].ToUpper());
					COwnedPartsInfo.Instance.AddPartInOwnedList(partSplit[0].ToLower(), partType, league, element);
				}
				else 
				{
					COwnedPartsInfo.Instance.AddPartInOwnedList(partSplit[0].ToLower(), partType, league, eElement.NONE);
				}
				// The owned-parts list is saved to prefs right after adding.
				COwnedPartsInfo.Instance.SaveDataToPrefs();
				break;
			case "Moves" :
				string[] partDatails = item.Split(new char[] { '-' });
				string robotName = partDatails[0].ToLower();
				eCustomRobotAnimTypes animType =(eCustomRobotAnimTypes)System.Enum.Parse(typeof(eCustomRobotAnimTypes), partDatails[1].ToUpper());
				int itemQty = Globals.ConvertToInt(qty);
				// Quantities that convert to zero or less add no animation.
				if(itemQty > 0)
					OwnedAnims.Instance.AddAnimInOwnedList(animType, robotName, itemQty);
				break;
			case "Shards" :
				GachaCard shardCard = new GachaCard();
				shardCard.CardType = eCardType.Shards;
				shardCard.Item = "shards";
				shardCard.SubItem = string.Empty;
				shardCard.Qty = Globals.ConvertToInt(qty);
				GachaInventoryData.Instance.AddGachaCard(shardCard);
				break;
			case "Steel" :
			{
				int amount = Globals.ConvertToInt(qty);
				// A zero or negative steel amount is ignored.
				if (amount > 0)
				SecureData.UserData.Instance.Balance.AddSteel (amount);				
				break;
			}
			case "Mod" :
			{
				    // A Mod item splits on '_' into the card's Item and SubItem, so it needs at
				    // least one underscore.
				    string[] tokens = item.Split('_');
				    GachaCard modCard = new GachaCard();
				    modCard.CardType = eCardType.Mod;
				    modCard.Item = tokens[0];
				    modCard.SubItem = tokens[1];
				    modCard.Qty = Globals.ConvertToInt(qty);
				    GachaInventoryData.Instance.AddGachaCard(modCard);
				break;
			}
			 case "Core":
            {
                int amount = Globals.ConvertToInt(qty);
                // Core amounts above zero are added under the lower-cased item name.
                if (amount > 0)
                    SecureData.UserData.Instance.Balance.AddRobotCores(item.ToLower(), amount);
                break;
            }                
		}
	}
	
	/// <summary>
	/// Builds the analytics sub-event as fields joined by ';' with a trailing ';'; only the first
	/// five carry data here, so ("Collect","currency","cash","50","120", then six empties) gives
	/// "Collect;currency;cash;50;120;;;;;;;".
	/// </summary>
	public string GetSubEvent(string param0, string param1,string param2,string param3,string param4,string param5,string param6,string param7,string param8,string param9,string param10)
    {
		string parameter0 = string.Empty;
		string parameter1 = string.Empty;
		string parameter2 = string.Empty;
		string parameter3 = string.Empty;
		string parameter4 = string.Empty;
		string parameter5 = string.Empty;
		string parameter6 = string.Empty;
		string parameter7 = string.Empty;
		string parameter8 = string.Empty;
		string parameter9 = string.Empty;
		string parameter10 = string.Empty;
		parameter0 = param0; //action
		parameter1 = param1; //card type 
		parameter2 = param2; //item 
		parameter3 = param3; //qty 
		parameter4 = param4; //Time 
		string subEvents = parameter0 + ";" + parameter1 + ";" + parameter2 + ";" + parameter3 + ";" + parameter4 + ";" + parameter5 + ";" + parameter6 + ";" + parameter7 + ";" + parameter8 + ";" + parameter9 + ";" + parameter10 + ";"; 
		return subEvents;
	}
	
	
	#region RGPlugin Imported
	
	public void InitializeInboxSystem()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("------------------------- InitializeInboxSystem --------------------------");
		}
		eLangauges CurrentLanguage = (eLangauges)CustomPlayerPref.GetInt("CurrentLangauge");
		//Inbox Analytics Implementation
		string language = eLangauges.English.ToString();
		if (CurrentLanguage == eLangauges.Koriean)
		{
			language = "Korean";			
		}
		else
		{
			language = CurrentLanguage.ToString();
		}
		// OnInboxSystemInitialized is the callback, and on success it requests the reward list.
		ZalreLia.PluginsManager.InitializeRGInboxSystem(OnInboxSystemInitialized,false,"English");
	}
	
	public void RefreshList()
	{
		// The downloaded list comes back through OnRewardListDownload, which rebuilds every row.
		ZalreLia.InboxSystem.InboxSystem.GetRewardList(OnRewardListDownload,false);
	}
	
	
	/// <summary>
	/// Fills one row prefab from the reward at rewardindex: icon, optional part background and
	/// rank, name, description, expiry timer, quantity and collect button, then seeds that index's
	/// countdown entries.
	/// </summary>
	public void FetchRewardData(GameObject go, int rewardindex)
	{
		Reward rwd = GetReward(rewardindex);
		if(rwd != null && !string.IsNullOrEmpty(rwd.RewardData))
		{
			Hashtable rewardTable = MiniJSON.MiniJSON.jsonDecode(rwd.RewardData) as Hashtable;
			Hashtable inboxReward = rewardTable["REWARD"] as Hashtable;
			string cardType = null;
			string item = null; 
			string qty =null;
			
			if(inboxReward.ContainsKey("qty"))
				qty = inboxReward["qty"].ToString(); 
			if(inboxReward.ContainsKey("cardtype"))
				cardType = inboxReward["cardtype"].ToString();
			if(inboxReward.ContainsKey("item"))
				item = inboxReward["item"].ToString();
			
			Transform rewardIconMat = Utility.FindTransform(go.transform, "img_bg");//saving the icon image
			string iconImage = string.Empty; 
			Transform cardBg = Utility.FindTransform(go.transform,"card_bg");
			// The card background and part rank are hidden by default, and only the Parts branch
			// shows them again.
			Utility.HideTransform(cardBg, -50f);
			GameObject PartsRank = Utility.FindTransform(go.transform, "part_rank").gameObject;
			Utility.HideTransform(PartsRank.transform, -50f);
			switch(cardType)
			{
			case "Currency":
			case "currency":
				if(item.Equals("cash"))
				{
					iconImage = Globals.GetRewardImagePath(new RewardItem(eRewardType.Currency.ToString(), "gold",Globals.ConvertToInt(qty)));
				}
				else
				{
					iconImage = Globals.GetRewardImagePath(new RewardItem(eRewardType.Currency.ToString(), "coin",Globals.ConvertToInt(qty)));
				}
				break;
			case "Modules":
			case "elementalcurrency":
				iconImage = Globals.GetRewardImagePath(new RewardItem(eRewardType.Modules.ToString(), item,Globals.ConvertToInt(qty)));
				break;
			case "EnergyCore" :
				iconImage = Globals.GetRewardImagePath(new RewardItem(eRewardType.Energycore.ToString(), "energycore",Globals.ConvertToInt(qty)));
				break;
				
			case "PvPEnergycore" :
				iconImage = Globals.GetRewardImagePath(new RewardItem(eRewardType.PvPEnergycore.ToString(), item,Globals.ConvertToInt(qty)));
				break;
				
			case "Legend" :
				iconImage = Globals.GetRewardImagePath(new RewardItem(eRewardType.Legend.ToString(), item,Globals.ConvertToInt(qty)));
				break;
			case "legend":
				string[] dataVal = Globals.Split(item,',',false);
				// Lowercase legend rewards build the icon path straight from the robot name, the
				// first comma-separated field, with a fixed "_card_0" suffix.
				iconImage ="robotscards_ab/robot_bios_cards_medium/" + dataVal[0] + "_card_" + 0 ;
				break;
			case "Boost" :
			case "booster" :
				iconImage = Globals.GetRewardImagePath(new RewardItem(eRewardType.Boost.ToString(), item,Globals.ConvertToInt(qty)));
				break;
				
			case "Parts" :
			case "robotpart" :
				Utility.UnhideTransform(cardBg);
				string getImage = string.Empty;
				char seperator = cardType == "Parts" ? '-' : ',';
				string[] partSplit = Globals.Split(item,seperator,false);
				eLeague league = (eLeague) System.Enum.Parse(typeof(eLeague), partSplit[2].ToUpper());
				// The thumbnail path uses 3 for elemental parts and the league's numeric value
				// otherwise, followed by part name and body-part type.
				iconImage = "byor/thumbnails/" + (league ==  eLeague.ELEMENTAL ? 3 : (int)league) +"_" + partSplit[0].ToLower() + "_" + partSplit[1].ToLower();
                // The background is element-specific for elemental parts and league-specific
                // otherwise.
                if(Globals.Equals(league.ToString(), eLeague.ELEMENTAL.ToString()))
				{
					getImage = "byor/all_part_bg_thumbnail/" + partSplit[3].ToString().ToLower() + "_thumbnail";
				}
				else
				{
					getImage = "byor/all_part_bg_thumbnail/" + league.ToString().ToLower() + "_thumbnail";
				}

				cardBg.GetComponent<MeshRenderer>().material.mainTexture = (Texture2D)AssetBundles.LoadResource(getImage,null,typeof(Texture2D));
				
				Utility.UnhideTransform(PartsRank.transform,-1);
				SpriteText rankText= Utility.FindTransform(PartsRank.transform, "rank").GetComponent<SpriteText>();
				string partName= partSplit[0].ToUpper();
				
				eBodyPartType BodyPart = (eBodyPartType) System.Enum.Parse(typeof(eBodyPartType), partSplit[1].ToUpper());
				// The rank shown is the part's base-stage rank, prefixed with '*'.
				int partrank = CRobotsInfo.Instance.GetPartInfo(partName,BodyPart, league).GetPartStageAPS(eUpgradeStage.Base).Rank;
				rankText.Text = "*"+partrank.ToString();
				
				break;
				
			case "Moves" :
				iconImage = Globals.GetRewardImagePath(new RewardItem(eRewardType.Moves.ToString(), item,Globals.ConvertToInt(qty)));
				break;
				
			case "Shards" :
				iconImage = Globals.GetRewardImagePath(new RewardItem(eRewardType.Shards.ToString(), item,Globals.ConvertToInt(qty)));
				break;
				
			case "Steel" :
				iconImage = Globals.GetRewardImagePath(new RewardItem(eRewardType.Steel.ToString(), item,Globals.ConvertToInt(qty)));
				break;
			case "Mod" :
				iconImage = Globals.GetRewardImagePath(new RewardItem(eRewardType.Mod.ToString(), item,Globals.ConvertToInt(qty)));
				break;
			 case "Core":
                iconImage = Globals.GetRewardImagePath(new RewardItem(eRewardType.Core.ToString(), item.ToLower(), Globals.ConvertToInt(qty)));
                break;
			// Unknown card types fall back to an empty card image.
			default : iconImage = "menuprefabs/gacha_system/images/empty_card"; break;
			}
			rewardIconMat.GetComponent<MeshRenderer>().material.mainTexture = (Texture2D)AssetBundles.LoadResource(iconImage,null,typeof(Texture2D));
			
		
			SpriteText descrTxt = Utility.FindTransform(go.transform, "protext").GetComponent<SpriteText>();
			descrTxt.Text = m_rewardList[rewardindex].Description.ToString();
				
			SpriteText nameTxt = Utility.FindTransform(go.transform, "name").GetComponent<SpriteText>();
			nameTxt.Text = m_rewardList[rewardindex].RewardName.ToString().ToUpper();
			
			SpriteText expireTxt = Utility.FindTransform(go.transform, "expire_txt").GetComponent<SpriteText>();
			SpriteText timeTxt = Utility.FindTransform(go.transform, "time_txt").GetComponent<SpriteText>();
			// A NO_EXPIRY reward hides both timer labels, which UpdateRewardTimer also skips.
			if(m_rewardList[rewardindex].RemainingTime == NO_EXPIRY){
				Utility.HideTransform(expireTxt.transform, -50f);
				Utility.HideTransform(timeTxt.transform, -50f);
			}
			else {
				expireTxt.Text = GetValueText("inbox_expires_text");
				System.TimeSpan t = System.TimeSpan.FromMilliseconds(m_rewardList[rewardindex].RemainingTime);
				// Shown as days, hours, minutes, seconds; 90061000 ms displays as "01D:01:01:01".
				timeTxt.Text = string.Format("{0:D2}D:{1:D2}:{2:D2}:{3:D2}",
                    t.Days,
                    t.Hours,
                    t.Minutes,
                    t.Seconds);
			}
			 
			SpriteText rightInfoText= Utility.FindTransform(go.transform, "right_info_text").GetComponent<SpriteText>();
			rightInfoText.Text = "  X  "+qty.ToString();
			SpriteText leftInfoText = Utility.FindTransform(go.transform, "left_info_text").GetComponent<SpriteText>();
			leftInfoText.Text = string.Empty;
			
			UIButton collectbtn = Utility.FindTransform(go.transform, "Collect_btn").GetComponent<UIButton>();		
			// The button's name holds the reward index, and CollectSingleRewardButtonClicked reads
			// it back to know which reward was clicked.
			collectbtn.name = rewardindex.ToString();	
			collectbtn.SetValueChangedDelegate(CollectSingleRewardButtonClicked);
			
			SpriteText collectBtnText = Utility.FindTransform(go.transform, "collect_btn_text").GetComponent<SpriteText>();
			collectBtnText.Text = GetValueText("inbox_collect_btn_text") ;
			
			// Starts the countdown from this moment with the reward's RemainingTime;
			// UpdateRewardTimer then subtracts real elapsed time from it.
			prevTimeStamp[rewardindex] = Time.realtimeSinceStartup;
			currenttime[rewardindex] = m_rewardList[rewardindex].RemainingTime;
		}
	}
	public void ShowNoRewardPopUp()
	{
		// An empty inbox always forces the pop-up, while a non-empty one shows it only if the flag
		// was set elsewhere.
		if(inboxCount == 0){
			m_bShowNorewardPopUp = true;
		}
		if(m_bShowNorewardPopUp)
		{
			// The dealer portrait is created at the origin and handed to the popup as its image.
			GameObject DealerObj = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/photos/dealer", null, typeof(GameObject)));
			DealerObj.transform.localPosition = Vector3.zero;
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("inbox_no_reward_header"), GetValueText("inbox_no_reward_message"), DealerObj, CallBackOK);
		}
	}
		
	public void ShowRewardCollectedPopUp()
	{
		// inboxCount here is the count from the most recent download; zero means everything has
		// been collected.
		if(inboxCount == 0)
		{
			GameObject DealerObj = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/photos/dealer", null, typeof(GameObject)));
	      	DealerObj.transform.localPosition = Vector3.zero;
			string PopUpMessage =  GetValueText("inbox_1_Text") + "\n" + GetValueText("inbox_2_Text") + "\n" + GetValueText("inbox_3_Text");	
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("inbox_4_Text"), PopUpMessage, DealerObj, CallBackRewardCollectedOK);
		}
		else
		{
			ClosePopUpMessage();
			// When rewards remain, a duplicated robot gets its pop-up straight away, and only in
			// the main-menu context.
			if(Globals.bIsRobotDuplicated == true && m_objMainControllerHandle != null)
			{
				m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
			}
		}
	}
	
	public void CreateRewardList()
	{
		// The list is cleared before rebuilding, so refreshes never stack rows.
		m_ObjInboxAchList.ClearList(true);
		// The scroll slider appears only with more than one reward.
		if(inboxCount <= 1){
			this.m_obRewardSlider.gameObject.SetActive(false);
		}
		else {
			this.m_obRewardSlider.gameObject.SetActive(true);
		}
		// With no rewards, the collect-all button is hidden once; the active check keeps this
		// branch from repeating on later rebuilds.
		if(inboxCount < 1 && m_tcollectAllButton.isActiveAndEnabled)
		{
			m_tcollectAllButton.gameObject.SetActive(false);
			Updatetext();
			ShowNoRewardPopUp();
		}
		
		for (int rewardindex = 0; rewardindex < inboxCount; rewardindex++)
		{
				
				// Expired rewards get no row, so UpdateRewardTimer's lookup by name finds nothing
				// for their index and skips them.
				if(!m_rewardList[rewardindex].IsExpired) {
					GameObject rewardlistItem = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/inboxachivement/inboxachcontainer", null, typeof(GameObject)));
					rewardlistItem.name  = "inboxachicontainer";
					// The name ends in the list index, for example "inboxachicontainer2";
					// UpdateRewardTimer finds rows by this exact name.
					rewardlistItem.name  = rewardlistItem.name + rewardindex;
	
					Transform bg = rewardlistItem.transform.Find("bg");
					// Rows alternate colours: even indices use col_firstStrip and odd ones
					// col_secondStrip.
					if(rewardindex %2 != 0)
					{
						bg.GetComponent<UIButton>().Color = col_secondStrip;
					}
					else
					{
						bg.GetComponent<UIButton>().Color = col_firstStrip;
					}
					
					FetchRewardData(rewardlistItem, rewardindex);
					
					m_ObjInboxAchList.AddItem(rewardlistItem);
				}
				
		}	
		ChangSpriteTextObject(m_ObjInboxAchList.gameObject);
	}
	
	public void CollectSingleRewardButtonClicked(IUIObject obj)
	{
		// The scroll list's last clicked control is the row's collect button, whose name
		// FetchRewardData set to the reward index.
		IUIObject lastClicked = (UIButton)m_ObjInboxAchList.LastClickedControl;
		string var  = ((UIButton)lastClicked).name;
		int index = Globals.ConvertToInt(var);
		CollectSingleReward(index);
		Updatetext();
		ShowRewardCollectedPopUp();
		Achievement.Instance.Submit_CoolAndCollected(AchievementCallBACK);
	}
	
	private void OnInboxSystemInitialized(bool status)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("------------------------- OnInboxSystemInitialized : Status : " + status);
		}
		// Only a successful initialisation requests the list, but the flag below is set either
		// way, and that flag lets collect-all run.
		if(status)
		{
			RefreshList();
		}
		UserDataScreen.m_inboxSystemInitialized = true;
	}
	
	private void OnRewardListDownload(List<Reward> rewardList)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("------------------------- OnRewardListDownload ----------------------------");
		}
		// A null download is treated as an empty inbox, with a fresh empty list so later code can
		// read the count.
		if(rewardList == null)
		{
			inboxCount = 0;
			m_rewardList = new List<Reward>();
			m_bShowNorewardPopUp = true;
		}
		else
		{
			
			if (Debug.isDebugBuild)
			{
				Debug.Log("------------------------- Reward List Count : " + rewardList.Count);
			}
			m_rewardList = rewardList;
			inboxCount = m_rewardList.Count;
			if (Debug.isDebugBuild)
			{
				Debug.Log("------------------------- InBoxScreen.inboxCount : " + inboxCount);
			}
			if(inboxCount > 0)
			{
				m_bShowNorewardPopUp = false;
			}
			else
			{
				m_bShowNorewardPopUp = true;
			}
			ShowNoRewardPopUp();
		}
		// The countdown arrays are resized to the new count before CreateRewardList, because
		// FetchRewardData writes into them by index.
		currenttime = new float[inboxCount];
		prevTimeStamp = new float[inboxCount];
		
		CreateRewardList();
	}
	
	private void UpdateRewardTimer()
	{
		// The timer runs only while the scroll list has rows.
		if(m_ObjInboxAchList != null && m_ObjInboxAchList.Count > 0)
		{
			for (int i = 0; i < inboxCount;i++)
			{
			
				
				// Rewards without expiry are skipped by their expiredTimeStamp field, not by
				// RemainingTime.
				if(m_rewardList[i].expiredTimeStamp == NO_EXPIRY) 
				{
					//no expiry reward
					continue;
				}
				if(prevTimeStamp !=null && currenttime !=null)
				{
					float time = Time.realtimeSinceStartup;
					// Each reward keeps its own last timestamp, so a 0.5 s gap takes 500 ms off
					// that reward's remaining time.
					float diff = time - prevTimeStamp[i]; 
					dt +=diff;
					prevTimeStamp[i] = time;
					currenttime[i] -=(diff*1000); //in Millis 
					// A missing row, such as one for an expired reward, gets its countdown
					// advanced but its label is not updated.
					Transform temp_rewardlistscreen = Utility.FindTransform(m_ObjInboxAchList.transform,"inboxachicontainer"+i);
					if(temp_rewardlistscreen == null)
					{
						continue;
					}
	
					
					SpriteText timeTxt = Utility.FindTransform(temp_rewardlistscreen, "time_txt").GetComponent<SpriteText>();
					System.TimeSpan t = System.TimeSpan.FromMilliseconds(currenttime[i]);
	                timeTxt.Text = string.Format("{0:D2}D:{1:D2}:{2:D2}:{3:D2}",
	                    t.Days,
	                    t.Hours,
	                    t.Minutes,
	                    t.Seconds);
									
					// Once a countdown goes below zero, the reward is marked expired and the list
					// is re-downloaded, and the rebuild drops its row.
					if(currenttime[i] < 0)
					{
						m_rewardList[i].IsExpired = true;
						Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ UpdateRewardTimer _ refresh");
						RefreshList();
					}
				}
			}
		}
	}
	
    /// <summary>
    /// OK handler for the no-internet and no-reward pop-ups: in the main menu it always navigates
    /// back, to the stored screen or to "title_screen".
    /// </summary>
    private void CallBackOK(IUIObject obj)
    {
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage();
		if(m_objMainControllerHandle !=null)
		{
	        m_objMainControllerHandle.EnableInbox();
			if (m_objPrevScreen != null)
			{
	            m_objMainControllerHandle.ShowScreen(m_objPrevScreen, true);
	        }
	        else
	        {
	            m_objMainControllerHandle.ShowScreen("title_screen", true);
	        }			
		}
		else if(m_bShowNorewardPopUp && m_objPVPController != null)
		{
			m_objPVPController.UserDataScreenObject.ActivateInboxBtn();
			if(m_objPrevScreen != null)
			{
				m_objPVPController.ShowScreen(m_objPrevScreen);
			}
			else
			{
				m_objPVPController.ShowScreen("pvp_league_selection_screen");
			}
		}
    }
    public void CallbackOKpopup(IUIObject obj)
    {
        // Clears the duplication flag so the duplicate pop-up does not show again.
        Globals.bIsRobotDuplicated = false;
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
    }
    private void CallBackRewardCollectedOK(IUIObject obj)
    {
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage();

        // Duplication pop-ups come before navigation: more than one duplicate shows the combined
        // message, and a single one shows the controller's duplication pop-up in the main menu.
        if (Globals.bIsRobotDuplicated == true)
        {
            if (iRobotDupCount > 1)
            {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("dup_multiple_robot_header_text"),GetValueText("dup_multiple_robot_desc_text"), null, CallbackOKpopup);
            }
            else if (m_objMainControllerHandle != null)
            {
                m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
            }
            // The counter is reset only when the duplication flag was set, so ClaimReward's count
            // starts again for the next batch.
            iRobotDupCount = 0;
        }

		if (m_objMainControllerHandle != null)
		{
			m_objMainControllerHandle.EnableInbox();
			if (m_objPrevScreen != null)
			{
                m_objMainControllerHandle.ShowScreen(m_objPrevScreen, true);
			}
			else
			{
                m_objMainControllerHandle.ShowScreen("title_screen", true);
			}
		}
        else if(m_bShowNorewardPopUp && m_objPVPController != null)
        {
            m_objPVPController.UserDataScreenObject.ActivateInboxBtn();
            if (m_objPrevScreen != null)
            {
                m_objPVPController.ShowScreen(m_objPrevScreen);
            }
            else
            {
                m_objPVPController.ShowScreen("pvp_league_selection_screen");
            }
        }
    }
	#endregion   
	
	#region RGPlugin - Implementation
	
	/// <summary>
	/// Host controllers found in GetAllHandler; only one is normally non-null.
	/// </summary>
	private MainController            			m_objMainControllerHandle;
	private PVPUIController						m_objPVPController;
	
	private SpriteText             				m_ObjInbox_header_text				= null;
    private UIButton                		    m_tcollectAllButton					= null;
	private UIScrollList						m_ObjInboxAchList					= null;
	private UISlider                	        m_obRewardSlider					= null;
	private SpriteText 							m_objCollectAllBtnTxt				= null;
	private SpriteText							m_objCollectBtnTxt					= null;
	static private int        					m_iIndex;
	static private int       					m_iSubIndex;
	/// <summary>
	/// Shared reward list from the last download; its indices match the row names, the button names
	/// and both countdown arrays.
	/// </summary>
	static private List<Reward>					m_rewardList;
	/// <summary>
	/// Remaining milliseconds for each reward, counted down by UpdateRewardTimer.
	/// </summary>
	static float[]								currenttime						= null;
	private double								timeRemaining = -1;
	/// <summary>
	/// The realtimeSinceStartup value of each reward's last timer update, used to work out
	/// per-frame elapsed time.
	/// </summary>
	static float[]								prevTimeStamp					= null;
	/// <summary>
	/// Sentinel compared against RemainingTime and expiredTimeStamp to mark rewards that never
	/// expire.
	/// </summary>
	private const long 							NO_EXPIRY				= -1;
	private float dt										= 0;

	/// <summary>
	/// Row colours in 0–1 RGBA, built as byte values divided by 255.
	/// </summary>
	public static Color						col_firstStrip					=  new Color(10/255f,10/255f, 17/255f, 125/255f);
	public static Color						col_secondStrip					=  new Color(0,47/255f, 87/255f, 100/255f);
	/// <summary>
	/// Mirrors m_rewardList.Count after each download and drives the row loop, the slider, the
	/// header count and the pop-up choices.
	/// </summary>
	public static int							inboxCount						= 0;
	public static bool 							m_bShowNorewardPopUp		 	= false;
	/// <summary>
	/// Static screen name that the back navigation returns to; null falls back to the default title
	/// or league screen.
	/// </summary>
	static string								m_objPrevScreen					= null;
	 public static bool						isFromInappOrProfile				= false;
	
	
	#endregion
	
	
	/// <summary>
	/// Duplicate robots granted since the last reward-collected OK.
	/// </summary>
	public int iRobotDupCount = 0;
	/// <summary>
	/// Rewards already collected through this instance, so a double tap or a collect-all does not
	/// grant the same reward twice.
	/// </summary>
	private HashSet<Reward> m_collectedRewards = new HashSet<Reward>();

}
