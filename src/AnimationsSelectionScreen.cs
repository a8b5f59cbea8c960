/*
 * Runs the screen where the player picks, buys and equips animations for a custom robot, one
 * animation type at a time. Tab radio buttons choose the type. CreateAnimsScrollList then fills
 * the scroll list from RobotAnims and names each item '<type value>_<robot name>', so later
 * callbacks can parse both parts back out of the clicked control. Selecting an item previews it on
 * MainController.m_objCustomRobot. The buy, equip, cash, coin and video paths update OwnedAnims
 * and the robot's CustomRobotAnimInfo slots, then refresh the list and tab ticks and save through
 * SaveRobot. State is shared through MainController statics, Globals flags and two static indices
 * that let the screen reopen on the last tab after a scene switch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Popups, localized text lookup (GetValueText) and the screen anchors searched in GetAllHandler
/// come from the base classes.
/// </summary>
public class AnimationsSelectionScreen : PopupMessageScreen,IScreen
{
#region Global Variables Area

	/// <summary>
	/// Static, so it outlives this component across scene loads. CallbackAnimTypeSelected stores
	/// the chosen type's integer value here, and UpdateScreen casts it back when
	/// MainController.bIsFromSceneSwitch is set.
	/// </summary>
	private static int m_iIndex=0;
	/// <summary>
	/// When non-zero during a scene-switch reopen, UpdateScreen hides the animation scroll list.
	/// </summary>
	private static int m_iSubIndex=0;

	private UIButton m_objStoreBtn;
	private UIButton m_objStoreCloseBtn;
	private Transform m_transAnimTypeSection;
	/// <summary>
	/// Pricing panel with the cash, coin and video buttons. CallbackBuyBtnClicked opens it, and the
	/// close button, a purchase or a tab change closes it.
	/// </summary>
	private Transform m_transPricingSection;
	private UIScrollList m_objAnimsScroll;
	private UIRadioBtn m_objIntroBtn;
	private UIRadioBtn m_objRipoffBtn;
	private UIRadioBtn m_objWinBtn;
	private UIRadioBtn m_objSpecialBtn;
	private UIRadioBtn m_objHeavy2Btn;
	private UIRadioBtn m_objHeavy3Btn;
	private UIRadioBtn m_objHeavy4Btn;
	private UIRadioBtn m_objHeavy5Btn;
	private UIButton m_transTutorialBg;
	private Transform m_transMovesTut;
	private Transform m_transSkipTut;
	private SpriteText m_objMovesTutText;
	private SpriteText m_objSkipTutText;
	private SpriteText m_objcontinueText;
	//bottom panel
	private Transform m_transNavSections;
	private UIButton m_btnBuild;
    private UIButton m_btnPaint;
    private SpriteText m_txtRobotName;
    private SpriteText m_txtRobotRank;
	
	
	/// <summary>
	/// Resolved once by name in GetAllHandler. Used for camera control, screen switching, popups,
	/// the mini store and tweens throughout.
	/// </summary>
	private MainController m_objMainControllerHandle;

	/// <summary>
	/// Type of the tab currently shown. CallbackAnimTypeSelected sets it, or a scene switch
	/// restores it from m_iIndex, and it is passed to CreateAnimsScrollList.
	/// </summary>
	private eCustomRobotAnimTypes eSelAnimType;

	/// <summary>
	/// Raised just before the list is rebuilt. The next selected-item callback clears it and skips
	/// the card flip sound once.
	/// </summary>
	private bool bSkipSfx=false;
	
#endregion

#region Start Area

	/// <summary>
	/// base.Start runs first so the base screen is ready. GetAllHandler must come before
	/// InitScreen, because InitScreen attaches delegates to the controls GetAllHandler finds.
	/// </summary>
	private void Start ()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}
	
	public void GetAllHandler()
	{
		if(m_objMainControllerHandle == null)
		{
			// Searched only when not yet set, so repeated calls reuse the controller found the
			// first time.
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
		}
		// Controls are located by child name. Transform.Find returns null for an absent child, so
		// a renamed child makes the chained Find or GetComponent calls below throw.
		m_transAnimTypeSection = m_CB.Find("anim_type_section");
		m_transPricingSection = m_RM.Find("pricing_section");
		m_objStoreCloseBtn = Utility.FindTransform(m_transPricingSection,"close_btn").GetComponent<UIButton>();
		m_objIntroBtn = m_transAnimTypeSection.Find("intro_btn").GetComponent<UIRadioBtn>();
		m_objRipoffBtn = m_transAnimTypeSection.Find("ripoff_btn").GetComponent<UIRadioBtn>();
		m_objWinBtn =  m_transAnimTypeSection.Find("win_btn").GetComponent<UIRadioBtn>();
		m_objSpecialBtn =  m_transAnimTypeSection.Find("special_btn").GetComponent<UIRadioBtn>();
		m_objHeavy2Btn =  m_transAnimTypeSection.Find("heavy2_btn").GetComponent<UIRadioBtn>();
		m_objHeavy3Btn =  m_transAnimTypeSection.Find("heavy3_btn").GetComponent<UIRadioBtn>();
		m_objHeavy4Btn =  m_transAnimTypeSection.Find("heavy4_btn").GetComponent<UIRadioBtn>();
		m_objHeavy5Btn =  m_transAnimTypeSection.Find("heavy5_btn").GetComponent<UIRadioBtn>();
		m_objAnimsScroll = m_RM.Find("store_anims_scroll").GetComponent<UIScrollList>();
		m_objStoreBtn = m_RM.Find("store_btn").GetComponent<UIButton>();
		m_transMovesTut = m_CB.Find("moves_tutorial");
		m_transSkipTut= m_LT.Find("skip_tutorial");
		m_objcontinueText = Utility.FindTransform(m_transMovesTut,"cont_text").GetComponent<SpriteText>();
		// Set here and again in ShowScreen, so the localized text is refreshed each time the
		// screen opens.
		m_objcontinueText.Text = GetValueText("tap_to_continue");
		m_objMovesTutText = Utility.FindTransform(m_transMovesTut,"moves_tutorial_text").GetComponent<SpriteText>();
		m_objSkipTutText = Utility.FindTransform(m_transSkipTut,"skip_tutorial_text").GetComponent<SpriteText>();
		m_transTutorialBg =	Utility.FindTransform(m_CM,"tutorial_overlay").GetComponent<UIButton>();
		//bottom panel
		m_txtRobotName = Utility.FindTransform(m_LT, "robot_name").GetComponent<SpriteText>();
        m_txtRobotRank = Utility.FindTransform(m_LT, "robot_rank").GetComponent<SpriteText>();
		m_transNavSections = Utility.FindTransform(m_LM, "nav_sections");
		m_btnBuild = Utility.FindTransform(m_transNavSections,"build_btn").GetComponent<UIButton>();
		m_btnPaint = Utility.FindTransform(m_transNavSections,"paint_btn" ).GetComponent<UIButton>();

	}
	
	
	/// <summary>
	/// All eight tab radio buttons share CallbackAnimTypeSelected, which tells them apart by object
	/// name. The store close button and the bottom navigation buttons get their own handlers.
	/// </summary>
	public void InitScreen()
	{
		m_objStoreCloseBtn.SetValueChangedDelegate(CallbackStoreCloseBtnClicked);
		m_objIntroBtn.SetValueChangedDelegate(CallbackAnimTypeSelected);
		m_objRipoffBtn.SetValueChangedDelegate(CallbackAnimTypeSelected);
		m_objWinBtn.SetValueChangedDelegate(CallbackAnimTypeSelected);
		m_objSpecialBtn.SetValueChangedDelegate(CallbackAnimTypeSelected);
		m_objHeavy2Btn.SetValueChangedDelegate(CallbackAnimTypeSelected);
		m_objHeavy3Btn.SetValueChangedDelegate(CallbackAnimTypeSelected);
		m_objHeavy4Btn.SetValueChangedDelegate(CallbackAnimTypeSelected);
		m_objHeavy5Btn.SetValueChangedDelegate(CallbackAnimTypeSelected);
		//bottom panel
		m_btnBuild.SetValueChangedDelegate(CallbackBuildBtnClicked);
		m_btnPaint.SetValueChangedDelegate(CallbackPaintBtnClicked);
	}
	
#endregion
	
#region Methods Area
	
	/// <summary>
	/// Each frame ticks the custom robot, then keeps the camera and swipe controllers stopped while
	/// a popup is up and running otherwise. The IsSwipeControllerEnabled checks mean each start or
	/// stop happens once per popup transition rather than every frame.
	/// </summary>
	void Update()
	{
		//SwipeController the Robot
		if (MainController.m_objCustomRobot!=null)
		{
			MainController.m_objCustomRobot.Update();
		}
		
		if(PopupMessageScreen.m_bIsPopUpActive)
		{
			if(m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)	
			{
				m_objMainControllerHandle.m_objCamController.StopCameraController();
				m_objMainControllerHandle.m_objCamController.StopSwipeController();
			}

		}
		else
		{
			if(!m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)	
			{
				m_objMainControllerHandle.m_objCamController.StartSwipeController();
				m_objMainControllerHandle.m_objCamController.ContinueCameraController();
			}
		}
	}
	
	/// <summary>
	/// Activates the object before UpdateScreen, so the robot, list and camera are built on a live
	/// hierarchy. It then reapplies localized text and the tutorial overlay. Video availability for
	/// the FREE_MOVES placement is cached in Globals.bIsPlayVideoAvaiable, which UpdateStoreSection
	/// reads when deciding whether to offer the video button.
	/// </summary>
	public void ShowScreen(int index, int subIndex)
	{
		//FOR PROPER ANIMATION ON SCREEN
		m_objcontinueText.Text = GetValueText("tap_to_continue");
		
		gameObject.SetActive(true);
		
		UpdateScreen();
		
		//FOR CHANGING LANGUAGE FROM SETTINGS
		ChangSpriteTextObject((gameObject as GameObject));
		UpdateLocalisedText();
		ShowTutorial();
		
		if(RGAdSupportManager.IsVideoAvailable("FREE_MOVES"))
		{
			Globals.bIsPlayVideoAvaiable = true;
		}
		else
		{
			Globals.bIsPlayVideoAvaiable = false;
		}
	}
	
	/// <summary>
	/// The heavy attack label is refilled on every show, so a language change in settings takes
	/// effect.
	/// </summary>
	private void UpdateLocalisedText()
	{
		SpriteText tempSpriteText = Utility.FindTransform(m_transAnimTypeSection, "heavy_attack_text").GetComponent<SpriteText>();
		tempSpriteText.Text = GetValueText("gc_hp_text").ToUpper();
	}
	
	public void HideScreen()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Builds the shared robot if none exists, selects a tab, rebuilds the list and starts the
	/// camera the first time. With stored robot data the robot is built from it; without data a
	/// default robot is made. On a scene switch the tab comes from m_iIndex and the equipped
	/// highlight is skipped. Otherwise the screen starts on INTRO.
	/// </summary>
	public void UpdateScreen()
	{
		if (MainController.m_objCustomRobot == null)
		{
			if (MainController.m_objCustomRobotData != null)
			{
				MainController.m_objCustomRobot = new CustomRobot(MainController.m_objCustomRobotData,Globals.BYORCubemapName,!MainController.bIsEditRobot,false,true,true);
			}
			else
			{
				MainController.m_objCustomRobot = new CustomRobot(Globals.BYORCubemapName);
			}
			// A freshly built robot and a robot carried over by a scene switch both get the stance
			// animation attached. An existing robot outside a scene switch keeps its current
			// animation.
			MainController.m_objCustomRobot.AttachRootMotionWithStanceAnim();
		}
		else if(MainController.bIsFromSceneSwitch)
		{
			MainController.m_objCustomRobot.AttachRootMotionWithStanceAnim();
		}
		
		ChangSpriteTextObject();
		
		if ( MainController.bIsFromSceneSwitch )
		{
			// Restores the tab type that CallbackAnimTypeSelected saved before the scene changed.
			eCustomRobotAnimTypes eAnimType =(eCustomRobotAnimTypes)AnimationsSelectionScreen.m_iIndex;
			
			eSelAnimType = eAnimType;
			if(AnimationsSelectionScreen.m_iSubIndex == 0)
			{
			}
			else
			{
				m_objAnimsScroll.gameObject.SetActive(false);
			}
			
			// If setting a tab's Value raises CallbackAnimTypeSelected, that callback returns
			// early while bIsFromSceneSwitch is still set, so the list is built only by the call
			// after this switch. All three special move types light the single special tab.
			// HEAVY_MOVE_1 and any value without a case select no tab.
			switch(eAnimType)
			{
			case eCustomRobotAnimTypes.INTRO :
				m_objIntroBtn.Value = true;
				break;
				
			case eCustomRobotAnimTypes.HEAVY_MOVE_2 :
				m_objHeavy2Btn.Value = true;
				break;
				
			case eCustomRobotAnimTypes.HEAVY_MOVE_3 :
				m_objHeavy3Btn.Value = true;
				break;
				
			case eCustomRobotAnimTypes.HEAVY_MOVE_4 :
				m_objHeavy4Btn.Value = true;
				break;
				
			case eCustomRobotAnimTypes.HEAVY_MOVE_5 :
				m_objHeavy5Btn.Value = true;
				break;
				
			case eCustomRobotAnimTypes.SPECIAL_MOVE_1 :
			case eCustomRobotAnimTypes.SPECIAL_MOVE_2 :
			case eCustomRobotAnimTypes.SPECIAL_MOVE_3 :
				m_objSpecialBtn.Value = true;
				break;
				
			case eCustomRobotAnimTypes.RIPOFF :
				m_objRipoffBtn.Value = true;
				break;
				
			case eCustomRobotAnimTypes.WIN :
				m_objWinBtn.Value = true;
				break;
			}
			
			CreateAnimsScrollList(eSelAnimType);
		}
		else
		{
			// Default path: INTRO list, INTRO tab and INTRO header in the store button.
			CreateAnimsScrollList(eCustomRobotAnimTypes.INTRO);
			m_objIntroBtn.Value = true;
			m_objStoreBtn.Text = GetHeaderName(eCustomRobotAnimTypes.INTRO);
		}
		
		// The pricing panel opened by CallbackBuyBtnClicked is closed whenever the screen
		// refreshes.
		m_transPricingSection.gameObject.SetActive(false);
		UpdateTickOnAnimBtns();
		
		//camera enabling code....
		if (!m_objMainControllerHandle.m_objCamController.enabled)
		{
			if(Debug.isDebugBuild) Debug.Log("Camera enabled");
			m_objMainControllerHandle.m_objCamController.enabled = true;
			// Runs only when the camera controller was disabled, which makes it a one-time set-up.
			// It targets 1.25 units above the robot's position; the remaining numeric arguments
			// are passed through unchanged.
			m_objMainControllerHandle.m_objCamController.InitCameraController(
				MainController.m_objCustomRobot.GetRobotTransform().position + Vector3.up * 1.25f,
				-1.5f,
				-2.0f,
				1.5f,
				1.5f,
				0f
			);
		}
		else
		{
			if(Debug.isDebugBuild) Debug.Log("Camera not enabled");
		}
		
		ShowCurrentHPS();
		// Cleared only after the list build and tab selection above, because CreateAnimsScrollList
		// and CallbackAnimTypeSelected both read this flag.
		if ( MainController.bIsFromSceneSwitch )
			MainController.bIsFromSceneSwitch = false;
		
		if ( MainController.bIsEditRobot )
		{
			// In edit mode the robot's color is reapplied after the robot is built or reused.
			MainController.m_objCustomRobot.ChangeRobotColor();
		}
		 
		 if(MainController.m_objCustomRobotData != null)
		 {
		 	m_txtRobotName.Text = MainController.m_objCustomRobotData.CustomRobotDisplayName.ToUpper();
        	// The rank is shown after an asterisk, so a rank of 3 becomes "*3".
        	m_txtRobotRank.Text = "*"+MainController.m_objCustomRobotData.CustomRobotHPS.Rank;
		 }
		
		//update badge to reflect any tutorial completion
		UpdateBadge();
		
	}
	
	// to show/hide panels on this screen
	public void ShowPanel(string strPanelName)
	{
	}
	public void HidePanel()
	{
	}
	
	/// <summary>
	/// RETURNS THE BACK SCREEN
	/// </summary>
	public string GetBackScreenName()
	{
		return "NONE";
	}

	/// <summary>
	/// This is the index of the animation..
	/// We r holding the last index into this variable so that we can open
	/// screen from that point...
	/// </summary>
	public int GetIndex()
	{
		return m_iIndex;
	}
	
	public int GetSubIndex()
	{
		return m_iSubIndex;
	}
	
	
	private void UpdateRobotInfo()
	{
	}
	
	
	private void ShowCurrentHPS()
	{
	}
	
	
	/// <summary>
	/// Clears the scroll list and refills it with one container per RobotAnimData of the given
	/// type, loaded from the byor_anim_container prefab. Each inner anim_data object is renamed
	/// '&lt;type value&gt;_&lt;lowercase robot name&gt;', so type value 2 with robot 'RedBot' gives
	/// '2_redbot'. The selection, buy, equip and close callbacks split this name on '_' to recover
	/// both parts, so robot names must not contain underscores. An empty list adds nothing, and the
	/// scroll goes to index 0.
	/// </summary>
	private void CreateAnimsScrollList(eCustomRobotAnimTypes eAnimType)
	{

		if(m_objAnimsScroll != null)
		{
			// Raised before ClearList, so a selection callback caused by the rebuild does not play
			// the card flip sound.
			bSkipSfx = true;
			m_objAnimsScroll.ClearList(true);
			List<RobotAnimData> temp_lstRobotAnims = RobotAnims.Instance.GetRobotAnimList(eAnimType);
			int nAnimCount = temp_lstRobotAnims.Count;
			UIRadioBtn temp_objClickedScrollBtn = null;
			int iIndex = 0;
			
			for(int i = 0; i < nAnimCount; i++)
			{
				GameObject temp_objAnimContainer = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/byor_anim_container", null, typeof(GameObject)));
				// Containers are named by position, "Container_0", "Container_1" and so on.
				// UpdateAnimsScrollList finds them again by the same index, so both must walk the
				// list in the same order.
				temp_objAnimContainer.name = "Container_"+i;
				GameObject temp_objData = Utility.FindTransform(temp_objAnimContainer.transform, "anim_data").gameObject;
				temp_objData.name = (int)eAnimType+"_"+temp_lstRobotAnims[i].RobotName.ToLower();
				UpdateContainerData(temp_objData, temp_lstRobotAnims[i]);
				SpriteText temp_txtBodyAnimName = Utility.FindTransform(temp_objData.transform, "body_anim_name").GetComponent<SpriteText>();
                // The bluebot entry shows the localized default text instead of a robot name. For
                // heavy types the suffix is "H" plus the type's integer value minus 5, so a value
                // of 8 gives " H3"; for other types the suffix is the tab header. Its label is
                // also moved to x 0, y 0, keeping z.
                if(temp_lstRobotAnims[i].RobotName.ToLower() == "bluebot")
			    {
			        if(temp_lstRobotAnims[i].RobotAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_2 ||
			            temp_lstRobotAnims[i].RobotAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_3 ||
			            temp_lstRobotAnims[i].RobotAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_4 ||
			            temp_lstRobotAnims[i].RobotAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_5)
			        {
			            temp_txtBodyAnimName.Text = GetValueText("default_text")+" H"+(((int)temp_lstRobotAnims[i].RobotAnimType) - 5);
			        }
			        else
			        {
            		    temp_txtBodyAnimName.Text = GetValueText("default_text")+" "+GetHeaderName(temp_lstRobotAnims[i].RobotAnimType);
			        }
            		temp_txtBodyAnimName.transform.localPosition = new Vector3(0,0,temp_txtBodyAnimName.transform.localPosition.z);
			    }
				else if(eAnimType ==  eCustomRobotAnimTypes.SPECIAL_MOVE_1 || 
					eAnimType ==  eCustomRobotAnimTypes.SPECIAL_MOVE_2 ||  
					eAnimType == eCustomRobotAnimTypes.SPECIAL_MOVE_3 )
				{
					// Special moves use a per-robot key, so 'RedBot' looks up
					// "redbot_special_name_text".
					temp_txtBodyAnimName.Text = GetValueText(temp_lstRobotAnims[i].RobotName.ToLower()+"_special_name_text");
				}
				else if(eAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_2 ||
					eAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_3 ||
					eAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_4 ||
					eAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_5)
				{
					// The heavy key is built from the name and the computed number, then
					// lowercased. 'RedBot' with a type value of 8 gives "redbot_h3_move", and the
					// result is shown in capitals.
					string moveName = (temp_lstRobotAnims[i].RobotName+"_h"+(((int)temp_lstRobotAnims[i].RobotAnimType) - 5)+"_move").ToLower();
					temp_txtBodyAnimName.Text = GetValueText(moveName).ToUpper();
				}
				else
				{
					
					 // Intro, ripoff and win items show the robot name in capitals.
					 temp_txtBodyAnimName.Text = temp_lstRobotAnims[i].RobotName.ToUpper();
				}
				
				
				// During a scene switch the equipped item is not highlighted. Otherwise the stored
				// slot name is compared to each robot name, ignoring case, to find the equipped
				// item.
				if ( MainController.bIsFromSceneSwitch )
				{
					
				}
				else
				{
					//COLORING THE ANIM THAT IS CURRENTLY SELECTED...
					string strRobotAnimName = MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eAnimType];
					if( !string.IsNullOrEmpty(strRobotAnimName) && temp_lstRobotAnims[i].RobotName.ToLower()==strRobotAnimName.ToLower())
					{
						
						// Only the last matching item is remembered, and iIndex records its
						// position for the scroll below.
						temp_objClickedScrollBtn = (temp_objData as GameObject).GetComponent<UIRadioBtn>();
						(temp_objData as GameObject).GetComponent<UIRadioBtn>().SetColor(Globals.equipedContColor);
						
						//REMOEVING ACTION BUTTONS FROM THE EQUIPED ROBOT.
						Transform placeHolder = Utility.FindTransform(temp_objAnimContainer.transform,"buy_btn");
						// The equipped item loses its buy and equip buttons, since there is
						// nothing left to buy or equip.
						Utility.HideTransform(placeHolder,-50f);
						
						placeHolder=Utility.FindTransform(temp_objAnimContainer.transform,"equip_btn");
						Utility.HideTransform(placeHolder,-50f);
						
						iIndex = i;
					}
				}
				
				//FOR LOCKED UNLOCKED CONDITION
				if(!(temp_objData.GetComponent<UIRadioBtn>().controlIsEnabled = true))
				{
					
					Transform placeHolder = Utility.FindTransform(temp_objData.transform,"lock_image");
					placeHolder.GetComponent<UIButton>().Text = m_objMainControllerHandle.GetMessageForUnlockedCondition(temp_lstRobotAnims[i].UnlockCondition);

					Utility.UnhideTransform(placeHolder,-1.5f);
					
					placeHolder=Utility.FindTransform(temp_objData.transform,"count_bg");
					Utility.HideTransform(placeHolder, -50f);
				}
				
				// Localized sprite text is swapped on the whole container before it is handed to
				// the scroll list.
				BaseScreen.ChangSpriteTextObject(temp_objAnimContainer);
				m_objAnimsScroll.AddItem(temp_objAnimContainer);
			}
			
			if(temp_objClickedScrollBtn != null)
			{
				// The delegate is removed while Value is set, so this programmatic selection does
				// not run the unequip and preview logic in CallbackStoreAnimSelected. It is then
				// put back for user taps.
				temp_objClickedScrollBtn.RemoveValueChangedDelegate(CallbackStoreAnimSelected);
				temp_objClickedScrollBtn.Value = true;
				temp_objClickedScrollBtn.SetValueChangedDelegate(CallbackStoreAnimSelected);
			}
			
			// Scrolls to the equipped item with zero transition time. With no match it scrolls to
			// the first item.
			m_objAnimsScroll.ScrollToItem(iIndex,0f);
		}
	
	}
	
	/// <summary>
	/// Refreshes the existing containers in place after a purchase, equip or unequip, instead of
	/// rebuilding them. Each container is found by its "Container_i" name and its data child by the
	/// '&lt;type&gt;_&lt;robot&gt;' name CreateAnimsScrollList gave it, so the list must still hold
	/// this type. Indices with no container are skipped. Unlike the builder, it resets non-equipped
	/// items to white, so an earlier equipped color does not linger.
	/// </summary>
	private void UpdateAnimsScrollList(eCustomRobotAnimTypes eAnimType)
	{
		if(m_objAnimsScroll != null)
		{
			List<RobotAnimData> temp_lstRobotAnims = RobotAnims.Instance.GetRobotAnimList(eAnimType);
			for (int i = 0; i < temp_lstRobotAnims.Count; i++) 
			{
				Transform parentTransform = Utility.FindTransform(m_objAnimsScroll.transform, "Container_"+i);
				
				if(parentTransform == null)
					continue;
				
				GameObject temp_objAnimContainer = parentTransform.gameObject;
				GameObject temp_objData = Utility.FindTransform(temp_objAnimContainer.transform, (int)eAnimType+"_"+temp_lstRobotAnims[i].RobotName.ToLower()).gameObject;
				UpdateContainerData (temp_objData, temp_lstRobotAnims [i]);
				
				SpriteText temp_txtBodyAnimName = Utility.FindTransform(temp_objData.transform, "body_anim_name").GetComponent<SpriteText>();
                if(temp_lstRobotAnims[i].RobotName.ToLower() == "bluebot")
			    {
			        if(temp_lstRobotAnims[i].RobotAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_2 ||
			            temp_lstRobotAnims[i].RobotAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_3 ||
			            temp_lstRobotAnims[i].RobotAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_4 ||
			            temp_lstRobotAnims[i].RobotAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_5)
			        {
			            temp_txtBodyAnimName.Text = GetValueText("default_text")+" H"+(((int)temp_lstRobotAnims[i].RobotAnimType) - 5);
			        }
			        else
			        {
            		    temp_txtBodyAnimName.Text = GetValueText("default_text")+" "+GetHeaderName(temp_lstRobotAnims[i].RobotAnimType);
			        }
            		temp_txtBodyAnimName.transform.localPosition = new Vector3(0,0,temp_txtBodyAnimName.transform.localPosition.z);
			    }
				else if (eAnimType == eCustomRobotAnimTypes.SPECIAL_MOVE_1 || 
					eAnimType == eCustomRobotAnimTypes.SPECIAL_MOVE_2 || 
					eAnimType == eCustomRobotAnimTypes.SPECIAL_MOVE_3)
				{
					temp_txtBodyAnimName.Text = GetValueText(temp_lstRobotAnims [i].RobotName.ToLower () + "_special_name_text");
				}
				else if (eAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_2 ||
					eAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_3 ||
					eAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_4 ||
					eAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_5)
				{
					string moveName = (temp_lstRobotAnims [i].RobotName + "_h" + (((int)temp_lstRobotAnims [i].RobotAnimType) - 5) + "_move").ToLower ();
					temp_txtBodyAnimName.Text = GetValueText (moveName).ToUpper ();
				}
				else
				{
					temp_txtBodyAnimName.Text = temp_lstRobotAnims [i].RobotName.ToUpper ();
				}
				
				
				if ( MainController.bIsFromSceneSwitch )
				{
					
				}
				else
				{
					//COLORING THE ANIM THAT IS CURRENTLY SELECTED...
					string strRobotAnimName = MainController.m_objCustomRobotData.CustomRobotAnimInfo[ (int)eAnimType];
					if( !string.IsNullOrEmpty(strRobotAnimName) && (temp_lstRobotAnims[i].RobotName.ToLower()==strRobotAnimName.ToLower()))
					{
						temp_objData.GetComponent<UIRadioBtn>().Value = true;
						temp_objData.GetComponent<UIRadioBtn>().SetColor(Globals.equipedContColor);
						
						//REMOEVING ACTION BUTTONS FROM THE EQUIPED ROBOT.
						Transform placeHolder = Utility.FindTransform(temp_objAnimContainer.transform,"buy_btn");
						Utility.HideTransform(placeHolder,-50f);
						
						placeHolder=Utility.FindTransform(temp_objAnimContainer.transform,"equip_btn");
						Utility.HideTransform(placeHolder,-50f);
					}
					else
					{
						temp_objData.GetComponent<UIRadioBtn>().SetColor(Color.white);
					}
				}
				
				//FOR LOCKED UNLOCKED CONDITION
				if(!(temp_objData.GetComponent<UIRadioBtn>().controlIsEnabled = true))
				{
					Transform placeHolder = Utility.FindTransform(temp_objData.transform,"lock_image");
					placeHolder.GetComponent<UIButton>().Text = m_objMainControllerHandle.GetMessageForUnlockedCondition(temp_lstRobotAnims[i].UnlockCondition);

					Utility.UnhideTransform(placeHolder,-1.5f);
					
					placeHolder=Utility.FindTransform(temp_objData.transform,"count_bg");
					Utility.HideTransform(placeHolder, -50f);
				}
				
			}
		}
	}
	
	/// <summary>
	/// Wires one list item and sets its price texts, count badge, buy and equip buttons and price
	/// tag from the anim data, the owned record and the robot's equipped slot. Both building and
	/// refreshing call it, so each branch sets visibility both ways rather than relying on the
	/// prefab defaults.
	/// </summary>
	private void UpdateContainerData(GameObject obj, RobotAnimData data)
	{
		UIRadioBtn temp_objCurRadioBtn = obj.GetComponent<UIRadioBtn> ();
		temp_objCurRadioBtn.SetValueChangedDelegate(CallbackStoreAnimSelected);
		// Every item joins radio group 6 by number rather than by parent, so items in separate
		// containers still act as one group.
		temp_objCurRadioBtn.useParentForGrouping = false;
		temp_objCurRadioBtn.radioGroup = 6;
		
		Transform temp_transPricingArea = Utility.FindTransform (obj.transform, "pricing_area");
		SpriteText temp_txtCashBtn = Utility.FindTransform (obj.transform,"cash_txt").GetComponent<SpriteText>();
		SpriteText temp_txtCoinsBtn = Utility.FindTransform(obj.transform,"coins_txt").GetComponent<SpriteText>();
		UIButton tempPriceTagBg = Utility.FindTransform (obj.transform, "sale_tag_bg").GetComponent<UIButton>();
		UIStateToggleBtn tempPriceTag = Utility.FindTransform(obj.transform,"sale_tag").GetComponent<UIStateToggleBtn>();
		// bluebot is never bought: its count and buy button are hidden and equip is always
		// offered. Its pricing area appears only when it is the equipped animation for its type,
		// showing the equipped tag with blank prices.
		if(data.RobotName.ToLower() == "bluebot")
		{
			Transform placeHolder=Utility.FindTransform(obj.transform,"count_bg");
			Utility.HideTransform(placeHolder, -50f);
			placeHolder = Utility.FindTransform(obj.transform,"buy_btn");
			Utility.HideTransform(placeHolder, -50f);
			placeHolder=Utility.FindTransform(obj.transform,"equip_btn");
			Utility.UnhideTransform(placeHolder, -1f);	
			
			if(!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)data.RobotAnimType])
				&& data.RobotName.ToLower() == MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)data.RobotAnimType].ToLower())
			{
				tempPriceTagBg.SetColor(Globals.tagEquipedColor);
				tempPriceTag.SetToggleState(0,true);
				Utility.UnhideTransform (temp_transPricingArea, -1f);
				
				temp_txtCashBtn.Text = string.Empty;
				temp_txtCoinsBtn.Text = string.Empty;	
			}
			else
			{
				Utility.HideTransform (temp_transPricingArea, -50f);
			}
		}
		else
		{
			


			// A price of zero or less leaves the text empty. PriceInCash 250 shows "$ 250".
			temp_txtCashBtn.Text = data.PriceInCash > 0 ? "$ "+data.PriceInCash.ToString() : string.Empty;
			temp_txtCoinsBtn.Text = data.PriceInCoins > 0 ? "£ "+data.PriceInCoins.ToString() : string.Empty;
			
			OwnedAnimData temp_objOwnedAnimData = OwnedAnims.Instance.GetOwnedAnim(data.RobotName, data.RobotAnimType);
			

			// With at least one owned copy left, the count badge shows the number and equip
			// replaces buy. A null record or a count of 0 shows buy instead.
			if(temp_objOwnedAnimData != null && temp_objOwnedAnimData.RemainingCount > 0) // for visible Remaining Count
			{
				Transform placeHolder=Utility.FindTransform(obj.transform,"count_bg");
				Utility.UnhideTransform(placeHolder, -1f);
				placeHolder.GetComponent<UIButton>().Text = temp_objOwnedAnimData.RemainingCount.ToString();//set Button text
				
				placeHolder = Utility.FindTransform(obj.transform,"buy_btn");
				Utility.HideTransform(placeHolder, -50f);
				placeHolder=Utility.FindTransform(obj.transform,"equip_btn");
				Utility.UnhideTransform(placeHolder, -1f);
			}
			else  
			{
				Transform placeHolder=Utility.FindTransform(obj.transform,"count_bg");
				Utility.HideTransform(placeHolder, -50f);
				placeHolder = Utility.FindTransform(obj.transform,"buy_btn");
				Utility.UnhideTransform(placeHolder, -1f);
				placeHolder=Utility.FindTransform(obj.transform,"equip_btn");
				Utility.HideTransform(placeHolder, -50f);
			}
			
			
			//PRICE TAG UPDATION
			if(!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)data.RobotAnimType])
				&& data.RobotName.ToLower() == MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)data.RobotAnimType].ToLower())
			{
				// Tag states follow a priority: equipped is 0, owned with copies left is 1,
				// discount is 2 (any Discount other than the string "-1"), hot selling is 3, new
				// is 4, and anything else is 5 with a clear background. An owned, discounted item
				// therefore shows state 1, because the owned check comes first.
				tempPriceTagBg.SetColor(Globals.tagEquipedColor);
				tempPriceTag.SetToggleState(0,true);
			}
			else if(temp_objOwnedAnimData != null && temp_objOwnedAnimData.RemainingCount > 0) // for visible Remaining Count
			{
				tempPriceTagBg.SetColor(Globals.tagEquipedColor);
				tempPriceTag.SetToggleState(1,true);
			}
			else if(data.Discount != "-1")
			{
				tempPriceTagBg.SetColor(Globals.tagDiscColor);
				tempPriceTag.SetToggleState(2,true);
			}
			else if(data.IsHotSelling)
			{
				tempPriceTagBg.SetColor(Globals.tagHotSellColor);
				tempPriceTag.SetToggleState(3,true);
			}
			else if(data.IsNewSelling)
			{
				tempPriceTagBg.SetColor(Globals.tagNewSellColor);
				tempPriceTag.SetToggleState(4,true);
			}
			else
			{
				tempPriceTagBg.SetColor(Color.clear);
				tempPriceTag.SetToggleState(5,true);
			}
			
		}
		
		// Buy and equip delegates are set last for both branches. The handlers find their item
		// again through the scroll list's last clicked control.
		Utility.FindTransform(obj.transform,"buy_btn").GetComponent<UIButton>().SetValueChangedDelegate(CallbackBuyBtnClicked);
		Utility.FindTransform(obj.transform,"equip_btn").GetComponent<UIButton>().SetValueChangedDelegate(CallbackEquipBtnClicked);
	}
	
	
	/// <summary>
	/// Ignored while a scene switch is being restored, so tab changes made in UpdateScreen do not
	/// rebuild the list. Only the tab whose Value is now true is handled. The type is stored in
	/// static m_iIndex, the store header is renamed, the list is rebuilt and any open pricing panel
	/// is closed.
	/// </summary>
	private void CallbackAnimTypeSelected(IUIObject obj)
	{
		
		
		if(MainController.bIsFromSceneSwitch)
		{
			return;
		}
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		if(obj != null)
		{
			UIRadioBtn tmpUIRadioBtn = (UIRadioBtn)obj;
			if(tmpUIRadioBtn.Value)
			{
				if(obj.name == m_objIntroBtn.name ||obj.name == m_objRipoffBtn.name ||obj.name == m_objWinBtn.name)
				{
					eSelAnimType = GetSelectedBasicAnimType(obj.name);
					
				}
				
				if(obj.name == m_objSpecialBtn.name)
				{
					// The special tab always opens SPECIAL_MOVE_1. SaveRobot later copies that
					// slot into the other two special slots.
					eSelAnimType = eCustomRobotAnimTypes.SPECIAL_MOVE_1;
					
				}
				
				if( obj.name == m_objHeavy2Btn.name || obj.name == m_objHeavy3Btn.name ||
					obj.name == m_objHeavy4Btn.name || obj.name == m_objHeavy5Btn.name)
					
				{
					eSelAnimType = GetSelectedHeavyAnimType(obj.name);
					
				}
				
				m_iIndex = (int)eSelAnimType;
				m_objStoreBtn.Text = GetHeaderName(eSelAnimType);
				
				CreateAnimsScrollList(eSelAnimType);
				
				// Closing the panel here keeps it from showing a price belonging to the previous
				// tab's item.
				if(m_transPricingSection.gameObject.active)
				{
					m_transPricingSection.gameObject.SetActive(false);
				}
				
			}
		}
	}
	
	/// <summary>
	/// Builds the localized header for a type. Ripoff and win keys come from the lowercased enum
	/// name, so WIN gives "win_header_txt". For heavy types n is the integer value minus 5: with a
	/// value of 8, n is 3 and the text is the "heavy4_btn_text" string, " - ", the
	/// "heavy_move_text" string, a space and "3". Types without a case return an empty string.
	/// </summary>
	private string GetHeaderName(eCustomRobotAnimTypes eAnimType)
	{
		string temp_strHeader = string.Empty;
		
		switch(eAnimType)
		{
		case eCustomRobotAnimTypes.INTRO :
			temp_strHeader = GetValueText("intro_btn_txt");
			break;
			
		case eCustomRobotAnimTypes.RIPOFF :
		case eCustomRobotAnimTypes.WIN :
			temp_strHeader = GetValueText(eAnimType.ToString().ToLower()+"_header_txt");
			break;
			
		case eCustomRobotAnimTypes.SPECIAL_MOVE_1 :
		case eCustomRobotAnimTypes.SPECIAL_MOVE_2 :
		case eCustomRobotAnimTypes.SPECIAL_MOVE_3 :
			temp_strHeader = GetValueText("special_header_txt");
			break;
			
		case eCustomRobotAnimTypes.HEAVY_MOVE_1 :
		case eCustomRobotAnimTypes.HEAVY_MOVE_2 :
		case eCustomRobotAnimTypes.HEAVY_MOVE_3 :
		case eCustomRobotAnimTypes.HEAVY_MOVE_4 :
		case eCustomRobotAnimTypes.HEAVY_MOVE_5 :
			int nMoveType = (int)eAnimType - 5;
			string heavyText = ("heavy"+(nMoveType+1)+"_btn_text");
			temp_strHeader = GetValueText(heavyText)+" - "+GetValueText("heavy_move_text")+" "+nMoveType;
			if(Debug.isDebugBuild) Debug.Log("Header Name : "+temp_strHeader);
			break;
			
		}
		
		return temp_strHeader;
		
	}
	
	/// <summary>
	/// Handles a list item being selected or deselected. If the slot holds a different animation,
	/// that one is unequipped, the slot is cleared, the list is refreshed and the robot is saved;
	/// SaveRobot then refills the empty slot with "bluebot". The preview plays when the slot
	/// differs from the tapped robot or holds "bluebot". For slot "redbot" and a tap on "greenbot",
	/// redbot is unequipped, the slot becomes "bluebot" and greenbot plays.
	/// </summary>
	private void CallbackStoreAnimSelected(IUIObject obj)
	{
		//CHECK IF THE ITEM IS BEING SELECTED OR DESELCTED
		UIRadioBtn radioBtnScript=(UIRadioBtn)obj;
		if(radioBtnScript.Value)
		{
			// The first selection after a rebuild consumes bSkipSfx without a sound.
			if(!bSkipSfx)
			{
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Card_Flip_sfx);
			}
			else
			{
				bSkipSfx = false;
			}
			
			string[] temp_strAnimInfo = (obj.name).Split('_');
			// Enum.Parse accepts the numeric text, so "2_redbot" yields the type whose value is 2.
			eCustomRobotAnimTypes eAnimType = (eCustomRobotAnimTypes)System.Enum.Parse(typeof(eCustomRobotAnimTypes), temp_strAnimInfo[0]);
			
			string strRobotSelectedAnimType = temp_strAnimInfo[1];
			
			string selectedAnim = MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eAnimType];
			
			if(!string.IsNullOrEmpty(selectedAnim)
				&& MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eAnimType] != temp_strAnimInfo[1])
			{
				OwnedAnims.Instance.UnequipAnim(eAnimType,MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eAnimType]);
				MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eAnimType] = string.Empty;

				UpdateAnimsScrollList(eAnimType);
				SaveRobot();
				
			}
			
			// Tapping the item already stored in the slot plays nothing, unless the slot holds
			// bluebot.
			if(MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eAnimType] != temp_strAnimInfo[1] || MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eAnimType] == "bluebot")
			{
				
				
				//ACTUAL ANIM SELECTION..
				MainController.m_objCustomRobot.SetAnimation(eAnimType, strRobotSelectedAnimType);

			}
			UpdateTickOnAnimBtns();
			
			// The selection highlight is revealed and slid in on selection, and hidden again on
			// deselection.
			Transform transSelectionArea = Utility.FindTransform(obj.transform,"selection_area");
			Utility.UnhideTransform(transSelectionArea,-1f);
			Utility.AnimateButtonX(m_objMainControllerHandle, transSelectionArea, 2.43f,0.1f,0.5f);
			
			
			
			
		}
		else
		{
			Transform transSelectionArea = Utility.FindTransform(obj.transform,"selection_area");
			Utility.HideTransform(transSelectionArea, -50f);
		}
	}


	/// <summary>
	/// True when the robot has any name stored for the given type.
	/// </summary>
	private bool IsSpecificAnimSelected(eCustomRobotAnimTypes eAnimType)
	{
		if(!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eAnimType]))
			return true; 
		
		return false;
	}
	
	/// <summary>
	/// Checks slots 6 through 9 by raw index; all four must be non-empty.
	/// </summary>
	private bool AllHeavyMovesSelected()
	{
		if( !string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotAnimInfo[6])&&
			!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotAnimInfo[7])&& 
			!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotAnimInfo[8])&& 
			!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotAnimInfo[9]))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Checks slots 1 through 3 by raw index; all three must be non-empty.
	/// </summary>
	private bool AllSpecialMovesSelected()
	{
		if( !string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotAnimInfo[1])&& 
			!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotAnimInfo[2])&& 
			!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotAnimInfo[3]))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Before checking, it writes "bluebot" into slot 5 and the GetDefaultAnimName result into
	/// SPECIAL_MOVE_2 and SPECIAL_MOVE_3, so calling it changes the robot data. It then returns
	/// false at the first null or empty slot across the whole array, and true otherwise.
	/// </summary>
	private bool AllAnimationsSelected()
	{
		MainController.m_objCustomRobotData.CustomRobotAnimInfo[5] = "bluebot";
		
		//LOADING DEFAULT SPECIAL MOVE 2 AND 3....
		MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.SPECIAL_MOVE_2] = GetDefaultAnimName(MainController.m_eSelectedTier,eCustomRobotAnimTypes.SPECIAL_MOVE_2);
		MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.SPECIAL_MOVE_3] = GetDefaultAnimName(MainController.m_eSelectedTier,eCustomRobotAnimTypes.SPECIAL_MOVE_3);
		
		foreach(string animName in MainController.m_objCustomRobotData.CustomRobotAnimInfo)
		{
			if(string.IsNullOrEmpty(animName))
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Scans the first NUMBER_OF_ANIM_TYPES slots and stops at the first non-empty one.
	/// </summary>
	private bool IsUserHasEquipedAnyAnim()
	{
		bool isOwned = false;

		for(int i=0; i<(int)eCustomRobotAnimTypes.NUMBER_OF_ANIM_TYPES;i++ )
		{
			if(!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotAnimInfo[i]))
			{
				isOwned = true;
				break;
			}
		}

		return isOwned;
	}
	
	
	//BACK KEY HANDLING
	public void HandleBackKey()
	{
		// The robot is saved before any branch leaves. An empty screen stack, or a null pop, goes
		// to the owned robot screen. Otherwise the popped entry's screen, controller and next
		// scene are stored in Globals and the Loading scene is loaded.
		m_objMainControllerHandle.SaveBYOR();
		
		if(Globals.IsPushPopScreenListEmpty())
		{
			m_objMainControllerHandle.ShowScreen("new_owned_robot_screen",true);
			return;
		}
		
		Globals.ScreenBackInfo scrnInfo = Globals.PopScreen();
		
		if(scrnInfo != null)
		{
			// The fight mode is reset before leaving through the loading scene.
			FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
			
			Globals.eCurrLoadingType = eLoadingType.LOADING6;
			Globals.LastScreenInfo.CurrentScreen = scrnInfo.m_PreviousScreen;
			Globals.LastScreenInfo.Contoller = scrnInfo.m_PrevContoller;
			Globals.NextLeveltoLoad = scrnInfo.m_NextSceneToLoad;
			Application.LoadLevel("Loading");
		}
		else
		{
			m_objMainControllerHandle.ShowScreen("new_owned_robot_screen",true);
		}
	}

	/// <summary>
	/// Maps a heavy tab's name to its type. A name matching none of the four yields HEAVY_MOVE_2.
	/// </summary>
	private eCustomRobotAnimTypes GetSelectedHeavyAnimType(string btnName)
	{
		eCustomRobotAnimTypes tmpAnimType = eCustomRobotAnimTypes.HEAVY_MOVE_2;
		if(btnName == m_objHeavy2Btn.name )
		{
			tmpAnimType = eCustomRobotAnimTypes.HEAVY_MOVE_2;
		}
		else if( btnName == m_objHeavy3Btn.name )
		{
			tmpAnimType = eCustomRobotAnimTypes.HEAVY_MOVE_3;
		}
		else if( btnName == m_objHeavy4Btn.name )
		{
			tmpAnimType = eCustomRobotAnimTypes.HEAVY_MOVE_4;
		}
		else if( btnName == m_objHeavy5Btn.name )
		{
			tmpAnimType = eCustomRobotAnimTypes.HEAVY_MOVE_5;
		}
		return tmpAnimType;
	}


	/// <summary>
	/// Returns "bluebot" whatever the tier and type.
	/// </summary>
	private string GetDefaultAnimName(eTier tier, eCustomRobotAnimTypes eAnimType)
	{
		string defaultAnim = "bluebot";
		return defaultAnim;
	}
	
	/// <summary>
	/// Ends editing. The robot name is copied to user data before the robot data is cleared. The
	/// robot is destroyed and both statics nulled, so the next UpdateScreen builds a fresh one.
	/// Swipe control is resumed here because Update no longer runs once HideScreen deactivates the
	/// object. The career screen is shown last.
	/// </summary>
	private void CallbackSaveComplete(IUIObject obj)
	{
		HideScreen();
		ClosePopUpMessage();
		
		MainController.bIsEditRobot = false;
		
		SecureData.UserData.Instance.PlayerRobotName = MainController.m_objCustomRobotData.CustomRobotName;
		
		MainController.m_objCustomRobot.DestroyRobot();
		MainController.m_objCustomRobot=null;
		MainController.m_objCustomRobotData=null;
		
		if(!m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)	
		{
			m_objMainControllerHandle.m_objCamController.StartSwipeController();
			m_objMainControllerHandle.m_objCamController.ContinueCameraController();
		}
		
		m_objMainControllerHandle.ShowScreen("CareerScreen",true);
		
	}
	
	
	private void LoadScreen()
	{
		
		m_objMainControllerHandle.ShowScreen("CareerScreen",true);
	}
	

	
	/// <summary>
	/// Both answers end editing the same way as CallbackSaveComplete and differ only in sound and
	/// destination: yes opens the paint shop, no opens the title screen. Any other button name does
	/// nothing.
	/// </summary>
	private void CallbackNewPaint(IUIObject obj)
	{
		switch(obj.name)
		{
		case "yes_button" :
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			ClosePopUpMessage();
			
			MainController.bIsEditRobot = false;
			SecureData.UserData.Instance.PlayerRobotName = MainController.m_objCustomRobotData.CustomRobotName;
			
			MainController.m_objCustomRobot.DestroyRobot();
			MainController.m_objCustomRobot=null;
			MainController.m_objCustomRobotData=null;
			
			if(!m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)	
			{
				m_objMainControllerHandle.m_objCamController.StartSwipeController();
				m_objMainControllerHandle.m_objCamController.ContinueCameraController();
			}
			
			m_objMainControllerHandle.ShowScreen("paint_shop_screen",true);
			
			break;
			
		case "no_button" :
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
			ClosePopUpMessage();
			MainController.bIsEditRobot = false;
			SecureData.UserData.Instance.PlayerRobotName = MainController.m_objCustomRobotData.CustomRobotName;
			
			MainController.m_objCustomRobot.DestroyRobot();
			MainController.m_objCustomRobot=null;
			MainController.m_objCustomRobotData=null;
			
			if(!m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)	
			{
				m_objMainControllerHandle.m_objCamController.StartSwipeController();
				m_objMainControllerHandle.m_objCamController.ContinueCameraController();
			}
			
			m_objMainControllerHandle.ShowScreen("title_screen",true);
			
			break;
		}
	}

	/// <summary>
	/// Closes the pricing panel and re-runs UpdateContainerData on the item whose buy button was
	/// clicked, which restores the buy button that CallbackBuyBtnClicked hid. The item is the
	/// grandparent of the last clicked control, and its name is parsed as
	/// '&lt;type&gt;_&lt;robot&gt;'.
	/// </summary>
	private void CallbackStoreCloseBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_transPricingSection.gameObject.SetActive(false);
		
		IUIObject lastContainer = m_objAnimsScroll.LastClickedControl;
		
		string[] temp_Arr = (lastContainer.transform.parent.parent.name).Split('_');
		
		eCustomRobotAnimTypes animType = (eCustomRobotAnimTypes)System.Enum.Parse(typeof(eCustomRobotAnimTypes), temp_Arr[0]);
		RobotAnimData data = RobotAnims.Instance.GetRobotAnimData(animType, temp_Arr[1]);
		
		UpdateContainerData(lastContainer.transform.parent.parent.gameObject, data);
	}

	/// <summary>
	/// Buys one copy of the last clicked item with cash. After the check the cash is subtracted,
	/// and the slot is handled one of three ways. An empty slot adds and equips. A different
	/// animation is unequipped first. The same animation only gains one more owned copy. The slot
	/// is then set, the panel closed, list and ticks refreshed and the robot saved.
	/// </summary>
	private void CallbackCashBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		IUIObject lastContainer = m_objAnimsScroll.LastClickedControl;
		
		//LOGIC FOR BUYING CASH
		if(lastContainer == null)
		{
			return;
		}
		
		string[] temp_Arr = (lastContainer.transform.parent.parent.name).Split('_');
		
		eCustomRobotAnimTypes animType = (eCustomRobotAnimTypes)System.Enum.Parse(typeof(eCustomRobotAnimTypes), temp_Arr[0]);
		RobotAnimData data = RobotAnims.Instance.GetRobotAnimData(animType, temp_Arr[1]);
		
		//CHECK FOR PROPER CASH AVAILABLE BALANCE HERE	
		if((int)SecureData.UserData.Instance.Balance.Cash >= data.PriceInCash)
		{
			SecureData.UserData.Instance.Balance.SubtractCash(data.PriceInCash);			
			m_objMainControllerHandle.UpdateUserDataOnScreen();
			
			if(MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)animType] == string.Empty )
			{
				OwnedAnims.Instance.AddAnimInOwnedList(animType,temp_Arr[1], 1);
				OwnedAnims.Instance.EquipAnim(animType,temp_Arr[1]);
			}
			else if(MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)animType] != temp_Arr[1]  )
			{
				OwnedAnims.Instance.UnequipAnim(animType,MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)animType]);
				OwnedAnims.Instance.AddAnimInOwnedList(animType,temp_Arr[1],1);
				OwnedAnims.Instance.EquipAnim(animType,temp_Arr[1]);
				
			}
			else if(MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)animType] == temp_Arr[1]  )
			{
				OwnedAnims.Instance.AddAnimInOwnedList(animType,temp_Arr[1],1);
			}
			
			MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)animType] = temp_Arr[1];
			
			m_transPricingSection.gameObject.SetActive(false);
			
			UpdateAnimsScrollList(animType);
			
			UpdateTickOnAnimBtns();
			SaveRobot();
			
			if(Globals.gRGAEnable)
			{
				eCustomRobotAnimCategory TempCatagory=GetAnimCategory(animType);
				// The analytics event carries the tier plus one, the fight index, robot slot,
				// rank, category, type, robot name, the price and the remaining cash.
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Custom_Moves","Move_Buy;R"  + (Tournament.Instance.CurrentProgressedTier + 1).ToString()+"_Fight_"+Tournament.Instance.PlayerProgressionFightIndex+";Custom_"+MainController.m_objCustomRobotData.CustomRobotSlot+";"+MainController.m_objCustomRobotData.CustomRobotHPS.Rank+";"+TempCatagory+";"+animType+";"+data.RobotName.ToLower()+";;;;Sink","3",data.PriceInCash.ToString(),SecureData.UserData.Instance.Balance.Cash.ToString());
			}
			
		}
		else
		{
			// Not enough cash: a yes/no popup whose answer goes to GetMoreCash.
			ShowPopUpMessage(
				NotifyPopUp.NOTIFY_YES_NO, 
				string.Empty, 
				GetValueText("insufficientcash_text"),
				null,
				new EZValueChangedDelegate(GetMoreCash)
			);
		}
	}
	
	/// <summary>
	/// If a FREE_MOVES rewarded video is ready, it plays and the video button is hidden so it
	/// cannot be pressed again. Otherwise an OK popup shows the localized no-video message and
	/// closes on tap. This method grants nothing itself; AddFreeMoveReward grants the move.
	/// </summary>
	private void CallbackVideoPlayBtnClicked(IUIObject obj)
	{
		//SHOW AN ACTIVE VIDEO IF AVAILABLE
		if(RGAdSupportManager.IsVideoAvailable("FREE_MOVES"))
			{
				RGAdSupportManager.ShowVideoRewardAd("FREE_MOVES" , null);
				UIButton temp_btnPlayVideo = Utility.FindTransform(m_transPricingSection,"PlayVideo_btn").GetComponent<UIButton>();
				temp_btnPlayVideo.gameObject.SetActive(false);
			}
			else
			{
				base.ShowPopUpMessage(
					NotifyPopUp.NOTIFY_OK, 
					null, 
					GetValueText("adcolony_no_video"), 
					null,
					delegate(IUIObject obj1)
		            {
		            	BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		            	ClosePopUpMessage();
		            }		
				);
			}
	}
	
	/// <summary>
	/// Public entry that grants one free copy of the last clicked item, equips it and stores it in
	/// the slot. It then refreshes and saves like a purchase but charges no balance. Nothing
	/// happens when no control was clicked.
	/// </summary>
	public void AddFreeMoveReward()
	{
		IUIObject lastContainer = m_objAnimsScroll.LastClickedControl;
		
		if(lastContainer != null)
		{
			string[] temp_Arr = (lastContainer.transform.parent.parent.name).Split('_');
			
			eCustomRobotAnimTypes animType = (eCustomRobotAnimTypes)System.Enum.Parse(typeof(eCustomRobotAnimTypes), temp_Arr[0]);
			RobotAnimData data = RobotAnims.Instance.GetRobotAnimData(animType, temp_Arr[1]);
			
			
			OwnedAnims.Instance.AddAnimInOwnedList(animType,temp_Arr[1], 1);
			OwnedAnims.Instance.EquipAnim(animType,temp_Arr[1]);
			
			MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)animType] = temp_Arr[1];
			
			m_transPricingSection.gameObject.SetActive(false);
			
			UpdateAnimsScrollList(animType);
			
			UpdateTickOnAnimBtns();
			SaveRobot();
			
			//******** Analytics ******//
			//AD Free Moves
			if(Globals.gRGAEnable)
			{
				// The payload is the tier and fight, eleven empty fields, Paid or Grind by premium
				// status, and Watch_Video, all separated by semicolons.
				StringBuilder TempanalyticsString =new StringBuilder();
				TempanalyticsString.Append("R"  + (Tournament.Instance.CurrentProgressedTier + 1).ToString()+"_Fight_"+Tournament.Instance.PlayerProgressionFightIndex);
				TempanalyticsString.Append(";");
				TempanalyticsString.Append(";");
				TempanalyticsString.Append(";");
				TempanalyticsString.Append(";");
				TempanalyticsString.Append(";");
				TempanalyticsString.Append(";");
				TempanalyticsString.Append(";");
				TempanalyticsString.Append(";");
				TempanalyticsString.Append(";");
				TempanalyticsString.Append(";");
				TempanalyticsString.Append(";");				
				TempanalyticsString.Append((Globals.gIsPremiumUser)?"Paid":"Grind");
				TempanalyticsString.Append(";");
				TempanalyticsString.Append("Watch_Video");
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Ad_Rewards_Popup", "Moves;" + TempanalyticsString.ToString(),string.Empty,string.Empty,string.Empty);
			}
			
		}
	}
	
	
		/// <summary>
		/// Same flow as CallbackCashBtnClicked but with coins, the coin analytics values and
		/// GetMoreCoins. The whole purchase is skipped when no control was clicked.
		/// </summary>
		private void CallbackCoinsBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		IUIObject lastContainer = m_objAnimsScroll.LastClickedControl;
		
		//LOGIC FOR BUYING Coins
		if(lastContainer != null)
		{
			string[] temp_Arr = (lastContainer.transform.parent.parent.name).Split('_');
			
			eCustomRobotAnimTypes animType = (eCustomRobotAnimTypes)System.Enum.Parse(typeof(eCustomRobotAnimTypes), temp_Arr[0]);
			RobotAnimData data = RobotAnims.Instance.GetRobotAnimData(animType, temp_Arr[1]);
			
			//CHECK FOR PROPER Coins AVAILABLE BALANCE HERE	
			if((int)SecureData.UserData.Instance.Balance.Coins >= data.PriceInCoins)
			{
				SecureData.UserData.Instance.Balance.SubtractCoins(data.PriceInCoins);			
				m_objMainControllerHandle.UpdateUserDataOnScreen();
				
				if(MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)animType] == string.Empty ) // is previously equipped
				{
					OwnedAnims.Instance.AddAnimInOwnedList(animType,temp_Arr[1], 1);
					OwnedAnims.Instance.EquipAnim(animType,temp_Arr[1]);
				}
				else if(MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)animType] != temp_Arr[1]  ) // if previously different robot then equipped other...
				{
					OwnedAnims.Instance.UnequipAnim(animType,MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)animType]);
					OwnedAnims.Instance.AddAnimInOwnedList(animType,temp_Arr[1],1);
					OwnedAnims.Instance.EquipAnim(animType,temp_Arr[1]);
					
				}
				else if(MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)animType] == temp_Arr[1]  ) // if your current robot is of same anim type then just increase the count by one
				{
					OwnedAnims.Instance.AddAnimInOwnedList(animType,temp_Arr[1],1);
				}
				
				MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)animType] = temp_Arr[1];
				
				m_transPricingSection.gameObject.SetActive(false);
				
				UpdateAnimsScrollList(animType);
				
				UpdateTickOnAnimBtns();
				SaveRobot();
				if(Globals.gRGAEnable)
				{
					eCustomRobotAnimCategory TempCatagory=GetAnimCategory(animType);
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Custom_Moves","Move_Buy;R"  + (Tournament.Instance.CurrentProgressedTier + 1).ToString()+"_Fight_"+Tournament.Instance.PlayerProgressionFightIndex+";Custom_"+MainController.m_objCustomRobotData.CustomRobotSlot+";"+MainController.m_objCustomRobotData.CustomRobotHPS.Rank+";"+TempCatagory+";"+animType+";"+data.RobotName.ToLower()+";;;;Sink","1",data.PriceInCoins.ToString(),SecureData.UserData.Instance.Balance.Coins.ToString());
				}
			}
				else
			{
			ShowPopUpMessage(
				NotifyPopUp.NOTIFY_YES_NO, 
				string.Empty, 
				GetValueText("insufficientcoins_text"),
				null,
				new EZValueChangedDelegate(GetMoreCoins)
			);
			}
		}
	}
	/// <summary>
	/// Computes the shortfall for the store type: cash by default, coins for COIN. A price of 500
	/// against a balance of 320 gives 180. If the mini store accepts that shortfall, it receives
	/// the type, the amount, this screen's name and a '&lt;type&gt;_&lt;robot&gt;' key and opens as
	/// a popup. Otherwise the matching insufficient-funds popup appears.
	/// </summary>
	private void ShowInsufficientPopup(RobotAnimData aAnimInfo,eStoreType aType)
	{
		int  PriceDiff = aAnimInfo.PriceInCash - (int)SecureData.UserData.Instance.Balance.Cash ;
		
		if(aType == eStoreType.COIN)
		{
			PriceDiff = aAnimInfo.PriceInCoins - (int)SecureData.UserData.Instance.Balance.Coins ;
		}  
		if( CMinistoreInfo.Instance.CanShowMinistore(aType, PriceDiff))
		{
			m_objMainControllerHandle.SetMinistoreData(aType,PriceDiff,"AnimationsSelectionScreen",aAnimInfo.RobotAnimType+"_"+aAnimInfo.RobotName);
			m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
		}
		else  
		{
			
			if(aType == eStoreType.COIN)
			{
				ShowPopUpMessage(
					NotifyPopUp.NOTIFY_YES_NO, 
					string.Empty, 
					GetValueText("insufficientcoins_text"),
					null,
					new EZValueChangedDelegate(GetMoreCoins)
				);

			}
			else
			{
				ShowPopUpMessage(
					NotifyPopUp.NOTIFY_YES_NO, 
					string.Empty, 
					GetValueText("insufficientcash_text"),
					null,
					new EZValueChangedDelegate(GetMoreCash)
				);
			}
		}
	}
	
	private void CallBackPurchaseSuccess(IUIObject obj)
	{

		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage();
	}
	
	/// <summary>
	/// Yes saves the robot data and opens the store on the cash selector. No closes the popup and
	/// triggers the "insufficient_fund_pop_up_1" placement. When analytics is on, both answers are
	/// reported with the current screen name.
	/// </summary>
	private void GetMoreCash(IUIObject obj)
	{
		switch(obj.name)
		{
		case "yes_button" :
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			if(Globals.gRGAEnable)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", m_objMainControllerHandle.CurrentScreenName.ToString() + ";Premium;Yes", string.Empty, string.Empty, string.Empty);
			}
		ClosePopUpMessage();
		m_objMainControllerHandle.SaveBYORData(true);
		
		Globals.gInAppScreen = eInAppScreen.cash_selector;
		m_objMainControllerHandle.OpenStore();
		break;
			
		case "no_button" :
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
			if(Globals.gRGAEnable)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", m_objMainControllerHandle.CurrentScreenName.ToString() + ";Premium;No", string.Empty, string.Empty, string.Empty);
			}
		ClosePopUpMessage();
		Globals.CallPlacement("insufficient_fund_pop_up_1");
		break;
		}
	}
	
	/// <summary>
	/// Coin counterpart of GetMoreCash: it opens the coin selector and labels analytics Grind
	/// instead of Premium.
	/// </summary>
	private void GetMoreCoins(IUIObject obj)
	{
		switch(obj.name)
		{
		case "yes_button" :
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			if(Globals.gRGAEnable)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", m_objMainControllerHandle.CurrentScreenName.ToString() + ";Grind;Yes", string.Empty, string.Empty, string.Empty);
			}
			ClosePopUpMessage();
		m_objMainControllerHandle.SaveBYORData(true);
		
		Globals.gInAppScreen = eInAppScreen.coin_selector;
		m_objMainControllerHandle.OpenStore();
		break;
			
		case "no_button" :
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
			if(Globals.gRGAEnable)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", m_objMainControllerHandle.CurrentScreenName.ToString() + ";Grind;No", string.Empty, string.Empty, string.Empty);
			}
			ClosePopUpMessage();
			
		Globals.CallPlacement("insufficient_fund_pop_up_1");
		break;
		}
	}

	/// <summary>
	/// Maps the intro, ripoff and win tab names to types. An unmatched name yields INTRO.
	/// </summary>
	private eCustomRobotAnimTypes GetSelectedBasicAnimType(string btnName)
	{
		eCustomRobotAnimTypes tmpAnimType = eCustomRobotAnimTypes.INTRO;
		if(btnName == m_objIntroBtn.name )
		{
			tmpAnimType = eCustomRobotAnimTypes.INTRO;
		}
		else if( btnName == m_objRipoffBtn.name )
		{
			tmpAnimType = eCustomRobotAnimTypes.RIPOFF;
		}
		else if( btnName == m_objWinBtn.name )
		{
			tmpAnimType = eCustomRobotAnimTypes.WIN;
		}
		
		return tmpAnimType;
	}
	
	/// <summary>
	/// Refreshes the cached video availability and hides the clicked buy button. It then opens and
	/// slides in the pricing panel and fills it for the item parsed from the grandparent's
	/// '&lt;type&gt;_&lt;robot&gt;' name. CallbackStoreCloseBtnClicked brings the buy button back.
	/// </summary>
	private void CallbackBuyBtnClicked(IUIObject obj)
	{
		
		
		Globals.bIsPlayVideoAvaiable = RGAdSupportManager.IsVideoAvailable("FREE_MOVES");
		
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		IUIObject lastContainer = m_objAnimsScroll.LastClickedControl;
		
		if(lastContainer != null)
		{
			Utility.HideTransform(lastContainer.transform, -50f);
			
			string[] temp_Arr = (lastContainer.transform.parent.parent.name).Split('_');
			
			eCustomRobotAnimTypes animType = (eCustomRobotAnimTypes)System.Enum.Parse(typeof(eCustomRobotAnimTypes), temp_Arr[0]);
			string robot_Anim_Type = temp_Arr[1];
			
			RobotAnimData data = RobotAnims.Instance.GetRobotAnimData(animType, robot_Anim_Type);
			
			
			//SHOW THE PRICING SECTION HERE
			m_transPricingSection.gameObject.SetActive(true);
			Utility.AnimateButtonX(m_objMainControllerHandle,m_transPricingSection, 9f, 0.2f, 0.0f);
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Menu_Transition);
			
			UpdateStoreSection(data);
		}
		
	}
	
	/// <summary>
	/// Fills the pricing panel for one animation. Cash and coin buttons appear only for positive
	/// prices, and are wired to the purchase callbacks each time.
	/// </summary>
	private void UpdateStoreSection(RobotAnimData animData)
	{
		UIButton tempBtn1 = Utility.FindTransform(m_transPricingSection, "cash_btn").GetComponent<UIButton>();
		UIButton tempBtn2 = Utility.FindTransform(m_transPricingSection, "coins_btn").GetComponent<UIButton>();
		UIButton temp_objtempBtn3 = Utility.FindTransform(m_transPricingSection,"PlayVideo_btn").GetComponent<UIButton>();
		
		// The video button starts hidden on each refresh, and is shown below only when every
		// condition holds.
		temp_objtempBtn3.gameObject.SetActive(false);
		
		if(animData.PriceInCash > 0)
		{
			tempBtn1.gameObject.SetActive(true);
			tempBtn1.Text = "$ "+animData.PriceInCash.ToString();
			tempBtn1.SetValueChangedDelegate(CallbackCashBtnClicked);
		}
		else
		{
			tempBtn1.gameObject.SetActive(false);
		}
		
		if(animData.PriceInCoins > 0)
		{
			tempBtn2.gameObject.SetActive(true);
			tempBtn2.Text =  "£ "+animData.PriceInCoins.ToString();
			tempBtn2.SetValueChangedDelegate(CallbackCoinsBtnClicked);
		}
		else
		{
			tempBtn2.gameObject.SetActive(false);
		}
		
		//show Extra Balance Button
		if(Globals.gSupersonicEnable && 
			Globals.bIsPlayVideoAvaiable &&
			!Globals.gIsPremiumUser && 
			Globals.bIsAdMonetizationActive &&
			(animData.PriceInCash <= Globals.AdMonitization_Gold) &&
			(animData.PriceInCoins <= Globals.AdMonitization_Silver)//show only in grind users
			)
		{
			// The video offer needs ads enabled, a cached available video, a non-premium user,
			// active ad monetization, and both prices at or below their configured limits. With a
			// cash limit of 100, an item costing 150 cash gets no video button.
			temp_objtempBtn3.gameObject.SetActive(true);
			temp_objtempBtn3.SetValueChangedDelegate(CallbackVideoPlayBtnClicked);
		}
		
		//Update the OR light if both cash and coins are visible
		if(animData.PriceInCash < 1 || animData.PriceInCoins < 1)
		{
			// The "OR" separator appears only when both prices are at least 1; a zero price on
			// either side blanks it.
			Utility.FindTransform(m_transPricingSection, "or_txt").GetComponent<SpriteText>().Text = string.Empty;
		}
		else
		{
			Utility.FindTransform(m_transPricingSection, "or_txt").GetComponent<SpriteText>().Text = "OR";
		}
		
		SpriteText tmpSpriteText = Utility.FindTransform(m_transPricingSection, "anim_name_txt").GetComponent<SpriteText>();
		switch(animData.RobotAnimType)
		{
		case eCustomRobotAnimTypes.INTRO :
			tmpSpriteText.Text = animData.RobotName.ToUpper()+" "+GetValueText("intro_btn_txt");
			break;
			
		case eCustomRobotAnimTypes.WIN :
			tmpSpriteText.Text = animData.RobotName.ToUpper()+" "+GetValueText("win_text");
			break;
			
		case eCustomRobotAnimTypes.RIPOFF :
			tmpSpriteText.Text = animData.RobotName.ToUpper()+" "+GetValueText("ripoff_header_txt");
			break;
							
		case eCustomRobotAnimTypes.SPECIAL_MOVE_1 :
		case eCustomRobotAnimTypes.SPECIAL_MOVE_2 :
		case eCustomRobotAnimTypes.SPECIAL_MOVE_3 :
			tmpSpriteText.Text = GetValueText(animData.RobotName.ToLower()+"_special_name_text");
			break;
			
		case eCustomRobotAnimTypes.HEAVY_MOVE_1 :
		case eCustomRobotAnimTypes.HEAVY_MOVE_2 :
		case eCustomRobotAnimTypes.HEAVY_MOVE_3 :
		case eCustomRobotAnimTypes.HEAVY_MOVE_4 :
		case eCustomRobotAnimTypes.HEAVY_MOVE_5 :
			// The heavy label is "H", the type value minus 5, a space and the '<robot>_heavymove'
			// text, so a value of 7 starts with "H2 ".
			tmpSpriteText.Text = "H"+(((int)animData.RobotAnimType) - 5)+" "+GetValueText(animData.RobotName.ToLower()+"_heavymove");
			break;
			
		}
		
		// Unlike list items, the panel's tag shows only discount, hot or new, in that priority,
		// with the discount string as its text. Otherwise the tag is hidden.
		UIStateToggleBtn tempPriceTag = Utility.FindTransform(m_transPricingSection,"sale_tag").GetComponent<UIStateToggleBtn>();
		tempPriceTag.gameObject.SetActive(true);
		
		//UPDATE PRICE TAG
		if(animData.Discount != "-1")
		{
			tempPriceTag.SetToggleState(2,true);
			tempPriceTag.Text =  animData.Discount;
		}
		else if(animData.IsHotSelling)
		{
			tempPriceTag.SetToggleState(3,true);
			tempPriceTag.Text =  "HOT SELLING";
		}
		else if(animData.IsNewSelling)
		{
			tempPriceTag.SetToggleState(4,true);
			tempPriceTag.Text =  "NEW SELLING";
		}
		else
		{
			tempPriceTag.gameObject.SetActive(false);
		}
		
	}

	/// <summary>
	/// Equips the last clicked owned item. The new one is equipped first, then any previous
	/// animation in the slot is unequipped. The slot is set, the list and ticks refreshed, the
	/// robot saved, and an analytics event sent when enabled.
	/// </summary>
	private void CallbackEquipBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		IUIObject lastContainer = m_objAnimsScroll.LastClickedControl;
		
		if(lastContainer != null)
		{
			
			string[] temp_Arr = (lastContainer.transform.parent.parent.name).Split('_');
			
			eCustomRobotAnimTypes animType = (eCustomRobotAnimTypes)System.Enum.Parse(typeof(eCustomRobotAnimTypes), temp_Arr[0]);
			RobotAnimData data = RobotAnims.Instance.GetRobotAnimData(animType, temp_Arr[1]);
			
			string tmpAnimName = MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)animType];
			if(!string.IsNullOrEmpty(tmpAnimName))
			{
				OwnedAnims.Instance.EquipAnim(animType,temp_Arr[1]);
				OwnedAnims.Instance.UnequipAnim(animType,tmpAnimName);
			}
			else
			{
				OwnedAnims.Instance.EquipAnim(animType,temp_Arr[1]);
			}
			
			MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)animType] = temp_Arr[1];
			
			UpdateAnimsScrollList(animType);
			
			UpdateTickOnAnimBtns();
			
			SaveRobot();
			
			if(Globals.gRGAEnable)
			{
				eCustomRobotAnimCategory TempCatagory=GetAnimCategory(animType);
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Custom_Moves","Move_Equipped;R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString()+"_Fight_"+Tournament.Instance.PlayerProgressionFightIndex+";Custom_"+MainController.m_objCustomRobotData.CustomRobotSlot+";"+MainController.m_objCustomRobotData.CustomRobotHPS.Rank+";"+TempCatagory+";"+animType+";"+data.RobotName.ToLower(),string.Empty,string.Empty,string.Empty);
			}	
		}
	}
	
	/// <summary>
	/// Sets the 'selected_state' tick on each tab button from whether its slot is non-empty.
	/// SPECIAL_MOVE_2, SPECIAL_MOVE_3 and HEAVY_MOVE_1 have no tab and match no case. Because
	/// SaveRobot fills empty slots with "bluebot", every tick is on after any save.
	/// </summary>
	private void UpdateTickOnAnimBtns()
	{
		//CHANGING SCROLL BOXES WITH TICK
		//ALSO SETTING THE BUTTONS VIA CODE HERE....
		for(int i=0; i<(int)eCustomRobotAnimTypes.NUMBER_OF_ANIM_TYPES;i++ )
		{
			string anim = string.Empty;
			switch((eCustomRobotAnimTypes)i)
			{
			case eCustomRobotAnimTypes.INTRO :
				anim = MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.INTRO];
				
				if(!string.IsNullOrEmpty(anim))
					Utility.FindTransform(m_objIntroBtn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = true;
				else
					Utility.FindTransform(m_objIntroBtn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = false;

				break;
				
			case eCustomRobotAnimTypes.RIPOFF :
				anim = MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.RIPOFF];
				
				if(!string.IsNullOrEmpty(anim))
					Utility.FindTransform(m_objRipoffBtn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = true;
				else
					Utility.FindTransform(m_objRipoffBtn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = false;

				break;
				
			case eCustomRobotAnimTypes.WIN :
				
				anim = MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.WIN];
				
				if(!string.IsNullOrEmpty(anim))
					Utility.FindTransform(m_objWinBtn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = true;
				else
					Utility.FindTransform(m_objWinBtn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = false;

				break;
				
			case eCustomRobotAnimTypes.SPECIAL_MOVE_1 :
				
				anim = MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.SPECIAL_MOVE_1];
				
				if(!string.IsNullOrEmpty(anim))
					Utility.FindTransform(m_objSpecialBtn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = true;
				else
					Utility.FindTransform(m_objSpecialBtn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = false;

				break;
				
			case eCustomRobotAnimTypes.HEAVY_MOVE_2 :
				
				anim = MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.HEAVY_MOVE_2];
				
				if(!string.IsNullOrEmpty(anim))
					Utility.FindTransform(m_objHeavy2Btn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = true;
				else
					Utility.FindTransform(m_objHeavy2Btn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = false;

				break;
				
			case eCustomRobotAnimTypes.HEAVY_MOVE_3 :
				
				anim = MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.HEAVY_MOVE_3];
				
				if(!string.IsNullOrEmpty(anim))
					Utility.FindTransform(m_objHeavy3Btn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = true;
				else
					Utility.FindTransform(m_objHeavy3Btn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = false;

				break;
				
			case eCustomRobotAnimTypes.HEAVY_MOVE_4 :
				
				anim = MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.HEAVY_MOVE_4];
				
				if(!string.IsNullOrEmpty(anim))
					Utility.FindTransform(m_objHeavy4Btn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = true;
				else
					Utility.FindTransform(m_objHeavy4Btn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = false;

				break;
				
			case eCustomRobotAnimTypes.HEAVY_MOVE_5 :
				
				anim = MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.HEAVY_MOVE_5];
				
				if(!string.IsNullOrEmpty(anim))
					Utility.FindTransform(m_objHeavy5Btn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = true;
				else
					Utility.FindTransform(m_objHeavy5Btn.transform, "selected_state").GetComponent<UIRadioBtn>().Value = false;

				break;
				
			}
		}
	}
	
	/// <summary>
	/// Shows the paint badge exactly while the paint shop tutorial flag is set. UpdateScreen calls
	/// it last.
	/// </summary>
	public void UpdateBadge()
	{
		m_btnPaint.transform.Find("paint_badge").gameObject.SetActive(Globals.bIsPaintShopTutorialActive);
	}
	
	/// <summary>
	/// While the moves tutorial flag is on, it shows the overlay, both tutorial panels and their
	/// texts. Otherwise it hides all three.
	/// </summary>
	private void ShowTutorial()
	{
		if(Globals.bIsMovesTutorialActive)
		{
			m_transTutorialBg.gameObject.SetActive(true);
			m_transMovesTut.gameObject.SetActive(true);
			m_transSkipTut.gameObject.SetActive(true);
			m_objMovesTutText.Text = GetValueText("movesel_tutorial_text");
			m_objSkipTutText.Text = GetValueText("skip_tutorial_text");
			
			//kill loop animatins
			m_objMainControllerHandle.obj_MoveSystem.Remove(Utility.FindTransform(m_transMovesTut,"arrow"), false);
			// Both arrows are cleared before the loops below start, so each reopen leaves one loop
			// per arrow instead of stacking them.
			m_objMainControllerHandle.obj_MoveSystem.Remove(Utility.FindTransform(m_transSkipTut,"arrow"), false);
			//arrow loop animation
			m_objMainControllerHandle.obj_MoveSystem.LoopY(Utility.FindTransform(m_transMovesTut,"arrow"),0.15f,0.13f,0f, null);
			m_objMainControllerHandle.obj_MoveSystem.LoopY(Utility.FindTransform(m_transSkipTut,"arrow"),0.15f,0.13f,0f, null);
			// A tap anywhere on the overlay ends the tutorial through CallbackTapToContinue.
			m_transTutorialBg.SetValueChangedDelegate(CallbackTapToContinue);
		}
		else
		{
			m_transMovesTut.gameObject.SetActive(false);
			m_transSkipTut.gameObject.SetActive(false);
			m_transTutorialBg.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Clears the global flag so the tutorial stays hidden on later ShowScreen calls, then hides
	/// the overlay and both panels.
	/// </summary>
	private void CallbackTapToContinue(IUIObject obj)
	{
		Globals.bIsMovesTutorialActive = false;
		m_transTutorialBg.gameObject.SetActive(false);
		m_transMovesTut.gameObject.SetActive(false);
		m_transSkipTut.gameObject.SetActive(false);
	}
	
	///For GA Modules
	
	private eCustomRobotAnimCategory GetAnimCategory(eCustomRobotAnimTypes eAnimType)
	{
		
		// Groups types for analytics events. Any other value, including NUMBER_OF_ANIM_TYPES,
		// reports BASIC.
		switch(eAnimType)
		{
			case eCustomRobotAnimTypes.INTRO :
			
			case eCustomRobotAnimTypes.RIPOFF :
			
			case eCustomRobotAnimTypes.WIN :
			return eCustomRobotAnimCategory.BASIC;
			
			
			 case eCustomRobotAnimTypes.SPECIAL_MOVE_1 :
			
			 case eCustomRobotAnimTypes.SPECIAL_MOVE_2 :
			 
			
			 case eCustomRobotAnimTypes.SPECIAL_MOVE_3 :
			
			 return eCustomRobotAnimCategory.SPECIAL;
			
			
			case eCustomRobotAnimTypes.HEAVY_MOVE_1 :
			
			
			case eCustomRobotAnimTypes.HEAVY_MOVE_2 :
			
			
			case eCustomRobotAnimTypes.HEAVY_MOVE_3 :
			
			case eCustomRobotAnimTypes.HEAVY_MOVE_4 :
			
			case eCustomRobotAnimTypes.HEAVY_MOVE_5 :
			return eCustomRobotAnimCategory.HEAVY;
			
			default:
			return eCustomRobotAnimCategory.BASIC;
		}
	}

	/// <summary>
	/// Normalizes and saves the robot. Every null or empty slot becomes "bluebot", and the
	/// SPECIAL_MOVE_2 and SPECIAL_MOVE_3 slots are overwritten with the SPECIAL_MOVE_1 value, so
	/// the special tab's choice applies to all three. Owned counts are then written to prefs and
	/// the robot is saved. Nothing happens without robot data.
	/// </summary>
	private void SaveRobot()
	{
		if(MainController.m_objCustomRobotData != null)
		{
			for(int i = 0; i < (int)eCustomRobotAnimTypes.NUMBER_OF_ANIM_TYPES; i++)
			{
				string anim = MainController.m_objCustomRobotData.CustomRobotAnimInfo[i];
				if(Debug.isDebugBuild)
					Debug.Log(string.Empty+i+" -> "+ anim);
				
				if(string.IsNullOrEmpty(anim))
				{
					MainController.m_objCustomRobotData.CustomRobotAnimInfo[i] = "bluebot";
				}

				//Set same the move for special 1 to 2 and 3
				if(i==(int)eCustomRobotAnimTypes.SPECIAL_MOVE_2 || i==(int)eCustomRobotAnimTypes.SPECIAL_MOVE_3)
				{
					MainController.m_objCustomRobotData.CustomRobotAnimInfo[i]=MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.SPECIAL_MOVE_1];
				}
			}
			OwnedAnims.Instance.SaveAnimDataToPrefs();
			CustomRobotHandler.Instance.SaveCustomRobot(MainController.m_objCustomRobotData);
		}
	}
	
	//CALLBACKS FOR THE BOTTOM CUTLINE CONTROLS
	private void CallbackBuildBtnClicked(IUIObject obj)
	{
		// Logs the tap, then leaves only while the robot is not animating; a tap during an
		// animation is ignored. Before showing the parts screen it copies the robot name to user
		// data and resets the animation.
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		if(Globals.gRGAEnable)
		{
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Edit_Menu","Build" + string.Empty,string.Empty,string.Empty,string.Empty);
		}
		if(!MainController.m_objCustomRobot.IsAnimating())
		{
			SecureData.UserData.Instance.PlayerRobotName = MainController.m_objCustomRobotData.CustomRobotName;
			MainController.m_objCustomRobot.ResetAnimation();
			m_objMainControllerHandle.ShowScreen("NewPartsSelectionScreen",true);
		}
	}
	
	
	private void CallbackPaintBtnClicked(IUIObject obj)
	{
		
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		if(Globals.gRGAEnable)
		{
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Edit_Menu","Paint" + string.Empty,string.Empty,string.Empty,string.Empty);
		}
		// Same guard as the build button, but it opens the paint shop.
		if(!MainController.m_objCustomRobot.IsAnimating())
		{
			SecureData.UserData.Instance.PlayerRobotName = MainController.m_objCustomRobotData.CustomRobotName;
			MainController.m_objCustomRobot.ResetAnimation();
			
			m_objMainControllerHandle.ShowScreen("paint_shop_screen",true);
		}
		
	}
	
#endregion
	
}
