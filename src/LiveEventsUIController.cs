/*
 * Builds and runs the live-events menu: on Start it creates every screen and popup from
 * asset-bundle prefabs as children of this object, hides them all, then shows one main screen
 * chosen from Globals.LastScreenInfo. Main screens are swapped through ShowScreen, which keeps
 * exactly one IScreen as current; popups are opened and closed through ShowCustomPopUp and
 * HideCustomPopUp, which track a current and one previous popup type. The Escape key is routed
 * each frame through HandleBackKey, which closes the topmost layer before falling back to screen
 * navigation. Leaving the menu goes through the Loading scene, with Globals fields set first to
 * name the next level. Currency-spent and connectivity events are subscribed in OnEnable and
 * turned into XP updates or an offline popup.
 */
using System;
using UnityEngine;

public class LiveEventsUIController : MonoBehaviour
{
	/// <summary>
	/// The main screen now visible; ShowScreen hides it before showing the next one, and
	/// BackButtonPress asks it for its back target.
	/// </summary>
	private IScreen m_objCurrentScreen;

	/// <summary>
	/// Name of the visible main screen; ShowScreen and the back-key switch compare it against the
	/// same literal names used as prefab object names.
	/// </summary>
	public string sCurrentScreen = "EventSelectionScreen";

	/// <summary>
	/// Set by ShowScreen to the screen that was current just before the last switch.
	/// </summary>
	public string sPrevScreen = "tier_selection_screen_new";

	private MusicController MusicControlHandle;

	private SoundManager SoundMangerHandle;

	public InappPurchase m_InappPurchase;

	/// <summary>
	/// Popup that Escape closes first; paired with previousPopUpType it forms a one-level stack so
	/// a popup opened on top of another can hand control back when it closes.
	/// </summary>
	public ePopupType currentPopUpType = ePopupType.NONE;

	/// <summary>
	/// Each screen below is kept twice: its Transform, used while parenting and positioning it, and
	/// its component, used for Show/Hide calls.
	/// </summary>
	private Transform m_transUserData;

	private Transform m_transEventSelectionScreen;

	private Transform m_transEventPrefightScreen;

	private Transform m_transEventResultScreen;

	private Transform m_transGenericPanel;

	private Transform m_transAchievementPopUp;

	private Transform m_transCMinistorePopUp;

	private Transform m_transContextualOfferPoup;

	private Transform m_transRobotDuplicationPoup;

	private Transform m_transLocalPushNotiPopUp;

	private Transform m_transRewardBoxPopup;

	private Transform m_transEventRewardPopup;

	private Transform m_transTappableBuffPopUpScreen;

	private Transform m_transRobotHealPopup;

	private Transform m_transGachaInventoryScreen;

	private Transform m_transRobotOfferPopup;

	private Transform m_transFreeCoinsPopup;

	private Transform m_transLevelUpScreen;

	/// <summary>
	/// The popup type that was current when another popup opened over it; NONE when no popup is
	/// underneath.
	/// </summary>
	public ePopupType previousPopUpType = ePopupType.NONE;

	private UserDataScreen m_objUserDataScreen;

	private EventSelectionScreen m_objEventSelectionScreen;

	public EventPrefightScreen m_objEventPrefighScreen;

	private EventResultScreen m_objEventResultScreen;

	private GenericPanelScreen m_objGenericPanel;

	private AchievementPopUp obj_AchievementPopUp;

	private ContextualMinistorePopupScreen m_objCMinistorePopUpScreen;

	private ContextualOfferPoup m_objContextualOfferPoup;

	private RobotDuplicationPopUp m_objRobotDuplicationPoup;

	private LocalPushRewardPopUp obj_LocalPushRewardPopUp;

	private RewardBoxPopup obj_RewardBoxPopup;

	private EventRewardPopup obj_EventRewardPopup;

	private TappableBuffPopUpScreen m_objTappableBuffPopUpScreen;

	public RobotHealPopup m_objRobotHealPopup;

	private PopupMessageScreen obj_PopupMessageScreen;

	private GachaInventoryScreen obj_GachaInventoryScreen;

	private RobotOfferPopup m_objRobotOfferPopup;

	private FreeCoinPopup obj_FreeCoinPopup;

	private LevelUpPopUpScreen obj_LevelUpPopUpScreen;

	private void Start()
	{
		// Resets time to normal speed, since the 0.5 s Invoke below runs on scaled time and would
		// never fire if a previous scene left the scale at zero.
		Time.timeScale = 1f;
		// Screens must exist before the deferred calls below, as both touch every cached
		// component.
		GetAllScreenHandler();
		// HideALLScreen is queued before InitScreen with the same zero delay, so every
		// instantiated screen is hidden before the chosen one is shown.
		Invoke("HideALLScreen", 0f);
		Invoke("InitScreen", 0f);
		// Delayed half a second so the reward popup appears after the first screen is up.
		Invoke("CheckForRewardLocalPushNotification", 0.5f);
		NativeIndicator.Instance.Hide();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Instantiates each prefab, parents it under this controller, renames it and caches its
	/// Transform and screen component; the order matters only in that every field must be filled
	/// before HideALLScreen runs.
	/// </summary>
	private void GetAllScreenHandler()
	{
		GameObject gameObject = null;
		// The message popup is the only prefab whose Transform is not kept; only its component is
		// needed.
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/popup_message_screen")) as GameObject);
		gameObject.transform.parent = base.transform;
		// Renaming drops the "(Clone)" suffix Unity adds on Instantiate, so the objects carry
		// their plain prefab names.
		gameObject.name = "popup_message_screen";
		obj_PopupMessageScreen = gameObject.GetComponent<PopupMessageScreen>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/userdata")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.name = "userdata";
		m_transUserData = gameObject.transform;
		m_objUserDataScreen = m_transUserData.GetComponent<UserDataScreen>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/genericbg_panel")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.name = "genericbg_panel";
		m_transGenericPanel = gameObject.transform;
		m_objGenericPanel = m_transGenericPanel.GetComponent<GenericPanelScreen>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/EventSelectionScreen")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.name = "EventSelectionScreen";
		m_transEventSelectionScreen = gameObject.transform;
		m_objEventSelectionScreen = m_transEventSelectionScreen.GetComponent<EventSelectionScreen>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/EventPrefightScreen")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.name = "EventPrefightScreen";
		m_transEventPrefightScreen = gameObject.transform;
		m_objEventPrefighScreen = m_transEventPrefightScreen.GetComponent<EventPrefightScreen>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/EventResultScreen")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.name = "EventResultScreen";
		m_transEventResultScreen = gameObject.transform;
		m_objEventResultScreen = m_transEventResultScreen.GetComponent<EventResultScreen>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/AchievementPopUp")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.name = "AchievementPopUp";
		m_transAchievementPopUp = gameObject.transform;
		obj_AchievementPopUp = m_transAchievementPopUp.GetComponent<AchievementPopUp>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ContextualMinistorePopupScreen")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.name = "ContextualMinistorePopupScreen";
		m_transCMinistorePopUp = gameObject.transform;
		m_objCMinistorePopUpScreen = m_transCMinistorePopUp.GetComponent<ContextualMinistorePopupScreen>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ContextualOfferPoup")) as GameObject);
		gameObject.transform.parent = base.transform;
		// These popups are pushed to z 3.25 in local space, while most others are placed at the
		// origin; userdata, the event selection and result screens and the message popup keep the
		// prefab's own position.
		gameObject.transform.localPosition = new Vector3(0f, 0f, 3.25f);
		gameObject.name = "ContextualOfferPoup";
		m_transContextualOfferPoup = gameObject.transform;
		m_objContextualOfferPoup = m_transContextualOfferPoup.GetComponent<ContextualOfferPoup>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RobotDuplicationPopUp")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = new Vector3(0f, 0f, 3.25f);
		gameObject.name = "RobotDuplicationPopUp";
		m_transRobotDuplicationPoup = gameObject.transform;
		m_objRobotDuplicationPoup = m_transRobotDuplicationPoup.GetComponent<RobotDuplicationPopUp>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/LocalPushRewardPopUp")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = new Vector3(0f, 0f, 3.25f);
		gameObject.name = "LocalPushRewardPopUp";
		m_transLocalPushNotiPopUp = gameObject.transform;
		obj_LocalPushRewardPopUp = m_transLocalPushNotiPopUp.GetComponent<LocalPushRewardPopUp>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RewardBoxPopup")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.name = "rewardBoxPopup";
		m_transRewardBoxPopup = gameObject.transform;
		obj_RewardBoxPopup = m_transRewardBoxPopup.GetComponent<RewardBoxPopup>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/EventRewardPopup")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.name = "eventRewardPopup";
		m_transEventRewardPopup = gameObject.transform;
		obj_EventRewardPopup = m_transEventRewardPopup.GetComponent<EventRewardPopup>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/tappableBuffPopUpScreen")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.name = "tappableBuffPopUpScreen";
		m_transTappableBuffPopUpScreen = gameObject.transform;
		m_objTappableBuffPopUpScreen = m_transTappableBuffPopUpScreen.GetComponent<TappableBuffPopUpScreen>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RobotHealPopup")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.name = "RobotHealPopup";
		m_transRobotHealPopup = gameObject.transform;
		m_objRobotHealPopup = m_transRobotHealPopup.GetComponent<RobotHealPopup>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/gacha_inventory_screen")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.name = "gacha_inventory_screen";
		m_transGachaInventoryScreen = gameObject.transform;
		obj_GachaInventoryScreen = m_transGachaInventoryScreen.GetComponent<GachaInventoryScreen>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RobotOfferPopup")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = new Vector3(0f, 0f, 3.25f);
		gameObject.name = "RobotOfferPopup";
		m_transRobotOfferPopup = gameObject.transform;
		m_objRobotOfferPopup = m_transRobotOfferPopup.GetComponent<RobotOfferPopup>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/free_coins_popup")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.name = "free_coins_popup";
		m_transFreeCoinsPopup = gameObject.transform;
		obj_FreeCoinPopup = m_transFreeCoinsPopup.GetComponent<FreeCoinPopup>();
		gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/level_up_popup_screen")) as GameObject);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.name = "level_up_popup_screen";
		m_transLevelUpScreen = gameObject.transform;
		obj_LevelUpPopUpScreen = m_transLevelUpScreen.GetComponent<LevelUpPopUpScreen>();
		// Music and sound objects live outside this prefab tree and are looked up by name in the
		// loaded scenes; a missing object leaves the handle null.
		if (MusicControlHandle == null)
		{
			gameObject = GameObject.Find("MusicController");
			if (gameObject != null)
			{
				MusicControlHandle = gameObject.GetComponent<MusicController>();
			}
		}
		if (SoundMangerHandle == null)
		{
			gameObject = GameObject.Find("SoundManager");
			if (gameObject != null)
			{
				SoundMangerHandle = gameObject.GetComponent<SoundManager>();
			}
		}
	}

	/// <summary>
	/// Starts theme music, restores the last main screen, and makes sure an in-app purchase
	/// framework object exists, initialising it only when this call created it.
	/// </summary>
	private void InitScreen()
	{
		MusicControlHandle.Play(eMusicType.THEME_MUSIC);
		// A stored name is consumed by clearing it; ShowScreen writes the shown name straight
		// back, so the value tracks the visible screen for the next scene visit.
		if (Globals.LastScreenInfo.CurrentScreen != null)
		{
			sCurrentScreen = Globals.LastScreenInfo.CurrentScreen;
			Globals.LastScreenInfo.CurrentScreen = string.Empty;
		}
		else
		{
			sCurrentScreen = "EventSelectionScreen";
		}
		ShowScreen(sCurrentScreen);
		bool flag = false;
		GameObject gameObject = null;
		// If an earlier scene already created the framework it is reused and not initialised
		// again.
		gameObject = GameObject.Find("inapp_framework");
		if (gameObject == null)
		{
			flag = true;
			gameObject = (UnityEngine.Object.Instantiate(Resources.Load("sdk_prefabs/inapp_framework", typeof(GameObject))) as GameObject);
		}
		// The purchase component is found by a separate object name, which is expected to exist
		// once the framework is present.
		m_InappPurchase = GameObject.Find("inapp_purchase").GetComponent<InappPurchase>();
		if (Utility.CheckInternetConnection())
		{
			Globals.inappToBuyFromMenu = string.Empty;
			if (Globals.IsBillingAvailable)
			{
			}
		}
		if (flag)
		{
			m_InappPurchase.InitAndroid();
		}
		// The fresh instance would otherwise be named with the "(Clone)" suffix, and the Find
		// above would miss it on the next visit and create a second one.
		gameObject.name = "inapp_framework";
	}

	/// <summary>
	/// Switches main screens: records the previous name, hides the current screen, persists the new
	/// name, shows the shared background panel, then configures the user-data bar for the target.
	/// </summary>
	public void ShowScreen(string strScreenName)
	{
		sPrevScreen = sCurrentScreen;
		sCurrentScreen = strScreenName;
		if (m_objCurrentScreen != null)
		{
			m_objCurrentScreen.HideScreen();
		}
		Globals.LastScreenInfo.CurrentScreen = strScreenName;
		m_objGenericPanel.ShowScreen();
		// For the three event screens the bar shows the gacha, achievement and store buttons; the
		// gacha inventory hides them, since it would otherwise offer a button to itself. A name
		// matching no case still hides the old screen and leaves m_objCurrentScreen pointing at
		// it.
		switch (strScreenName)
		{
		case "EventSelectionScreen":
			m_objUserDataScreen.ShowScreen();
			m_objUserDataScreen.ActivateGachaInventoryBtn();
			m_objUserDataScreen.ActiveAchievementButton();
			m_objUserDataScreen.SetStoreButton(val: true);
			m_objEventSelectionScreen.ShowScreen();
			m_objCurrentScreen = m_objEventSelectionScreen;
			break;
		case "EventPrefightScreen":
			m_objUserDataScreen.ShowScreen();
			m_objUserDataScreen.ActivateGachaInventoryBtn();
			m_objUserDataScreen.ActiveAchievementButton();
			m_objUserDataScreen.SetStoreButton(val: true);
			m_objEventPrefighScreen.ShowScreen();
			m_objCurrentScreen = m_objEventPrefighScreen;
			break;
		case "EventResultScreen":
			m_objUserDataScreen.ShowScreen();
			m_objUserDataScreen.ActivateGachaInventoryBtn();
			m_objUserDataScreen.ActiveAchievementButton();
			m_objUserDataScreen.SetStoreButton(val: true);
			m_objEventResultScreen.ShowScreen();
			m_objCurrentScreen = m_objEventResultScreen;
			break;
		case "gacha_inventory_screen":
			m_objUserDataScreen.ShowScreen();
			m_objUserDataScreen.DisableGachaInventoryBtn();
			m_objUserDataScreen.DeactivateAchievementButton();
			m_objUserDataScreen.SetStoreButton(val: false);
			obj_GachaInventoryScreen.ShowScreen();
			m_objCurrentScreen = obj_GachaInventoryScreen;
			break;
		}
	}

	/// <summary>
	/// Hides every cached screen and popup except the message popup, which is never hidden here.
	/// </summary>
	private void HideALLScreen()
	{
		m_objUserDataScreen.HideScreen();
		m_objEventSelectionScreen.HideScreen();
		m_objEventPrefighScreen.HideScreen();
		m_objEventResultScreen.HideScreen();
		m_objGenericPanel.HideScreen();
		obj_AchievementPopUp.HideScreen();
		m_objCMinistorePopUpScreen.HideScreen();
		m_objContextualOfferPoup.HideScreen();
		m_objRobotDuplicationPoup.HideScreen();
		obj_LocalPushRewardPopUp.HideScreen();
		obj_RewardBoxPopup.HideScreen();
		obj_EventRewardPopup.HideScreen();
		m_objTappableBuffPopUpScreen.HideScreen();
		m_objRobotHealPopup.HideScreen();
		obj_GachaInventoryScreen.HideScreen();
		m_objRobotOfferPopup.HideScreen();
		obj_FreeCoinPopup.HideScreen();
		obj_LevelUpPopUpScreen.HideScreen();
	}

	private void Update()
	{
		// In debug builds only, pressing Space wipes both PlayerPrefs and the custom game-data
		// store.
		if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space))
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("Deleting Prefs");
			}
			PlayerPrefs.DeleteAll();
			CustomPlayerPref.DeleteAllGameData();
		}
		// Polled every frame because Escape is read with Input.GetKeyUp.
		HandleBackKey();
	}

	/// <summary>
	/// Navigates back from the current main screen; m_objCurrentScreen must already be set by
	/// ShowScreen.
	/// </summary>
	public void BackButtonPress()
	{
		string backScreenName = m_objCurrentScreen.GetBackScreenName();
		// "NONE" means the screen has no back target of its own, so the per-screen handling below
		// decides; any other value is shown directly.
		if (backScreenName != "NONE")
		{
			ShowScreen(backScreenName);
			return;
		}
		switch (sCurrentScreen)
		{
		// Backing out of event selection leaves this scene with the same steps as
		// GoToModeSelectionScreen.
		case "EventSelectionScreen":
			if (MainController.m_objCustomRobot != null)
			{
				MainController.m_objCustomRobot.DestroyRobot();
				MainController.m_objCustomRobot = null;
			}
			Globals.isTagMode = false;
			FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
			Globals.eCurrLoadingType = eLoadingType.LOADING5;
			Globals.LastScreenInfo.CurrentScreen = "mode_selection_screen";
			Globals.LastScreenInfo.Contoller = 0;
			Globals.UploadProgressionData();
			Globals.NextLeveltoLoad = "Menu3Dscene";
			Application.LoadLevel("Loading");
			break;
		case "EventPrefightScreen":
			m_objEventPrefighScreen.HandleBackKey();
			break;
		case "EventResultScreen":
			m_objEventResultScreen.HandleBackKey();
			break;
		}
	}

	/// <summary>
	/// Handles one Escape release by closing only the topmost layer, in this order: level-up popup,
	/// message popup, custom popup, local push reward popup, and finally the main screen.
	/// </summary>
	private void HandleBackKey()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// While the UI manager blocks input, Escape is ignored entirely.
			if (UIManager.instance.blockInput)
			{
				return;
			}
			if (obj_LevelUpPopUpScreen != null && obj_LevelUpPopUpScreen.gameObject.activeSelf)
			{
				HideLevelUpPopup();
			}
			else if (PopupMessageScreen.m_bIsPopUpActive)
			{
				PopupMessageScreen.ClosePopUpOnBackKeyPress();
			}
			else if (Globals.bIsCustomPopUpActive)
			{
				// The robot heal popup handles Escape itself rather than being hidden directly.
				if (currentPopUpType == ePopupType.ROBOT_HEAL_POPUP)
				{
					m_objRobotHealPopup.HandleBackKey();
				}
				else
				{
					HideCustomPopUp(currentPopUpType);
				}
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
	/// Opens the store scene through the Loading scene; the loading type depends on tier progress,
	/// e.g. tier 3 gives LOADING3 and tier 2 gives LOADING9.
	/// </summary>
	public void OpenStore()
	{
		Globals.LastScreenInfo.Contoller = 6;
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
	/// Same loading-type choice as OpenStore, but continues to ProfileScene.
	/// </summary>
	public void ShowProfileScreen()
	{
		Globals.LastScreenInfo.Contoller = 6;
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
	/// Null-checked so it can be called before GetAllScreenHandler has run.
	/// </summary>
	public void UpdateUserDataOnScreen()
	{
		if (m_objUserDataScreen != null)
		{
			m_objUserDataScreen.UpdateScreen();
		}
	}

	public UserDataScreen UserDataScreenObject => m_objUserDataScreen;

	public void ShowLevelUpPopup()
	{
		obj_LevelUpPopUpScreen.ShowScreen();
	}

	public void HideLevelUpPopup()
	{
		obj_LevelUpPopUpScreen.HideScreen();
	}

	/// <summary>
	/// Marks a custom popup active and pushes the old current type into previousPopUpType; only one
	/// level is kept, so a third popup overwrites the remembered first one.
	/// </summary>
	public void ShowCustomPopUp(ePopupType type)
	{
		Globals.bIsCustomPopUpActive = true;
		previousPopUpType = currentPopUpType;
		currentPopUpType = type;
		switch (type)
		{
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
		case ePopupType.EVENT_REWARD_POPUP:
			obj_EventRewardPopup.ShowPopUp();
			break;
		case ePopupType.TAPPABLE_BUFF:
			m_objTappableBuffPopUpScreen.ShowScreen();
			break;
		case ePopupType.ROBOT_HEAL_POPUP:
			m_objRobotHealPopup.ShowScreen();
			break;
		case ePopupType.ROBOT_OFFER_POPUP:
			m_objRobotOfferPopup.ShowScreen();
			break;
		case ePopupType.FREE_COIN:
			obj_FreeCoinPopup.ShowScreen();
			break;
		// This type changes the tracking state but shows nothing.
		case ePopupType.RECORD_ROBOT_VO_POPUP:
			break;
		}
	}

	/// <summary>
	/// Pops the popup stack and hides the given popup. Example: heal popup open, then ministore
	/// over it gives current CMINI_STORE, previous ROBOT_HEAL; hiding the ministore restores
	/// current to ROBOT_HEAL, re-shows the heal popup and keeps the active flag set. Hiding the
	/// heal popup next finds previous NONE and current equal to the type, so the flag clears and
	/// current becomes NONE.
	/// </summary>
	public void HideCustomPopUp(ePopupType type)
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
		switch (type)
		{
		case ePopupType.CMINI_STORE_POPUP:
			if (currentPopUpType == ePopupType.ROBOT_HEAL_POPUP)
			{
				m_objRobotHealPopup.ShowScreen();
			}
			m_objCMinistorePopUpScreen.HideScreen();
			break;
		case ePopupType.CONTEXTUAL_OFFER_POPUP:
			m_objContextualOfferPoup.HideScreen();
			break;
		case ePopupType.ROBOT_DUPLICATION_POPUP:
			m_objRobotDuplicationPoup.HideScreen();
			break;
		// MODULE is only hidden here; its popup is owned by the user-data screen.
		case ePopupType.MODULE:
			m_objUserDataScreen.HideModulePopUp();
			break;
		case ePopupType.REWARDBOX_POPUP:
			obj_RewardBoxPopup.HideScreen();
			break;
		case ePopupType.EVENT_REWARD_POPUP:
			obj_EventRewardPopup.HideScreen();
			break;
		case ePopupType.TAPPABLE_BUFF:
			// Closing the buff popup refreshes the prefight screen's buff display only when that
			// screen is visible.
			if (sCurrentScreen == "EventPrefightScreen")
			{
				m_objEventPrefighScreen.UpdatePlayerBuff();
			}
			m_objTappableBuffPopUpScreen.HideScreen();
			break;
		case ePopupType.ROBOT_HEAL_POPUP:
			m_objRobotHealPopup.HideScreen();
			break;
		case ePopupType.ROBOT_OFFER_POPUP:
			m_objRobotOfferPopup.HideScreen();
			break;
		case ePopupType.FREE_COIN:
			obj_FreeCoinPopup.CloseFreeCoinScreen();
			break;
		case ePopupType.RECORD_ROBOT_VO_POPUP:
			break;
		}
	}

	public RewardBoxPopup GetRewardBoxPopupPtr()
	{
		return obj_RewardBoxPopup;
	}

	public EventRewardPopup GetEventRewardPopupPtr()
	{
		return obj_EventRewardPopup;
	}

	/// <summary>
	/// Both overloads show the achievement popup with the stored screen indices before starting the
	/// banner animation, one with an achievement value and one with free text.
	/// </summary>
	public void RunAnimation(eAchievement eCurrentAchievement)
	{
		obj_AchievementPopUp.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
		obj_AchievementPopUp.RunBannerAnim(eCurrentAchievement);
	}

	public void RunAnimation(string message)
	{
		obj_AchievementPopUp.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
		obj_AchievementPopUp.RunBannerAnim(message);
	}

	/// <summary>
	/// Copies currency type, shortfall amount, source screen and item name into the ministore
	/// popup's public fields; nothing is displayed here.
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
	/// Consumes the remote reward payload once: it is cleared whether or not processing succeeds,
	/// and the UI refresh and banner run only on success.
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
	/// Consumes the local push payload, whose first '|'-separated field selects which reward flag
	/// to set, e.g. "2|..." sets IsSecondPushRewardRecieved.
	/// </summary>
	public void CheckForRewardLocalPushNotification()
	{
		if (string.IsNullOrEmpty(Globals.localPushPayload))
		{
			return;
		}
		// Split and copied before processing and before the global is nulled, so the popup can
		// still show the full original string.
		string[] array = Globals.localPushPayload.Split('|');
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
		// Cleared even when processing fails, so the same payload is never retried.
		Globals.localPushPayload = null;
		if (flag)
		{
			UpdateUserDataOnScreen();
			ShowLocalPushRewardPopUp(localPushPayload);
		}
	}

	/// <summary>
	/// On resume both reward checks run after a short delay; on pause nothing happens.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			Invoke("CheckForRewardPushNotification", 0.25f);
			Invoke("CheckForRewardLocalPushNotification", 0.25f);
		}
	}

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
	/// Adds XP for the event; when UpdateXP returns true the level-up is shown, level achievements
	/// are submitted and the leaderboard receives the new level. The user-data bar is refreshed
	/// either way.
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
	/// NoOfAchievement serves as the "nothing pending" value; it is written back after the banner
	/// runs so the same achievement is not shown twice.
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
	/// Subscriptions are paired with OnDisable so these event sources stop calling into this object
	/// once it is disabled or destroyed.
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
	/// Cash spending earns GOLD_SPENT XP with the spent amount as quantity; coin spending below
	/// earns SILVER_SPENT.
	/// </summary>
	private void OnCashSpent(int count)
	{
		UpdateXp(UserLevel.eXPCategory.GOLD_SPENT, count);
	}

	private void OnCoinSpent(int count)
	{
		UpdateXp(UserLevel.eXPCategory.SILVER_SPENT, count);
	}

	/// <summary>
	/// On connectivity loss, shows an OK popup with the localized no-internet text; the button
	/// plays a tap sound, closes the popup and leaves for mode selection only if the connection is
	/// still down at the moment of tapping.
	/// </summary>
	public void OnInternetConnectivityStatusChange(bool status)
	{
		Debug.LogError("OnInternetConnectivityStatusChange...! status:" + status);
		if (status && obj_PopupMessageScreen.gameObject.activeSelf)
		{
		}
		if (!status)
		{
			obj_PopupMessageScreen.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("no_internet_msg"), null, delegate
			{
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				obj_PopupMessageScreen.ClosePopUpMessage();
				if (!InternetCheker.bInternetAvailable)
				{
					GoToModeSelectionScreen();
				}
			});
		}
	}

	/// <summary>
	/// Leaves this scene for mode selection: destroys the custom robot, resets tag and fight mode,
	/// records mode_selection_screen with controller 0 as the return target, uploads progression,
	/// then loads the Loading scene with Menu3Dscene stored in Globals.NextLeveltoLoad.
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
		Globals.eCurrLoadingType = eLoadingType.LOADING5;
		Globals.LastScreenInfo.CurrentScreen = "mode_selection_screen";
		Globals.LastScreenInfo.Contoller = 0;
		Globals.UploadProgressionData();
		Globals.NextLeveltoLoad = "Menu3Dscene";
		Application.LoadLevel("Loading");
	}
}
