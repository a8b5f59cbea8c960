/*
 * Runs the in-app purchase scene. It holds the screen and popup components that the rest of this
 * partial class creates, and sends the back action either to a contextual offer popup or to the
 * Loading scene. ShowCustomPopUp and HideCustomPopUp keep Globals.bIsCustomPopUpActive and
 * currentPopUpType in step, and the back-key handling reads both to decide what Escape closes.
 * Both exits from the scene write the target scene name to Globals.NextLeveltoLoad and then load
 * "Loading", so the name must be set before that load call.
 */
using UnityEngine;
using System;
using ZalreLia.Purchasing;
using SecureData;

/// <summary>
/// Screen : InAPPController      
/// </summary>
public sealed partial class InAppController : MonoBehaviour 
{
	//=================================================================================
	// Camera
	//=================================================================================
	private Camera m_camRobotDealer;
	private Camera m_camGarage;
	private Camera m_camOther;
	//=================================================================================
	// Holders
	//=================================================================================
	private Transform m_transUserData;
	private Transform m_transRobotDuplication;
	private Transform m_transInAppScreen;
	private Transform m_transLoadingScreen;
	private Transform m_transScrollPanelScreen;
	private Transform m_transAchievementPopUp;
	private Transform m_transHOFPopUp;
	private Transform m_transLevelUpScreen;
	private Transform m_transContextualPopup;

	//=====================================================================================
	// Objects
	//=====================================================================================

	private UserDataScreen		    	obj_UserDataScreen    	   = null ;
	/// <summary>
	/// These component handles are filled from prefab instances in Awake. Most methods below call
	/// them without a null check, so those methods must not run before Awake has finished.
	/// </summary>
	private RobotDuplicationPopUp       obj_mRobotDuplicationPopUp = null ;
	public  InAppScreen 	    		obj_InAppScreen	      	   = null ;
	private AchievementPopUp    		obj_AchievementPopUp       = null ;
	private LevelUpPopUpScreen          obj_LevelUpPopUpScreen     = null ;
	private ContextualOfferPoup			obj_ContextualOfferPopup    = null ;

	public UIButton m_objScrollPanel_UpArrow 	   = null;
	public UIButton m_objScrollPanel_DownArrow 	   = null;
	
	
	
	private MusicController MusicControlHandle;
	private SoundManager SoundMangerHandle;
	
	/// <summary>
	/// Initial screen to load
	/// </summary>

	public string m_strCurrentScreen 			   = ScreenNames.INAPP; //"inapp_screen"
	/// <summary>
	/// NONE means no custom popup is open. HandleBackKey reads this value to choose which popup
	/// Escape closes.
	/// </summary>
	public ePopupType currentPopUpType			   = ePopupType.NONE;
	
	/// <summary>
	/// These values match the GameObject names given to instantiated prefabs, so name-based lookups
	/// such as GetAllScreenHandler's switch can find the children.
	/// </summary>
	protected class ScreenNames
	{
		public const string NONE 		 = "NONE";
		public const string USERDATA     = "userdata" ;
		public const string INAPP	     = "inapp_screen";
		public const string ACHIVEMENT_POPUP    = "AchievementPopUp";
		public const string HOF_POPUP     = "hof_popup_screen";
		public const string LEVEL_UP_POPUP     = "level_up_popup_screen";
		
		
	}



	/// <summary>
	/// A non-null result for an IAP-section offer with a wallet-balance condition shows the offer
	/// popup, and the scene is not left. Otherwise Globals.LastScreenInfo.Contoller picks the scene
	/// to return to, with Menu3Dscene as the fallback. Progression data is uploaded before the
	/// switch to Loading.
	/// </summary>
	public void BackButtonPress()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("In App Controller BAck ");
		}
		if (ContextualOffersHandler.Instance.IsOfferAvailable (ePlacement.IAP_SECTION, eConditionType.WALLET_BALANCE) != null) {
			ShowCustomPopUp (ePopupType.CONTEXTUAL_OFFER_POPUP);
		} else {
			Globals.eCurrLoadingType = eLoadingType.LOADING5;
			if(Globals.LastScreenInfo.Contoller == (int)EnumGameScene.PROFILE_SCENE){
				Globals.NextLeveltoLoad = "ProfileScene";
			}
			else if(Globals.LastScreenInfo.Contoller == (int)EnumGameScene.ARENA_SCENE){
				Globals.NextLeveltoLoad = "byor_arena";
			}
			else if(Globals.LastScreenInfo.Contoller == (int)EnumGameScene.TAG_TEAM_SCENE){
				Globals.NextLeveltoLoad = "TagTeamScene";
			}
			else if(Globals.LastScreenInfo.Contoller == (int)EnumGameScene.LIVE_EVENTS_SCENE)
			{
				Globals.NextLeveltoLoad = "LiveEventsScene";
			}
			else if(Globals.LastScreenInfo.Contoller == (int)EnumGameScene.PVP_SCENE)
			{
				Globals.NextLeveltoLoad = "PVPScene";
			}
			else{
				
				Globals.NextLeveltoLoad = "Menu3Dscene";
			}
			Globals.UploadProgressionData();
			Application.LoadLevel("Loading");
		}

	}
	void OnApplicationPause (bool pause)
	{
	}
	public void UpdateUserDataOnScreen ()
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("MyRobotScreenRobotClicked");
		}

		// The user-data screen is optional here; if it is missing, the refresh is skipped.
		if(obj_UserDataScreen!=null)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("MyRobotScreenRobotClickedNOT NULL");
			}

			obj_UserDataScreen.UpdateScreen();
		}
	}

	public UserDataScreen UserDataScreenObject
	{
		get{return obj_UserDataScreen;}
	}

	/// <summary>
	/// The popup is shown at the index and sub-index stored in Globals.LastScreenInfo before the
	/// banner animation for the given achievement starts.
	/// </summary>
	public void RunAnimation(eAchievement eCurrentAchievement)
	{
		obj_AchievementPopUp.ShowScreen(Globals.LastScreenInfo.Index,Globals.LastScreenInfo.SubIndex);
		obj_AchievementPopUp.RunBannerAnim(eCurrentAchievement);
	
	}

	public void ShowScrollPanelBg ()
	{
	}

	public void HideScrollPanelBg ()
	{
	}

	/// <summary>
	/// Records this controller as the last one before leaving. The loading style depends on
	/// tournament tier: tier 3 or higher gives LOADING3, and tier 2 gives LOADING9.
	/// </summary>
	public void ShowProfileScreen ()
	{
		Globals.LastScreenInfo.Contoller = (int)EnumGameScene.INAPP_CONTROLLER;
		if(Tournament.Instance.CurrentProgressedTier>2)
			Globals.eCurrLoadingType = eLoadingType.LOADING3;
		else
			Globals.eCurrLoadingType = eLoadingType.LOADING9;

		Globals.NextLeveltoLoad = "ProfileScene";
		Application.LoadLevel ("Loading");
	}
	public void UpdateBatteryImage() {
		obj_UserDataScreen.UpdateBatteryImage ();
	}

	/// <summary>
	/// The flag and type are recorded for every type, including HOF_ACHIEVED and types with no case
	/// here. A later Escape then goes through HideCustomPopUp even when nothing was shown.
	/// </summary>
	public void ShowCustomPopUp(ePopupType type)
	{
		Globals.bIsCustomPopUpActive = true;
		currentPopUpType=type;

		switch(type)
		{
		case ePopupType.HOF_ACHIEVED :
			break;
		case ePopupType.ROBOT_DUPLICATION_POPUP :
			obj_mRobotDuplicationPopUp.ShowScreen();
			break;
		case ePopupType.CONTEXTUAL_OFFER_POPUP :
			obj_ContextualOfferPopup.ShowScreen();
			break;
				
		}
	
	}

	/// <summary>
	/// The flag is cleared and the type reset for any argument. The battery, Facebook gift and
	/// module popups belong to the user-data screen, so their hiding is passed on to it.
	/// </summary>
	public void HideCustomPopUp(ePopupType type)
	{
		Globals.bIsCustomPopUpActive = false;
		currentPopUpType = ePopupType.NONE;

		switch(type)
		{
		case ePopupType.BATTERY :
			obj_UserDataScreen.HideBatteryPopUp();
			break;
		case ePopupType.FACEBOOK_GIFT :
			obj_UserDataScreen.HideFacebookGiftPopUp();
			break;
		case ePopupType.MODULE :
			obj_UserDataScreen.HideModulePopUp();
			break;
		case ePopupType.ROBOT_DUPLICATION_POPUP :
			obj_mRobotDuplicationPopUp.HideScreen();
			break;
		case ePopupType.CONTEXTUAL_OFFER_POPUP :
			obj_ContextualOfferPopup.HideScreen();
			break;
		case ePopupType.COMMUNICATION_POPUP:
			break;
		}

	}

	public void ShowLevelUpPopup()
	{
		obj_LevelUpPopUpScreen.ShowScreen();
	}

	public void HideLevelUpPopup()
	{
		obj_LevelUpPopUpScreen.HideScreen();
	}

	/// <summary>
	/// Only COMMUNICATION_POPUP has an effect: it disables the inbox button whatever enable is.
	/// Other types, or a missing user-data screen, do nothing.
	/// </summary>
	public void EnableDisableUserDataIcons(ePopupType type, bool enable)
	{
		if(obj_UserDataScreen != null)
		{
			switch(type)
			{
				case ePopupType.COMMUNICATION_POPUP:
					obj_UserDataScreen.DisableInboxBtn ();
					break;
			}
		}
	}
}// class
