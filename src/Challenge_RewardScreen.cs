/*
 * Builds and runs the result screen shown after a challenge fight, then pays out what the fight
 * earned. ShowScreen first runs CalculateReward, which can turn a win into a loss when a fight
 * modifier is broken and marks in bRewardsWonInThisFight which of the up to three reward
 * conditions were newly met. ShowPlayerInfo and ShowRewards then build the robot cards, the stats
 * and the reward slots, and create a flying clone for each marked slot. After that, either the
 * one-shot animate coroutine pays base coins, slot rewards and, when every reward of the challenge
 * is won, the grand reward, or SetupScreenWithoutAnimation shows the final state at once. Rewards
 * go straight into the balance, the gacha inventory, owned parts and robots and the challenge
 * prefs. Daily-challenge milestone rewards are granted together, and their popups are shown one at
 * a time from the static m_listUnclaimedMilestone queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public class Challenge_RewardScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Found by GameObject name in GetAllHandler; ShowScreen looks it up again when it is still
	/// null, so the screen also works if shown before Start has run.
	/// </summary>
	private MainController	m_objMainControllerHandle;

	/// <summary>
	/// Static, so the values outlive any one instance; ShowScreen overwrites them only with
	/// non-zero arguments, which means passing 0 keeps the previous index.
	/// </summary>
	private static int m_iIndex = 0;
	private static int m_iSubIndex = 0;

	private UIButton		m_objReplayButton;
	
	/// <summary>
	/// Cards created anew on each showing; ShowPlayerInfo detaches and destroys the previous ones
	/// first, so at most one card per side exists.
	/// </summary>
	private Transform	m_transPlayerRobotThumb;
	private Transform	m_transOpponentRobotThumb;
	
	/// <summary>
	/// Anchors under which the cards and the winner blast effect are parented.
	/// </summary>
	private Transform	m_transPlayerRobotSpawn;
	private Transform	m_transOpponentRobotSpawn;

	private Transform 	m_transSuccessSection;
	private Transform 	m_transHitSection;
	private Transform 	m_transComboSection;

	private SpriteText	m_objTimeValueText;
	private SpriteText	m_objSuccessValueText;
	private SpriteText	m_objHitValueText;
	private SpriteText	m_objComboValueText;

	private UIButton	m_objCondition1Button;
	private UIButton	m_objCondition2Button;
	private UIButton	m_objCondition3Button;

	private UIButton	m_objReward1Button;
	private UIButton	m_objReward2Button;
	private UIButton	m_objReward3Button;

	private UIButton	m_objRewardIcon;

	private UIButton 	m_objNextButton;

	private SpriteText	m_objSuccessHitText;
	private SpriteText	m_objHitsBlockedText;
	private SpriteText	m_objComboText;
	private SpriteText	m_objFightText;
	private SpriteText	m_ModLoseCause;
	/// <summary>
	/// One flag per reward slot: CalculateReward sets a flag when that slot's condition was met in
	/// this fight and the slot was not already won. ShowRewards reads the flags to create flying
	/// clones, and animate awards the slot and clears the flag. The fixed size of 3 matches the
	/// reward_0..reward_2 slot objects.
	/// </summary>
	private bool[] bRewardsWonInThisFight = new bool[3];

	/// <summary>
	/// Written only when a modifier turns the result into a loss, so it keeps its earlier value
	/// when no modifier fires.
	/// </summary>
	public Ch_FtMod_Const lostCause;
	/// <summary>
	/// Reset to false at the start of every CalculateReward call.
	/// </summary>
	private bool LostDueToMod;

	/// <summary>
	/// The player card gets this larger scale only for a custom robot; a non-custom player robot
	/// and the opponent both use the opponent factor.
	/// </summary>
	private Vector3 m_PlayerCardScaleFactor = new Vector3(1.25f,1.25f,1f);
	private Vector3 m_OpponentCardScaleFactor = new Vector3(1.15f,1.15f,1f);

	private UIButton	m_btnUpgrade;
	private UIButton m_btnShareRecording; 

	private Transform m_trans_DC_ft_reward; 
	private Transform m_trans_glow;

	/// <summary>
	/// Key of the server virtual item whose Discount value is read as a comma-separated ad order.
	/// </summary>
	private const string KEY_SERVER_AD_WATERFALL_INTERSTITIALS = "ad_waterfall_interstitials";
	/// <summary>
	/// Static and filled by InitInterstitialsWaterFallAds with lowercased entries; it falls back to
	/// defaultAdSeq when the item is missing or the parsed list is empty.
	/// </summary>
	private static string[] serverAdSeq;
	internal const string APP_LOVIN = "applovin";
	internal const string AD_MOBILECORE = "mobilecore";
	internal const string AD_UPSIGHT = "upsight";
	internal const string AD_FUSEBOXX = "fuseboxx";
	/// <summary>
	/// Fallback order made from the four ad keys declared above.
	/// </summary>
	private static string[] defaultAdSeq = new string[] { AD_MOBILECORE, APP_LOVIN, AD_UPSIGHT, AD_FUSEBOXX };

	/// <summary>
	/// Static queue of milestone indices whose reward popups are still to be shown, in ascending
	/// order. UpdateUnclaimedMilestones fills it, and ShowScreen and DailyChallengePopupClosed each
	/// remove the head when they show a popup.
	/// </summary>
	public static List<int> m_listUnclaimedMilestone = new List<int>();

	/// <summary>
	/// Order matters: GetAllHandler caches the references that InitScreen wires up, and HideScreen
	/// needs the main controller handle to stop the fade loops.
	/// </summary>
	void Start()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
		HideScreen();
	}
	
	/// <summary>
	/// All references are resolved by child object name under m_CM, m_LB and m_RB, so renaming an
	/// object in the prefab means changing the matching string here.
	/// </summary>
	public void GetAllHandler()
	{
		m_objMainControllerHandle	= GameObject.Find("MainUIController").GetComponent<MainController>();
		
		m_transPlayerRobotSpawn		= Utility.FindTransform(m_CM, "player_robot");
		m_transOpponentRobotSpawn	= Utility.FindTransform(m_CM, "opponent_robot");
		
		m_objTimeValueText			= Utility.FindTransform(m_CM, "time_value").GetComponent<SpriteText>();

		m_transSuccessSection		= Utility.FindTransform(m_CM, "success_section");
		m_objSuccessValueText		= Utility.FindTransform(m_CM, "success_value").GetComponent<SpriteText>();
		
		m_objSuccessHitText			= Utility.FindTransform(m_CM, "success_text").GetComponent<SpriteText>();

		m_transHitSection			= Utility.FindTransform(m_CM, "hit_section");
		m_objHitValueText			= Utility.FindTransform(m_CM, "hit_value").GetComponent<SpriteText>();
		
		m_objHitsBlockedText		= Utility.FindTransform(m_CM, "hit_text").GetComponent<SpriteText>();

		m_transComboSection			= Utility.FindTransform(m_CM, "combo_section");
		m_objComboValueText			= Utility.FindTransform(m_CM, "combo_value").GetComponent<SpriteText>();
		
		m_objComboText				= Utility.FindTransform(m_CM, "combo_text").GetComponent<SpriteText>();
		
		m_objFightText				= Utility.FindTransform(m_CM, "ft_text").GetComponent<SpriteText>();
		m_ModLoseCause				= Utility.FindTransform(m_CM, "mod_lose_cause").GetComponent<SpriteText>();
		// Hidden until CalculateReward finds a modifier that forces a loss.
		m_ModLoseCause.gameObject.SetActive(false);

		m_objReplayButton			= m_LB.Find("restart_btn").GetComponent<UIButton>();

		m_objNextButton				= m_RB.Find("next_btn").GetComponent<UIButton>();

        m_btnUpgrade                = Utility.FindTransform(m_LB, "upgradeButton").GetComponent<UIButton>();
		m_btnShareRecording			= Utility.FindTransform(m_CM, "sharerecording_btn").GetComponent<UIButton>(); 
		// The daily-challenge panel starts hidden; To_Show_Achieved_Or_Not turns it on only when
		// all three reward conditions are plain fight wins.
		m_trans_DC_ft_reward		= Utility.FindTransform(m_CM, "DC_ft_reward");
		m_trans_DC_ft_reward.gameObject.SetActive(false);
		m_trans_glow				= Utility.FindTransform(m_trans_DC_ft_reward,"glow");
	}

	public void InitScreen()
	{
		m_objReplayButton.AddValueChangedDelegate(ClickedReplayButton);
		m_objNextButton.AddValueChangedDelegate(ClickedNextButton);
        m_btnUpgrade.SetValueChangedDelegate(CalllbackUpgradeBtnClicked);

		// The reward prefab is loaded once as a template, cloned into three slots named
		// reward_0..reward_2 under ft_rew_pos0..2, and then destroyed. Every other method finds
		// the slots through these names, so the names and the count of three must stay in step
		// with the ft_rew_pos objects.
		GameObject rw = (GameObject) Instantiate(AssetBundles.LoadResource("menuprefabs/Challenges/ft_reward", null, typeof(GameObject)));

		for(int i=0; i<3 ;i++)
		{
			GameObject n_reward = GameObject.Instantiate(rw);
			n_reward.name = "reward_" + i;
			Transform obj = Utility.FindTransform(m_CM, "ft_rew_pos"+i);
			n_reward.transform.parent = obj;
			n_reward.transform.localPosition = Vector3.zero;
			n_reward.transform.localScale = Vector3.one;
		}
		Destroy(rw);

		// Resolving the ad order can finish later than InitScreen, because it retries until the
		// server items are loaded.
		InitInterstitialsWaterFallAds();
		m_btnShareRecording.SetValueChangedDelegate(CallbackShareRecordingBtnClicked);
	}

	/// <summary>
	/// When Globals.virtualItems is not loaded yet, the method schedules itself again after one
	/// second through Initilize_Delay, so it polls once per second until the items exist. Each
	/// entry is only lowercased, not trimmed: a Discount of "A,B" gives ["a","b"], while "A, B"
	/// gives ["a"," b"].
	/// </summary>
	private void InitInterstitialsWaterFallAds()
	{
		if (Globals.virtualItems == null)
		{
			StartCoroutine(Initilize_Delay(1f));
		}
		else
		{
			ZalreLia.PricingTool.Item adItem = Globals.virtualItems.GetItem(KEY_SERVER_AD_WATERFALL_INTERSTITIALS);
			if (adItem != null)
			{
				string adSequence = adItem.Discount.ToString();
				if (adSequence != null)
				{
					string[] ads = adSequence.Split(',');
					serverAdSeq = Array.ConvertAll<string, string>(ads, x => x.ToLower());
				}
				if (Debug.isDebugBuild && serverAdSeq != null)
				{
					foreach (string ad in serverAdSeq)
					{
						if (Debug.isDebugBuild)
							Debug.Log(ad);
					}
				}
				// An item whose value splits into nothing usable falls back to the built-in order.
				if (serverAdSeq == null || serverAdSeq.Length <= 0)
				{
					serverAdSeq = defaultAdSeq;
				}
			}
			else
			{
				serverAdSeq = defaultAdSeq;
				if (Debug.isDebugBuild)
					Debug.Log("ad_waterfall_interstitials item not found!!");
			}
		}
	}

	/// <summary>
	/// Waits the given time and then re-runs the ad-order setup, which may start another wait;
	/// together they form the polling loop.
	/// </summary>
	private IEnumerator Initilize_Delay(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		InitInterstitialsWaterFallAds();
	}
	
	/// <summary>
	/// Asks the main controller for a rematch, then logs the click under the won or lost label.
	/// PlayerWon is read after CalculateReward may have flipped it, so a loss forced by a modifier
	/// is logged as lost.
	/// </summary>
	public void ClickedReplayButton(IUIObject obj)
	{
		m_objMainControllerHandle.RequestForRematch();
		/* RGA */
		if(FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT){
			ChallengesRGA.SendRGA("Challenges_Fight_Won", "Rematch");
		}else{
			ChallengesRGA.SendRGA("Challenges_Fight_Lost", "Rematch");
		}
		/* RGA */
	}

	/// <summary>
	/// Without an internet connection, shows an OK popup whose button closes it through
	/// CallBackNOInternet.
	/// </summary>
	public void ClickedKCShareRepltButton (IUIObject obj) 
	{
		if(Utility.CheckInternetConnection())
		{
		}
		else
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,BaseScreen.GetValueText("warning_title"),BaseScreen.GetValueText("no_internet_msg"),	CallBackNOInternet);	
		}
	}

	private void CallBackNOInternet(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage();
	}
	
	/// <summary>
	/// Passing true makes HandleBackKey go to the fight list rather than the challenge screen,
	/// after a possible interstitial.
	/// </summary>
	public void ClickedNextButton(IUIObject obj)
	{
		HandleBackKey(true);

		/* RGA */
		if(FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT){
			ChallengesRGA.SendRGA("Challenges_Fight_Won", "Next");
		}else{
			ChallengesRGA.SendRGA("Challenges_Fight_Lost", "Next");
		}
		/* RGA */
	}

	/// <summary>
	/// Steps run in a fixed order. CalculateReward must run before ShowPlayerInfo, because it can
	/// overturn PlayerWon and it fills the per-slot flags that ShowRewards reads to build clones.
	/// The GameObject is activated before animate is started, because Unity cannot start a
	/// coroutine on an inactive object.
	/// </summary>
	public void ShowScreen(int index,int subIndex)
	{
		if(m_objMainControllerHandle == null)
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
		
		// Zero means "keep the stored index"; see the static fields.
		if(index != 0)
			m_iIndex = index;
		
		if(subIndex != 0)
			m_iSubIndex = subIndex;
		
		UpdateScreen();
		
		CalculateReward();
		
		transform.gameObject.SetActive(true);
		
		ShowPlayerInfo();
		
		// m_bPlayAnimation works as a one-shot latch: it is cleared right after animate starts, so
		// showing the screen again takes the SetupScreenWithoutAnimation branch and pays nothing
		// twice.
		if(ChStaticData.m_bPlayAnimation)
		{
			string challengeReward = ChStaticData.m_CHSelectedChKey + "_" + ChStaticData.m_CHFtSelected;
			Globals.SendBuffRGA(challengeReward);
			
			StartCoroutine("animate");
			ChStaticData.m_bPlayAnimation = false;
			
			// Counts consecutive attempts on the same fight. With iAttempts = 3 the count runs 1,
			// 2, 3, and the fourth attempt pushes it to 4, which resets it to 0. Without ad info
			// the count resets to 0, and a different fight key replaces the stored key and
			// restarts the count at 1.
			if (Globals.Equals(ChStaticData.m_CHSelectedFtKey,ChallengesInfo.Instance.chFtAttemptKey))
			{
				if(AdMonetizationHandler.Instance.m_currAdmoneInfo != null)
				{
					ChallengesInfo.Instance.chFtAttemptCount++;
					
					if(ChallengesInfo.Instance.chFtAttemptCount > AdMonetizationHandler.Instance.m_currAdmoneInfo.iAttempts)
					{
						ChallengesInfo.Instance.chFtAttemptCount = 0;
					}
				}else
				{
					ChallengesInfo.Instance.chFtAttemptCount = 0;
				}
			}
			else
			{
				ChallengesInfo.Instance.chFtAttemptKey = ChStaticData.m_CHSelectedFtKey;
				ChallengesInfo.Instance.chFtAttemptCount = 1;
			}
			
			//is the event completed
			DailyChallenge.Instance.CheckAndUpdateTheChallenge();

			//Check if ObjectiveCompleted
			if(FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT){
				// see if we have finished this challenge series or Had checkpoint here
				if (ChPrefs.FightIndexNeedToWin(m_objMainControllerHandle.GetSelectedCh().m_Key)!=-1 && 
				    ChPrefs.FightIndexNeedToWin(m_objMainControllerHandle.GetSelectedCh().m_Key) <= ChStaticData.m_CHFtSelected){
						// The daily objective is checked only when the outer test passed (a fight
						// index to win exists and the selected fight is at or past it) and
						// challenge mode is incomplete, some milestone is still open and the
						// current objective's condition is met.
						if(!Globals.IsChallengeModeCompleted() && !DailyChallenge.Instance.AllMilestonesAchieved() && HasUserAchievedDailyObjective()){
						// When UpdateScore reports progress, every open milestone below the
						// current one is collected and granted at once. Only the first popup is
						// shown here; the rest follow one per close event through
						// DailyChallengePopupClosed.
						if(DailyChallenge.Instance.UpdateScore()){
							UpdateUnclaimedMilestones();
							ClaimRewards();
							// Indexes the queue head directly, so this relies on
							// UpdateUnclaimedMilestones having found at least one milestone; an
							// empty list throws ArgumentOutOfRangeException.
							m_objMainControllerHandle.obj_DailyChallenge_RewardsPopUp.m_iAchievedMilestone = m_listUnclaimedMilestone[0];
							m_listUnclaimedMilestone.RemoveAt(0);
							m_objMainControllerHandle.ShowCustomPopUp(ePopupType.DAILY_CHALLENGE_REWRADS_POPUP);
						}
						// The score animation runs whether or not UpdateScore reported progress.
						m_objMainControllerHandle.Run_DC_Score_Animation();
						ChallengesRGA.SendRGA("Challenges_Fight_Result2", string.Empty);
					}
				}
			}
		}else
		{
			// Shown again without a new result: only the static end state is laid out and nothing
			// is paid.
			SetupScreenWithoutAnimation();
		}
		
		// Set up share recording
		m_btnShareRecording.gameObject.SetActive(false);

		// Setting Correct size for Sprite text Fonts  
		BaseScreen.ChangSpriteTextObject(transform.gameObject);
		
		// CTA ANALYTICS PROVISION
		ChallengesRGA.SendRGA("Challenges_Fight_Result", string.Empty);
		
		// Dev Analytics
		if (Globals.playerRobot.IsCustomRobot)
		{
			// Builds "<chKey>_<fightIndex>;<parts>;<result>;;<ability>". For example, challenge
			// "c1" at fight 2 gives "c1_2;" followed by the six-part string from GetRobotPartsRGA;
			// the doubled ';' leaves an empty field.
			ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
			
			string challengeInfo = ch.m_Key+"_"+ChStaticData.m_CHFtSelected+";"+GetRobotPartsRGA(Globals.playerRobot)+";"+ChallengesRGA.MatchResult()+";"+";"+Globals.playerRobot.RobotAbility;
			
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Challenges_Fight_Result_Robot_Body",
			                                                    challengeInfo,string.Empty,string.Empty,string.Empty);
		}
		
		// Same record for the opponent when it is a custom robot, sent under a separate event
		// name.
		if(Globals.opponentRobot.IsCustomRobot)
		{
			ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
			
			string challengeInfo = ch.m_Key+"_"+ChStaticData.m_CHFtSelected+";"+GetRobotPartsRGA(Globals.opponentRobot)+";"+ChallengesRGA.MatchResult()+";"+";"+Globals.opponentRobot.RobotAbility;
			
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Challenges_Fight_Result_AI_Body",
			                                                    challengeInfo,string.Empty,string.Empty,string.Empty);
		}
		
		if (Globals.playerRobot.IsCustomRobot)
			ChallengesRGA.SendRGA("Challenges_Fight_Result_Custom", string.Empty);
		else
			ChallengesRGA.SendRGA("Challenges_Fight_Robots_Owned", string.Empty);

		// Checked last, so the contextual offer popup opens after all result logic and any
		// daily-challenge popup request.
		if(ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.CHALLENGE_RESULT) != null)
			m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
	}

	/// <summary>
	/// Rebuilds the queue from scratch over milestone indices 0 to m_iCurrMilestone-1, keeping only
	/// the ones not yet marked achieved. For example, with m_iCurrMilestone = 3 and milestone 0
	/// achieved, the queue becomes [1, 2].
	/// </summary>
	private bool UpdateUnclaimedMilestones(){
		m_listUnclaimedMilestone.Clear();
		for(int i=0; i < DailyChallenge.Instance.m_iCurrMilestone; i++){
			if(!DailyChallenge.Instance.IsMilestonesAchieved(i)){
				m_listUnclaimedMilestone.Add(i);
			}
		}
		return false;
	}
	/// <summary>
	/// Grants every item of each queued milestone from the current reward set, looked up by the
	/// milestone index, and persists the milestone state once at the end. Each queued index must be
	/// within the reward set's list.
	/// </summary>
	private void ClaimRewards(){
		RewardSet temp = DailyChallenge.Instance.GetRewardSet();

		for(int i=0; i < m_listUnclaimedMilestone.Count; i++){
			int index = m_listUnclaimedMilestone[i];
			for(int j=0; j < temp.m_listRewadItem[index].m_listRewadItem.Count; j++){
				AddRewardToInventory(temp.m_listRewadItem[index].m_listRewadItem[j]);
			}
		}
		DailyChallenge.Instance.UpdateMilestonesInPrefs();
	}
	
	/// <summary>
	/// Dispatches on the reward type and parses the item name by type. Parts use
	/// "name-PARTTYPE-LEAGUE[-ELEMENT]", Legend uses "name-LEAGUE", Moves use "name-ANIMTYPE", Mod
	/// uses "item_subitem" split on '_', and Modules use a bare element name. Tokens are uppercased
	/// before Enum.Parse, which throws ArgumentException on an unknown name. Unknown types add
	/// nothing.
	/// </summary>
	private void AddRewardToInventory(RewardItem item){
		switch(item.m_type){
		case eRewardType.Currency:
			// Currency is matched by substring: a name containing "coin" adds coins, a name
			// containing "cash" adds cash, and any other name adds nothing, though the on-screen
			// totals are still refreshed.
			if(Globals.Contains(item.m_name, "coin")){
				// When that manager is enabled, an extra conversion event is sent with a fixed -1
				// marker for the source and the granted quantity.
				if(RGGameOfWhalesManager.IsGameOfWhalesEnable){
					Dictionary<string, long> G_O_W_Param = new Dictionary<string, long>();
					G_O_W_Param.Add("DAILY_CHALLENGE", -1L);
					G_O_W_Param.Add("SILVER_COINS_SOURCE", item.m_quantity);
					RGGameOfWhalesManager.Converting("DAILY_CHALLENGE_REWARD", G_O_W_Param);
				}
				SecureData.UserData.Instance.Balance.AddCoins(item.m_quantity);
			}else if(Globals.Contains(item.m_name, "cash")){
				if(RGGameOfWhalesManager.IsGameOfWhalesEnable){
					Dictionary<string, long> G_O_W_Param = new Dictionary<string, long>();
					G_O_W_Param.Add("DAILY_CHALLENGE", -1L);
					G_O_W_Param.Add("GOLD_COINS_SOURCE", item.m_quantity);
					RGGameOfWhalesManager.Converting("DAILY_CHALLENGE_REWARD", G_O_W_Param);
				}
				SecureData.UserData.Instance.Balance.AddCash(item.m_quantity);
			}
			m_objMainControllerHandle.UpdateUserDataOnScreen();
			break;
		case eRewardType.Energycore:
			// Each energy core reward is added as a new card, unlike shards below, which are
			// merged into an existing card.
			GachaCard eCoreCard = new GachaCard();
			eCoreCard.CardType = eCardType.EnergyCore;
			eCoreCard.Item = "energycore";
			eCoreCard.SubItem = string.Empty;
			eCoreCard.Qty = item.m_quantity;
			GachaInventoryData.Instance.AddGachaCard(eCoreCard);
			break;
		case eRewardType.Boost:
			GachaCard pvp_b_Card = new GachaCard();
			pvp_b_Card.CardType = eCardType.Booster;
			pvp_b_Card.Item = item.m_name.ToLower();
			pvp_b_Card.SubItem = string.Empty;
			pvp_b_Card.Qty = item.m_quantity;
			GachaInventoryData.Instance.AddGachaCard(pvp_b_Card);
			break;
		case eRewardType.Parts:
			string[] strPart = Globals.Split(item.m_name, '-', false);
			// For "name-PARTTYPE-LEAGUE-ELEMENT" the element is parsed only when a fourth token
			// exists; otherwise it defaults to NONE.
			eBodyPartType partType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), strPart[1].ToUpper());
			eLeague partLeague = (eLeague)Enum.Parse(typeof(eLeague), strPart[2].ToUpper());
			eElement partElement = (strPart.Length>3? (eElement)Enum.Parse(typeof(eElement), strPart[3].ToUpper()) : eElement.NONE);
			COwnedPartsInfo.Instance.AddPartInOwnedList(strPart[0], partType, partLeague, partElement);
			COwnedPartsInfo.Instance.SaveDataToPrefs();
			break;
		case eRewardType.Legend:
			string[] strRobot = Globals.Split(item.m_name, '-', false);
			eLeague robotLeague = (eLeague)Enum.Parse(typeof(eLeague), strRobot[1].ToUpper());
			// An already-owned legend robot is upgraded through duplication at the given league;
			// otherwise it is added as a new owned robot.
			if(COwnedRobotsInfo.Instance.IsRobotOwned(strRobot[0])){
				COwnedRobotsInfo.Instance.UpgradeRobotDuplicationToStage(strRobot[0], robotLeague, eRobotPurchaseType.NONE);
			}else{
				COwnedRobotsInfo.Instance.AddRobotInOwnedList(strRobot[0], robotLeague);
			}
			break;
		case eRewardType.Modules:
			eElement moduleType = (eElement)Enum.Parse(typeof(eElement), item.m_name.ToUpper());
			SecureData.UserData.Instance.Balance.AddElementalCurrency(moduleType, item.m_quantity);
			m_objMainControllerHandle.UpdateUserDataOnScreen();
			break;
		case eRewardType.Moves:
			string[] strMove = Globals.Split(item.m_name, '-', false);
			eCustomRobotAnimTypes moveType = (eCustomRobotAnimTypes)Enum.Parse(typeof(eCustomRobotAnimTypes), strMove[1].ToUpper());
			OwnedAnims.Instance.AddAnimInOwnedList(moveType, strMove[0], item.m_quantity);
			OwnedAnims.Instance.SaveAnimDataToPrefs();
			break;
		case eRewardType.Shards:
			// Shards are merged: when a shards card exists its quantity is raised and saved;
			// otherwise a new card is created.
			GachaCard shardsCard = GachaInventoryData.Instance.GetGachaCardInfo(eCardType.Shards);
			if(null != shardsCard){
				shardsCard.Qty += item.m_quantity;
				GachaInventoryData.Instance.UpdatePref(shardsCard);
			}else{
				shardsCard = new GachaCard();
				shardsCard.CardType = eCardType.Shards;
				shardsCard.Item = "shards";
				shardsCard.SubItem = string.Empty;
				shardsCard.Qty = item.m_quantity;
				GachaInventoryData.Instance.AddGachaCard(shardsCard);
			}
			break;
		case eRewardType.PvPEnergycore:
			GachaCard PvPeCoreCard = new GachaCard();
			PvPeCoreCard.CardType = eCardType.PvPEnergyCore;
			PvPeCoreCard.Item = "pvpenergycore";
			PvPeCoreCard.SubItem = string.Empty;
			PvPeCoreCard.Qty = item.m_quantity;
			GachaInventoryData.Instance.AddGachaCard(PvPeCoreCard);
			break;
		case eRewardType.Steel:
			SecureData.UserData.Instance.Balance.AddSteel(item.m_quantity);
			m_objMainControllerHandle.UpdateUserDataOnScreen();
			break;
		case eRewardType.Mod:
			// Mod names split on '_' rather than '-', so "item_sub" becomes Item "item" and
			// SubItem "sub".
			string[] strMod = Globals.Split(item.m_name, '_', false);
			GachaCard modCard = new GachaCard();
			modCard.CardType = eCardType.Mod;
			modCard.Item = strMod[0];
			modCard.SubItem = strMod[1];
			modCard.Qty = item.m_quantity;
			GachaInventoryData.Instance.AddGachaCard(modCard);
			break;
		case eRewardType.Core:
			SecureData.UserData.Instance.Balance.AddRobotCores(item.m_name, item.m_quantity);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// The subscription is tied to OnEnable and OnDisable, so the static close event reaches this
	/// screen only while it is active and never after it is disabled or destroyed.
	/// </summary>
	void OnEnable(){
		DailyChallenge_RewardsPopUp.CloseBtnClicked += DailyChallengePopupClosed;
	}

	void OnDisable(){
		DailyChallenge_RewardsPopUp.CloseBtnClicked -= DailyChallengePopupClosed;
	}

	/// <summary>
	/// Pops one queued milestone per popup close. With the queue [1, 2], ShowScreen shows 1 and
	/// leaves [2], the first close shows 2 and leaves [], and the next close does nothing.
	/// </summary>
	private void DailyChallengePopupClosed(){
		if(m_listUnclaimedMilestone.Count > 0){
			m_objMainControllerHandle.obj_DailyChallenge_RewardsPopUp.m_iAchievedMilestone = m_listUnclaimedMilestone[0];
			m_listUnclaimedMilestone.RemoveAt(0);
			m_objMainControllerHandle.ShowCustomPopUp(ePopupType.DAILY_CHALLENGE_REWRADS_POPUP);
		}
	}

	/// <summary>
	/// For a custom robot, returns the six part slots as "part.LEAGUE[_ELEMENT].CATEGORY" joined by
	/// ';' with no trailing separator; only a league value of 4 gets the element suffix. A
	/// non-custom robot yields an empty string.
	/// </summary>
	private string GetRobotPartsRGA(RobotInfo robotInfo)
	{
		StringBuilder sb = new StringBuilder();
		if(robotInfo.IsCustomRobot)
		{
			for(int i = 0 ; i < 6 ; i++)
			{
				sb.Append(robotInfo.CustomRobotData.CustomRobotPartInfo[i]);
				sb.Append(".");
				sb.Append(((eLeague)(robotInfo.CustomRobotData.CustomRobotPartLeague[i])).ToString());
				if(robotInfo.CustomRobotData.CustomRobotPartLeague[i] == 4){
					sb.Append("_" + (eElement)robotInfo.CustomRobotData.CustomRobotPartElement[i]);
				}
				sb.Append(".");
				sb.Append(CRobotsInfo.Instance.GetRobotCategory(robotInfo.CustomRobotData.CustomRobotPartInfo[i]).ToString());
				if(i < 5)
					sb.Append(";");
			}
		}
		
		return sb.ToString();
	}
	
	/// <summary>
	/// Lays out the final state at once. The blast is placed on the winner's card, and each slot
	/// whose m_Won is set gets the green glow, opaque background and tick, all with zero durations.
	/// m_Won includes rewards won in earlier fights, not only in this one.
	/// </summary>
	private void SetupScreenWithoutAnimation()
	{
		Transform winner_vfx = Utility.FindTransform(m_CM, "blast");
		if (FightAnalysisData.Instance.PlayerWon == ePlayerType.OPPONENT_ROBOT)
		{
			winner_vfx.parent = m_transOpponentRobotSpawn;
			winner_vfx.localPosition = new Vector3(0, -4.0f, 3.0f);
		}
		else
		{
			winner_vfx.parent = m_transPlayerRobotSpawn;
			winner_vfx.localPosition = new Vector3(0, -4.0f, 3.0f);
		}
		Utility.PlayPEffect(winner_vfx.gameObject);
		
		
		ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
		ChFight ft = m_objMainControllerHandle.GetSelectedFt();
		
		List<ChFight.RewardData> rews = ft.GetAllRewards();
		
		for (int i = 0; i < rews.Count; i++)
		{
			if (!rews[i].m_Won)
				continue;
			
			
			Transform temp = Utility.FindTransform(m_CM, "reward_" + i);
			
			Transform green = Utility.FindTransform(temp, "glow_green");
			Transform red = Utility.FindTransform(temp, "glow_red");
			
			green.gameObject.SetActive(true);
			
			m_objMainControllerHandle.obj_FadeSystem.BeTransparent(red, 0,0);
			m_objMainControllerHandle.obj_FadeSystem.BeOpaque(green, 0,0);
			
			m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(temp, "reward_collect_bg"), 0,0);
			
			m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(temp, "tick_img"), 0, 0);
		}
		
		// Same call-to-action choice as the end of animate, so both paths leave the screen in the
		// same state.
		Transform rematchCTA = Utility.FindTransform(m_LB,"restart_cta_btn");
		Transform nextCTA = Utility.FindTransform(m_RB, "cta_btn");
		m_objReplayButton.gameObject.SetActive(true);
		
		rematchCTA.gameObject.SetActive(false);
		nextCTA.gameObject.SetActive(false);
		
		// Once every reward of this fight is won, the Next prompt pulses and Replay is hidden;
		// otherwise the Rematch prompt pulses. These looping fades are stopped by RemoveLoops in
		// HideScreen.
		if (ChPrefs.HaveWonAllRewardsFor(ch.m_Key, ChStaticData.m_CHFtSelected))
		{
			nextCTA.gameObject.SetActive(true);
			m_objMainControllerHandle.obj_FadeSystem.LoopBetween(nextCTA, 0, 1, 0.4f);
			m_objReplayButton.gameObject.SetActive(false);
		}
		else
		{
			rematchCTA.gameObject.SetActive(true);
			m_objMainControllerHandle.obj_FadeSystem.LoopBetween(rematchCTA, 0, 1, 0.4f);
		}
	}
	
	/// <summary>
	/// Timed reveal-and-payout sequence. Input is blocked from its first line until its last steps,
	/// so every path through the coroutine reaches the final reset of blockInput. HideScreen
	/// deactivates the object, which stops a running coroutine at its current wait.
	/// </summary>
	private IEnumerator animate()
	{
		UIManager.instance.blockInput = true;
		Transform winner_vfx = Utility.FindTransform(m_CM, "blast");
		if (FightAnalysisData.Instance.PlayerWon == ePlayerType.OPPONENT_ROBOT)
		{
			winner_vfx.parent = m_transOpponentRobotSpawn;
			winner_vfx.localPosition = new Vector3(0, -4.0f, 3.0f);
		}
		else
		{
			winner_vfx.parent = m_transPlayerRobotSpawn;
			winner_vfx.localPosition = new Vector3(0, -4.0f, 3.0f);
		}
		
		// Stats, reward slots and both button bars are made transparent instantly so they can be
		// faded in one by one: the blast plays, then after 0.5 s each section appears about 0.1 s
		// after the previous one.
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "stats"), 0);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "reward_heading"), 0);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "ft_rew_pos0"), 0);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "ft_rew_pos1"), 0);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM, "ft_rew_pos2"), 0);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_RB, 0);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_LB, 0);
		
		Utility.PlayPEffect(winner_vfx.gameObject);
		yield return new WaitForSeconds(0.5f);
		
		Transform s = Utility.FindTransform(m_CM, "stats");
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(s, "success_section"), 0.1f, 0);
		yield return new WaitForSeconds(0.1f);
		
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(s, "hit_section"), 0.1f, 0);
		yield return new WaitForSeconds(0.1f);
		
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(s, "combo_section"), 0.1f, 0);	
		yield return new WaitForSeconds(0.1f);
		
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_CM, "reward_heading"), 0.1f, 0);
		
		yield return new WaitForSeconds(0.1f);
		
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_CM, "ft_rew_pos0"), 0.1f, 0);
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.BYOR_Fight_Reward_Appear);
		yield return new WaitForSeconds(0.1f);
		
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_CM, "ft_rew_pos1"), 0.1f, 0);
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.BYOR_Fight_Reward_Appear);
		yield return new WaitForSeconds(0.1f);
		
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_CM, "ft_rew_pos2"), 0.1f, 0);
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.BYOR_Fight_Reward_Appear);
		yield return new WaitForSeconds(0.1f);
		
		
		bool bWonSomething = false;
		
		// Base coins for a win. The pay is 20% of m_FtReward when the challenge has no fight index
		// to win (-1) or that index is beyond the selected fight, and the full amount otherwise.
		// For example, m_FtReward = 250 gives (int)(250*0.2f) = 50 against 250, and a reward of 7
		// gives 1.
		if (FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT)
		{
			ChFight f = m_objMainControllerHandle.GetSelectedFt();
			if (ChPrefs.FightIndexNeedToWin(m_objMainControllerHandle.GetSelectedCh().m_Key)==-1){
				SecureData.UserData.Instance.Balance.AddCoins((int)((int)f.m_FtReward*0.2f));
			}else if(ChPrefs.FightIndexNeedToWin(m_objMainControllerHandle.GetSelectedCh().m_Key)>ChStaticData.m_CHFtSelected)
			{
				SecureData.UserData.Instance.Balance.AddCoins((int)((int)f.m_FtReward*0.2f));
			}
			else{
				SecureData.UserData.Instance.Balance.AddCoins(f.m_FtReward);
			}
			
			bWonSomething = true;
		}
		
		bool bWonReward = false;
		
		// Processes only the slots flagged by CalculateReward in this fight, in slot order.
		for (int i = 0; i < bRewardsWonInThisFight.Length; i++)
		{
			if (!bRewardsWonInThisFight[i])
				continue;
			
			// Read before GiveReward records this slot. If no reward of this fight was recorded
			// yet and a next fight exists (index < Count-1), the next fight's opponent values are
			// generated and saved.
			if (ChPrefs.RewardsWonForFight(m_objMainControllerHandle.GetSelectedCh().m_Key, ChStaticData.m_CHFtSelected) == 0
			    && ChStaticData.m_CHFtSelected < m_objMainControllerHandle.GetSelectedCh().GetAllFights().Count-1)
			{
				APS opp_APS = ChallengesInfo.Instance.GenerateOpponentAPS(m_objMainControllerHandle.GetSelectedCh().GetAllFights()[ChStaticData.m_CHFtSelected+1]);
				ChDynamicAPSPref.Instance.SaveChallengeOppAps(ChStaticData.m_CHSelectedChKey,ChStaticData.m_CHFtSelected+1,opp_APS);
			}
			
			// Cleared right away so the same slot is never awarded twice by this flag.
			bRewardsWonInThisFight[i] = false;
			
			bWonReward = true;
			
			Transform temp = Utility.FindTransform(m_CM, "reward_" + i);
			
			m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(temp, "reward_collect_bg"),0, 0);
			
			m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(temp, "tick_img"), 0, 0);
			
			m_objMainControllerHandle.obj_ScaleSystem.GetScaled(Utility.FindTransform(temp, "tick_img"), 4.0f,0);
			
			Transform green = Utility.FindTransform(temp, "glow_green");
			Transform red = Utility.FindTransform(temp, "glow_red");
			
			green.gameObject.SetActive(true);
			
			m_objMainControllerHandle.obj_FadeSystem.BeTransparent(green, 0, 0);
			m_objMainControllerHandle.obj_FadeSystem.BeTransparent(red, 0.3f, 0);
			
			m_objMainControllerHandle.obj_FadeSystem.BeOpaque(green,0.3f,0);
			
			m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(temp, "glow_bg"), 0.1f, 0);
			Utility.FindTransform(temp, "glow_bg").gameObject.SetActive(true);
			
			m_objMainControllerHandle.obj_ScaleSystem.GetScaled(temp, 1.3f, 0.1f);
			
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.BYOR_Fight_Reward_Glow);
			yield return new WaitForSeconds(0.1f);
			
			// The clone was created by ShowRewards under reward_img. Its great-grandparent is the
			// ft_rew_pos slot holder, whose local position is subtracted from each fixed target.
			// For example, a coin reward from a slot at x = 5 is moved by 16.54 - 5 = 11.54 on X
			// on non-iPhone X devices.
			Transform clone = Utility.FindTransform(temp, "reward_" + i + "_clone");
			
			Vector3 pos = clone.parent.parent.parent.localPosition;
			
			m_objMainControllerHandle.obj_FadeSystem.BeTransparent(clone, 0.5f, 0);
			
			List<ChFight.RewardData> rews = m_objMainControllerHandle.GetSelectedFt().GetAllRewards();
			string[] strs = Globals.Split(rews[i].m_Rw, '-', false);
			
			// The target depends on the reward type: coins, the four elemental module types, and
			// everything else each fly to their own X, while the Y target is the same for all.
			if (Globals.Equals(strs[0], "C"))
			{
				if(Globals.IsIPhoneX)
				{
					m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(clone, 23.25f - pos.x, 0.5f);
					m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(clone, 14.33f - pos.y, 0.5f);
				}
				else
				{
					m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(clone, 16.54f - pos.x, 0.5f);
					m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(clone, 14.33f - pos.y, 0.5f);
				}
			}
			else if (Globals.Equals(strs[0], "FIRE") || Globals.Equals(strs[0], "DARKMATTER") || Globals.Equals(strs[0], "ELECTRIC") || Globals.Equals(strs[0], "ICE"))
			{
				m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(clone, 10.54f - pos.x, 0.5f);
				m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(clone, 14.33f - pos.y, 0.5f);
			}
			else
			{
				m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(clone, -15 - pos.x, 0.5f);
				m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(clone, 14.33f - pos.y, 0.5f);
			}
			
			Transform trail = Utility.FindTransform(clone, "trail");
			Utility.PlayPEffect(trail.gameObject);
			// The trail is destroyed after one run of its particle system's duration.
			Destroy(trail.gameObject, trail.GetComponent<ParticleSystem>().duration);
			
			
			yield return new WaitForSeconds(0.3f);
			
			m_objMainControllerHandle.obj_ScaleSystem.GetScaled(temp, 1, 0.1f, 0.2f);
			yield return new WaitForSeconds(0.2f);
			
			
			// After the fly-out, the glow background fades before GiveReward saves the slot and
			// the claimed look is slammed in.
			m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(temp, "glow_bg"), 0.1f, 0);
			
			//pop up win reward
			
			GiveReward(i);
			
			m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(temp, "reward_collect_bg"), 0, 0);
			Utility.FindTransform(temp, "reward_collect_bg").gameObject.SetActive(true);
			Utility.FindTransform(temp, "tick_img").gameObject.SetActive(true);
			m_objMainControllerHandle.obj_ScaleSystem.GetScaled(Utility.FindTransform(temp, "tick_img"), 0.4f,0.1f);
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.BYOR_Slam_Effect);
			
			m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(temp, "reward_collect_bg"), 0.1f, 0);
			m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(temp, "tick_img"), 0.1f, 0);
			
			yield return new WaitForSeconds(0.3f);
			
			Utility.FindTransform(temp, "glow_bg").gameObject.SetActive(false);
			
			bWonSomething = true;
		}
		// Chooses between the normal reward heading and the daily-challenge panel after every slot
		// is processed.
		To_Show_Achieved_Or_Not();
	
		ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
		
		// The grand reward is checked only when at least one slot paid out in this run, so replays
		// that earn no new slot never grant it again.
		if (bWonReward)
		{
			yield return new WaitForSeconds(0.3f);
			
			if (ChPrefs.HasPlayerWonAllRewardsFor(ch.m_Key))
			{
				string msg = BaseScreen.GetValueText("ch_gr_earned_header");
				string desc = BaseScreen.GetValueText("ch_gr_earned_desc");
				
				// The popup content starts with every optional image hidden; each reward type
				// below enables only the visuals it needs.
				Transform gr = (Transform) Instantiate(AssetBundles.LoadResource("menuprefabs/challenges/GrandReward", null, typeof(Transform)));
				
				GameObject part_rank = Utility.FindTransform(gr, "part_rank").gameObject;
				GameObject part_bg = Utility.FindTransform(gr, "byor_img_bg").gameObject;
				GameObject part = Utility.FindTransform(gr, "byor_img").gameObject;
 				
				Transform silver_reward_img = Utility.FindTransform(gr, "silver_reward_img");
				Transform gold_reward_img = Utility.FindTransform(gr, "gold_reward_img");
				
				part_rank.SetActive(false);
				part_bg.SetActive(false);
				part.SetActive(false);
				silver_reward_img.gameObject.SetActive(false);
				gold_reward_img.gameObject.SetActive(false);
				
				
				// The first '-' token selects the type. "C-amount" gives coins, "G-amount" gives
				// cash, "<ELEMENT>-amount" gives module currency, and "R-robot" gives a robot.
				// "T-item-subitem-qty" gives a transform token. "P-TYPE-name-league[-element]"
				// gives one part, or several parts when segments of that shape are joined by '|'.
				string[] reward = Globals.Split(ch.GetGrandReward(), '-', false);
				SpriteText  reward_text = gr.Find("reward_value").GetComponent<SpriteText>();
				
				if (Globals.Equals(reward[0], "C"))
				{
					if(RGGameOfWhalesManager.IsGameOfWhalesEnable){
						Dictionary<string, long> G_O_W_Param = new Dictionary<string, long>();
						G_O_W_Param.Add("CHALLENGE_FIGHT_REWARD", -1L);
						G_O_W_Param.Add("SILVER_COINS_SOURCE", Globals.ConvertToInt(reward[1]));
						RGGameOfWhalesManager.Converting("CHALLENGE_FIGHT_REWARD", G_O_W_Param);
					}
					SecureData.UserData.Instance.Balance.AddCoins(Globals.ConvertToInt(reward[1]));
					silver_reward_img.gameObject.SetActive(true);
					reward_text.Text = string.Format("x {0}", reward[1]);
				}
				else if (Globals.Equals(reward[0], "G"))
				{
					if(RGGameOfWhalesManager.IsGameOfWhalesEnable){
						Dictionary<string, long> G_O_W_Param = new Dictionary<string, long>();
						G_O_W_Param.Add("CHALLENGE_FIGHT_REWARD", -1L);
						G_O_W_Param.Add("GOLD_COINS_SOURCE", Globals.ConvertToInt(reward[1]));
						RGGameOfWhalesManager.Converting("CHALLENGE_FIGHT_REWARD", G_O_W_Param);
					}
					SecureData.UserData.Instance.Balance.AddCash(Globals.ConvertToInt(reward[1]));
					reward_text.Text = string.Format("x {0}", reward[1]);
					gold_reward_img.gameObject.SetActive(true);
				}
				else if (Globals.Equals(reward[0], "FIRE") || Globals.Equals(reward[0], "DARKMATTER") || Globals.Equals(reward[0], "ELECTRIC") || Globals.Equals(reward[0], "ICE"))
				{
					// The element token is trimmed and uppercased before parsing, and the same
					// value picks the module thumbnail.
					eElement EModuleType = (eElement)Enum.Parse(typeof(eElement), reward[0].Trim().ToUpper());
					SecureData.UserData.Instance.Balance.AddElementalCurrency(EModuleType, Globals.ConvertToInt(reward[1]));
					
					string path = "byor/modules_thumbnails/" + EModuleType.ToString().ToLower();
					Texture tex = (Texture)AssetBundles.LoadResource(path, null, typeof(Texture));
					if (tex != null) part.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
					part.SetActive(true);
					
					reward_text.Text = string.Format("x {0}", reward[1]);
				}
				else if (Globals.Equals(reward[0], "P"))
				{
					string[] all_br = Globals.Split(ch.GetGrandReward(), '|', false);
					
					string path = "byor/grand_reward_thumbnail/box_" + ch.m_BoxType;
					
					reward_text.Text = string.Empty;
					// Each '|' segment is split on its own, and its part is added with its numeric
					// league and no element. The label gets one line per part, with no newline
					// after the last.
					if(all_br.Length > 1) { // multi br
						
						for(int j=0; j < all_br.Length ;j++){
							string[] par = Globals.Split(all_br[j], '-', false);
							eBodyPartType partType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), par[1].ToUpper());
							COwnedPartsInfo.Instance.AddPartInOwnedList(par[2], (eBodyPartType)Enum.Parse(typeof(eBodyPartType), par[1].ToUpper()),
							                                            (eLeague)Convert.ToInt32(par[3]), eElement.NONE);
							if(j < all_br.Length-1){
								reward_text.Text += GetGDText(partType) + " " + par[2].ToUpper() + "\n";
							}else{
								reward_text.Text += GetGDText(partType) + " " + par[2].ToUpper();
							}
						}
						path = "byor/grand_reward_thumbnail/box_" + ch.m_BoxType;
					}else{
						eLeague leagueType = (eLeague)Convert.ToInt32(reward[3]);
						eElement elementType = eElement.NONE;
						// An element is read from a fifth token only for ELEMENTAL parts; any
						// other shape keeps NONE.
						if(reward.Length == 5 && leagueType == eLeague.ELEMENTAL){
							elementType = (eElement)Convert.ToInt32(reward[4]);
						}
						COwnedPartsInfo.Instance.AddPartInOwnedList(reward[2], (eBodyPartType)Enum.Parse(typeof(eBodyPartType), reward[1].ToUpper()),
						                                            leagueType, elementType);
						// Elemental thumbnails use the fixed prefix 3 in the path, while other
						// leagues use their numeric league value.
						if(leagueType == eLeague.ELEMENTAL){
							path = "byor/thumbnails/" + 3 + "_" + reward[2].ToLower() + "_" + reward[1].ToLower();
						}else{
							path = "byor/thumbnails/" + (int) leagueType + "_" + reward[2].ToLower() + "_" + reward[1].ToLower();
						}
						eBodyPartType partType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), reward[1].ToUpper());
						reward_text.Text = GetGDText(partType) + " " + reward[2].ToUpper() + " " + Globals.GetSymbol(leagueType, elementType);
						part_bg.SetActive(true);
						string path1 = string.Empty;
						// The background image is keyed by element name for elemental parts and by
						// league name otherwise.
						if(Globals.Equals(leagueType.ToString(), eLeague.ELEMENTAL.ToString())){
							path1 =  "byor/all_part_bg_thumbnail/" + elementType.ToString().ToLower() + "_thumbnail";
						}else{
							path1 =  "byor/all_part_bg_thumbnail/" + leagueType.ToString().ToLower() + "_thumbnail";
						}
						Texture btex = (Texture)AssetBundles.LoadResource(path1, null, typeof(Texture));
						if (btex != null) part_bg.GetComponent<Renderer>().material.SetTexture("_MainTex", btex);
						
						part_rank.SetActive(true);
						SpriteText rank_txt = Utility.FindTransform(part_rank.transform, "rank").GetComponent<SpriteText>();
						// The rank shown is the part's base-stage rank at the league given in the
						// fourth token; int.Parse throws FormatException when that token is not
						// numeric.
						int stage = int.Parse(reward[3]);
						int rank = (int)CRobotsInfo.Instance.GetPartInfo(reward[2], (eBodyPartType)Enum.Parse(typeof(eBodyPartType), reward[1].ToUpper()), (eLeague)stage).GetPartStageAPS(eUpgradeStage.Base).Rank;
						rank_txt.Text = "*" + rank.ToString();
					}
					// Persisted once for both part branches, after all additions.
					COwnedPartsInfo.Instance.SaveDataToPrefs();
					
					Texture tex = (Texture)AssetBundles.LoadResource(path, null, typeof(Texture));
					if (tex != null) part.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
					
					part.SetActive(true);
					
				}
				else if (Globals.Equals(reward[0], "R"))
				{
					// Legend grand rewards are always granted at BRONZE, by upgrade when the robot
					// is already owned or by adding it otherwise.
					if(COwnedRobotsInfo.Instance.IsRobotOwned(reward[1].ToLower())){
						COwnedRobotsInfo.Instance.UpgradeRobotDuplicationToStage(reward[1].ToLower(), eLeague.BRONZE, eRobotPurchaseType.NONE);
					}else{
						COwnedRobotsInfo.Instance.AddRobotInOwnedList(reward[1].ToLower(), eLeague.BRONZE);
					}
					string path = "byor/legend_thumbnails/" + reward[1].ToLower();
					Texture tex = (Texture)AssetBundles.LoadResource(path, null, typeof(Texture));
					if (tex != null) part.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
					
					part.SetActive(true);
					
					reward_text.Text = reward[1].ToUpper();
				}
				else if(Globals.Equals(reward[0],"T")){
					// The fourth token is the quantity. An existing token card with the same item
					// and subitem is topped up; otherwise a new card is added with lowercased item
					// and subitem.
					int val = Globals.ConvertToInt(reward[3]);
					GachaCard gCard = GachaInventoryData.Instance.GetGachaCardInfo(eCardType.TransformToken, reward[1], reward[2]);
					if( null != gCard){
						gCard.Qty += val;
						GachaInventoryData.Instance.UpdatePref(gCard);
					}else{
						gCard = new GachaCard();
						gCard.CardType = eCardType.TransformToken;
						gCard.Item = reward[1].ToLower();
						gCard.SubItem = reward[2].ToLower();
						gCard.Qty = val;
						GachaInventoryData.Instance.AddGachaCard(gCard);
					}
					string path = "menuprefabs/gacha_system/images/transform_token_" + reward[2].ToLower();
					Texture tex = (Texture)AssetBundles.LoadResource(path, null, typeof(Texture));
					if (tex != null) part.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
					part.SetActive(true);
					reward_text.Text = BaseScreen.GetValueText("tranform_token_text");
					// Token rewards add an extra line to the popup description.
					desc += Environment.NewLine + BaseScreen.GetValueText("transform_gr_text");
				}
				Utility.FindTransform(gr, "earned_text").gameObject.SetActive(false);
				Utility.FindTransform(gr, "earned_bg").gameObject.SetActive(false);
				// The OK button calls callbackCollectedGrandReward, which closes the popup and may
				// open the robot duplication popup.
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, msg, desc, gr.gameObject, null, callbackCollectedGrandReward);
				gr.localPosition = new Vector3(9.5f,-2.73f,0);
				
				ChallengesRGA.SendRGA("Grand_Reward", string.Empty);
			}
		}
		
		// Same call-to-action choice as SetupScreenWithoutAnimation, except that the rematch case
		// also shows the left button bar at once.
		Transform rematchCTA = Utility.FindTransform(m_LB, "restart_cta_btn");
		Transform nextCTA = Utility.FindTransform(m_RB, "cta_btn");
		rematchCTA.gameObject.SetActive(false);
		nextCTA.gameObject.SetActive(false);
		m_objReplayButton.gameObject.SetActive(true);
		
		if (ChPrefs.HaveWonAllRewardsFor(ch.m_Key, ChStaticData.m_CHFtSelected))
		{
			nextCTA.gameObject.SetActive(true);
			m_objMainControllerHandle.obj_FadeSystem.LoopBetween(nextCTA, 0, 1, 0.4f);
			m_objReplayButton.gameObject.SetActive(false);
		}
		else
		{
			rematchCTA.gameObject.SetActive(true);
			m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_LB,0,0);
			m_objMainControllerHandle.obj_FadeSystem.LoopBetween(rematchCTA, 0, 1, 0.4f);
		}
		
		// XP category: WON when base coins were paid for a win or any slot reward was given, LOSE
		// otherwise.
		if (bWonSomething)
			m_objMainControllerHandle.UpdateXp(UserLevel.eXPCategory.CHALLENGE_REWARD_WON);
		else
			m_objMainControllerHandle.UpdateXp(UserLevel.eXPCategory.CHALLENGE_REWARD_LOSE);
		
		m_objMainControllerHandle.DisableBackButton();
		yield return new WaitForSeconds(0.2f);
		
		// Both button bars become visible again, and input is released one second later.
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_RB, 0, 0);
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_LB, 0, 0);
		
		yield return new WaitForSeconds(1.0f);
		
		UIManager.instance.blockInput = false;

		//Fight Win or Lose RGA
		ChallengesRGA.SendRGA("Challenges_Fight_Result_C_NC", string.Empty);

		//Extra RGA for device game stats
		ChallengesRGA.SendRGA("Challenges_Fight_Result_GameStat", string.Empty);
	}
	
	/// <summary>
	/// Maps the six limb and body types to their localized labels in upper case; any other type
	/// gives an empty string.
	/// </summary>
	private string GetGDText(eBodyPartType ePartType){
		
		string headerToShow = string.Empty;
		
		switch(ePartType)
		{
		case eBodyPartType.HEAD:
			headerToShow = BaseScreen.GetValueText("head_btn_text");
			break;
		case eBodyPartType.TORSO:
			headerToShow = BaseScreen.GetValueText("torso_btn_text");
			break;
		case eBodyPartType.L_HANDS:
			headerToShow = BaseScreen.GetValueText("left_hand_text");
			break;
		case eBodyPartType.R_HANDS:
			headerToShow = BaseScreen.GetValueText("right_hand_text");
			break;
		case eBodyPartType.L_LEGS:
			headerToShow = BaseScreen.GetValueText("left_leg_text");
			break;
		case eBodyPartType.R_LEGS:
			headerToShow = BaseScreen.GetValueText("right_leg_text");
			break;
		}
		return headerToShow.ToUpper();
	}
	
	/// <summary>
	/// Closes the grand reward popup; when Globals.bIsRobotDuplicated is set, the duplication popup
	/// follows.
	/// </summary>
	private void callbackCollectedGrandReward(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage();
		if (Globals.bIsRobotDuplicated)
		{
			m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
		}
	}
	/// <summary>
	/// Stops the looping fades and rotations started through the shared fade and rotate systems,
	/// then deactivates the screen, which also stops a running animate coroutine.
	/// </summary>
	public void HideScreen()
	{
		m_objMainControllerHandle.obj_FadeSystem.RemoveLoops();
		m_objMainControllerHandle.obj_RotateSystem.RemoveLoops();
		
		transform.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// IScreen members that this screen fills with no behavior; GetBackScreenName answers "NONE".
	/// </summary>
	public void UpdateScreen(){}
	public void ShowPanel(string strPanelName){}
	public void HidePanel(){}
	public string GetBackScreenName() { return "NONE"; }
	
	/// <summary>
	/// Non-premium users may see a "CHALLENGES_FIGHT_END" interstitial when it is available and the
	/// ad interval has passed. Navigation happens right after the show call either way: true goes
	/// to the fight list, false to the challenge screen.
	/// </summary>
	public void HandleBackKey(bool nextScreen = false)
	{	
		if (!Globals.gIsPremiumUser)
		{
			if (RGAdSupportManager.IsInterstitialAvailable("CHALLENGES_FIGHT_END"))
			{
				if (Globals.CanShowAdTimeIntervalOver())
				{
					RGAdSupportManager.ShowInterstitialAd("CHALLENGES_FIGHT_END", null);
				}
			}
		}
		
		if (nextScreen){
			m_objMainControllerHandle.ShowScreen("challenge_fights_screen",true);
		}else{
			m_objMainControllerHandle.ShowScreen("challenge_screen_new",true);
		}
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
	/// Checks the current daily objective with the same condition checker used for fight rewards.
	/// </summary>
	private bool HasUserAchievedDailyObjective(){
		ObjectiveInfo temp = DailyChallenge.Instance.m_objDailyChallengeSO.m_listObjectives[DailyChallenge.Instance.m_iCurrObjectiveID];
		return DoesPlayerFulfillRewardCond(temp.m_ChallengeCnd, temp.m_CndParam);
	}

	/// <summary>
	/// Evaluates one reward condition against this fight's analysis data. Numeric values go through
	/// Globals.ConvertToInt, and "X-Y" values give a 1-based special-move slot X (index X-1) and a
	/// threshold Y. Conditions not listed return false.
	/// </summary>
	bool DoesPlayerFulfillRewardCond(Ch_FtRw_Const m_Cond,string m_Val){
		switch(m_Cond)
		{
		case Ch_FtRw_Const.RW_BLOCK_X_TIMES:{
			RobotFightAnalysis oRobo = FightAnalysisData.Instance.m_objUserRobotAnalysisData;
			if(oRobo.m_iTotalBlocked >= Globals.ConvertToInt(m_Val))
				return true;
		}break;
		case Ch_FtRw_Const.RW_DEFEAT_OPPO_IN_TIME:
			if (FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT &&
			    FightAnalysisData.Instance.FightTime <= Globals.ConvertToInt(m_Val))
			{
				return true;
			}
			break;
		case Ch_FtRw_Const.RW_USE_SP_X_OPPO_HP_Y:
		{string[] a = Globals.Split(m_Val, '-', false);
			RobotFightAnalysis oRobot = FightAnalysisData.Instance.m_objUserRobotAnalysisData;
			RobotFightAnalysis oRobotData = FightAnalysisData.Instance.m_objOpponentRobotAnalysisData;
			// With "2-30" and an opponent MaxHealth of 1000, percValue is 300 and index is 1; the
			// condition holds when the opponent's HP was strictly below 300 when the second
			// special was performed.
			int percValue = (int)(oRobotData.MaxHealth* Globals.ConvertToInt(a[1])/100.0f);
			int index = Globals.ConvertToInt(a[0]) - 1;
			
			if (oRobot.SPDataList[index].m_iOppoHPWhenSPPerformed < percValue)
				return true;
		}break;
		case Ch_FtRw_Const.RW_USE_SP_X_Y_TIMES:
		{string[] s2 = Globals.Split(m_Val, '-', false);
			RobotFightAnalysis oRobotX = FightAnalysisData.Instance.m_objUserRobotAnalysisData;
			int index2 = Globals.ConvertToInt(s2[0]) - 1;
			if (oRobotX.SPDataList[index2].m_iSPPerformed >= Globals.ConvertToInt(s2[1]))
				return true;
		}break;
		case Ch_FtRw_Const.RW_USE_SP_X_TO_FINISH:
			if (FightAnalysisData.Instance.PlayerWon != ePlayerType.USER_ROBOT)
				return false;
			
			RobotFightAnalysis oRobotY = FightAnalysisData.Instance.m_objUserRobotAnalysisData;
			// The target action value rises by 2 per special: "1" compares against 54, "2" against
			// 56 and "3" against 58. A win is required first.
			int specialAction = 2*(Globals.ConvertToInt(m_Val) - 1);
			
			if ((int)oRobotY.m_LastAction == (54 + specialAction))
				return true;
			break;
		case Ch_FtRw_Const.RW_USE_SP_X_MISS_Y_TIMES:
		{string[] s4 = Globals.Split(m_Val, '-', false);
			RobotFightAnalysis oRobotZ = FightAnalysisData.Instance.m_objUserRobotAnalysisData;
			int index33 = Globals.ConvertToInt(s4[0]) - 1;
			
			if (oRobotZ.SPDataList[index33].m_iSPMissed >= Globals.ConvertToInt(s4[1]))
				return true;
		}break;
		// Surviving means the fight lasted at least the given time, whatever the result.
		case Ch_FtRw_Const.RW_SURVIVE:
			if (FightAnalysisData.Instance.FightTime >= Globals.ConvertToInt(m_Val))
				return true;
			break;
		case Ch_FtRw_Const.RW_TAKE_NO_DAMAGE:
		{
			// Both variables refer to the user's own analysis object, so this checks that
			// remaining health is at least that robot's MaxHealth.
			RobotFightAnalysis oRobo = FightAnalysisData.Instance.m_objUserRobotAnalysisData;
			RobotFightAnalysis oRobotFighAnalysisData = (FightAnalysisData.Instance.m_objUserRobotAnalysisData as RobotFightAnalysis);
			if(oRobo.HealthRemaining >= oRobotFighAnalysisData.MaxHealth)
				return true;
		}break;
		case Ch_FtRw_Const.RW_BLOCK_X_SUCCESSFULLY_TIMES:{
			RobotFightAnalysis oRobo = FightAnalysisData.Instance.m_objUserRobotAnalysisData;
			if(oRobo.TotalHitsBlocked >= Globals.ConvertToInt(m_Val))
				return true;
			}break;
		case Ch_FtRw_Const.RW_BLOCK_SPECIAL_X_TIMES:{
			RobotFightAnalysis oRobo = FightAnalysisData.Instance.m_objUserRobotAnalysisData;
			if(oRobo.SpecialMovesBlocked >= Globals.ConvertToInt(m_Val))
				return true;
			}break;
		case Ch_FtRw_Const.RW_DODGE_OPPO_SP_X_TIMES:{
			// Counts the opponent's special moves that missed and were not blocked. For example, 5
			// missed and 2 blocked give 3 dodges.
			RobotFightAnalysis oRobo = FightAnalysisData.Instance.m_objOpponentRobotAnalysisData;
			if(oRobo.SpecialMovesMissed - oRobo.SpecialMovesBlocked >= Globals.ConvertToInt(m_Val))
				return true;
			}break;
		case Ch_FtRw_Const.RW_HATK_TO_FINISH:
			if (FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT &&
			    FightAnalysisData.Instance.HasPlayerFinishedGameWithHP())
				return true;
			break;
		case Ch_FtRw_Const.RW_LATK_TO_FINISH:
			if (FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT &&
			    FightAnalysisData.Instance.HasPlayerFinishedGameWithLP())
				return true;
			break;
		case Ch_FtRw_Const.RW_HATK_MAX_X_TIMES:
			if(FightAnalysisData.Instance.PlHPCount() <= Globals.ConvertToInt(m_Val))
				return true;
			break;
		case Ch_FtRw_Const.RW_HATK_MIN_X_TIMES:
			if(FightAnalysisData.Instance.PlHPCount() >= Globals.ConvertToInt(m_Val))
				return true;
			break;
		case Ch_FtRw_Const.RW_LATK_MAX_X_TIMES:
			if(FightAnalysisData.Instance.PlLPCount() <= Globals.ConvertToInt(m_Val))
				return true;
			break;
		case Ch_FtRw_Const.RW_LATK_MIN_X_TIMES:
			if(FightAnalysisData.Instance.PlLPCount() >= Globals.ConvertToInt(m_Val))
				return true;
			break;
		case Ch_FtRw_Const.RW_DEFEAT_OPPO_X_HP_REMAIN:{
			RobotFightAnalysis oRobo = FightAnalysisData.Instance.m_objUserRobotAnalysisData;
			// With "25" and a MaxHealth of 800, percValue is 200; the player must win with at
			// least 200 health left.
			int percValue = (int)(oRobo.MaxHealth* Globals.ConvertToInt(m_Val)/100.0f);
			if(FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT && oRobo.HealthRemaining >= percValue)
				return true;
		}break;
		case Ch_FtRw_Const.RW_NO_SPECIAL_USED:
			// Only successful specials count, so missed special attempts still satisfy this
			// condition.
			if (FightAnalysisData.Instance.m_objUserRobotAnalysisData.SuccessfulSPsPerformed <= 0)
				return true;
			break;
		case Ch_FtRw_Const.RW_WIN_FIGHT:
			if (FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT)
				return true;
			break;
		case Ch_FtRw_Const.RW_COUNTER_OPPO_X_TIMES:
			if(FightAnalysisData.Instance.PlCounterCount() >= Globals.ConvertToInt(m_Val))
				return true;
			break;
		case Ch_FtRw_Const.RW_MISS_HATK_X_TIMES:
			if(FightAnalysisData.Instance.m_objUserRobotAnalysisData.m_iMissedHPCount >= Globals.ConvertToInt(m_Val))
				return true;
			break;
		case Ch_FtRw_Const.RW_MISS_LATK_X_TIMES:
			if(FightAnalysisData.Instance.m_objUserRobotAnalysisData.m_iMissedLPCount >= Globals.ConvertToInt(m_Val))
				return true;
			break;
		}
		return false;
	}
	
	/// <summary>
	/// Indexes rewards 0 to 2 directly, so the fight must define at least three. When all three are
	/// plain fight wins, the slots are hidden and the daily-challenge panel is shown instead. Its
	/// text depends on whether any reward of this fight was already recorded.
	/// </summary>
	private void To_Show_Achieved_Or_Not(){
		
		List<ChFight.RewardData> rews = m_objMainControllerHandle.GetSelectedFt().GetAllRewards();
		
		if (rews[0].m_Cond==Ch_FtRw_Const.RW_WIN_FIGHT && 
		    rews[1].m_Cond==Ch_FtRw_Const.RW_WIN_FIGHT && 
		    rews[2].m_Cond==Ch_FtRw_Const.RW_WIN_FIGHT){	
			
			for (int i = 0; i < 3; i++)
			{
				
				Transform t = Utility.FindTransform(m_CM, "reward_"+i);
				
				t.gameObject.SetActive(false);
				
			}
			
			m_trans_DC_ft_reward.gameObject.SetActive(true);
			
			SpriteText dc_text = Utility.FindTransform(m_trans_DC_ft_reward,"dc_text").GetComponent<SpriteText>();
			
			// Always null at these checks, so the objective is always fetched and its text set.
			ObjectiveInfo temp = null;
			if(ChPrefs.RewardsWonForFight(m_objMainControllerHandle.GetSelectedCh().m_Key, ChStaticData.m_CHFtSelected)>0){
				dc_text.Text = BaseScreen.GetValueText("DC_replay_rewards_text");
				if(temp == null)
				{
					temp = DailyChallenge.Instance.m_objDailyChallengeSO.m_listObjectives[DailyChallenge.Instance.m_iCurrObjectiveID];
					SetObjectiveText(temp,true);
				}		        
				
			}else{
				
				dc_text.Text = BaseScreen.GetValueText("DC_home_screen_banner_text");
				if(temp == null)
				{
					temp = DailyChallenge.Instance.m_objDailyChallengeSO.m_listObjectives[DailyChallenge.Instance.m_iCurrObjectiveID];
					SetObjectiveText(temp,false);
				}
			}
			
		}else{
			
			Transform temp = Utility.FindTransform(m_CM,"reward_heading");
			
			temp.gameObject.SetActive(true);
			
			m_trans_DC_ft_reward.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Saves slot i from its reward string. "C-amount" adds coins, "P-TYPE-name-league" adds a part
	/// with no element, "&lt;ELEMENT&gt;-amount" adds module currency, and booster or "E" codes
	/// with a quantity add a gacha card. The slot is then recorded in ChPrefs and m_Won is set, so
	/// later views show it as claimed.
	/// </summary>
	private void GiveReward(int i)
	{
		ChFight ft = m_objMainControllerHandle.GetSelectedFt();
		List<ChFight.RewardData> rews = ft.GetAllRewards();
		
		string[] s = Globals.Split(rews[i].m_Rw, '-', false);
		
		//save the reward here
		
		if (Globals.Equals(s[0], "C"))   //adding coins
		{
			SecureData.UserData.Instance.Balance.AddCoins(Globals.ConvertToInt(s[1]));
		}
		else if (Globals.Equals(s[0], "P")) //adding part
		{
			COwnedPartsInfo.Instance.AddPartInOwnedList(s[2].ToLower(), (eBodyPartType)Enum.Parse(typeof(eBodyPartType), s[1].ToUpper()),
			                                            (eLeague)Convert.ToInt32(s[3]), eElement.NONE);
			COwnedPartsInfo.Instance.SaveDataToPrefs();
		}
		else if(Globals.Equals(s[0], "FIRE") || Globals.Equals(s[0], "DARKMATTER") || Globals.Equals(s[0], "ELECTRIC") || Globals.Equals(s[0], "ICE")){
			SecureData.UserData.Instance.Balance.AddElementalCurrency((eElement)Enum.Parse(typeof(eElement), s[0].ToUpper().Trim()), Globals.ConvertToInt(s[1]));
		}
		else {    //adding boost
			GachaCard card = new GachaCard();
			
			switch (s[0].ToUpper())
			{
			case "B_DD":
				card.CardType = eCardType.Booster;
				card.Item = "doubledamage";
				card.SubItem = string.Empty;
				break;
			case "B_FBG":
				card.CardType = eCardType.Booster;
				card.Item = "fullbattlegauge";
				card.SubItem = string.Empty;
				break;
			case "B_FD":
				card.CardType = eCardType.Booster;
				card.Item = "fulldefense";
				card.SubItem = string.Empty;
				break;
			case "B_FH":
				card.CardType = eCardType.Booster;
				card.Item = "fullhealth";
				card.SubItem = string.Empty;
				break;
			case "E":
				card.CardType = eCardType.EnergyCore;
				card.Item = "energycore";
				card.SubItem = string.Empty;
				break;
			}
			
			card.Qty = Globals.ConvertToInt(s[1]);
			GachaInventoryData.Instance.AddGachaCard(card);
		}
		
		ChPrefs.ModifyChFtRecord(ChStaticData.m_CHSelectedChKey, ChStaticData.m_CHFtSelected, i);
		rews[i].m_Won = true;
		ChallengesRGA.SendRGA("Challenges_Fight_Result_Reward", i.ToString());
	}
	
	/// <summary>
	/// Modifiers can overturn a win. FM_DEFEAT_OPPO_IN_TIME makes a fight longer than its value a
	/// loss (a value of 60 and a time of 75 lose), and FM_PL_SP_DIS makes any successful special a
	/// loss. Reward conditions are checked after this, so win-dependent conditions fail on a forced
	/// loss.
	/// </summary>
	private void CalculateReward()
	{
		ChFight ft = m_objMainControllerHandle.GetSelectedFt();
		
		//does player lose due to mod
		LostDueToMod = false;
		m_ModLoseCause.gameObject.SetActive(false);
		List<ChFight.ModifierData> mods = ft.GetAllMods();
		
		for (int i = 0; i < mods.Count; i++)
		{
			if (mods[i].m_Mod == Ch_FtMod_Const.FM_DEFEAT_OPPO_IN_TIME)
			{
				if (FightAnalysisData.Instance.FightTime > Globals.ConvertToInt(mods[i].m_Val))
				{
					FightAnalysisData.Instance.PlayerWon = ePlayerType.OPPONENT_ROBOT;
					LostDueToMod = true;
					m_ModLoseCause.gameObject.SetActive(true);
					m_ModLoseCause.Text = mods[i].GetText();
					lostCause = Ch_FtMod_Const.FM_DEFEAT_OPPO_IN_TIME;
					m_objMainControllerHandle.obj_FadeSystem.LoopBetween(m_ModLoseCause.transform, 0.35f, 1, 0.7f);
				}
			}
			else if (mods[i].m_Mod == Ch_FtMod_Const.FM_PL_SP_DIS)
			{
				RobotFightAnalysis oRobot = FightAnalysisData.Instance.m_objUserRobotAnalysisData;
				if (oRobot.SuccessfulSPsPerformed > 0)
				{
					FightAnalysisData.Instance.PlayerWon = ePlayerType.OPPONENT_ROBOT;
					LostDueToMod = true;
					m_ModLoseCause.gameObject.SetActive(true);
					m_ModLoseCause.Text = mods[i].GetText();
					lostCause = Ch_FtMod_Const.FM_PL_SP_DIS;
					m_objMainControllerHandle.obj_FadeSystem.LoopBetween(m_ModLoseCause.transform, 0.35f, 1, 0.7f);
				}
			}
		}
		
		List<ChFight.RewardData> rews = ft.GetAllRewards();
		
		// Every flag is cleared first, and slots already won are skipped, so only newly met
		// conditions are flagged. The flag array holds three slots, so this relies on the fight
		// defining at most three rewards.
		for (int i = 0; i < rews.Count; i++)
		{
			bRewardsWonInThisFight[i] = false;
			if (rews[i].m_Won)
				continue;
			
			ChFight.RewardData rw = rews[i] as ChFight.RewardData;
			
			if (DoesPlayerFulfillRewardCond(rw.m_Cond,rw.m_Val) == false)
				continue;
			
			bRewardsWonInThisFight[i] = true;
		}
		// Each loss, including one forced by a modifier, raises the stored retry count for this
		// fight by one.
		if (FightAnalysisData.Instance.PlayerWon == ePlayerType.OPPONENT_ROBOT)
		{
			int count = ChDynamicAPSPref.Instance.GetChallengeOppRetryCount(ChStaticData.m_CHSelectedChKey, ChStaticData.m_CHFtSelected);
			ChDynamicAPSPref.Instance.SaveChallengeRetryCount(ChStaticData.m_CHSelectedChKey,ChStaticData.m_CHFtSelected,count+1);
		}
	}
	
	/// <summary>
	/// NoOfAchievement serves as the "no pending achievement" value: a pending one runs its
	/// animation once, and the field is reset so later callbacks skip it.
	/// </summary>
	void AchievementCallBACK()
	{
		if(Achievement.Instance.m_eCurrAchievment !=  eAchievement.NoOfAchievement)
		{
			m_objMainControllerHandle.RunAnimation(Achievement.Instance.m_eCurrAchievment);
			Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
			
			m_objMainControllerHandle.UpdateUserDataOnScreen();
			
			m_objMainControllerHandle.DisableBackButton();
		}
	}
	
	
	/// <summary>
	/// Submits the achievement checks and then rebuilds the three reward slots. Slots past the
	/// fight's reward count stay hidden.
	/// </summary>
	public void ShowRewards()
	{	
		List<ChFight.RewardData> rews = m_objMainControllerHandle.GetSelectedFt().GetAllRewards();
		
		Achievement.Instance.SubmitDefeatOpponentsAchievements(AchievementCallBACK);
		Achievement.Instance.SubmitPlayerFightsWonUsingBuffAchievements(AchievementCallBACK);
		Achievement.Instance.SubmitPlayerFightinRowAchievements(AchievementCallBACK);
		Achievement.Instance.SubmitPlayerTinkerAchievements(AchievementCallBACK);
		Achievement.Instance.Submit_Veteran(AchievementCallBACK);
		Achievement.Instance.Submit_SpecialTreatment(AchievementCallBACK);
		Achievement.Instance.Submit_BoostStrapped(AchievementCallBACK);
		Achievement.Instance.Submit_ThirstForKnowledge(AchievementCallBACK);
		
		ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
		string chName = ch.GetChName();
		Debug.LogError("################# Challenge Name : "+chName);
		// League of Champions is submitted only when the challenge name contains "LITTLE LEAGUE".
		if(Globals.Contains(chName, "LITTLE LEAGUE")){
			Achievement.Instance.Submit_LeagueofChampions(AchievementCallBACK);
		}
		
		if(RewardStats.Instance.WinFight){
			Achievement.Instance.SubmitPlayerMovesAchievements(AchievementCallBACK);
		}
		
		// Setup Reward List
		for (int i = 0; i < 3; i++)
		{
			Transform temp = Utility.FindTransform(m_CM, "reward_" + i);
			temp.gameObject.SetActive(false);
			
			if (i >= rews.Count)
				continue;
			
			SpriteText reward_cond_text = temp.Find("rcond_text").GetComponent<SpriteText>();
			reward_cond_text.Text = rews[i].GetText();
			temp.gameObject.SetActive(true);
			
			Transform reward_img = temp.Find("reward_img");
			GameObject part_img = temp.Find("byor_img").gameObject;
			part_img.SetActive(false);
			
			// An icon left from an earlier showing is detached before Destroy. Destroy only takes
			// effect at the end of the frame, so without detaching, lookups by the same name in
			// this frame could still find it.
			Transform existing = reward_img.Find("reward_" + i);
			if (existing)
			{
				existing.parent = null;
				Destroy(existing.gameObject);
			}
			
			GameObject obj = null;
			string[] strs = Globals.Split(rews[i].m_Rw, '-', false);
			SpriteText reward_text = temp.Find("reward_value").GetComponent<SpriteText>();
			
			//set up making the reward disabled
			if (rews[i].m_Won)
			{
				reward_cond_text.SetColor(Color.grey);
				Utility.FindTransform(temp, "tick_img").gameObject.SetActive(true);
				Utility.FindTransform(temp, "reward_collect_bg").gameObject.SetActive(true);
				Utility.FindTransform(temp, "glow_red").gameObject.SetActive(false);
				Utility.FindTransform(temp, "glow_green").gameObject.SetActive(true);
				
				reward_text.SetColor(Color.grey);
			}
			else
			{
				reward_cond_text.SetColor(Color.white);
				
				Utility.FindTransform(temp, "tick_img").gameObject.SetActive(false);
				Utility.FindTransform(temp, "glow_red").gameObject.SetActive(true);
				Utility.FindTransform(temp, "glow_green").gameObject.SetActive(false);
				
				reward_text.SetColor(Color.white);
			}
			
			if (Globals.Equals(strs[0], "C"))
			{
				obj = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/coin_icon", null, typeof(GameObject)));
				obj.name = "reward_" + i;
				obj.transform.parent = reward_img;
				obj.transform.localPosition = Vector3.zero;
				
				reward_text.Text = string.Format("{0}x", strs[1]);
			}
			else if (Globals.Equals(strs[0], "FIRE") || Globals.Equals(strs[0], "DARKMATTER") || Globals.Equals(strs[0], "ELECTRIC") || Globals.Equals(strs[0], "ICE"))
			{
				obj = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/modules/" + strs[0].ToLower(), null, typeof(GameObject)));
				obj.name = "reward_" + i;
				obj.transform.parent = reward_img;
				obj.transform.localPosition = Vector3.zero;
				
				reward_text.Text = string.Format("{0}x", strs[1]);
			}
			else if (Globals.Equals(strs[0], "P"))
			{
				// Part rewards reuse the slot's byor_img, textured from
				// "byor/thumbnails/<name>_<type>" and moved under reward_img; they show no
				// quantity.
				string path = "byor/thumbnails/" + strs[2].ToLower() + "_" + strs[1].ToLower();
				Texture tex = (Texture)AssetBundles.LoadResource(path, null, typeof(Texture));
				if (tex != null) part_img.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
				
				part_img.name = "byor_img";
				
				part_img.transform.parent = reward_img;
				part_img.transform.localPosition = Vector3.zero;
				
				part_img.SetActive(true);
				
				reward_text.Text = string.Empty;
			}
			else
			{
				switch (strs[0].ToUpper())
				{
				case "B_DD":
					obj = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/trophy/booster_doubledamage", null, typeof(GameObject)));
					break;
				case "B_FBG":
					obj = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/trophy/booster_fullbattlegauge", null, typeof(GameObject)));
					break;
				case "B_FD":
					obj = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/trophy/booster_fulldefense", null, typeof(GameObject)));
					break;
				case "B_FH":
					obj = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/trophy/booster_fullhealth", null, typeof(GameObject)));
					break;
				case "E":
					obj = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/profile_screen/trophy/energycore", null, typeof(GameObject)));
					break;
				}
				
				obj.name = "reward_" + i;
				obj.transform.parent = reward_img;
				obj.transform.localPosition = Vector3.zero;
				reward_text.Text = string.Format("{0}x", strs[1]);
			}
			
			// For a slot won in this fight, a copy of its icon is placed under reward_img at z =
			// -3, and the slot's trail is moved under the copy. animate later finds the copy as
			// "reward_<i>_clone" and its "trail" child to fly it out.
			if (bRewardsWonInThisFight[i])
			{
				if (Globals.Equals(strs[0], "P"))
				{
					GameObject clone = (GameObject)GameObject.Instantiate(part_img);
					clone.name = "reward_" + i + "_clone";
					
					clone.transform.parent = reward_img;
					clone.transform.localPosition = new Vector3(0, 0, -3.0f);
					
					Utility.FindTransform(temp, "trail").parent = clone.transform;
					Utility.FindTransform(temp, "trail").localPosition = Vector3.zero;
				}
				else
				{
					GameObject clone = (GameObject)GameObject.Instantiate(obj);
					clone.name = "reward_" + i + "_clone";
					
					clone.transform.parent = reward_img;
					clone.transform.localPosition = new Vector3(0, 0, -3.0f);
					
					Utility.FindTransform(temp, "trail").parent = clone.transform;
					Utility.FindTransform(temp, "trail").localPosition = Vector3.zero;
				}
			}
		}
		To_Show_Achieved_Or_Not();
	}
	
	/// <summary>
	/// When rewards were already achieved, shows the replay text plus the coin amount, using the
	/// same 20%-or-full rule as the payout in animate. Otherwise it formats the localized
	/// "DC_&lt;condition&gt;" text with the objective's value, or with both parts of "X-Y" values,
	/// in upper case. Conditions not listed leave the earlier text in place.
	/// </summary>
	private void SetObjectiveText(ObjectiveInfo obj,bool bAllRewardsAchieved)
	{
		Transform temp = Utility.FindTransform(m_CM,"reward_heading");
		temp.gameObject.SetActive(false);
		
		SpriteText cond_text = Utility.FindTransform(m_trans_DC_ft_reward, "cond_text").GetComponent<SpriteText>();
		Color c = new Color(0.98f,0.72f,0.29f,1f);
		if(bAllRewardsAchieved)
		{
			cond_text.SetColor(Color.white);
			
			if (ChPrefs.FightIndexNeedToWin(m_objMainControllerHandle.GetSelectedCh().m_Key)==-1){
				cond_text.Text = BaseScreen.GetValueText("DC_replay_rewards_desc_text") + Globals.SILVER_SYMBOL + ((int)((int)m_objMainControllerHandle.GetSelectedFt().m_FtReward*0.2f)).ToString();
			}else if(ChPrefs.FightIndexNeedToWin(m_objMainControllerHandle.GetSelectedCh().m_Key)>ChStaticData.m_CHFtSelected){
				cond_text.Text = BaseScreen.GetValueText("DC_replay_rewards_desc_text") + Globals.SILVER_SYMBOL + ((int)((int)m_objMainControllerHandle.GetSelectedFt().m_FtReward*0.2f)).ToString();
			}else{
				cond_text.Text = BaseScreen.GetValueText("DC_replay_rewards_desc_text") + Globals.SILVER_SYMBOL + m_objMainControllerHandle.GetSelectedFt().m_FtReward;
			}
			
		}else{
			cond_text.SetColor(c);
			switch(obj.m_ChallengeCnd){
			case Ch_FtRw_Const.RW_DEFEAT_OPPO_IN_TIME:
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
				break;
			case Ch_FtRw_Const.RW_USE_SP_X_OPPO_HP_Y:
				string[] str = obj.m_CndParam.Split('-');
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),str[0],str[1]).ToUpper();
				break;
			case Ch_FtRw_Const.RW_USE_SP_X_Y_TIMES:
				string[] str2 = obj.m_CndParam.Split('-');
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),str2[0],str2[1]).ToUpper();
				break;
			case Ch_FtRw_Const.RW_USE_SP_X_TO_FINISH:
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
				break;
			case Ch_FtRw_Const.RW_BLOCK_X_TIMES:
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
				break;
			case Ch_FtRw_Const.RW_BLOCK_X_SUCCESSFULLY_TIMES:
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
				break;
				
			case Ch_FtRw_Const.RW_COUNTER_OPPO_X_TIMES:
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
				break;
				
			case Ch_FtRw_Const.RW_HATK_TO_FINISH:
				cond_text.Text = BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()).ToUpper();
				break;
				
			case Ch_FtRw_Const.RW_HATK_MAX_X_TIMES:
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
				break;
				
			case Ch_FtRw_Const.RW_HATK_MIN_X_TIMES:
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
				break;
				
			case Ch_FtRw_Const.RW_LATK_TO_FINISH: 
				cond_text.Text = BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()).ToUpper();
				break;
				
			case Ch_FtRw_Const.RW_LATK_MAX_X_TIMES:
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
				break;
				
			case Ch_FtRw_Const.RW_LATK_MIN_X_TIMES:
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
				break;
				
			case Ch_FtRw_Const.RW_MISS_HATK_X_TIMES:
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper().ToUpper();
				break;
				
			case Ch_FtRw_Const.RW_MISS_LATK_X_TIMES:
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
				break;
			case Ch_FtRw_Const.RW_DEFEAT_OPPO_X_HP_REMAIN:
				cond_text.Text = string.Format(BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
				break;
			case Ch_FtRw_Const.RW_NO_SPECIAL_USED:
				cond_text.Text = BaseScreen.GetValueText("DC_"+obj.m_ChallengeCnd.ToString()).ToUpper();
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Replaces both robot cards, fills the stat and result texts, and then calls ShowRewards, so
	/// the reward slots are rebuilt on every showing.
	/// </summary>
	private void ShowPlayerInfo()
	{	
		if (m_transPlayerRobotThumb != null)
		{
			m_transPlayerRobotThumb.parent = null;
			Destroy(m_transPlayerRobotThumb.gameObject);
		}

		Vector3 offset = new Vector3(0,-4.69f,0); //spawn position for KC and LC
		
		if (Globals.playerRobot.IsCustomRobot)
		{
			m_transPlayerRobotThumb = (Transform)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/BYORCards/byor_card_rewardscreen", null, typeof(Transform)));	
		}
	 	else
		{
			m_transPlayerRobotThumb = (Transform) Instantiate(AssetBundles.LoadResource("menuprefabs/byor/BYORCards/legend_card_rewardscreen", null, typeof(Transform)));
		}
		

		m_transPlayerRobotThumb.parent = m_transPlayerRobotSpawn;
		m_transPlayerRobotThumb.localPosition = offset;

		// The card is named after the robot because SetModeSelectionBoisCardForBYOR builds its
		// image path for non-custom robots from the card's name.
		m_transPlayerRobotThumb.name = Globals.playerRobot.RobotName;
		
		Transform Label = m_transPlayerRobotThumb.Find("Label");
        Label.Find("myrobot_rank_value").GetComponent<SpriteText>().Text = Globals.RANK_SYMBOL + Globals.playerRobot.MyAPS.Rank.ToString();

		if (Globals.playerRobot.IsCustomRobot)
		{
			SetModeSelectionBoisCardForBYOR(Globals.playerRobot,m_transPlayerRobotThumb,m_PlayerCardScaleFactor); 
		}
		else
		{
			SetModeSelectionBoisCardForBYOR(Globals.playerRobot,m_transPlayerRobotThumb, m_OpponentCardScaleFactor);
		}
		if (m_transOpponentRobotThumb != null)
		{
			m_transOpponentRobotThumb.parent = null;
			Destroy(m_transOpponentRobotThumb.gameObject);
		}

		if(Globals.opponentRobot.IsCustomRobot)
		{
			m_transOpponentRobotThumb = (Transform) Instantiate(AssetBundles.LoadResource("menuprefabs/byor/BYORCards/byor_card_rewardscreen", null, typeof(Transform)));	
		}
		else
		{
			m_transOpponentRobotThumb = (Transform) Instantiate(AssetBundles.LoadResource("menuprefabs/byor/BYORCards/legend_card_rewardscreen", null, typeof(Transform)));
		}
		
		m_transOpponentRobotThumb.parent = m_transOpponentRobotSpawn;
		m_transOpponentRobotThumb.localPosition = offset;
		m_transOpponentRobotThumb.name = Globals.opponentRobot.RobotName;
		
		Label = m_transOpponentRobotThumb.Find("Label");
		Label.Find("myrobot_rank_value").GetComponent<SpriteText>().Text = Globals.RANK_SYMBOL + Globals.opponentRobot.MyAPS.Rank.ToString();
		
		// The opponent card always uses one shared image rather than a robot-specific one.
		SetModeSelectionBoisCardForOpponent(Globals.opponentRobot,m_transOpponentRobotThumb,m_OpponentCardScaleFactor);
		
		m_objTimeValueText.Text = Utility.getTimeMinAndSec(FightAnalysisData.Instance.FightTime).ToString();
		m_objSuccessValueText.Text = ReportStats.Instance.PlayerSuccessfulHits + "%";
		m_objHitValueText.Text = ReportStats.Instance.PlayerHitsBlocked + "%";
		m_objComboValueText.Text = ReportStats.Instance.PlayerCombosUnleashed  + string.Empty;
		
		m_objSuccessHitText.Text = BaseScreen.GetValueText("report_sucussfulhits");
		m_objHitsBlockedText.Text = BaseScreen.GetValueText("report_hitsblocks");
		m_objComboText.Text = BaseScreen.GetValueText("report_combounleashed");
		
		Utility.FindTransform(m_CM, "hit_value_oppo").GetComponent<SpriteText>().Text = ReportStats.Instance.OpponentHitsBlocked	+ "%";
		Utility.FindTransform(m_CM, "success_value_oppo").GetComponent<SpriteText>().Text = ReportStats.Instance.OpponentSuccessfulHits + "%";
		Utility.FindTransform(m_CM, "combo_value_oppo").GetComponent<SpriteText>().Text = ReportStats.Instance.OpponentCombosUnleashed +string.Empty;
		
		Transform m_FR_Banner = Utility.FindTransform( m_CM , "fight_result_heading");
		// PlayerWon may already have been flipped by a modifier, so the banner shows a forced loss
		// as incomplete.
		if (FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT)
		{
			m_objFightText.Text = BaseScreen.GetValueText("f_comp");
			Utility.FindTransform( m_FR_Banner , "win_bg").gameObject.SetActive(true);
			Utility.FindTransform( m_FR_Banner , "lose_bg").gameObject.SetActive(false);
		}
		else
		{
			m_objFightText.Text = BaseScreen.GetValueText("f_incomp");
			Utility.FindTransform( m_FR_Banner , "win_bg").gameObject.SetActive(false);
			Utility.FindTransform( m_FR_Banner , "lose_bg").gameObject.SetActive(true);
		}
		
		// For Robot segment victory and end 
		ShowRewards();
	}
	
	public void SetModeSelectionBoisCardDecal(Transform robot_card,Vector3 scale, eCustomizationDecal DecalValue = eCustomizationDecal.INVALID_INDEX)
	{
			// Basic Card Image
			string path  = string.Empty;
			// The texture path comes from the card's object name plus "_card_0"; when no texture
			// loads, the card keeps its material and only the scale changes.
			string nameofRobot = robot_card.name;
			path = "robotscards_ab/robot_bios_cards_medium/" + nameofRobot + "_card_" + 0;
			Texture tex = (Texture)AssetBundles.LoadResource(path.Trim(), null, typeof(Texture));
			if (tex != null) robot_card.GetComponent<Renderer>().material.mainTexture = tex;
			
			// Setting Scale
			robot_card.localScale = scale;
	}
	
	/// <summary>
	/// A custom robot shows its slot's portrait snapshot, and other robots show the card image
	/// found by the card's name. The overlay follows RewardStats.WinFight rather than PlayerWon;
	/// the unused overlay is hidden and the robot name is written on the kept one.
	/// </summary>
	public void SetModeSelectionBoisCardForBYOR(RobotInfo roboInfo,Transform robot_card,Vector3 scale)
	{
		Texture tex = null;

		Transform snapShort = robot_card.Find("robot_img");

		if (roboInfo.IsCustomRobot)
		{
			tex = Utility.GetRobotSnapshot(roboInfo.CustomRobotData.CustomRobotSlot,eSnapshotType.PORTRAIT);
		}
		else
		{
			string path = "robotscards_ab/robot_bios_cards_medium/" + robot_card.name + "_card_" + 0;
			tex = (Texture)AssetBundles.LoadResource(path.Trim(), null, typeof(Texture));
		}

		if (tex != null)
		{
			snapShort.GetComponent<Renderer>().material.mainTexture = tex;
		}
		else
		{
			if (Debug.isDebugBuild)
				Debug.Log("Image Not found......!");
		}
		
		Transform ovelayImage;
		
		if (RewardStats.Instance.WinFight)
		{
			ovelayImage = robot_card.Find("win_ovelay");
			robot_card.Find("loose_ovelay").gameObject.SetActive(false);
		}
		else
		{
			ovelayImage = robot_card.Find("loose_ovelay"); 	
			robot_card.Find("win_ovelay").gameObject.SetActive(false);
		}
		
		if (roboInfo.IsCustomRobot)
		{
			ovelayImage.Find("txt_robot_name").GetComponent<SpriteText>().Text = roboInfo.CustomRobotData.CustomRobotDisplayName.ToUpper();
		}
		else
		{
			ovelayImage.Find("txt_robot_name").GetComponent<SpriteText>().Text = roboInfo.RobotName.ToUpper(); 
		}
		
		// Setting Scale
		snapShort.localScale = scale;
	}
	
	/// <summary>
	/// Records this screen's name in LastScreenInfo before opening the internal parts upgrade
	/// screen.
	/// </summary>
	private void CalllbackUpgradeBtnClicked(IUIObject obj)
	{
		Globals.LastScreenInfo.NameNavigateFromScreen = "challenge_reward_screen";
		m_objMainControllerHandle.ShowScreen("upgrade_internal_parts_new", true);
	}
	
	/// <summary>
	/// The overlay choice is the reverse of the player card: a player win gives the opponent the
	/// lose overlay, and the other overlay is hidden.
	/// </summary>
	public void SetModeSelectionBoisCardForOpponent(RobotInfo roboInfo,Transform robot_card,Vector3 scale)
	{
		Transform snapShort= robot_card.Find("robot_img");

		string path = "byor/robotcards/fs_opponent_card";
		Texture tex = (Texture)AssetBundles.LoadResource(path.Trim(),	null, typeof(Texture));
        
		if (tex != null)
		{
			snapShort.GetComponent<Renderer>().material.mainTexture = tex;
		}
		
		Transform ovelayImage;
		
		if (RewardStats.Instance.WinFight)
		{
			ovelayImage = robot_card.Find("loose_ovelay"); 
			robot_card.Find("win_ovelay").gameObject.SetActive(false);
		}
		else
		{
			ovelayImage = robot_card.Find("win_ovelay");
			robot_card.Find("loose_ovelay").gameObject.SetActive(false);
		}
		
		if (roboInfo.IsCustomRobot)
		{
			ovelayImage.Find("txt_robot_name").GetComponent<SpriteText>().Text = roboInfo.CustomRobotData.CustomRobotDisplayName.ToUpper();
		}
		else
		{
			ovelayImage.Find("txt_robot_name").GetComponent<SpriteText>().Text = roboInfo.RobotName.ToUpper(); 
		}
		
		// Setting Scale
		snapShort.localScale = scale;
	}
	
	
	/// <summary>
	/// Plays the tap sound only.
	/// </summary>
	private void CallbackShareRecordingBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
	}
}
