using UnityEngine;
using System;
using System.Xml.Serialization;
using UnityEngine.UI;

#if USE_SERVER
using Facebook.Unity;
#endif

/// <summary>
/// Parent class of all controllers
/// </summary>
/// 

public sealed partial class MainController : MonoBehaviour
{
	private void LoadCameraHandles()
	{
		GameObject temp = GameObject.Find ("other_camera");
		if (temp != null)
		{
			m_camOther = temp.GetComponent<Camera>();
			m_camOther.enabled = true;
		}
		
		temp = GameObject.Find ("ArenaCamera");
		if (temp != null)
		{
			m_camRobot = temp.GetComponent<Camera>();
			m_camRobot.enabled = true;

			m_objPostProcessing = m_camRobot.GetComponent<PostProcessing>();
		}
	}

	private void ActivateOtherCam()
	{
		if(m_camOther == null)
			return;

		m_camOther.enabled = true;
		m_camRobot.enabled = false;

		obj_GenericPanel.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
	}

	private void ActivateArenaCam()
	{
		if(m_camRobot == null)
			return;

		if (((m_strPreviousScreenName == "title_screen" || m_strPreviousScreenName == "NONE")) && 
		    m_strCurrentScreenName != "title_screen")
		{
			if (m_camRobot != null) {
				AnimateCamera backToArenaAnim = m_camRobot.GetComponent<AnimateCamera>();
				if (backToArenaAnim != null) {
					backToArenaAnim.StartCoroutine (backToArenaAnim.StartAnim (true, true));
				}
			}
		} else if (m_strCurrentScreenName == "title_screen" && m_strPreviousScreenName != "title_screen") {
			if (m_camRobot != null) {
				AnimateCamera fromArenaAnim = m_camRobot.GetComponent<AnimateCamera>();
				if(fromArenaAnim != null)
				{
					fromArenaAnim.StartCoroutine(fromArenaAnim.StartAnim(false, false));
				}
			}
		}

		m_camRobot.enabled = true;
		m_camOther.enabled = false;

		obj_GenericPanel.HideScreen();
	}
	
	public void InitScreen ()
	{
		if (!Globals.bIsLoginPopupShown && !Globals.IsUserLoggedIn && InternetCheker.bInternetAvailable) {
			//Init load facebook. login is not complete until user registers and PB is created
			Globals.bIsLoginPopupShown = true;
			initAsyncPlugin ();
			return;
		}
		
		Globals.EnableDisable2DChristmaxDecoration (transform);
		
		/// <summary>
		///  Loading Patched Gacha table for each user at the beginning of Main Scene
		/// </summary>
		var gachaInventoryData = GachaInventoryData.Instance;

		if (Globals.LastScreenInfo.CurrentScreen == null) {
			if (Globals.CurrTutorialState == eTutorialStates.NONE) {
				Globals.BYORTutorialModeActive = true;		
			}
			FTUTCheckExistingUsers ();		
			if (Globals.BYORTutorialModeActive) {
				if (Globals.CurrTutorialState == eTutorialStates.NONE) {
					ShowScreen ("title_screen");
				}
				else if (Globals.CurrTutorialState == eTutorialStates.NEWOWN_CREATE_ROBOT ||
				         Globals.CurrTutorialState == eTutorialStates.NEWOWN_FIRST_FIGHT ||
				         Globals.CurrTutorialState == eTutorialStates.NEWOWN_EDIT_ROBOT ||
				         Globals.CurrTutorialState == eTutorialStates.NEWOWN_PERSONALIZE_NAV ||
				         Globals.CurrTutorialState == eTutorialStates.NEWOWN_NAVIGATE_MAP ||
				         Globals.CurrTutorialState == eTutorialStates.NEWOWN_UPGRADE_ROBOT ||
				         Globals.CurrTutorialState == eTutorialStates.NEWOWN_INFO_INTRO ||
				         Globals.CurrTutorialState == eTutorialStates.NEWOWN_INFO_END ||
				         Globals.CurrTutorialState == eTutorialStates.NEWOWN_FIRST_CHAMP_FIGHT) {
					//Switching to New Personalise Tab for Upgrade Tutorial
					if (Globals.CurrTutorialState == eTutorialStates.NEWOWN_UPGRADE_ROBOT) 
					{
						Globals.CurrTutorialState = eTutorialStates.UPGRADE_INTRO;
						ShowScreen ("upgrade_internal_parts_new");
					} else {
						ShowScreen ("new_owned_robot_screen");
					}
				} else if (Globals.CurrTutorialState == eTutorialStates.PARTSEL_PERSONALIZE_ROBOT) 
				{
					Globals.CurrTutorialState = eTutorialStates.NEWOWN_INFO_INTRO;
					ShowScreen ("new_owned_robot_screen");
				} 
				else if (Globals.CurrTutorialState >= eTutorialStates.PARTSEL_INTRODUCTION && Globals.CurrTutorialState < eTutorialStates.MODESEL_FORCE_INTRO) {
					m_eSelectedTier = eTier.UW1;
					bIsEditRobot = false;
					ShowScreen ("NewPartsSelectionScreen");
				} 
				else if (Globals.CurrTutorialState == eTutorialStates.MODESEL_FORCE_INTRO)
				{
					bIsEditRobot = false;
					ShowScreen ("CareerScreen");
				}
				else if (Globals.CurrTutorialState == eTutorialStates.MODESEL_TOURNAMENTINTRO_COMPLETE)
				{
					if (Tournament.Instance.PlayerProgressionFightIndex > 2) {
						Globals.CurrTutorialState = eTutorialStates.UPGRADE_INTRO;
						ShowScreen ("upgrade_internal_parts_new");
					} else {
						ShowScreen ("title_screen");
					}
				}
				else if (Globals.bIsInUpgradeTutorial)
				{
					ShowScreen ("upgrade_internal_parts_new");
				}
				else {
					ShowScreen ("title_screen");
				}
			} else {
				if (Globals.TutorialScreenInfo.bDelayUpgradeFTUEByOneMatch) {
					Globals.TutorialScreenInfo.bDelayUpgradeFTUEByOneMatch = false;
					Globals.TutorialScreenInfo.bIsUpgradeFTUEActive = true;
					NewUpgradeScreen.UpgradeTutState = NewUpgradeScreen.UPGRADE_TUORIAL_STATES.NONE;
				}
				if (Globals.TutorialScreenInfo.bIsUpgradeFTUEActive) {
					if (NewUpgradeScreen.UpgradeTutState == NewUpgradeScreen.UPGRADE_TUORIAL_STATES.EXHIBITION_FIGHT_STARTED) {
						NewUpgradeScreen.UpgradeTutState = NewUpgradeScreen.UPGRADE_TUORIAL_STATES.UPGRADE_TUTORIAL_COMPLETED;
					}
				} else {
					ShowScreen (Utility.CheckInternetConnection () ? "CalendarScreen" : "title_screen");
				}
			}
		} else if (Globals.LastScreenInfo.CurrentScreen.Equals ("rewardscreen_update")) {
            if (!RewardStats.Instance.RewardEnbled) {
				ShowScreen ("rewardscreen_update");
			} else {
				ShowScreen (Globals.LastScreenInfo.CurrentScreen);
			}
			RewardStats.Instance.RewardEnbled = false;
		} else {
			ShowScreen (Globals.LastScreenInfo.CurrentScreen);
		}
		/// <summary>
		///Background Music during Mainmenu 
		/// </summary>
		MusicControlHandle.Play (eMusicType.THEME_MUSIC);
				
		//Inapp purchase
		bool bCreateFramework = false;
		GameObject obj_InappFramework = null;
		obj_InappFramework = GameObject.Find ("inapp_framework");
		if (obj_InappFramework == null)
		{ 
			bCreateFramework = true;
			obj_InappFramework = (GameObject)Instantiate (
				Resources.Load("sdk_prefabs/inapp_framework", typeof(GameObject)));
		}

		m_InappPurchase = GameObject.Find("inapp_purchase").GetComponent<InappPurchase>();

		if(Utility.CheckInternetConnection())
		{
			Globals.inappToBuyFromMenu = string.Empty;
		}
		
		if (bCreateFramework)
			m_InappPurchase.InitAndroid();
		
		obj_InappFramework.name = "inapp_framework";

		UpdateUpgradeTimers ();

		if (Challenge_FightsScreen.IsChallengeFtueOver ()) {
			if(TimeBasedChallenges.Instance.GetChallengeStartTimeTicks(0) <= 0){
				TimeBasedChallenges.Instance.SetTimeBasedChallenges();
			}
			TimeBasedChallenges.Instance.StopSpamming();
		}
	}

	public void UpdateUpgradeTimers()
	{
		if(!Globals.BYORTutorialModeActive) {
			COwnedPartsInfo.Instance.CheckForExpiedUpgradeTimers ();
			COwnedRobotsInfo.Instance.CheckForExpiedUpgradeTimers ();

			if (SecureData.UserData.Instance.SelectedRobot != null) {
				SecureData.UserData.Instance.SelectedRobot.UpdateAps ();
				if (UserDataScreenObject != null) {
					UserDataScreenObject.UpdateUserDataRank ();
				}
			}
		}
	}

	private void CallBackOkConfirm(IUIObject obj) {
	}

	
	// Update is called once per frame
	void Update ()
	{	
		HandleBackKey ();
	}
	private void HandleBackKey()
	{
		if (Input.GetKeyUp(KeyCode.Escape)) 
		{
			if(UIManager.instance.blockInput)
				return;

			if (obj_LevelUpPopUpScreen != null && obj_LevelUpPopUpScreen.gameObject.activeSelf)
			{
				HideLevelUpPopup();
			}
			else if (PopupMessageScreen.m_bIsPopUpActive)
			{
				if(Globals.bIsCustomPopUpActive && currentPopUpType == ePopupType.TAG_MODE_UNLOCK_POPUP)
				{
					obj_TagModeUnlockPopup.HandleBackKey();
				}
				else
				PopupMessageScreen.ClosePopUpOnBackKeyPress();
			}
			else
			if (obj_PVPPleaseWaitScreen.isPleaseWaitOn){}
			else
			if (Globals.bIsCustomPopUpActive) 
			{
				if( currentPopUpType == ePopupType.TIER_REWARD )
				{
					obj_TierRewardPopUp.CallBackOk (null);
				}
				else
				if( currentPopUpType == ePopupType.REWARDBOX_POPUP )
				{
					HideCustomPopUp(currentPopUpType);
				}
				else if( currentPopUpType == ePopupType.BYORSTARTERPACK_POPUP )
				{
					obj_ByorStarterpackPopUp.CallBackOnClickNo(null);
				}
				else if( currentPopUpType == ePopupType.NEWS_FEED)
				{
					obj_NewsFeedScreen.CloseClicked();
				}
				else if( currentPopUpType == ePopupType.FREE_COIN)
				{
					obj_FreeCoinPopup.CloseFreeCoinScreen(null);
				}
				else if (currentPopUpType == ePopupType.FULL_UPGRADE_BYOR_POPUP) {
					HideCustomPopUp(currentPopUpType);
				}
				else if (currentPopUpType == ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP) {
					obj_WatchVideoPopup.CallbackNoThanksBtnClicked(null);
				}
				else if (currentPopUpType == ePopupType.ADMONETIZATION_REWARD_POPUP) {
					obj_AdMonetizationRewardPopup.CallbackContinueBtnClicked(null);
				}
				else if (currentPopUpType == ePopupType.CONTEXTUAL_OFFER_POPUP) {
					obj_ContextualOfferPoup.HandleBackKey();
				}
				else if (currentPopUpType == ePopupType.ROBOT_DUPLICATION_POPUP) {
					obj_RobotDuplicationPopup.HandleBackKey();
				}
				else if (currentPopUpType == ePopupType.TAG_MODE_UNLOCK_POPUP) {
					obj_TagModeUnlockPopup.HandleBackKey();
				}
				else if (currentPopUpType == ePopupType.CMINI_STORE_POPUP) {
					HideCustomPopUp(currentPopUpType);
				}
				else if (currentPopUpType == ePopupType.RPS_COMPARISON_POPUP) {
					obj_RPSComparisonPopup.HandleBackKey();
				}
				else if( currentPopUpType == ePopupType.PVP_LOGIN_POPUP )
				{
					obj_PVPLoginScreen.HandleBackKey();
				}
				else if( currentPopUpType == ePopupType.PVP_RETURNINGUSER_POPUP )
				{
					obj_PVPReturningUserScreen.HandleBackKey();
				}
				else if( currentPopUpType == ePopupType.PVP_WELCOMEBACK_POPUP )
				{
					obj_PVPWelcomebackPopup.HandleBackKey();
				}
				else if( currentPopUpType == ePopupType.DAILY_CHALLENGE_POPUP )
				{
					obj_DailyChallengeMilestonePopup.HandleBackKey();
				}
				else if( currentPopUpType == ePopupType.DAILY_CHALLENGE_REWRADS_POPUP )
				{
					obj_DailyChallenge_RewardsPopUp.HandleBackKey();
				}
				else 
				{
					HideCustomPopUp(currentPopUpType);
				}
			}
			else if(ElementConversionPopup.bIsConversionPopupActive){
				HideCustomPopUp(ePopupType.ELEMENT_CONVERSION_POPUP);
			}
			else if (Globals.bIsLocalNotiPopUpActive) 
			{
				obj_LocalPushRewardPopUp.HideScreen();
			}
			else if (Globals.bIsTimeBasedChallengedPopUpActive) 
			{
				obj_TimeBasedChallengePopup.HideScreen();
			}
			else if (CurrentScreenName == "title_screen") 
			{
				obj_TitleScreen.ShowExitConfirmation ();
			} else if (CurrentScreenName == "rewardscreen_update") {
				if(Globals.BYORTutorialModeActive && Globals.CurrTutorialState == eTutorialStates.UPGRADE_INTRO)
				{
					//Shows popup screen to prevent the reward on back key
					obj_TitleScreen.ShowExitConfirmation1();
				}
				else {
					obj_Rewardscreen.NextButtonClick (null);
				}
			} else if (CurrentScreenName == "gamecenterpopup") {
				ShowScreen ("title_screen");
			} else if (CurrentScreenName == "daily_reward_screen") {
				obj_DailyRewardScreen.ShowExitConfirmation ();
			} else if (CurrentScreenName == "new_owned_robot_screen") {
				if (Globals.CurrTutorialState == eTutorialStates.NEWOWN_CREATE_ROBOT ||
					Globals.CurrTutorialState == eTutorialStates.NEWOWN_FIRST_FIGHT ||
					Globals.CurrTutorialState == eTutorialStates.NEWOWN_EDIT_ROBOT ||
					Globals.CurrTutorialState == eTutorialStates.NEWOWN_PERSONALIZE_NAV ||
					Globals.CurrTutorialState == eTutorialStates.NEWOWN_NAVIGATE_MAP ||
					Globals.CurrTutorialState == eTutorialStates.NEWOWN_UPGRADE_ROBOT ||
					Globals.CurrTutorialState == eTutorialStates.NEWOWN_INFO_INTRO ||
					Globals.CurrTutorialState == eTutorialStates.NEWOWN_INFO_END  ||
					Globals.CurrTutorialState == eTutorialStates.NEWOWN_FIRST_CHAMP_FIGHT)
					obj_NewOwnedRobotScreen.ShowExitConfirmation ();
				else
					obj_NewOwnedRobotScreen.HandleBackKey();
			} else if (CurrentScreenName == "CareerScreen" && Globals.CurrTutorialState == eTutorialStates.MODESEL_FORCE_INTRO) {
				obj_CareerScreen.ShowQuitConfirmationPopup ();
			} else if (CurrentScreenName == "mode_selection_screen" && Globals.CurrTutorialState == eTutorialStates.MODESEL_FORCE_INTRO) {
				obj_ModeSelectionscreenNew.ShowQuitConfirmationPopup ();
			}  else if (CurrentScreenName == "mode_selection_screen") {
				obj_ModeSelectionscreenNew.HandleBackKey ();
			} else if (CurrentScreenName == "ByorPrefightScreen") {
				obj_ByorPrefightScreen.HandleBackKey ();
			} else if (CurrentScreenName == "challenge_reward_screen") {
				obj_ChRewardScreen.HandleBackKey (false);
			} else {
				BackButtonPress ();
			}
		}
	}
	
	
	public void SetTimeScale(int val)
	{
		Time.timeScale = val;
	}
	
	
	public void ShowScreen(string strScreenName, bool hideCurrentScreen = true)
	{
		if (Debug.isDebugBuild) {
			Debug.Log ("### hideCurrentScreen : " + hideCurrentScreen);
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("### strScreenName : " + strScreenName + "### CurstrScreenName : " + m_strCurrentScreenName + " ### m_strPreviousScreenName : " + m_strPreviousScreenName);
		}
		
		if (hideCurrentScreen)
		{
			HideCurrentScreen ();
		}

		Globals.LastScreenInfo.CurrentScreen = strScreenName;

		obj_UserDataScreen.ShowBackButton();
		obj_UserDataScreen.ShowAddCashCoinButton ();
		obj_UserDataScreen.ActiveAchievementButton ();

		obj_UserDataScreen.EnableBatteryTapButton ();

		obj_UserDataScreen.ActivateGachaInventoryBtn ();

		m_strPreviousScreenName = m_strCurrentScreenName;
		switch(strScreenName)
		{
		case "upgrade_internal_parts_new":
			m_strCurrentScreenName = "upgrade_internal_parts_new";
			ActivateArenaCam();
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_NewUpgradeScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			m_objCurrentScreen = obj_NewUpgradeScreen;
			break;
		case "title_screen":
			m_strCurrentScreenName = "title_screen";
			ActivateArenaCam();
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_TitleScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_UserDataScreen.HideBackButton();
			m_objCurrentScreen = obj_TitleScreen;
			break;
		case "new_owned_robot_screen":
			m_strCurrentScreenName = "new_owned_robot_screen";
			ActivateArenaCam();
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_NewOwnedRobotScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			m_objCurrentScreen = obj_NewOwnedRobotScreen;
			break;
		case "mode_selection_screen":
			m_strCurrentScreenName = "mode_selection_screen";
			ActivateArenaCam();
			if (Debug.isDebugBuild) {
				Debug.Log ("ScreenNames.MODE_SELECTION_SCREEN  )))))))))))))))))))))))))))))))))))))))))))))");
			}
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_ModeSelectionscreenNew.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			m_objCurrentScreen = obj_ModeSelectionscreenNew;
			break;
		case "CareerScreen":
			m_strCurrentScreenName = "CareerScreen";
			ActivateArenaCam();
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_CareerScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			m_objCurrentScreen = obj_CareerScreen;
			break;
		case "options_screen":
			m_strCurrentScreenName = "options_screen";
			ActivateOtherCam();
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_OptionsScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			m_objCurrentScreen = obj_OptionsScreen;
			break;
		case "rewardscreen_update":
			m_strCurrentScreenName = "rewardscreen_update";
			ActivateOtherCam();
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_Rewardscreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_UserDataScreen.HideBackButton();
			obj_UserDataScreen.DisableAddCashCoinButton ();
			m_objCurrentScreen = obj_Rewardscreen;
			break;
		case "gamecenterpopup":
			m_strCurrentScreenName = "gamecenterpopup";
			ActivateOtherCam();
			obj_GameCenterScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_UserDataScreen.HideScreen();
			m_objCurrentScreen = obj_GameCenterScreen;
			break;
		case "gacha_inventory_screen":
			m_strCurrentScreenName = "gacha_inventory_screen";
			ActivateOtherCam();
			obj_GachaInventoryScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			m_objCurrentScreen = obj_GachaInventoryScreen;
			obj_UserDataScreen.DisableGachaInventoryBtn ();
			obj_UserDataScreen.DisableInboxBtn();
			break;
		case "daily_reward_screen":
			m_strCurrentScreenName = "daily_reward_screen";
			ActivateOtherCam ();
			obj_DailyRewardScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_UserDataScreen.HideScreen ();
			m_objCurrentScreen = obj_DailyRewardScreen;
			break;
		case "CalendarScreen":
			m_strCurrentScreenName = "CalendarScreen";
			ActivateOtherCam();
			obj_CalendarScreen.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_UserDataScreen.HideScreen ();
			m_objCurrentScreen = obj_CalendarScreen;
			break;
		case "paint_shop_screen":
			m_strCurrentScreenName = "paint_shop_screen";
			ActivateArenaCam();
			obj_PaintShopScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			m_objCurrentScreen = obj_PaintShopScreen;
			break;
		case "NewPartsSelectionScreen":
			m_strCurrentScreenName = "NewPartsSelectionScreen";
			ActivateArenaCam();
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			m_objNewPartsSelScreen.ShowScreen(0,0);
			m_objCurrentScreen = m_objNewPartsSelScreen;
			break;
		case "CraftingScreen":
			m_strCurrentScreenName = "CraftingScreen";
			ActivateArenaCam();
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			m_objCraftingScreen.ShowScreen(0,0);
			m_objCurrentScreen = m_objCraftingScreen;
			break;
		case "AnimationsSelectionScreen":
			m_strCurrentScreenName = "AnimationsSelectionScreen";
			ActivateArenaCam();
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			m_objAnimsSelScreen.ShowScreen(0,0);
			m_objCurrentScreen = m_objAnimsSelScreen;
			break;
		case "BYORShowCaseScreen":
			m_strCurrentScreenName = "BYORShowCaseScreen";
			ActivateArenaCam();
			obj_UserDataScreen.HideScreen ();
			m_objBYORShowCaseScreen.ShowScreen(0,0);
			m_objCurrentScreen = m_objBYORShowCaseScreen;
			break;
		case "LegendRobotSelectionScreen":
			m_strCurrentScreenName = "LegendRobotSelectionScreen";
			ActivateArenaCam();
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_LegendRobotSelScreen.ShowScreen(0,0);
			m_objCurrentScreen = obj_LegendRobotSelScreen;
			break;
		case "ByorPrefightScreen":
			m_strCurrentScreenName = "ByorPrefightScreen";
			ActivateOtherCam();
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_ByorPrefightScreen.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			m_objCurrentScreen = obj_ByorPrefightScreen;
			break;
		case "challenge_mode_selection":
		case "challenge_screen_new":
		case "challenge_fights_screen":
		case "challenge_reward_screen":
			ShowChallengesScreen (strScreenName);
			break;
		case "inboxscreen":
			m_strCurrentScreenName = "inboxscreen";
			ActivateOtherCam();
			obj_InboxScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_UserDataScreen.ShowScreen (Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
			obj_UserDataScreen.DisableInboxBtn();
			obj_UserDataScreen.DisableGachaInventoryBtn();
			m_objCurrentScreen = obj_InboxScreen;
			break;
		}
			
		Globals.LastScreenInfo.Index = 0;
		Globals.LastScreenInfo.SubIndex = 0;
		
		GetAddTimeInterval ();

		Globals.SetAdTime();
	}

	/// <summary>
	///  Hides robot based Screens without disabling cam
	/// </summary>
	public void HideScreen(string screenName)
	{
		switch (screenName) 
		{
		case "challenge_mode_selection": 
		{
			obj_ChallengeModeSelection.HideScreen ();
		}
			break;
		case "challenge_screen_new": 
		{
			obj_ChallengesScreen.HideScreen();
		}
			break;
		case "challenge_fights_screen": 
		{
			obj_ChFightsScreen.HideScreen();
		}
			break;
		case "challenge_reward_screen": 
		{
			obj_ChRewardScreen.HideScreen();
		}
			break;
		}
	}

	private void HideALLScreen()
	{
		obj_UserDataScreen.HideScreen();
		obj_NewUpgradeScreen.HideScreen();
		obj_TitleScreen.HideScreen();
		obj_ModeSelectionscreenNew.HideScreen();
		obj_CareerScreen.HideScreen();
		obj_OptionsScreen.HideScreen();			
		obj_Rewardscreen.HideScreen();
		obj_AchievementPopUp.HideScreen();
		obj_DailyChallengePopUp.HideScreen();
		obj_DailyChallenge_RewardsPopUp.HideScreen();
		obj_LocalPushRewardPopUp.HideScreen ();
		obj_TimeBasedChallengePopup.HideScreen ();
		obj_LevelUpPopUpScreen.HideScreen();
		obj_GameCenterScreen.HideScreen();
		obj_GenericPanel.HideScreen();
		obj_TappableBuffPopUpScreen.HideScreen ();
		obj_FreeCoinPopup.HideScreen ();
		obj_TierRewardPopUp.HideScreen ();
		obj_FightWarningPopUpScreen.HideScreen ();
		obj_RewardBoxPopup.HideScreen ();
		obj_CMinistorePopUpScreen.HideScreen ();
		obj_GachaInventoryScreen.HideScreen ();
		obj_DailyRewardScreen.HideScreen ();
		obj_CalendarScreen.HideScreen ();
		obj_PaintShopScreen.HideScreen ();
		obj_NewOwnedRobotScreen.HideScreen ();
		m_objTierSelectionScreen.HideScreen ();
		m_objNewPartsSelScreen.HideScreen ();
		m_objCraftingScreen.HideScreen ();
		m_objAnimsSelScreen.HideScreen ();
		m_objBYORShowCaseScreen.HideScreen ();
		m_objRecordRobotVOScreen.HideScreen ();
		obj_LegendRobotSelScreen.HideScreen(); 
		obj_ByorPrefightScreen.HideScreen ();
		obj_ChallengeModeSelection.HideScreen ();
		obj_ChallengesScreen.HideScreen();
		obj_ChFightsScreen.HideScreen();
		obj_ChRewardScreen.HideScreen();
		obj_ByorStarterpackPopUp.HideScreen();
		obj_WatchVideoPopup.HideScreen();
		obj_AdMonetizationRewardPopup.HideScreen();
		obj_ContextualOfferPoup.HideScreen ();

		obj_TagModeUnlockPopup.HideScreen ();

		obj_ElementConversionPopup.HideScreen ();

		obj_ElementInfoPopup.HideScreen ();
		obj_ShortOfModulesInfoPopup.HideScreen ();

		obj_RPSComparisonPopup.HideScreen();

		obj_InstantConversionPopup.HideScreen ();
		obj_ExclusiveRobotAbilityPopup.HideScreen ();
		obj_TitleOfferPopup.HideScreen ();

		obj_RobotDuplicationPopup.HideScreen ();

		obj_PBSyncPopup.HideScreen ();

		obj_NewsFeedScreen.HideScreen();
		obj_InboxScreen.HideScreen();
		obj_CommunicationPopup.HideScreen();
		obj_FullUpgradeBYORPopup.HideScreen ();
		obj_FullUpgradeAchievedBYORPopup.HideScreen ();
		obj_FullUpgradeLEGENDPopup.HideScreen ();
		obj_FullUpgradeAchievedLEGENDPopup.HideScreen ();

		obj_PVPLoginScreen.HideScreen();
		obj_PVPPleaseWaitScreen.HideScreen();
		obj_PVPWelcomebackPopup.HideScreen();
		obj_PVPReturningUserScreen.HideScreen();

		obj_DailyChallengeMilestonePopup.HideScreen();
	}
	
	private void HideCurrentScreen()
	{
		if (m_objCurrentScreen != null) {
            m_objCurrentScreen.HideScreen();
		}
	}

	/// <summary>
	///  Call when util state is changed. so hidecurrent screen won't hide new screen
	/// </summary>	
	public void ClearCurrentScreen()
	{
		m_objCurrentScreen = null;
	}
	
	public void BackButtonPress()
	{
		string strBackScreenName = m_objCurrentScreen.GetBackScreenName();
		if(strBackScreenName != "NONE")
		{
			ShowScreen(strBackScreenName);
		}else
		{
			eController contoller = (eController)(Globals.LastScreenInfo.Contoller);
			switch(contoller)
			{
				case eController.MENU_CONTROLLER:
				{
					switch(m_strCurrentScreenName)
					{
						case "BYORShowCaseScreen":
						{
							m_objBYORShowCaseScreen.HandleBackKey();
                        }
                        break;
						
						case "upgrade_internal_parts_new":
						{
							obj_NewUpgradeScreen.HandleBackKey ();
                        }
                        break;
						
						case "LegendRobotSelectionScreen":
						{
							obj_LegendRobotSelScreen.HandleBackKey();
						}
						break;
					
						case "paint_shop_screen":
						{
							obj_PaintShopScreen.HandleBackKey ();
                        }
                        break;
						
						case "AnimationsSelectionScreen":
						{
							m_objAnimsSelScreen.HandleBackKey();
						}
						break;
												
						case "NewPartsSelectionScreen":
						{
							m_objNewPartsSelScreen.HandleBackKey();
						}
						break;
					}
				}
				break;
			}
		}		
	}


	private void Test_InitLevelData()
	{
		if(Debug.isDebugBuild)
			Debug.Log("Test_InitLevelData");
	}
	
	private void Test_UPDateLevelDate()
	{	
	}

	public void UpdateUserDataOnScreen()
	{
		if(obj_UserDataScreen != null)
		{
			obj_UserDataScreen.UpdateScreen();
		}
	}
}
