/*
 * Builds and runs the PvP menu UI. On Start it instantiates the screen and popup prefabs it uses
 * under this object, hides them, and then starts the theme music, the async multiplayer controller
 * and in-app purchase setup. ShowScreen keeps exactly one main screen active in m_objCurrentScreen
 * and sets up the shared user-data bar for it, while the Escape key and BackButtonPress walk back
 * through screens and popups. Custom popups are tracked in two slots, currentPopUpType and
 * previousPopUpType, together with Globals.bIsCustomPopUpActive. Connectivity and server-error
 * callbacks show popups that either retry or reload the mode-selection menu through the Loading
 * scene, and currency-spend events award XP.
 */
using System;
using RG_Async;
using UnityEngine;

public class PVPUIController : MonoBehaviour
{
	/// <summary>
	/// The main screen shown by the last recognised ShowScreen call. It is hidden when the next
	/// switch happens, and it is asked for its back target by BackButtonPress.
	/// </summary>
	private IScreen m_objCurrentScreen;

	[HideInInspector]
	public string sCurrentScreen = "NONE";

	[HideInInspector]
	public string sPrevScreen = "mode_selection_screen";

	[HideInInspector]
	public ePopupType currentPopUpType = ePopupType.NONE;

	[HideInInspector]
	public ePopupType previousPopUpType = ePopupType.NONE;

	private MusicController MusicControlHandle;

	private SoundManager SoundMangerHandle;

	/// <summary>
	/// Assigned in InitScreen by finding the scene object named "inapp_purchase".
	/// </summary>
	public InappPurchase m_InappPurchase;

	/// <summary>
	/// Each Transform field below is filled by GetAllScreenHandler with its instantiated prefab,
	/// paired with the component field of the matching screen.
	/// </summary>
	private Transform m_transUserData;

	private Transform m_transGenericPanel;

	private Transform m_transAchievementPopUp;

	private Transform m_transCMinistorePopUp;

	private Transform m_transContextualOfferPoup;

	private Transform m_transRobotDuplicationPoup;

	private Transform m_transLocalPushNotiPopUp;

	private Transform m_transRewardBoxPopup;

	private Transform m_transTappableBuffPopUpScreen;

	private Transform m_transGachaInventoryScreen;

	private Transform m_transPVPLeagueSelectionScreen;

	private Transform m_transPVPRobotSelectionScreen;

	private Transform m_transPVPResultScreen;

	private Transform m_transPVPOpponentSelectionScreen;

	private Transform m_transPVPPrefightScreen;

	private Transform m_transModStorePopup;

	private Transform m_transPotionsStorePopup;

	private Transform m_transPVPPleaseWaitPopup;

	private Transform m_transPVPRewardPopup;

	private Transform m_transRobotOfferPopup;

	private Transform m_transFreeCoinsPopup;

	private Transform m_transLevelUpScreen;

	private Transform m_transInboxScreen;

	/// <summary>
	/// Components cached from the instantiated prefabs. The public ones are reachable by other
	/// scripts through this controller.
	/// </summary>
	private UserDataScreen m_objUserDataScreen;

	private GenericPanelScreen m_objGenericPanel;

	private AchievementPopUp obj_AchievementPopUp;

	private ContextualMinistorePopupScreen m_objCMinistorePopUpScreen;

	private ContextualOfferPoup m_objContextualOfferPoup;

	private RobotDuplicationPopUp m_objRobotDuplicationPoup;

	private LocalPushRewardPopUp obj_LocalPushRewardPopUp;

	private RewardBoxPopup obj_RewardBoxPopup;

	private TappableBuffPopUpScreen m_objTappableBuffPopUpScreen;

	/// <summary>
	/// Instantiated first in GetAllScreenHandler. It is the only instantiated screen that
	/// HideALLScreen leaves alone.
	/// </summary>
	public PopupMessageScreen obj_PopupMessageScreen;

	private GachaInventoryScreen obj_GachaInventoryScreen;

	public PVPLeagueSelectionScreen m_objPVPLeagueSelectionScreen;

	public PVPRobotSelectionScreen m_objPVPRobotSelectionScreen;

	public PVPResultScreen m_objPVPResultScreen;

	public PVPOpponentSelectionScreen m_objPVPOpponentSelectionScreen;

	private PVPPrefightScreen m_objPVPPrefightScreen;

	private ModStorePopup m_objModStorePopup;

	private PotionsStorePopup m_objPotionsStorePopup;

	private PVP_PleaseWait_Screen m_objPleaseWaitPopup;

	private PvPLeagueRewardPopup m_objPvpRewardPopup;

	private RobotOfferPopup m_objRobotOfferPopup;

	private FreeCoinPopup obj_FreeCoinPopup;

	private LevelUpPopUpScreen obj_LevelUpPopUpScreen;

	public InBoxScreen obj_InboxScreen;

	/// <summary>
	/// Empty. All setup happens in Start, so other objects' Awake calls have already run before the
	/// screens are built.
	/// </summary>
	private void Awake()
	{
	}

	private void Start()
	{
		// Time.timeScale persists across scene loads, so it is reset here to make this scene run
		// at normal speed whatever the previous scene left.
		Time.timeScale = 1f;
		// The screens must exist before the queued HideALLScreen and InitScreen run, because both
		// dereference the cached components.
		GetAllScreenHandler();
		AsyncController.Instance.SetPvpUIHandle();
		// Both calls are deferred rather than run inline. HideALLScreen is queued before
		// InitScreen, and both run after Start returns.
		Invoke("HideALLScreen", 0f);
		Invoke("InitScreen", 0f);
		// The local-push reward check waits half a second, after the screens have been hidden and
		// initialised.
		Invoke("CheckForRewardLocalPushNotification", 0.5f);
		NativeIndicator.Instance.Hide();
		// Frees assets no longer referenced, such as those left over from the scene that was
		// loaded before.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Each prefab under menu_scene_prefab goes through the same steps: it is loaded with
	/// AssetBundles.LoadResource, instantiated, parented to this transform, renamed, and its
	/// transform and component are cached. Overlay popups get local z 3.25, most screens get zero,
	/// and two of them keep their instantiated position.
	/// </summary>
	private void GetAllScreenHandler()
	{
		GameObject resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/popup_message_screen"));
		// Assigning transform.parent keeps the world position. popup_message_screen and userdata
		// never set localPosition, so they stay where instantiation placed them.
		resource.transform.parent = base.transform;
		resource.name = "popup_message_screen";
		obj_PopupMessageScreen = resource.GetComponent<PopupMessageScreen>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/userdata"));
		resource.transform.parent = base.transform;
		resource.name = "userdata";
		m_transUserData = resource.transform;
		m_objUserDataScreen = m_transUserData.GetComponent<UserDataScreen>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/genericbg_panel"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		resource.name = "genericbg_panel";
		m_transGenericPanel = resource.transform;
		m_objGenericPanel = m_transGenericPanel.GetComponent<GenericPanelScreen>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/AchievementPopUp"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		resource.name = "AchievementPopUp";
		m_transAchievementPopUp = resource.transform;
		obj_AchievementPopUp = m_transAchievementPopUp.GetComponent<AchievementPopUp>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ContextualMinistorePopupScreen"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		resource.name = "ContextualMinistorePopupScreen";
		m_transCMinistorePopUp = resource.transform;
		m_objCMinistorePopUpScreen = m_transCMinistorePopUp.GetComponent<ContextualMinistorePopupScreen>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ContextualOfferPoup"));
		resource.transform.parent = base.transform;
		// Local z 3.25 is shared with the other overlay popups (robot duplication, local push, mod
		// store, potions store, please-wait, league reward, robot offer), which places them at a
		// different depth from the screens set to zero.
		resource.transform.localPosition = new Vector3(0f, 0f, 3.25f);
		resource.name = "ContextualOfferPoup";
		m_transContextualOfferPoup = resource.transform;
		m_objContextualOfferPoup = m_transContextualOfferPoup.GetComponent<ContextualOfferPoup>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RobotDuplicationPopUp"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = new Vector3(0f, 0f, 3.25f);
		resource.name = "RobotDuplicationPopUp";
		m_transRobotDuplicationPoup = resource.transform;
		m_objRobotDuplicationPoup = m_transRobotDuplicationPoup.GetComponent<RobotDuplicationPopUp>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/LocalPushRewardPopUp"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = new Vector3(0f, 0f, 3.25f);
		resource.name = "LocalPushRewardPopUp";
		m_transLocalPushNotiPopUp = resource.transform;
		obj_LocalPushRewardPopUp = m_transLocalPushNotiPopUp.GetComponent<LocalPushRewardPopUp>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RewardBoxPopup"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		// The GameObject name starts in lowercase, unlike the prefab path, so any lookup by name
		// must use "rewardBoxPopup".
		resource.name = "rewardBoxPopup";
		m_transRewardBoxPopup = resource.transform;
		obj_RewardBoxPopup = m_transRewardBoxPopup.GetComponent<RewardBoxPopup>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/tappableBuffPopUpScreen"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		resource.name = "tappableBuffPopUpScreen";
		m_transTappableBuffPopUpScreen = resource.transform;
		m_objTappableBuffPopUpScreen = m_transTappableBuffPopUpScreen.GetComponent<TappableBuffPopUpScreen>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/gacha_inventory_screen"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		resource.name = "gacha_inventory_screen";
		m_transGachaInventoryScreen = resource.transform;
		obj_GachaInventoryScreen = m_transGachaInventoryScreen.GetComponent<GachaInventoryScreen>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/PVPLeagueSelectionScreen"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		resource.name = "PVPLeagueSelectionScreen";
		m_transPVPLeagueSelectionScreen = resource.transform;
		m_objPVPLeagueSelectionScreen = m_transPVPLeagueSelectionScreen.GetComponent<PVPLeagueSelectionScreen>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/PVPRobotSelectionScreen"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		resource.name = "PVPRobotSelectionScreen";
		m_transPVPRobotSelectionScreen = resource.transform;
		m_objPVPRobotSelectionScreen = m_transPVPRobotSelectionScreen.GetComponent<PVPRobotSelectionScreen>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/PVPResultScreen"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		resource.name = "PVPResultScreen";
		m_transPVPResultScreen = resource.transform;
		m_objPVPResultScreen = m_transPVPResultScreen.GetComponent<PVPResultScreen>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/PVPOpponentSelectionScreen"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		resource.name = "PVPOpponentSelectionScreen";
		m_transPVPOpponentSelectionScreen = resource.transform;
		m_objPVPOpponentSelectionScreen = m_transPVPOpponentSelectionScreen.GetComponent<PVPOpponentSelectionScreen>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/PVPPrefightScreen"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		resource.name = "PVPPrefightScreen";
		m_transPVPPrefightScreen = resource.transform;
		m_objPVPPrefightScreen = m_transPVPPrefightScreen.GetComponent<PVPPrefightScreen>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ModStorePopup"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = new Vector3(0f, 0f, 3.25f);
		resource.name = "ModStorePopup";
		m_transModStorePopup = resource.transform;
		m_objModStorePopup = m_transModStorePopup.GetComponent<ModStorePopup>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/PotionsStorePopup"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = new Vector3(0f, 0f, 3.25f);
		resource.name = "PotionsStorePopup";
		m_transPotionsStorePopup = resource.transform;
		m_objPotionsStorePopup = m_transPotionsStorePopup.GetComponent<PotionsStorePopup>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/pvp_pleasewait_screen"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = new Vector3(0f, 0f, 3.25f);
		// Renamed to "PVP_PleaseWait_Popup", which differs from the prefab path
		// "pvp_pleasewait_screen".
		resource.name = "PVP_PleaseWait_Popup";
		m_transPVPPleaseWaitPopup = resource.transform;
		m_objPleaseWaitPopup = m_transPVPPleaseWaitPopup.GetComponent<PVP_PleaseWait_Screen>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/PvPLeagueRewardPopup"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = new Vector3(0f, 0f, 3.25f);
		resource.name = "PvPLeagueRewardPopup";
		m_transPVPRewardPopup = resource.transform;
		m_objPvpRewardPopup = m_transPVPRewardPopup.GetComponent<PvPLeagueRewardPopup>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/inboxscreen"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		resource.name = "inboxscreen";
		m_transInboxScreen = resource.transform;
		obj_InboxScreen = m_transInboxScreen.GetComponent<InBoxScreen>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RobotOfferPopup"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = new Vector3(0f, 0f, 3.25f);
		resource.name = "RobotOfferPopup";
		m_transRobotOfferPopup = resource.transform;
		m_objRobotOfferPopup = m_transRobotOfferPopup.GetComponent<RobotOfferPopup>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/free_coins_popup"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		resource.name = "free_coins_popup";
		m_transFreeCoinsPopup = resource.transform;
		obj_FreeCoinPopup = m_transFreeCoinsPopup.GetComponent<FreeCoinPopup>();
		resource = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/level_up_popup_screen"));
		resource.transform.parent = base.transform;
		resource.transform.localPosition = Vector3.zero;
		resource.name = "level_up_popup_screen";
		m_transLevelUpScreen = resource.transform;
		obj_LevelUpPopUpScreen = m_transLevelUpScreen.GetComponent<LevelUpPopUpScreen>();
		// The music and sound handles are looked up by scene object name only when not already
		// set. Each stays null if no object with that exact name exists.
		if (MusicControlHandle == null)
		{
			GameObject gameObject = GameObject.Find("MusicController");
			if (gameObject != null)
			{
				MusicControlHandle = gameObject.GetComponent<MusicController>();
			}
		}
		if (SoundMangerHandle == null)
		{
			GameObject gameObject2 = GameObject.Find("SoundManager");
			if (gameObject2 != null)
			{
				SoundMangerHandle = gameObject2.GetComponent<SoundManager>();
			}
		}
	}

	/// <summary>
	/// Starts the theme music, then starts the async controller if InternetCheker reports a
	/// connection. With no connection it shows a retry/OK popup: retry runs OnErrorRetry, which
	/// calls this method again, and OK runs OnServerErrorOkButton, which leaves for mode selection.
	/// In-app setup follows in both cases.
	/// </summary>
	private void InitScreen()
	{
		MusicControlHandle.Play(eMusicType.THEME_MUSIC);
		if (InternetCheker.bInternetAvailable)
		{
			AsyncController.Instance.Init();
		}
		else
		{
			obj_PopupMessageScreen.ShowRetryPopUpMessage(NotifyPopUp.NOTIFY_RETRY_CANCEL, BaseScreen.GetValueText("pvp_no_internet_common_header"), BaseScreen.GetValueText("no_internet_msg"), BaseScreen.GetValueText("retry_btn_text"), BaseScreen.GetValueText("ok_text"), OnErrorRetry, OnServerErrorOkButton);
		}
		// flag records whether this call created the inapp_framework object, so that InitAndroid
		// runs only for a fresh instance and not for one that already exists in the scene.
		bool flag = false;
		GameObject gameObject = null;
		gameObject = GameObject.Find("inapp_framework");
		if (gameObject == null)
		{
			flag = true;
			// Loaded with Resources.Load, not AssetBundles, unlike the screen prefabs.
			gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("sdk_prefabs/inapp_framework", typeof(GameObject)));
		}
		m_InappPurchase = GameObject.Find("inapp_purchase").GetComponent<InappPurchase>();
		if (Utility.CheckInternetConnection())
		{
			// The pending menu purchase is cleared only when Utility.CheckInternetConnection
			// succeeds.
			Globals.inappToBuyFromMenu = string.Empty;
			if (Globals.IsBillingAvailable)
			{
			}
		}
		if (flag)
		{
			m_InappPurchase.InitAndroid();
		}
		// Instantiate adds "(Clone)" to the name. Restoring "inapp_framework" lets the
		// GameObject.Find above locate this object on a later call, so flag stays false and
		// InitAndroid is not repeated.
		gameObject.name = "inapp_framework";
	}

	/// <summary>
	/// Records the previous and new names, hides the old current screen, stores the name in
	/// Globals.LastScreenInfo and shows the generic background, then sets up the user-data bar and
	/// shows the named screen. For an unknown name the old screen is still hidden and the
	/// background shown, but m_objCurrentScreen keeps pointing at the hidden screen while
	/// sCurrentScreen holds the unknown name.
	/// </summary>
	public void ShowScreen(string strScreenName)
	{
		sPrevScreen = sCurrentScreen;
		sCurrentScreen = strScreenName;
		// Null only before the first recognised screen has been shown.
		if (m_objCurrentScreen != null)
		{
			m_objCurrentScreen.HideScreen();
		}
		Globals.LastScreenInfo.CurrentScreen = strScreenName;
		m_objGenericPanel.ShowScreen(0);
		switch (strScreenName)
		{
		// Gacha inventory turns off the bar's gacha-inventory, inbox, achievement and store
		// buttons, while the PvP screens turn gacha, achievements and store back on.
		case "gacha_inventory_screen":
			m_objUserDataScreen.ShowScreen(0);
			m_objUserDataScreen.DisableGachaInventoryBtn();
			m_objUserDataScreen.DisableInboxBtn();
			m_objUserDataScreen.DeactivateAchievementButton();
			m_objUserDataScreen.SetStoreButton(false);
			m_objUserDataScreen.ShowBackButton();
			obj_GachaInventoryScreen.ShowScreen(0);
			m_objCurrentScreen = obj_GachaInventoryScreen;
			break;
		case "pvp_league_selection_screen":
			m_objUserDataScreen.ShowScreen(0);
			m_objUserDataScreen.ActivateGachaInventoryBtn();
			m_objUserDataScreen.ActiveAchievementButton();
			m_objUserDataScreen.SetStoreButton(true);
			m_objUserDataScreen.ShowBackButton();
			m_objPVPLeagueSelectionScreen.ShowScreen(0);
			m_objCurrentScreen = m_objPVPLeagueSelectionScreen;
			break;
		case "pvp_robot_selection_screen":
			m_objUserDataScreen.ShowScreen(0);
			m_objUserDataScreen.ActivateGachaInventoryBtn();
			m_objUserDataScreen.ActiveAchievementButton();
			m_objUserDataScreen.SetStoreButton(true);
			m_objUserDataScreen.ShowBackButton();
			m_objPVPRobotSelectionScreen.ShowScreen(0);
			m_objCurrentScreen = m_objPVPRobotSelectionScreen;
			break;
		// The result screen is the only PvP screen that hides the bar's back button. Escape still
		// reaches it through BackButtonPress, which calls m_objPVPResultScreen.HandleBackKey.
		case "pvp_result_screen":
			m_objUserDataScreen.ShowScreen(0);
			m_objUserDataScreen.ActivateGachaInventoryBtn();
			m_objUserDataScreen.ActiveAchievementButton();
			m_objUserDataScreen.SetStoreButton(true);
			m_objPVPResultScreen.ShowScreen(0);
			m_objUserDataScreen.HideBackButton();
			m_objCurrentScreen = m_objPVPResultScreen;
			break;
		case "pvp_opponent_selection_screen":
			m_objUserDataScreen.ShowScreen(0);
			m_objUserDataScreen.ActivateGachaInventoryBtn();
			m_objUserDataScreen.ActiveAchievementButton();
			m_objUserDataScreen.SetStoreButton(true);
			m_objUserDataScreen.ShowBackButton();
			m_objPVPOpponentSelectionScreen.ShowScreen(0);
			m_objCurrentScreen = m_objPVPOpponentSelectionScreen;
			break;
		case "pvp_prefight_screen":
			m_objUserDataScreen.ShowScreen(0);
			m_objUserDataScreen.ActivateGachaInventoryBtn();
			m_objUserDataScreen.ActiveAchievementButton();
			m_objUserDataScreen.SetStoreButton(true);
			m_objUserDataScreen.ShowBackButton();
			m_objPVPPrefightScreen.ShowScreen(0);
			m_objCurrentScreen = m_objPVPPrefightScreen;
			break;
		// Inbox disables the bar's inbox and gacha buttons and the store, but keeps achievements
		// active.
		case "inboxscreen":
			m_objUserDataScreen.ShowScreen(0);
			m_objUserDataScreen.DisableGachaInventoryBtn();
			m_objUserDataScreen.ActiveAchievementButton();
			m_objUserDataScreen.DisableInboxBtn();
			m_objUserDataScreen.SetStoreButton(false);
			m_objUserDataScreen.ShowBackButton();
			obj_InboxScreen.ShowScreen(0);
			m_objCurrentScreen = obj_InboxScreen;
			break;
		}
	}

	/// <summary>
	/// Hides each screen instantiated by GetAllScreenHandler except popup_message_screen. It does
	/// not change m_objCurrentScreen, sCurrentScreen or the popup slots.
	/// </summary>
	private void HideALLScreen()
	{
		m_objUserDataScreen.HideScreen();
		m_objGenericPanel.HideScreen();
		obj_AchievementPopUp.HideScreen();
		m_objCMinistorePopUpScreen.HideScreen();
		m_objContextualOfferPoup.HideScreen();
		m_objRobotDuplicationPoup.HideScreen();
		obj_LocalPushRewardPopUp.HideScreen();
		obj_RewardBoxPopup.HideScreen();
		m_objTappableBuffPopUpScreen.HideScreen();
		obj_GachaInventoryScreen.HideScreen();
		m_objPVPLeagueSelectionScreen.HideScreen();
		m_objPVPRobotSelectionScreen.HideScreen();
		m_objPVPResultScreen.HideScreen();
		m_objPVPOpponentSelectionScreen.HideScreen();
		m_objPVPPrefightScreen.HideScreen();
		m_objModStorePopup.HideScreen();
		m_objPotionsStorePopup.HideScreen();
		m_objPleaseWaitPopup.HideScreen();
		m_objPvpRewardPopup.HideScreen();
		m_objRobotOfferPopup.HideScreen();
		obj_FreeCoinPopup.HideScreen();
		obj_LevelUpPopUpScreen.HideScreen();
		obj_InboxScreen.HideScreen();
	}

	private void Update()
	{
		// Development builds only: pressing Space wipes PlayerPrefs and all CustomPlayerPref game
		// data.
		if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space))
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("Deleting Prefs");
			}
			PlayerPrefs.DeleteAll();
			CustomPlayerPref.DeleteAllGameData();
		}
		// Runs every frame, but HandleBackKey acts only on the frame Escape is released.
		HandleBackKey();
	}

	/// <summary>
	/// If the current screen names a back target other than "NONE", that screen is shown. Otherwise
	/// the action depends on sCurrentScreen: league selection leaves PvP for the menu scene, and
	/// the robot-selection, opponent-selection, prefight and result screens handle back themselves.
	/// Gacha inventory and inbox with no target do nothing.
	/// </summary>
	public void BackButtonPress()
	{
		string backScreenName = m_objCurrentScreen.GetBackScreenName();
		if (backScreenName != "NONE")
		{
			ShowScreen(backScreenName);
			return;
		}
		switch (sCurrentScreen)
		{
		case "pvp_league_selection_screen":
			// The custom robot is destroyed and its static reference cleared before the scene
			// changes. The steps here match GoToModeSelectionScreen.
			if (MainController.m_objCustomRobot != null)
			{
				MainController.m_objCustomRobot.DestroyRobot();
				MainController.m_objCustomRobot = null;
			}
			Globals.isTagMode = false;
			FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
			Globals.eCurrLoadingType = eLoadingType.LOADING11;
			Globals.LastScreenInfo.CurrentScreen = "mode_selection_screen";
			Globals.LastScreenInfo.Contoller = 0;
			Globals.UploadProgressionData();
			Globals.NextLeveltoLoad = "Menu3Dscene";
			// Loads the "Loading" scene after recording Menu3Dscene in Globals.NextLeveltoLoad and
			// uploading progression data.
			Application.LoadLevel("Loading");
			break;
		case "pvp_robot_selection_screen":
			m_objPVPRobotSelectionScreen.HandleBackKey();
			break;
		case "pvp_opponent_selection_screen":
			m_objPVPOpponentSelectionScreen.HandleBackKey();
			break;
		case "pvp_prefight_screen":
			m_objPVPPrefightScreen.HandleBackKey();
			break;
		case "pvp_result_screen":
			m_objPVPResultScreen.HandleBackKey();
			break;
		}
	}

	/// <summary>
	/// Handles one action per Escape release, in this priority order: ignore it while UIManager
	/// blocks input, close the level-up popup, close a popup message, do nothing while the
	/// please-wait popup is on, close the top custom popup, close the local-push reward popup, and
	/// otherwise navigate back.
	/// </summary>
	private void HandleBackKey()
	{
		if (!Input.GetKeyUp(KeyCode.Escape))
		{
			return;
		}
		if (UIManager.instance.blockInput)
		{
			return;
		}
		// The null check lets Escape work even if the level-up popup was never created.
		if (obj_LevelUpPopUpScreen != null)
		{
			if (obj_LevelUpPopUpScreen.gameObject.activeSelf)
			{
				HideLevelUpPopup();
				return;
			}
		}
		if (PopupMessageScreen.m_bIsPopUpActive)
		{
			PopupMessageScreen.ClosePopUpOnBackKeyPress();
		}
		else if (!m_objPleaseWaitPopup.isPleaseWaitOn)
		{
			if (Globals.bIsCustomPopUpActive)
			{
				// Closes whichever type sits in the top slot, not the most recent ShowCustomPopUp
				// argument, since please-wait and BATTERY cases skip the bookkeeping.
				HideCustomPopUp(currentPopUpType);
			}
			else if (Globals.bIsLocalNotiPopUpActive)
			{
				obj_LocalPushRewardPopUp.HideScreen();
			}
			else
			{
				BackButtonPress();
			}
		}
	}

	/// <summary>
	/// Leaves for InappScene through the Loading scene. The loading type depends on the tournament
	/// tier: tier 3 or higher gives LOADING3, and tier 2 or lower gives LOADING9.
	/// </summary>
	public void OpenStore()
	{
		Globals.LastScreenInfo.Contoller = 7;
		if (Tournament.Instance.CurrentProgressedTier > 2)
		{
			Globals.eCurrLoadingType = eLoadingType.LOADING3;
		}
		else
		{
			Globals.eCurrLoadingType = eLoadingType.LOADING9;
		}
		Globals.NextLeveltoLoad = "InappScene";
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Same tier rule as OpenStore, but the next level is ProfileScene.
	/// </summary>
	public void ShowProfileScreen()
	{
		Globals.LastScreenInfo.Contoller = 7;
		if (Tournament.Instance.CurrentProgressedTier > 2)
		{
			Globals.eCurrLoadingType = eLoadingType.LOADING3;
		}
		else
		{
			Globals.eCurrLoadingType = eLoadingType.LOADING9;
		}
		Globals.NextLeveltoLoad = "ProfileScene";
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Safe to call before GetAllScreenHandler has run, because the bar reference is null-checked.
	/// </summary>
	public void UpdateUserDataOnScreen()
	{
		if (m_objUserDataScreen != null)
		{
			m_objUserDataScreen.UpdateScreen();
		}
	}

	public UserDataScreen UserDataScreenObject
	{
		get
		{
			return m_objUserDataScreen;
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
	/// Bookkeeping is skipped for the please-wait popup and while BATTERY is in either slot.
	/// Otherwise the old top moves to previousPopUpType and the new type becomes current. Example:
	/// showing CMINI_STORE_POPUP and then MOD_STORE_POPUP leaves current=MOD_STORE_POPUP and
	/// previous=CMINI_STORE_POPUP. Once BATTERY is in a slot, neither this method nor
	/// HideCustomPopUp changes the slots.
	/// </summary>
	public void ShowCustomPopUp(ePopupType type)
	{
		if (type != ePopupType.PLEASE_WAIT_POPUP && currentPopUpType != ePopupType.BATTERY && previousPopUpType != ePopupType.BATTERY)
		{
			Globals.bIsCustomPopUpActive = true;
			previousPopUpType = currentPopUpType;
			currentPopUpType = type;
		}
		switch (type)
		{
		case ePopupType.BATTERY:
			// The battery popup belongs to the user-data bar rather than having its own prefab.
			m_objUserDataScreen.ShowEnergyBatteryPopUp();
			break;
		case ePopupType.CMINI_STORE_POPUP:
			m_objCMinistorePopUpScreen.ShowPopUp();
			break;
		case ePopupType.CONTEXTUAL_OFFER_POPUP:
			m_objContextualOfferPoup.ShowScreen();
			break;
		case ePopupType.ROBOT_DUPLICATION_POPUP:
			m_objRobotDuplicationPoup.ShowScreen();
			break;
		case ePopupType.REWARDBOX_POPUP:
			obj_RewardBoxPopup.ShowPopUp();
			break;
		case ePopupType.TAPPABLE_BUFF:
			m_objTappableBuffPopUpScreen.ShowScreen();
			break;
		case ePopupType.MOD_STORE_POPUP:
			m_objModStorePopup.ShowScreen();
			break;
		case ePopupType.POTIONS_STORE_POPUP:
			m_objPotionsStorePopup.ShowScreen();
			break;
		// The please-wait popup is shown without touching the slots, so Escape is blocked by its
		// own isPleaseWaitOn check instead.
		case ePopupType.PLEASE_WAIT_POPUP:
			m_objPleaseWaitPopup.ShowScreen();
			break;
		case ePopupType.PVP_REWARD_POPUP:
			m_objPvpRewardPopup.ShowPopUp();
			break;
		case ePopupType.ROBOT_OFFER_POPUP:
			m_objRobotOfferPopup.ShowScreen();
			break;
		case ePopupType.FREE_COIN:
			obj_FreeCoinPopup.ShowScreen(0);
			break;
		case ePopupType.RECORD_ROBOT_VO_POPUP:
			break;
		}
	}

	/// <summary>
	/// With the same skip rule as ShowCustomPopUp, it pops one level: a recorded previous type
	/// becomes current and the flag stays true. With no previous type, the slots clear only if the
	/// current type matches. Example: current MOD_STORE_POPUP with previous CMINI_STORE_POPUP;
	/// hiding MOD_STORE_POPUP leaves current CMINI_STORE_POPUP, and hiding that clears the flag.
	/// The view for the given type is then hidden.
	/// </summary>
	public void HideCustomPopUp(ePopupType type)
	{
		if (type != ePopupType.PLEASE_WAIT_POPUP && currentPopUpType != ePopupType.BATTERY && previousPopUpType != ePopupType.BATTERY)
		{
			if (previousPopUpType != ePopupType.NONE)
			{
				currentPopUpType = previousPopUpType;
				previousPopUpType = ePopupType.NONE;
			}
			else if (currentPopUpType == type)
			{
				Globals.bIsCustomPopUpActive = false;
				currentPopUpType = ePopupType.NONE;
			}
		}
		switch (type)
		{
		case ePopupType.BATTERY:
			m_objUserDataScreen.HideEnergyBatteryPopUp();
			break;
		case ePopupType.CMINI_STORE_POPUP:
			m_objCMinistorePopUpScreen.HideScreen();
			break;
		case ePopupType.CONTEXTUAL_OFFER_POPUP:
			m_objContextualOfferPoup.HideScreen();
			break;
		case ePopupType.ROBOT_DUPLICATION_POPUP:
			m_objRobotDuplicationPoup.HideScreen();
			break;
		// MODULE has no show case here; this method only hides it, through the user-data bar.
		case ePopupType.MODULE:
			m_objUserDataScreen.HideModulePopUp();
			break;
		case ePopupType.REWARDBOX_POPUP:
			obj_RewardBoxPopup.HideScreen();
			break;
		case ePopupType.TAPPABLE_BUFF:
			m_objTappableBuffPopUpScreen.HideScreen();
			break;
		case ePopupType.MOD_STORE_POPUP:
			m_objModStorePopup.HideScreen();
			break;
		case ePopupType.POTIONS_STORE_POPUP:
			m_objPotionsStorePopup.HideScreen();
			break;
		case ePopupType.PLEASE_WAIT_POPUP:
			m_objPleaseWaitPopup.HideScreen();
			break;
		case ePopupType.PVP_REWARD_POPUP:
			m_objPvpRewardPopup.HideScreen();
			break;
		case ePopupType.ROBOT_OFFER_POPUP:
			m_objRobotOfferPopup.HideScreen();
			break;
		case ePopupType.FREE_COIN:
			// The free-coin popup is closed through its close handler with no clicking object,
			// rather than through HideScreen.
			obj_FreeCoinPopup.CloseFreeCoinScreen(null);
			break;
		}
	}

	public RewardBoxPopup GetRewardBoxPopupPtr()
	{
		return obj_RewardBoxPopup;
	}

	public PvPLeagueRewardPopup GetPvPRewardPopupPtr()
	{
		return m_objPvpRewardPopup;
	}

	/// <summary>
	/// Shows the achievement popup using the indices stored in Globals.LastScreenInfo, then runs
	/// the banner for the given achievement.
	/// </summary>
	public void RunAnimation(eAchievement eCurrentAchievement)
	{
		obj_AchievementPopUp.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
		obj_AchievementPopUp.RunBannerAnim(eCurrentAchievement);
	}

	/// <summary>
	/// Same as the achievement overload, but the banner shows free text.
	/// </summary>
	public void RunAnimation(string message)
	{
		obj_AchievementPopUp.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
		obj_AchievementPopUp.RunBannerAnim(message);
	}

	/// <summary>
	/// Only stores the currency type, shortfall amount, source screen and item on the ministore
	/// popup; it shows nothing. The popup is displayed separately with
	/// ShowCustomPopUp(CMINI_STORE_POPUP).
	/// </summary>
	public void SetMinistoreData(eStoreType aType, int aInsuffcientBy, string aScreen, string aItem)
	{
		m_objCMinistorePopUpScreen.eCurrencyType = aType;
		m_objCMinistorePopUpScreen.iInsufficientBy = aInsuffcientBy;
		m_objCMinistorePopUpScreen.m_sSourceScreen = aScreen;
		m_objCMinistorePopUpScreen.m_sItemName = aItem;
	}

	public void ShowLocalPushRewardPopUp(string text)
	{
		obj_LocalPushRewardPopUp.SetPayloadRewardStr(text);
		obj_LocalPushRewardPopUp.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
	}

	/// <summary>
	/// Runs only when scheduled by OnApplicationPause. The payload is cleared whether or not
	/// processing succeeds, so a payload that fails is not retried. The bar and the reward banner
	/// update only on success.
	/// </summary>
	private void CheckForRewardPushNotification()
	{
		if (!string.IsNullOrEmpty(Globals.rewardDataPayload))
		{
			bool flag = Globals.ProcessRewardData();
			Globals.rewardDataPayload = null;
			if (flag)
			{
				UpdateUserDataOnScreen();
				RunAnimation("You got Reward.");
			}
		}
	}

	/// <summary>
	/// The payload is split on '|' and its first field picks which push reward is marked as
	/// received. For example, "2|…" sets IsSecondPushRewardRecieved, but only when
	/// ProcessLocalPushRewardData succeeds. Any first field other than 1, 2 or 3 marks nothing.
	/// </summary>
	public void CheckForRewardLocalPushNotification()
	{
		if (!string.IsNullOrEmpty(Globals.localPushPayload))
		{
			string[] array = Globals.localPushPayload.Split('|');
			// The full payload is kept in a local so the popup still receives it after the global
			// is cleared.
			string localPushPayload = Globals.localPushPayload;
			bool flag = Globals.ProcessLocalPushRewardData();
			if (flag)
			{
				switch (array[0])
				{
				case "1":
					Globals.IsFirstPushRewardRecieved = true;
					break;
				case "2":
					Globals.IsSecondPushRewardRecieved = true;
					break;
				case "3":
					Globals.IsThirdPushRewardRecieved = true;
					break;
				}
			}
			Globals.localPushPayload = null;
			if (flag)
			{
				UpdateUserDataOnScreen();
				ShowLocalPushRewardPopUp(localPushPayload);
			}
		}
	}

	/// <summary>
	/// On resume (pause false), both reward checks are scheduled 0.25 seconds later. Nothing runs
	/// when the app pauses.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			Invoke("CheckForRewardPushNotification", 0.25f);
			Invoke("CheckForRewardLocalPushNotification", 0.25f);
		}
	}

	/// <summary>
	/// Enables or disables the user-data bar as a whole. Its individual buttons are left as
	/// ShowScreen set them.
	/// </summary>
	public void SetUserData(bool bIsEnable)
	{
		if (bIsEnable)
		{
			m_objUserDataScreen.EnableUserData();
		}
		else
		{
			m_objUserDataScreen.DisableUserData();
		}
	}

	/// <summary>
	/// UserLevel.UpdateXP returns true on a level-up, which triggers the level-up display, the
	/// player-level achievement submission and the leaderboard update. The bar is refreshed in
	/// every case, even without a level change.
	/// </summary>
	public void UpdateXp(UserLevel.eXPCategory categoryEvent, int qty = 0)
	{
		if (UserLevel.Instance.UpdateXP(categoryEvent, qty))
		{
			m_objUserDataScreen.ShowLevelIncreased();
			Achievement.Instance.SubmitPlayerLevelsAchievements(AchievementCallBACK);
			Leaderboard.Instance.UpdateLeaderboard_PlayerLevel(UserLevel.Instance.CurrentLevel);
		}
		UpdateUserDataOnScreen();
	}

	/// <summary>
	/// NoOfAchievement is used as the value meaning no pending achievement. It is restored after
	/// the banner runs, so the same achievement does not replay on the next callback.
	/// </summary>
	private void AchievementCallBACK()
	{
		if (Achievement.Instance.m_eCurrAchievment != eAchievement.NoOfAchievement)
		{
			RunAnimation(Achievement.Instance.m_eCurrAchievment);
			Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
		}
	}

	/// <summary>
	/// The subscriptions here match the removals in OnDisable, so the static events stop calling
	/// this controller while it is disabled or destroyed.
	/// </summary>
	private void OnEnable()
	{
		InternetCheker.OnInternetConnectivityStatusChange += OnInternetConnectivityStatusChange;
		SecureData.UserData.PlayerGameCurrency.OnCashSpent += OnCashSpent;
		SecureData.UserData.PlayerGameCurrency.OnCoinSpent += OnCoinSpent;
	}

	private void OnDisable()
	{
		InternetCheker.OnInternetConnectivityStatusChange -= OnInternetConnectivityStatusChange;
		SecureData.UserData.PlayerGameCurrency.OnCashSpent -= OnCashSpent;
		SecureData.UserData.PlayerGameCurrency.OnCoinSpent -= OnCoinSpent;
	}

	/// <summary>
	/// Each spend of cash awards GOLD_SPENT XP, with the spent count as the quantity.
	/// </summary>
	private void OnCashSpent(int count)
	{
		UpdateXp(UserLevel.eXPCategory.GOLD_SPENT, count);
	}

	/// <summary>
	/// Each spend of coins awards SILVER_SPENT XP, with the spent count as the quantity.
	/// </summary>
	private void OnCoinSpent(int count)
	{
		UpdateXp(UserLevel.eXPCategory.SILVER_SPENT, count);
	}

	/// <summary>
	/// Logged as an error on every change. Only a loss of connection (status false) leads to an
	/// action: the connection-lost popup.
	/// </summary>
	public void OnInternetConnectivityStatusChange(bool status)
	{
		Debug.LogError("OnInternetConnectivityStatusChange...! status:" + status);
		if (status && obj_PopupMessageScreen.gameObject.activeSelf)
		{
		}
		if (!status)
		{
			ShowConnectionLostPopup();
		}
	}

	/// <summary>
	/// A two-button custom popup with no header. The call-to-action string lists two text keys
	/// separated by '|', and clicks go to CallbackOkRetryClicked.
	/// </summary>
	private void ShowConnectionLostPopup()
	{
		string aCallToAction = "retry_btn_text|ok_text";
		string valueText = BaseScreen.GetValueText("no_internet_msg");
		obj_PopupMessageScreen.ShowPopUpMessage(NotifyPopUp.NOTIFY_CUSTOM_TWO_BTN, string.Empty, valueText, null, null, CallbackOkRetryClicked, aCallToAction);
	}

	/// <summary>
	/// Dispatches on the clicked object's name. The close and no buttons leave for mode selection.
	/// The yes button closes the popup again if online, otherwise reopens this popup. Any other
	/// name only closes the popup.
	/// </summary>
	public void CallbackOkRetryClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		obj_PopupMessageScreen.ClosePopUpMessage();
		switch (obj.name)
		{
		case "popup_close_btn":
		case "no_button":
			GoToModeSelectionScreen();
			break;
		case "yes_button":
			if (InternetCheker.bInternetAvailable)
			{
				obj_PopupMessageScreen.ClosePopUpMessage();
			}
			else
			{
				ShowConnectionLostPopup();
			}
			break;
		}
	}

	/// <summary>
	/// Reruns all of InitScreen, including playing the theme music again and the in-app lookup, not
	/// just the async init.
	/// </summary>
	public void OnErrorRetry(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		obj_PopupMessageScreen.ClosePopUpMessage();
		InitScreen();
	}

	/// <summary>
	/// Shows the retry popup only while the async plugin is not ready. Later connection losses are
	/// left to OnInternetConnectivityStatusChange.
	/// </summary>
	public void OnInternetConnectivityLoss()
	{
		Debug.LogError("OnInternetConnectivityStatusChange...");
		if (!AsyncController.Instance.bIsAyncPluginReady)
		{
			Debug.Log("OnServerErrorGeneric");
			obj_PopupMessageScreen.ShowRetryPopUpMessage(NotifyPopUp.NOTIFY_RETRY_CANCEL, BaseScreen.GetValueText("pvp_no_internet_common_header"), BaseScreen.GetValueText("no_internet_msg"), BaseScreen.GetValueText("retry_btn_text"), BaseScreen.GetValueText("ok_text"), OnServerErrorRetry, OnServerErrorOkButton);
		}
	}

	/// <summary>
	/// The retry reapplies the async settings through Globals and calls RG_AsyncMultiplayer.Init
	/// directly, rather than going through AsyncController.
	/// </summary>
	public void OnServerErrorRetry(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		obj_PopupMessageScreen.ClosePopUpMessage();
		Globals.RG_AsyncConfigureSettings();
		RG_AsyncMultiplayer.Init();
	}

	public void OnServerErrorOkButton(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		obj_PopupMessageScreen.ClosePopUpMessage();
		GoToModeSelectionScreen();
	}

	/// <summary>
	/// The maintenance popup has a single OK button, and it always leaves for mode selection.
	/// </summary>
	public void OnServerUnderMaintainenceGeneric()
	{
		Debug.Log("OnServerErrorGeneric");
		obj_PopupMessageScreen.ShowRetryPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("server_under_maintenece_text"), BaseScreen.GetValueText("ok_text"), OnServerErrorOkButton);
	}

	/// <summary>
	/// Failure to get the running league also offers only OK, which goes to mode selection through
	/// OnTimeOutQuit.
	/// </summary>
	public void OnGetRunningLeagueFailure()
	{
		obj_PopupMessageScreen.ShowRetryPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("league_fail_header_text"), BaseScreen.GetValueText("league_fail_desc_text"), BaseScreen.GetValueText("ok_text"), OnTimeOutQuit);
	}

	public void OnTimeOutQuit(IUIObject obj)
	{
		GoToModeSelectionScreen();
	}

	/// <summary>
	/// Destroys any custom robot, resets tag mode and the recorded fight mode, sets the last screen
	/// to mode selection, uploads progression data, and loads the "Loading" scene after recording
	/// Menu3Dscene as the next level.
	/// </summary>
	public void GoToModeSelectionScreen()
	{
		if (MainController.m_objCustomRobot != null)
		{
			MainController.m_objCustomRobot.DestroyRobot();
			MainController.m_objCustomRobot = null;
		}
		Globals.isTagMode = false;
		FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
		Globals.eCurrLoadingType = eLoadingType.LOADING11;
		Globals.LastScreenInfo.CurrentScreen = "mode_selection_screen";
		Globals.LastScreenInfo.Contoller = 0;
		Globals.UploadProgressionData();
		Globals.NextLeveltoLoad = "Menu3Dscene";
		Application.LoadLevel("Loading");
	}
}
