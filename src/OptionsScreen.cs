/*
 * Builds and runs a settings popup that holds a vertical menu of option items, one content panel
 * per option, and two footer buttons. Start looks up every UI element by name, then InitScreen
 * reads saved settings, registers callbacks and builds the About, Language, Button Config and
 * Command List scrolls from text resources. ShowScreen is called on each opening: it restores the
 * last selected option from static indices, hides some menu items and arms the volume knobs. Every
 * selection goes through SnapFunctionality, which maps the clicked item's name to an option and
 * then calls UpdateScreen. UpdateScreen turns that option into a header text key and shows the
 * matching child panel. Volumes and the button layout are kept in Globals and in CustomPlayerPref,
 * and each change is written back at once.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ZalreLia;
using ZalreLia.Utilities;

/// <summary>
/// The popup base supplies the popup methods, text lookup, font helpers, the sound manager, the
/// selected language and the first-call flags that this class uses.
/// </summary>
public class OptionsScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Delay passed to ScrollToItem when the Button Config scroll moves to the saved layout.
	/// </summary>
	private float SCROLL_DELAY					= 0.4f;
	
	private MainController m_objMainControllerHandle	= null;
	
	private UIScrollList m_objOptionsScroll		= null;

	private SpriteText m_objPopupHeader			= null;
	
	/// <summary>
	/// Drives both the header text key and the name of the panel that EnableCurrentSelectedScroll
	/// shows, so every option needs a panel named as its lowercased name plus "_scroll".
	/// </summary>
	private eSettingOptions eCurrentlySelectedOption;
	
	private Transform m_transCommandListFromOptionScroll    = null;
	private Transform m_transButtonConfigFromOptionScroll   = null;
	private Transform m_transAboutFromOptionScroll          = null;
	private Transform m_transFacebookFromOptionScroll       = null;
	private Transform m_transiCloudFromOptionScroll       	= null;
	private Transform m_transLangFromOptionScroll           = null;
	private Transform m_transRestoreFromOptionScroll        = null;
	private Transform m_transSoundFromOptionScroll          = null;
	private Transform m_transGCHelpFromOptionScroll         = null;
	
	/// <summary>
	/// Built once in LoadandCreateLanguageScrollList and keyed by the enum parsed from each prefab
	/// name, so HighlightSelectedLanguage can switch buttons by language without walking the
	/// scroll.
	/// </summary>
	private Dictionary<eLangauges, UIRadioBtn> 	m_objLanguageToggleOptions 		        = new Dictionary<eLangauges, UIRadioBtn>();
	/// <summary>
	/// Kept in the same order as the items added to m_objButtonConfigScroll, so a position in this
	/// list matches the item container Index that is stored as the button config.
	/// </summary>
	private List<UIRadioBtn> 					m_objButtonConfigToggleOptions	        = new List<UIRadioBtn>();
	/// <summary>
	/// Parent of all option panels; EnableCurrentSelectedScroll switches on exactly one of its
	/// children.
	/// </summary>
	private Transform							m_objTransScrollHolder					= null;

	//Scroll instance
	private UIScrollList						m_objAboutScroll		            = null;
	private UIScrollList						m_objLanguageScroll		            = null;
	private UIScrollList						m_objButtonConfigScroll		            = null;
	private Transform							m_objSoundScroll						= null;
	private UISlider 							m_objMusicbarComp						= null;
	private UISlider 							m_objSfxbarComp  						= null;
	private UISlider 							m_objCrowdbarComp  						= null;
	private UIScrollList						m_objCommandListScroll					= null;
	private Transform 							m_transFacebook 						= null;
	private UIButton							m_objFacebook_button					= null;
	private SpriteText 							m_objFacebookDescription_text 			= null;
	private SpriteText 							m_objFacebookWarning_text 				= null;
	private SpriteText 							m_objFacebook_button_text 				= null;

	private GameObject							m_goFreeCash							= null;
	private SpriteText							m_FbCashText							= null;
	
	private Transform 							m_transIcloud 							= null;
	private Transform 							m_transIcloudfbConnectd 				= null;
	private SpriteText							m_objfbconnectionRequiredText			= null;
	private UIButton 							m_objIcloudSyncBtn						= null;

	private Transform 							m_transInAppRestore 					= null;
	private UIButton 							m_objRestore_button						= null;

	private Transform							m_transGCConfigItem						= null;
	private UIButton 							m_objGCConfigBtn						= null;

	private Transform							m_transSupportItem						= null;
	private UIButton 							m_objSupportBtn							= null;

	private Transform							m_transPrivacytItem						= null;
	private UIButton 							m_objPrivacyBtn							= null;

	private SpriteText							m_txtGCActivateBuff						= null;
	private SpriteText							m_txtGCblock							= null;
	private SpriteText							m_txtGCLP								= null;
	private SpriteText							m_txtGCHP								= null;
	private SpriteText							m_txtGCSpecial							= null;
	private SpriteText							m_txtGCPause							= null;
	private SpriteText							m_txtGCdpad								= null;
	private SpriteText							m_txtGCnote								= null;

	/// <summary>
	/// Static, so the last chosen option outlives this instance; ShowScreen keeps it whenever it is
	/// passed zero.
	/// </summary>
	private static int		 					m_iIndex								= 0;
	private static int							m_iSubIndex								= 0;
 	/// <summary>
 	/// Menu position used by the arrow buttons; it is kept within the range that ScrollItem allows.
 	/// </summary>
 	private int 								m_iScrollItemIndex						= 0;

 	private UIScrollKnob MusicbarKnob;
 	private UIScrollKnob SfxbarKnob;
 	private UIScrollKnob CrowdbarKnob;
 	/// <summary>
 	/// Stays false until SetUpKnob runs, so the slider Value assignments in InitScreen do not go
 	/// through the change handlers and write preferences.
 	/// </summary>
 	private bool isKnobSetUp;

	static Dictionary<string, int> sl;
	static Dictionary<string, int> sn;

	/// <summary>
	/// GetAllHandler must run before InitScreen, because InitScreen registers callbacks on the
	/// components that GetAllHandler finds.
	/// </summary>
	void Start()
	{
		base.Start();

		GetAllHandler();
		InitScreen();
	}

	void Update()
	{
		
	}

	/// <summary>
	/// Looks up every element by its name in the hierarchy, under m_CB, m_CM, m_RB or m_LB and the
	/// panels found there. A renamed object makes FindTransform or GetComponent fail here. The main
	/// controller is looked up only when no reference is held yet.
	/// </summary>
	public void GetAllHandler()
	{
		if(m_objMainControllerHandle == null)
		{
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
		}
		m_objOptionsScroll						= Utility.FindTransform(m_CB,"optionsScroll").GetComponent<UIScrollList>();
		m_transCommandListFromOptionScroll		= Utility.FindTransform(m_objOptionsScroll.transform,"Command_List");
		m_transButtonConfigFromOptionScroll		= Utility.FindTransform(m_objOptionsScroll.transform,"Button_Config");
		m_transAboutFromOptionScroll			= Utility.FindTransform(m_objOptionsScroll.transform,"About");
		m_transFacebookFromOptionScroll			= Utility.FindTransform(m_objOptionsScroll.transform,"share");
		m_transiCloudFromOptionScroll			= Utility.FindTransform(m_objOptionsScroll.transform,"icloud");
		m_transRestoreFromOptionScroll			= Utility.FindTransform(m_objOptionsScroll.transform,"Restore");
		m_transSoundFromOptionScroll			= Utility.FindTransform(m_objOptionsScroll.transform,"Sound");
		m_transLangFromOptionScroll             = Utility.FindTransform(m_objOptionsScroll.transform,"Language");
		m_transGCHelpFromOptionScroll           = Utility.FindTransform(m_objOptionsScroll.transform,"game_controller_help");
		
		//Heading
		m_objPopupHeader						= Utility.FindTransform(m_CM,"option_heading").GetComponent<SpriteText>();
		m_objTransScrollHolder					= Utility.FindTransform(m_CM,"window_in");
		
		//Scroll instance
		m_objAboutScroll						= Utility.FindTransform(m_CM,"about_scroll").GetComponent<UIScrollList>();
		m_objLanguageScroll						= Utility.FindTransform(m_CM,"language_scroll").GetComponent<UIScrollList>();
		m_objButtonConfigScroll					= Utility.FindTransform(m_CM,"button_config_scroll").GetComponent<UIScrollList>();
		m_objSoundScroll						= Utility.FindTransform(m_CM,"sound_scroll");
		m_objMusicbarComp						= Utility.FindTransform(m_objSoundScroll,"music_slider").GetComponent<UISlider>();
		m_objSfxbarComp  						= Utility.FindTransform(m_objSoundScroll,"sfx_slider").GetComponent<UISlider>();
		m_objCrowdbarComp  						= Utility.FindTransform(m_objSoundScroll,"crowd_slider").GetComponent<UISlider>();
		m_objCommandListScroll				    = Utility.FindTransform(m_CM,"command_list_scroll").GetComponent<UIScrollList>();

		//Facebook
		m_transFacebook 						= Utility.FindTransform(m_CM, "share_scroll");
		m_objFacebook_button 					= Utility.FindTransform(m_transFacebook, "fbconnect_button").GetComponent<UIButton>();
		m_objFacebookWarning_text 				= Utility.FindTransform(m_transFacebook, "facebook_warning_text").GetComponent<SpriteText>();
		m_objFacebook_button_text 				= Utility.FindTransform(m_transFacebook, "button_text").GetComponent<SpriteText>();

		m_goFreeCash							= Utility.FindTransform(m_transFacebook, "free_cash").gameObject;
		m_FbCashText							= m_goFreeCash.GetComponentInChildren<SpriteText>();
		
		//Icloud
		m_transIcloud 							= Utility.FindTransform(m_CM, "icloud_scroll");
		m_transIcloudfbConnectd 				= Utility.FindTransform(m_transIcloud, "icloud_fbconnected");
		m_objIcloudSyncBtn 						= Utility.FindTransform(m_transIcloudfbConnectd,"syncbutton").GetComponent<UIButton>();
		m_objfbconnectionRequiredText			= Utility.FindTransform(m_transIcloud, "facebook_required_text").GetComponent<SpriteText>();
		
		//Restore
		m_transInAppRestore						= Utility.FindTransform(m_CM, "inapp_restore_scroll");
		m_objRestore_button						= Utility.FindTransform(m_transInAppRestore,"restore_button").GetComponent<UIButton>();

		//Game Controller Config
		m_transGCConfigItem						= Utility.FindTransform(m_CM, "game_controller_help_scroll");
		m_objGCConfigBtn						= Utility.FindTransform(m_transGCConfigItem,"game_controller_config").GetComponent<UIButton>();
		
		//Game Controller Info
		m_txtGCActivateBuff						= Utility.FindTransform(m_transGCConfigItem,"gc_activate_buff_text").GetComponent<SpriteText>();
		m_txtGCLP								= Utility.FindTransform(m_transGCConfigItem,"gc_lp_text").GetComponent<SpriteText>();
		m_txtGCHP								= Utility.FindTransform(m_transGCConfigItem,"gc_hp_text").GetComponent<SpriteText>();
		m_txtGCblock							= Utility.FindTransform(m_transGCConfigItem,"gc_block_text").GetComponent<SpriteText>();
		m_txtGCSpecial							= Utility.FindTransform(m_transGCConfigItem,"gc_special_text").GetComponent<SpriteText>();
		m_txtGCPause							= Utility.FindTransform(m_transGCConfigItem,"gc_pause_text").GetComponent<SpriteText>();
		m_txtGCdpad								= Utility.FindTransform(m_transGCConfigItem,"gc_dpad_text").GetComponent<SpriteText>();
		m_txtGCnote								= Utility.FindTransform(m_transGCConfigItem,"gc_note_text").GetComponent<SpriteText>();

		//Support
		m_transSupportItem						= Utility.FindTransform(m_RB,"Support");
		m_objSupportBtn							= Utility.FindTransform(m_transSupportItem,"Support").GetComponent<UIButton>();

		//Privacy
		m_transPrivacytItem						= Utility.FindTransform(m_LB,"PrivacyPolicyButton");
		m_objPrivacyBtn							= Utility.FindTransform(m_transPrivacytItem,"PrivacyPolicyButton").GetComponent<UIButton>();

		// Support stays visible at all times, while Privacy starts hidden; SnapFunctionality shows
		// Privacy only while About is selected.
		m_objSupportBtn.gameObject.SetActive(true);
		m_objPrivacyBtn.gameObject.SetActive(false);

	}
	
	/// <summary>
	/// Copies saved settings into Globals. The button config is always read, but a volume is taken
	/// only when its stored value is nonzero, so a missing key (read as 0) leaves the current
	/// global value unchanged.
	/// </summary>
	private void GetGlobalValuesFromPrefs()
	{
		Globals.gButtoConfigSelected	= (eButtonConfig)CustomPlayerPref.GetInt("CurrentButtonConfig");
				
		float vol = CustomPlayerPref.GetFloat("crowd_volume");
		// A stored 0 counts as "not set". This is why the volume handlers store 0.001 for a muted
		// slider: a real 0 would be ignored here on the next read.
		if(vol != 0)
		{
			Globals.gCrowdVol = vol;
		}

		vol = CustomPlayerPref.GetFloat("sfx_volume");
		if(vol != 0)
		{
			Globals.gSFXVol = vol;
		}
		
		vol = CustomPlayerPref.GetFloat("music_volume");
		if(vol != 0)
		{
			Globals.gMusicVol = vol;
		}
	}

	/// <summary>
	/// Despite the name, it only moves the header, warning, free cash and connect button of the
	/// Facebook panel to world x = 0. The y and z positions are kept, which lines the four elements
	/// up horizontally.
	/// </summary>
	private void CheckKamcordStatus()
	{
		Transform objTrans = Utility.FindTransform(m_transFacebook, "facebook_header_text");
		Vector3 temppos = objTrans.position;
		temppos.x = 0;
		objTrans.position = temppos;

		objTrans = Utility.FindTransform(m_transFacebook, "facebook_warning_text");
		temppos = objTrans.position;
		temppos.x = 0;
		objTrans.position = temppos;

		objTrans = Utility.FindTransform(m_transFacebook, "free_cash");
		temppos = objTrans.position;
		temppos.x = 0;
		objTrans.position = temppos;

		objTrans = Utility.FindTransform(m_transFacebook, "fbconnect_button");
		temppos = objTrans.position;
		temppos.x = 0;
		objTrans.position = temppos;
	}
/// <summary>
/// Inits the screen.
/// </summary>
	public void InitScreen()
	{
		// Saved preferences are loaded first, because the slider values set further down come from
		// the Globals filled here.
		GetGlobalValuesFromPrefs();
		CheckKamcordStatus();

		#region OPTION_SCROLL_ITEM_CALLBACK_REGISTRASION
		
		// The change delegate handles clicks and the snap delegate keeps m_iScrollItemIndex in
		// step with the item the list settles on.
		m_objOptionsScroll.SetValueChangedDelegate(OptionScrollItemClicked);
		m_objOptionsScroll.AddItemSnappedDelegate(OptionScrollSnapedItem);
		
		// Fills the menu in a fixed order: Command List, Button Config, Language, Sound, About,
		// share, Restore. The container Index values, and so m_iIndex, follow this order. The
		// icloud and game_controller_help items are never added.
		LoadOptionSettingScrollList();
		
		#endregion
		
		#region LOAD_SCROLL_FROM_FILE

		m_objLanguageScroll.SetValueChangedDelegate(LanguageScrollItemClicked);
		m_objButtonConfigScroll.SetValueChangedDelegate(ButtonConfigScrollItemClicked);
		

		LoadandCreateAboutScrollList();
		LoadandCreateLanguageScrollList();
		LoadandCreateButtonConfigScrollList();
		LoadandCreateCommandListScrollList();
		#endregion
		
		#region SOUND_CALLBACK

		m_objMusicbarComp.SetValueChangedDelegate(MusicVolumeChangeEvent);
		m_objSfxbarComp.SetValueChangedDelegate(SFXVolumeChangeEvent);
		m_objCrowdbarComp.SetValueChangedDelegate(CrowdVolumeChangeEvent);
		
		// Because isKnobSetUp is still false, these assignments only position the sliders and do
		// not save preferences.
		m_objMusicbarComp.Value	= Globals.gMusicVol;
		m_objSfxbarComp.Value	= Globals.gSFXVol;
		m_objCrowdbarComp.Value = Globals.gCrowdVol;
		
		#endregion
	
		m_objFacebook_button.SetValueChangedDelegate(FacebookConnectClicked);
		m_objRestore_button.SetValueChangedDelegate(RestoreConnectClicked);
		
		m_objSupportBtn.SetValueChangedDelegate(SupportButtonClicked);
		m_objPrivacyBtn.SetValueChangedDelegate(PrivacyButtonClicked);
	}

	/// <summary>
	/// Called on every ShowScreen. It reloads the saved volumes and enables the change handlers.
	/// Each knob is fetched and wired only the first time, while its field is still null.
	/// RELEASE_OFF makes a knob callback fire when the pointer is released, so the preview sound
	/// plays once per drag instead of on every move.
	/// </summary>
	private void SetUpKnob()
	{
		GetGlobalValuesFromPrefs();
		isKnobSetUp = true;
		// Music bar Knob
		if(MusicbarKnob == null)
		{
			MusicbarKnob = m_objMusicbarComp.GetKnob();
			MusicbarKnob.SetValueChangedDelegate(MusicVolumeKnobStateChanged);
			MusicbarKnob.whenToInvoke = POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
			m_objMusicbarComp.Value = Globals.gMusicVol;
		}

		// SFX bar Knob
		if(SfxbarKnob == null)
		{
			SfxbarKnob = m_objSfxbarComp.GetKnob();
			SfxbarKnob.SetValueChangedDelegate(SFXVolumeKnobStateChanged);
			SfxbarKnob.whenToInvoke = POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
			m_objSfxbarComp.Value = Globals.gSFXVol;
		}

		// Crowd bar knob
		if(CrowdbarKnob == null)
		{
			CrowdbarKnob = m_objCrowdbarComp.GetKnob();
			CrowdbarKnob.SetValueChangedDelegate(CrowdVolumeKnobStateChanged);
			CrowdbarKnob.whenToInvoke = POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
			m_objCrowdbarComp.Value = Globals.gCrowdVol;
		}

	}

	/// <summary>
	/// Index and subIndex are remembered only when nonzero, so ShowScreen(0, 0) reopens on the
	/// previous option. Both first-call flags are raised again so the selection made during opening
	/// plays no tap sound.
	/// </summary>
	public void ShowScreen(int index,int subIndex)
	{
		FirstCalltoChangeDelegate = true;
		FirstCalltoSnapDelegate = true;
		
		if(index != 0)
		{
			m_iIndex = index;
		}
		if(subIndex != 0)
		{
			m_iSubIndex = subIndex;
		}
		
		gameObject.SetActive(true);
		
		// Runs before SnapFunctionality with whatever option was selected before, then
		// SnapFunctionality runs it again with the restored one.
		UpdateScreen();
		
		// The share item is added to the menu but hidden on every opening. icloud and
		// game_controller_help are not in the list, and are hidden here as well.
		m_transFacebookFromOptionScroll.gameObject.SetActive(false);
		m_transiCloudFromOptionScroll.gameObject.SetActive(false);
		m_transGCHelpFromOptionScroll.gameObject.SetActive(false);
		
		SnapFunctionality(m_iIndex);//Getting all variables loaded for scroll index
		
		// The restored index is clamped before scrolling. For example, a stored m_iIndex of 6 with
		// 7 items scrolls to 5.
		m_iScrollItemIndex = ScrollItem(m_iIndex);

		ChangSpriteTextObject();

		// The label is a format string from the text table, with the Facebook reward amount put
		// into its placeholder.
		m_FbCashText.Text = string.Format(GetValueText("free_cash_fconnect_text"),Globals.FacebookRewardCash);
		SetUpKnob();
	}
	
	public void HideScreen()
	{
		gameObject.SetActive(false);
	}
	public void ShowPanel (string strPanelName)
	{

	}

	public void KamcordShareVideoStatus(IUIObject obj)
	{
		UIRadioBtn btn = (UIRadioBtn)obj;
	}

	public void HidePanel ()
	{

	}
	
	public string GetBackScreenName()
	{
		return "title_screen";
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
	/// Builds the header key from the option name. SHARE uses the "_txt" suffix and every other
	/// option uses "_text", so BUTTON_CONFIG gives "button_config_text" and SHARE gives
	/// "share_txt". It then shows the matching panel and refreshes both radio groups so they match
	/// the current globals.
	/// </summary>
	public void UpdateScreen()
	{
		if(eCurrentlySelectedOption == eSettingOptions.SHARE)
		{
			m_objPopupHeader.Text = GetValueText(eCurrentlySelectedOption.ToString().ToLower() + "_txt");
		}
		else
		{
			m_objPopupHeader.Text = GetValueText(eCurrentlySelectedOption.ToString().ToLower() + "_text");
		}
		
		EnableCurrentSelectedScroll();
		HighlightSelectedLanguage(m_eSelectedLanguage);
		HighlightSelectedButtonConfig((int)Globals.gButtoConfigSelected);
	}
	
	#region OPTION_SETTING_SCROLL
	
	/// <summary>
	/// ClearList is called first so the menu does not hold duplicate entries when it is rebuilt.
	/// RepositionItems then lays out the items that were added.
	/// </summary>
	private void LoadOptionSettingScrollList()
	{
		m_objOptionsScroll.ClearList(true);
		m_objOptionsScroll.AddItem(m_transCommandListFromOptionScroll.gameObject);
		m_objOptionsScroll.AddItem(m_transButtonConfigFromOptionScroll.gameObject);
		m_objOptionsScroll.AddItem(m_transLangFromOptionScroll.gameObject);
		m_objOptionsScroll.AddItem(m_transSoundFromOptionScroll.gameObject);
		m_objOptionsScroll.AddItem(m_transAboutFromOptionScroll.gameObject);
		m_objOptionsScroll.AddItem(m_transFacebookFromOptionScroll.gameObject);
		m_objOptionsScroll.AddItem(m_transRestoreFromOptionScroll.gameObject);
		m_objOptionsScroll.RepositionItems();
	}
	
	/// <summary>
	/// The first change event after ShowScreen only clears the flag and plays no tap sound. Later
	/// clicks play it. The option is found through the parent container of the clicked control, so
	/// a control that is not directly under a container is ignored.
	/// </summary>
	private void OptionScrollItemClicked (IUIObject obj)
	{
		if(FirstCalltoChangeDelegate)
		{
			FirstCalltoChangeDelegate = false;
		}
		else
		{
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		}

		UIListItemContainer temp = m_objOptionsScroll.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		if(temp != null)
		{	
			var nCurrIndex = temp.Index;
			SnapFunctionality(nCurrIndex);

			m_FbCashText.Text = string.Format(GetValueText("free_cash_fconnect_text"),Globals.FacebookRewardCash);
		}

		
	}
	
	/// <summary>
	/// Records the index of the item the list snapped to. The up and down arrows then move from the
	/// item that is actually visible, not from the last one clicked.
	/// </summary>
	private void OptionScrollSnapedItem(IUIObject obj)
	{
		var temp = obj.transform.GetComponent<UIListItemContainer>();
		m_iScrollItemIndex = temp.Index;
		UpdateScrollArrows();
	}
	
	/// <summary>
	/// For example, LANGUAGE gives "language_scroll". Every sibling with a different name is turned
	/// off, so at most one panel is visible. If no child has that name, all panels are hidden.
	/// </summary>
	private void EnableCurrentSelectedScroll()
	{
		//Get the child transform
		string childname = eCurrentlySelectedOption.ToString().ToLower() + "_scroll";
		
		for(int i=0;i<m_objTransScrollHolder.childCount;i++)
		{
			Transform tempTrans = m_objTransScrollHolder.GetChild(i);
			
			if(childname.Equals(tempTrans.name))
			{
				tempTrans.gameObject.SetActive(true);
			}
			else
			{
				tempTrans.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Clamps to the range 1 to Count - 2, so the first and last menu items are never used as
	/// scroll targets. With 7 items the allowed indices are 1 to 5: an index of 0 becomes 1 and 6
	/// becomes 5. The clamped value is returned so callers can keep it.
	/// </summary>
	private int ScrollItem(int index)
	{
		if(index < 1)
		{
			index = 1;
		}
		if(index > (m_objOptionsScroll.Count - 2))
		{
			index = (m_objOptionsScroll.Count - 2);
		}
		m_objOptionsScroll.ScrollToItem(index,0.1f);
		return index;
	}
	
	/// <summary>
	/// Handles every menu selection. It marks the radio button of the chosen item, hides Privacy,
	/// stores the container Index in the static m_iIndex, and then picks the option from the item's
	/// GameObject name. A name that no case matches keeps the previous option. UpdateScreen at the
	/// end shows the matching header and panel.
	/// </summary>
	private void SnapFunctionality(int itemIndex)
	{
		var temp = m_objOptionsScroll.GetItem(itemIndex);
		SetSelectedItem(itemIndex);

		m_objPrivacyBtn.gameObject.SetActive(false);

		UIListItemContainer objCont = temp.transform.GetComponent<UIListItemContainer>();
		m_iIndex = objCont.Index;
		
		switch(temp.name)
		{
		case "Command_List":
			eCurrentlySelectedOption = eSettingOptions.COMMAND_LIST;
			// Opening the command list sets a global flag and submits an achievement.
			// AchievementCallBACK then plays any achievement that was unlocked.
			Globals.bIsCmdBtnClickedInPauseMenu = true;
			Achievement.Instance.Submit_ThirstForKnowledge(AchievementCallBACK);
			if(Globals.gRGAEnable == true)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Settings", "Command_List",
				                                                    string.Empty, string.Empty, string.Empty);
			}
			break;
		case "Button_Config":
			eCurrentlySelectedOption = eSettingOptions.BUTTON_CONFIG;
			break;
		case "Sound":
			eCurrentlySelectedOption = eSettingOptions.SOUND;
			if(Globals.gRGAEnable == true)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Settings", "Sound",
				                                                    string.Empty, string.Empty, string.Empty);
			}
			break;
		case "Language":
			eCurrentlySelectedOption = eSettingOptions.LANGUAGE;
			break;
		case "About":
			// Privacy appears only for About. It was hidden above, so leaving About hides it
			// again.
			m_objPrivacyBtn.gameObject.SetActive(true);
			eCurrentlySelectedOption = eSettingOptions.ABOUT;
			// Resets the credits scroller so About starts from its beginning each time it is
			// chosen.
			m_objAboutScroll.GetComponent<CreditScroller>().SetStartScroll();
			if(Globals.gRGAEnable == true)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Settings", "About",
				                                                    string.Empty, string.Empty, string.Empty);
			}
			break;
		case "share":
			eCurrentlySelectedOption = eSettingOptions.SHARE;
			UpdatefacebookScreen();
			break;
		case "icloud":
			eCurrentlySelectedOption = eSettingOptions.ICLOUD;
			UpdateIcloudScreen();
			break;
		case "Restore":
			eCurrentlySelectedOption = eSettingOptions.INAPP_RESTORE;
			UpdateInAppRestoreScreen();
			break;	
		case "game_controller_help":
			eCurrentlySelectedOption = eSettingOptions.GAME_CONTROLLER_HELP;
			if(Globals.gRGAEnable == true)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Settings", "Game_Controller",
				                                                    string.Empty, string.Empty, string.Empty);
			}
			break;
		}
		UpdateScreen();
	}
	
	/// <summary>
	/// NoOfAchievement marks that no achievement is pending. It is written back after the animation
	/// starts, so the same unlock does not play again on the next callback.
	/// </summary>
	void AchievementCallBACK()
	{
		if(Achievement.Instance.m_eCurrAchievment != eAchievement.NoOfAchievement)
		{
			m_objMainControllerHandle.RunAnimation(Achievement.Instance.m_eCurrAchievment);
				Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
		}
	}
	
	/// <summary>
	/// Sets the radio button on the first child of each menu item to match the chosen index. Items
	/// without a radio button there are skipped. Because only one value is true, selecting twice in
	/// a row makes no change.
	/// </summary>
	public void SetSelectedItem(int itemIndex)
	{
		for(int i=0;i<m_objOptionsScroll.Count;i++)
		{
			var temp = m_objOptionsScroll.GetItem(i);
			UIRadioBtn objRadioButton = temp.transform.GetChild(0).GetComponent<UIRadioBtn>();
			if(objRadioButton != null)
			{
				if(i == itemIndex)
				{
					objRadioButton.Value = true;
				}
				else
				{
					objRadioButton.Value = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Ignored until SetUpKnob has run. A value of 0 is saved as 0.001 so that
	/// GetGlobalValuesFromPrefs, which treats 0 as unset, still restores a muted setting. The
	/// preference is saved on every change.
	/// </summary>
	private void MusicVolumeChangeEvent(IUIObject obj)
	{
		if(m_objMusicbarComp == null || !isKnobSetUp)
		{
			return;
		}
		Globals.gMusicVol = m_objMusicbarComp.Value;
		if(Globals.gMusicVol==0.0)
		{
			Globals.gMusicVol = 0.001f;
		}
		CustomPlayerPref.SetFloat("music_volume",Globals.gMusicVol, true);
	}

	/// <summary>
	/// Plays the slider tap at the music slider's level when the knob is released, as an audible
	/// preview.
	/// </summary>
	private void MusicVolumeKnobStateChanged(IUIObject obj)
	{
		SoundMangerHandle.PlaySoundwithVolume(SoundEffect.Button_Tap_Slider, m_objMusicbarComp.Value);

	}

	/// <summary>
	/// Works like the music handler, including the 0.001 floor, but it also plays the tap sound at
	/// the new level on every change.
	/// </summary>
	private void SFXVolumeChangeEvent(IUIObject obj)
	{
		if(m_objSfxbarComp == null || !isKnobSetUp)
		{
			return;
		}
		Globals.gSFXVol = m_objSfxbarComp.Value;
		if(Globals.gSFXVol==0.0)
		{
			Globals.gSFXVol = 0.001f;
		}
		CustomPlayerPref.SetFloat("sfx_volume",Globals.gSFXVol, true);
		SoundMangerHandle.PlaySoundwithVolume(SoundEffect.Button_Tap_Slider, Globals.gSFXVol);


		
	}
	private void SFXVolumeKnobStateChanged(IUIObject obj)
	{
		SoundMangerHandle.PlaySoundwithVolume(SoundEffect.Button_Tap_Slider, m_objSfxbarComp.Value);

	}

	/// <summary>
	/// Works like the SFX handler for the crowd volume: it keeps a floor of 0.001, saves every
	/// change and plays a preview at the new level.
	/// </summary>
	private void CrowdVolumeChangeEvent(IUIObject obj)
	{
		if(m_objCrowdbarComp == null || !isKnobSetUp)
		{
			return;
		}
		Globals.gCrowdVol = m_objCrowdbarComp.Value;
		if(Globals.gCrowdVol==0.0)
		{
			Globals.gCrowdVol = 0.001f;
		}
		CustomPlayerPref.SetFloat("crowd_volume",Globals.gCrowdVol, true);	
		SoundMangerHandle.PlaySoundwithVolume(SoundEffect.Button_Tap_Slider, Globals.gCrowdVol);
	}
	private void CrowdVolumeKnobStateChanged(IUIObject obj)
	{
		SoundMangerHandle.PlaySoundwithVolume(SoundEffect.Button_Tap_Slider, m_objCrowdbarComp.Value);

	}

	
	#endregion
	
#region About
	
	/// <summary>
	/// Each line not starting with "#" reads name[,bold[,r,g,b]]. A single token gives white normal
	/// text, and "true" in the second token picks the bold prefab. For example,
	/// "title,true,1,0.5,0" gives a bold label colored (1, 0.5, 0). Each line gets its own
	/// container holding one label.
	/// </summary>
	private void LoadandCreateAboutScrollList()
	{
		//Load All settings as list
		TextAsset sDataObj = AssetBundles.LoadResource("data/about_items_rsc") as TextAsset;
		string[] sDataItems = sDataObj.text.Split(new char[] {'\n'});
		foreach(string item in sDataItems)
		{
			if(!item.StartsWith("#") && item != string.Empty)
			{
				bool isBold = false;
				Color textColor = Color.white;
				string[] sTokenData = item.Split(new char[]{','});

				switch(sTokenData.Length)
				{
					case 1:
						isBold = false;
						textColor = Color.white;
						break;
					case 2:
						if(sTokenData[1].ToLower().Equals("true"))
						{
							isBold = true;
						}
						break;
					default:
							if(sTokenData[1].ToLower().Equals("true"))
							{
								isBold = true;
							}

							float fR = (float)Convert.ToDouble(sTokenData[2]);
							float fG = (float)Convert.ToDouble(sTokenData[3]);
							float fB = (float)Convert.ToDouble(sTokenData[4]);

							textColor = new Color(fR,fG,fB);
						break;
				}	

				// The container keeps the raw token as its name, while the label below uses the
				// trimmed token for its text key and name.
				GameObject item_index = new GameObject(sTokenData[0]);
				item_index.transform.position = Vector3.zero;
				UIListItemContainer temp_list_item = item_index.AddComponent<UIListItemContainer>();

				GameObject item_gameobj;
				if(isBold)
				{
					item_gameobj = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/empty_label_bold_item"));
				}
				else
				{
					item_gameobj = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/empty_label_item"));
				}
				item_gameobj.name = sTokenData[0].Trim();
				item_gameobj.transform.parent = item_index.transform;
				{
					float fontsize = GetFontSizeofText(item_gameobj.name);

					if(fontsize != 0)
					{
						item_gameobj.GetComponent<SpriteText>().SetCharacterSize(fontsize);
					}
				}

				// "blank_line" keeps the prefab's own text as a spacer. "device_id" shows the
				// device identifier instead of a translated string. Every other name is looked up
				// as a text key.
				if(item_gameobj.name.Equals("blank_line")==false)
				{
					if(item_gameobj.name.Equals("device_id"))
					{
						item_gameobj.GetComponent<SpriteText>().Text = ZalreLia.Utilities.DeviceInfoManager.GetDeviceUniqueIdentifier();
					}
					else
					{
						item_gameobj.GetComponent<SpriteText>().Text = GetValueText(item_gameobj.name);
					}
				}

				item_gameobj.GetComponent<SpriteText>().SetColor(textColor);

				m_objAboutScroll.AddItem(item_index);
				
			}
		}
		// Runs after all labels exist, so the inherited text adjustment reaches each About item
		// before layout.
		ChangSpriteTextObject();
		m_objAboutScroll.RepositionItems();
		
	}

#endregion

#region Language

	/// <summary>
	/// The first token of each line names both the prefab path and an eLangauges member. Enum.Parse
	/// throws on a name that is not in the enum, and Dictionary.Add throws if a language appears
	/// twice.
	/// </summary>
	private void LoadandCreateLanguageScrollList()
	{
		//Load All settings as list
		TextAsset sDataObj = AssetBundles.LoadResource("data/language_items") as TextAsset;
		string[] sDataItems = sDataObj.text.Split(new char[] {'\n'});
		foreach(string item in sDataItems)
		{
			if(!item.StartsWith("#") && item != string.Empty)
			{
				string[] temp = item.Split(new char[]{','});

				GameObject item_index = new GameObject(temp[0]);
				item_index.transform.position = Vector3.zero;
				
				UIListItemContainer temp_list_item = item_index.AddComponent<UIListItemContainer>();

				GameObject item_gameobj = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/options/language/" + temp[0]));
				item_gameobj.name = temp[0];

				//Will be same across all languages //.
				eLangauges language = (eLangauges)System.Enum.Parse(typeof(eLangauges), item_gameobj.name);
				
				m_objLanguageToggleOptions.Add(language, item_gameobj.GetComponent<UIRadioBtn>());
				
				// Grouping by number 4 instead of by parent keeps the language buttons in their
				// own group, apart from the button config group 3.
				item_gameobj.GetComponent<UIRadioBtn>().useParentForGrouping = false;
				item_gameobj.GetComponent<UIRadioBtn>().radioGroup = 4;
				item_gameobj.transform.parent = item_index.transform;

				m_objLanguageScroll.AddItem(item_index);
				

			}
		}
		m_objLanguageScroll.RepositionItems();
	}

	/// <summary>
	/// The container name chooses the language, and an unknown name leaves the current one. Fonts,
	/// the language and the main controller's user data are refreshed only when the choice really
	/// changes, so clicking the current language does nothing.
	/// </summary>
	private void LanguageSelected(string langname)
	{
		eLangauges lang = m_eSelectedLanguage;
		switch(langname)
		{
			case "English":
				lang = eLangauges.English;
				break;
			case "French":
				lang = eLangauges.French;
				break;
			case "Italian":
				lang = eLangauges.Italian;
				break;
			case "German":
				lang = eLangauges.German;
				break;
			case "Spanish":
				lang = eLangauges.Spanish;
				break;
			case "Chinese":
				lang = eLangauges.Chinese;
				break;
			case "Japanese":
				lang = eLangauges.Japanese;
				break;
			case "Koriean":
				lang = eLangauges.Koriean;
				break;
			case "Russian":
				lang = eLangauges.Russian;
				break;
			
		}
	
		if(lang != m_eSelectedLanguage)
		{
			m_eSelectedLanguage = lang;
			LoadResourcesforFont(false,true);
			ChangeLangauge(m_eSelectedLanguage);
			
			UpdateScreen();
			m_objMainControllerHandle.UpdateUserDataOnScreen();
			m_objMainControllerHandle.UpdateUserDataScreenHeading();
		}
	}

	/// <summary>
	/// Sets each language button to true only for the given language, so exactly one is on when
	/// that language has an entry.
	/// </summary>
	private void HighlightSelectedLanguage(eLangauges lang)
	{
		
		int count = 0;
		foreach(KeyValuePair<eLangauges,UIRadioBtn> item in m_objLanguageToggleOptions)
		{
			if(item.Key == lang)
			{
				item.Value.Value = true;
			}
			else
			{
				item.Value.Value = false;
				
			}
			count++;
		}
	}

	private void LanguageScrollItemClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// As in the options menu, the item is found through the clicked control's parent
		// container. Its name, not its index, chooses the language.
		UIListItemContainer temp = m_objLanguageScroll.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		if(temp != null)
		{	
			var nCurrIndex 	= temp.Index;
			LanguageSelected(temp.name);
			HighlightSelectedLanguage(m_eSelectedLanguage);
			if(Globals.gRGAEnable == true)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Settings", "Language;" + m_eSelectedLanguage.ToString(),
				                                                    string.Empty, string.Empty, string.Empty);
			}
		}
	}

#endregion

#region Button_Config

	/// <summary>
	/// Each item's config_No label shows its position counting from 1, in file order, while the
	/// saved setting uses the zero-based container Index. The third item shows "3" and is stored as
	/// 2.
	/// </summary>
	private void LoadandCreateButtonConfigScrollList()
	{
		//Load All settings as list
		TextAsset sDataObj = AssetBundles.LoadResource("data/button_config_items") as TextAsset;
		string[] sDataItems = sDataObj.text.Split(new char[] {'\n'});
		int sBtnConfigCount = 1;
		foreach(string item in sDataItems)
		{
			if(!item.StartsWith("#") && item != string.Empty)
			{
				string[] temp = item.Split(new char[]{','});

				GameObject item_index = new GameObject(temp[0]);
				item_index.transform.position = Vector3.zero;
				UIListItemContainer temp_list_item = item_index.AddComponent<UIListItemContainer>();

				GameObject item_gameobj = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/options/button_config/" + temp[0]));
				item_gameobj.name = temp[0];
				
				//Will be same across all languages //.
				m_objButtonConfigToggleOptions.Add(item_gameobj.GetComponent<UIRadioBtn>());
				
				item_gameobj.GetComponent<UIRadioBtn>().useParentForGrouping = false;
				// Radio group 3 keeps these buttons apart from the language group 4.
				item_gameobj.GetComponent<UIRadioBtn>().radioGroup = 3;
				item_gameobj.transform.parent = item_index.transform;
				
				Transform objBtnConfigNo = Utility.FindTransform(item_gameobj.transform,"config_No");
				SpriteText objBtnConfigNoText = objBtnConfigNo.GetComponent<SpriteText>();
				objBtnConfigNoText.Text = sBtnConfigCount + "";

				m_objButtonConfigScroll.AddItem(item_index);
				sBtnConfigCount++;
			}
		}
		
		m_objButtonConfigScroll.RepositionItems();
	}
	
	/// <summary>
	/// Turns on only the button at the given index, and scrolls the list to the saved layout with
	/// the 0.4 second delay. An index outside the list clears every button and does not scroll.
	/// </summary>
	private void HighlightSelectedButtonConfig(int index)
	{
		for(int i = 0; i < m_objButtonConfigToggleOptions.Count; i++)
		{
			UIRadioBtn tmpRadiobtn = m_objButtonConfigToggleOptions[i];
			if(i == index)
			{
				tmpRadiobtn.Value = true;
				m_objButtonConfigScroll.ScrollToItem((int)Globals.gButtoConfigSelected, SCROLL_DELAY );
			}
			else
			{
				tmpRadiobtn.Value = false;
			}
		}
	}
	
	/// <summary>
	/// The zero-based Index is saved both to Globals and to the CurrentButtonConfig preference.
	/// Analytics adds 1 to match the visible number, so Index 2 is sent as "ButtonConfig;3".
	/// </summary>
	private void ButtonConfigScrollItemClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		UIListItemContainer temp = m_objButtonConfigScroll.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		if(temp != null)
		{	
			Globals.gButtoConfigSelected = (eButtonConfig)temp.Index;
			HighlightSelectedButtonConfig(temp.Index);
			CustomPlayerPref.SetInt("CurrentButtonConfig",(int)Globals.gButtoConfigSelected, true);
			if(Globals.gRGAEnable == true)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Settings", "ButtonConfig;" + ((int)Globals.gButtoConfigSelected + 1),
				                                                    string.Empty, string.Empty, string.Empty);
			}
		}
	}
	
#endregion
	
#region CommandList
	
	/// <summary>
	/// Builds one scroll item per command: a bold header, then for each move an optional grey name
	/// label and a row of node icons. ItemYOffset accumulates across every move of a command and is
	/// never reset between moves. A named first move puts its label at y -1.28125 and its nodes
	/// 1.4875 lower, at -2.76875. A named second move goes 1.8875 further down, to -4.65625, with
	/// nodes at -6.14375. A move with no name puts its node row 1.6875 lower instead.
	/// </summary>
	private void LoadandCreateCommandListScrollList()
	{
		float moveNamePosx 		= 1.6875f;
		float moveNamePosy 		= 1.28125f;
		float moveNodePos 		= 1.4875f;
		float moveListHeading 	= 1.8875f;
		float moveBlankLine 	= 0.75f;
		
		Command_List commandListClassInstance = new Command_List();
		
		for(int iCnt = 0;iCnt < commandListClassInstance.CommandList.Count;iCnt++)
		{
			float ItemXOffset 		= 0;
			float ItemYOffset 		= 0;
			Vector3 ItemPosition 	= Vector3.zero;
			
			GameObject item_index = new GameObject(commandListClassInstance.CommandList[iCnt].CommandName);
			item_index.transform.position = Vector3.zero;
			UIListItemContainer temp_list_item = item_index.AddComponent<UIListItemContainer>();

			GameObject command_name = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/empty_label_bold_item"));
			command_name.name = commandListClassInstance.CommandList[iCnt].CommandName;
			
			// "empty" gives a header with no text, used as a gap between commands.
			if(command_name.name == "empty")
			{
				command_name.GetComponent<SpriteText>().Text = string.Empty;
			}
			else
			{
				command_name.GetComponent<SpriteText>().Text = GetValueText(command_name.name);
			}

			{
				float fontsize = GetFontSizeofText(command_name.name);

				if(fontsize != 0)
				{
					command_name.GetComponent<SpriteText>().SetCharacterSize(fontsize);
				}	
			}
			command_name.transform.parent = item_index.transform;
			
			for(int j=0;j<commandListClassInstance.CommandList[iCnt].CommandMoves.Count;j++)
			{
				// X restarts at 0 for every move, so each node row is built from the left and then
				// centered.
				ItemXOffset = 0;
				ItemPosition.x = ItemXOffset;
				GameObject command_move = null;
				
				if(!string.IsNullOrEmpty(commandListClassInstance.CommandList[iCnt].CommandMoves[j].MoveName))
				{
					command_move = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/empty_label_item"));
					command_move.name = commandListClassInstance.CommandList[iCnt].CommandMoves[j].MoveName;
					command_move.GetComponent<SpriteText>().Text = GetValueText(command_move.name);
					command_move.GetComponent<SpriteText>().SetColor(Color.grey);
					
					{
						float fontsize = GetFontSizeofText(command_move.name);

						if(fontsize != 0)
						{
							command_move.GetComponent<SpriteText>().SetCharacterSize(fontsize);
						}
					}
					if(j == 0)
					{
						ItemYOffset += -moveNamePosy;
					}
					else
					{
						ItemYOffset += -moveListHeading;
					}
					ItemPosition.y = ItemYOffset;
					command_move.transform.position = ItemPosition;
					command_move.transform.parent = command_name.transform;
				}
				
				if(command_move == null)
				{
					ItemYOffset += -moveNamePosx;
					ItemPosition.y = ItemYOffset;
				}
				else
				{
					ItemYOffset += -(moveNodePos);
					ItemPosition.y = ItemYOffset;
				}
				
				GameObject move_list__item = new GameObject();
				move_list__item.transform.position = Vector3.zero;
				for(int k=0;k<commandListClassInstance.CommandList[iCnt].CommandMoves[j].GetMoveNodeList.Count;k++)
				{
					string tempname = string.Empty;
					// "+" and "." cannot be used as prefab names, so they map to "plus" and "dot".
					// Any other token is used as the prefab name as written.
					switch(commandListClassInstance.CommandList[iCnt].CommandMoves[j].GetMoveNodeList[k])
					{
					case "+":
						tempname = "plus";
						break;
					case ".":
						tempname = "dot";
						break;
					default:
						tempname = commandListClassInstance.CommandList[iCnt].CommandMoves[j].GetMoveNodeList[k];
						break;
					}
					
					GameObject command_type_list = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/options/command_list/" + tempname));
					command_type_list.name = tempname;
					command_type_list.transform.position = ItemPosition;
					// Each icon is placed at the running x, and x then grows by that icon's
					// UIButton width, so the icons sit edge to edge.
					ItemXOffset += command_type_list.GetComponent<UIButton>().width;
					ItemPosition.x = ItemXOffset;
					command_type_list.transform.parent = move_list__item.transform;
				}
				
				// Centers the row by shifting it left by half its total width. Icons 1, 1 and 2
				// wide give a width of 4 and an x of -2.
				float move_list__item_x_offset = 0; // Aligning this at center ..
				for(int k=0; k<move_list__item.transform.GetChildCount(); k++)
				{
					move_list__item_x_offset+=  move_list__item.transform.GetChild(k).GetComponent<UIButton>().width;
				}
				move_list__item.transform.localPosition = new Vector3(-(move_list__item_x_offset/2), 0, move_list__item.transform.localPosition.z);
				
				move_list__item.name = "MoveNodeList";
				// The row is attached under the move label when there is one, otherwise under the
				// command header, so it moves with the entry it belongs to.
				if(command_move != null)
				{
					move_list__item.transform.parent = command_move.transform;
				}
				else
				{
					move_list__item.transform.parent = command_name.transform;
				}
			}
			m_objCommandListScroll.AddItem(item_index);
		}
		m_objCommandListScroll.RepositionItems();
	}
	
#endregion
	
#region FACEBOOK_PROFILE

	/// <summary>
	/// Logs out first, then refreshes the panel so the button shows the connect text again.
	/// </summary>
	private void FacebookLogout()
	{
		MyFaceBook.Instance.Logout();
		UpdatefacebookScreen();



		if(Globals.gRGAEnable == true)
		{
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Settings", "Facebook;Logout",
			                                                    string.Empty, string.Empty, string.Empty);
		}
	}


	private void SupportButtonClicked(IUIObject obj)
	{   Debug.LogError(">>>>>>>>>>>>>>>>>>>>>>> SupportButtonClicked");
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		Application.OpenURL("http://www.gamestudio.example/support-rsc/");
	}

	private void PrivacyButtonClicked(IUIObject obj)
	{Debug.LogError(">>>>>>>>>>>>>>>>>>>>>>> PrivacyButtonClicked");

		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		Application.OpenURL("https://www.gamestudio.example/privacy-policy/");
	}
	
	/// <summary>
	/// Both branches check for a connection first and show an OK popup when there is none. Without
	/// a valid session a click starts login through the main controller, and with one it logs out.
	/// </summary>
	private void FacebookConnectClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		if(MyFaceBook.Instance.IsSessionValid == false)
		{	// Means not logged in .. and happpend from Setting Screen only.
			if(Utility.CheckInternetConnection())
			{
				m_objMainControllerHandle.OnFBLogin();
				
			}
			else
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK);
			}
		}
		else
		{
			if(Utility.CheckInternetConnection())
			{
				FacebookLogout();
				UpdatefacebookScreen();
				
			}
			else
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK);
			}
		}
	}
	
	/// <summary>
	/// The button shows the logout text only when online with a valid session, and the connect text
	/// otherwise. For languages other than English the font is resized to fit the key's text. The
	/// free cash object is hidden in both branches.
	/// </summary>
	public void UpdatefacebookScreen()
	{
		if(Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid )
		{
			m_objFacebook_button_text.Text						= GetValueText("facebook_logout_text");
			if(m_eSelectedLanguage != eLangauges.English)
			{
				SetTextFontSize(m_objFacebook_button_text,"facebook_logout_text",1);	
			}
			m_goFreeCash.SetActive(false);
		}
		else
		{
			m_objFacebook_button_text.Text						= GetValueText("facebook_connect_text");
			if(m_eSelectedLanguage != eLangauges.English)
			{
				SetTextFontSize(m_objFacebook_button_text,"facebook_connect_text",1);
			}
			m_goFreeCash.SetActive(false);
		}
	}
#endregion

#region ICLOUD

	/// <summary>
	/// The sync controls appear only when online with a valid Facebook session. Otherwise only the
	/// "Facebook required" message is shown.
	/// </summary>
	private void UpdateIcloudScreen()
	{
		if(Utility.CheckInternetConnection() && MyFaceBook.Instance.IsSessionValid)
		{
			m_objfbconnectionRequiredText.gameObject.SetActive(false);
			m_transIcloudfbConnectd.gameObject.SetActive(true);
		}
		else
		{
			m_objfbconnectionRequiredText.gameObject.SetActive(true);
			m_transIcloudfbConnectd.gameObject.SetActive(false);
		}
	}

#endregion

#region INAPP_RESTORE

	private void UpdateInAppRestoreScreen()
	{
		// Nothng dynamic here either Text only.
	}

	/// <summary>
	/// The listener is given the main controller before the restore is requested.
	/// </summary>
	private void RestoreConnectClicked(IUIObject obj)
	{
		if(Utility.CheckInternetConnection())
		{
			InappPurchaseListener inappPurListener = GameObject.Find("inapp_purchase_listener").GetComponent<InappPurchaseListener>();
			inappPurListener.SetMainControllerPtr(m_objMainControllerHandle);
			m_objMainControllerHandle.m_InappPurchase.RestorePurchases();	
		}
		else
		{	
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK);
		}
	}

#endregion 

#region SCROLL_ARROWS

	/// <summary>
	/// Steps one item up, and ScrollItem clamps the result. From index 1 the new value 0 is pulled
	/// back to 1, so the list stays where it is.
	/// </summary>
	public void optionScroll_UpArrow(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_iScrollItemIndex = m_iScrollItemIndex - 1;
		m_iScrollItemIndex = ScrollItem(m_iScrollItemIndex);
	}
	/// <summary>
	/// Steps one item down under the same clamp. With 7 items, index 5 stays at 5.
	/// </summary>
	public void optionScroll_DownArrow(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_iScrollItemIndex = m_iScrollItemIndex + 1;
		m_iScrollItemIndex = ScrollItem(m_iScrollItemIndex);
	}
	
	public void UpdateScrollArrows()
	{
	}
	
#endregion
	/// <summary>
	/// Shared OK handler for the no-internet popups: it plays the tap sound and closes the popup.
	/// </summary>
	void CallBackOK(IUIObject obj)
	{
		{
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
			ClosePopUpMessage();
		}
	}



	void UpdateGCHelpScreen()
	{
	}
}
