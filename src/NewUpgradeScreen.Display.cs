/*
 * Drives the robot upgrade screen: opening and closing it, rebuilding its panels, per-frame camera
 * and animation handling, and the steps of the upgrade tutorial. ShowScreen resets state and calls
 * UpdateScreen, which loads the selected robot into UpgradeRobot and calls RefreshScreen; that
 * method shows the part panel for a custom robot or the legend panel for any other, with the
 * full-upgrade panel swapped in when its flag is set. Update polls flags set elsewhere:
 * isGateAnimstart starts the preview clip, and isUpgradePreviewAnimstart waits for that clip to
 * end before ActivateUpgradeParts runs. The tutorial is a state machine held in UpgradeTutState
 * and advanced by callbacks, each of which calls ShowUpgradeTutorial.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ZalreLia;
using System.Linq;

public partial class NewUpgradeScreen : PopupMessageScreen , IScreen
{
    /// <summary>
    /// Shows or hides the child named "byor_info_section" under four panel roots together. Each
    /// root must have a child with that exact name, or Find returns null and the SetActive call
    /// throws.
    /// </summary>
    private void SetBYORInfoSection(bool val)
    {
        Transform CommmanderInfo = m_CM.Find("byor_info_section");
        Transform LeaderInfo = m_LM.Find("byor_info_section");
        Transform LegendTier = m_LT.Find("byor_info_section");
        Transform DealerInfo = m_RM.Find("byor_info_section");

        CommmanderInfo.gameObject.SetActive(val);
        LeaderInfo.gameObject.SetActive(val);
        LegendTier.gameObject.SetActive(val);
        DealerInfo.gameObject.SetActive(val);
    }

    //XP INCREASE TAG
    void ShowTag(GameCurrency gc)
    {     
    }

    // Interface Function
    //////////////////////////////////////////////////////////////////////////
    public void ShowScreen(int index, int subIndex)
    {
        // A zero argument keeps the stored index, so ShowScreen(0, 0) reopens the screen with the
        // values GetIndex and GetSubIndex last reported.
        if (index != 0)
            m_iIndex = index;

        if (subIndex != 0)
            m_iSubIndex = subIndex;
        
        transform.gameObject.SetActive(true);
        m_objMainControllerHandle.UpdateUpgradeTimers();

		//SHOW PLAY VIDEO ADS AVAILABLE OR NOT
		if (RGAdSupportManager.IsVideoAvailable ("FREE_UPGRADE")) {
			// The global flag is refreshed on every open, so it reflects whether the
			// "FREE_UPGRADE" video is available at that moment.
			Globals.bIsPlayVideoAvaiable = true;
		} else {
			Globals.bIsPlayVideoAvaiable = false;
		}

		// Each label is the localized text, a line break and "count/210". For example, if
		// SP_2_UPGRADE_COUNT is 40 the second line reads "40/210"; the max label is always
		// "210/210".
		sp2_desc.Text = BaseScreen.GetValueText ("sp_2_text")+"\n"+Globals.SP_2_UPGRADE_COUNT+"/210" ;
		sp3_desc.Text = BaseScreen.GetValueText ("sp_3_text")+"\n"+Globals.SP_3_UPGRADE_COUNT+"/210" ;
		sp_max_desc.Text = BaseScreen.GetValueText ("sp_max_text")+"\n"+210+"/210" ;

        // Clearing the delivery flags and hiding the pricing sections, then lowering the
        // full-upgrade flag, has to happen before UpdateScreen. RefreshScreen reads that flag to
        // choose between the full-upgrade panel and the part or legend panel.
        IntaialiseVarRequired();
        m_FullUpgradePanelActive = false;
        UpdateScreen();

        // Outside the tutorial, all four guide arrows are hidden so none is left over from an
        // earlier tutorial pass.
        if(Globals.bIsInUpgradeTutorial)
        {
            ShowNewUpgradeTutorial();
        }
        else
        {
            part_buy_arrow.gameObject.SetActive(false);
            part_skip_arrow.gameObject.SetActive(false);
            legend_buy_arrow.gameObject.SetActive(false);
            legend_skip_arrow.gameObject.SetActive(false);
        }
        // The string Invoke looks the method up by name after 1 second, so renaming
        // CheckInventoryForUpgrade would stop the call without a compile error.
        Invoke("CheckInventoryForUpgrade", 1.0f);

			// At 0.5 seconds the warning popup is scheduled ahead of the 1-second inventory
			// message.
			if (CareerScreen.bisShowUpgradeWarningPopup) {
				Invoke ("ShowWarningPopup", 0.5f);
			}

        {
            // UpgradeRobot was set by UpdateScreen earlier in this call, so the offer placement
            // follows the robot just loaded. A non-null result from IsOfferAvailable is what opens
            // the contextual offer popup.
            if (UpgradeRobot.IsCustomRobot)
            {
                if (ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.UPGRADE_BYOR, eConditionType.USER_SESSION) != null)
                    m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
            }
            else
            {
                if (ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.UPGRADE_LEGEND, eConditionType.USER_SESSION) != null)
                    m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
            }

        }
        // The announcement button is visible only while a store offer is running.
        m_btnAnnouncement.gameObject.SetActive(CohortedInfoHandler.Instance.IsAnyOfferRunningInStore());
    }

    void CheckInventoryForUpgrade()
    {
        // The inventory message appears only when at least one upgrade card matches the selected
        // robot's tier.
        if (CheckUpgradeInGachaInventory())
        {
            m_objMainControllerHandle.ShowInventoryMessage(BaseScreen.GetValueText("upgrade_card_available"));
        }
    }

    public void HideScreen()
    {
        // The tutorial popup and overlay are hidden here only in these two tutorial states; any
        // other state leaves them as they are.
        if (Globals.CurrTutorialState == eTutorialStates.UPGRADE_FTUE_END|| Globals.CurrTutorialState == eTutorialStates.MODESEL_ALLMODES_UNLOCK)
        {
            m_transTutorialCommonPopup.gameObject.SetActive(false);
            m_transOverlayBg.gameObject.SetActive(false);
        }

        // Coroutines started by this component, such as StageLockUnlockInfo, are stopped before
        // the object is deactivated.
        StopAllCoroutines();
        transform.gameObject.SetActive(false);
    }
    
    public void UpdateScreen()
    {
        // The shared static custom robot is built lazily from the selected robot, using its custom
        // data if it has any or its name if not. If the robot already exists and edit mode is on,
        // only its colour is refreshed.
        if (MainController.m_objCustomRobot == null)
        {
            if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
            {
                MainController.m_objCustomRobot = new CustomRobot(SecureData.UserData.Instance.SelectedRobot.CustomRobotData, Globals.BYORCubemapName, false, false, true, true);
                MainController.m_objCustomRobotData = SecureData.UserData.Instance.SelectedRobot.CustomRobotData;
                MainController.bIsEditRobot = true;
            }
            else
            {
                MainController.m_objCustomRobot = new CustomRobot(SecureData.UserData.Instance.SelectedRobot.RobotName,Globals.BYORCubemapName, false);
            }
        }
        else if (MainController.bIsEditRobot)
            MainController.m_objCustomRobot.ChangeRobotColor();

        // The camera is initialised only when its controller was off, so reopening the screen does
        // not reset a camera the user has already moved. It is aimed 1.25 units above the robot's
        // position.
        if (!m_objMainControllerHandle.m_objCamController.enabled)
        {
            m_objMainControllerHandle.m_objCamController.enabled = true;
            if (MainController.m_objCustomRobot != null)
                m_objMainControllerHandle.m_objCamController.InitCameraController(MainController.m_objCustomRobot.GetRobotTransform().position + Vector3.up * 1.25f, -1.5f, -2.0f, 1.5f, 1.5f);
        }
        
        // While the upgrade FTUE is active, UpgradeRobot is left as it already is; otherwise it is
        // taken from the selected robot.
        if (Globals.TutorialScreenInfo.bIsUpgradeFTUEActive)
        {
        }
        else
        {
            UpgradeRobot = SecureData.UserData.Instance.SelectedRobot;

            // Custom robot data is filled in only when it is empty, so data being edited is not
            // overwritten.
            if(UpgradeRobot.IsCustomRobot && MainController.m_objCustomRobotData == null)
                MainController.m_objCustomRobotData = UpgradeRobot.CustomRobotData;
        }

     m_timeToUpdateprogress = 0f;
     // The stage is the upgrade count divided by 8 using integer division. For example, 17
     // upgrades gives 17 / 8 = 2, which is the eRobotStage with underlying value 2.
     m_prevstage = (eRobotStage)(UpgradeRobot.GetUpgradeCount() / 8);
        ShowUpgradeStagePurchaseStatus();
        // UpdateFullUpgradeCost runs 0.1 seconds later by name, after the rest of this refresh has
        // finished.
        Invoke("UpdateFullUpgradeCost", 0.1f);
        CurrentAPS = new APS();
        ProjectedAPS = new APS();

        // The full-upgrade button flag follows the pricing item's IsOnSale. If the item list or
        // the item is missing, m_bEnableFullUpgradeBtn keeps whatever value it had before.
        ZalreLia.PricingTool.Item item3 = null;
        if (Globals.virtualItems != null)
            item3 = Globals.virtualItems.GetItem("ENABLE_FULL_UPGRADE");

        if (item3 != null)
            m_bEnableFullUpgradeBtn = item3.IsOnSale;
        
        m_objRobotName.Text = UpgradeRobot.RobotDisplayName.ToUpper();
        
        // prevPart is recorded so GetBackScreenName can call ChangeSelection(prevPart,
        // selectedPart) on the robot model when the user leaves.
        prevPart = selectedPart;
        // m_seletion is indexed by the numeric value of selectedPart, so the button order must
        // match the enum order.
        m_seletion[(int)selectedPart].Value = true;
        RefreshScreen();
        
        UpdateAbilitiesSection();

        // These lines reset the toggles to their defaults: the SP tab is on and both info sections
        // are hidden.
        m_btnSP.Value = true;
        SetLegendInfoSection(false);
        SetBYORInfoSection(false);

        // Toggle state 1 matters because GetBackScreenName refuses back navigation while the info
        // button is in state 0.
        m_btnInfo.SetToggleState(1, true);
        
        // This runs after all label texts above have been set.
        BaseScreen.ChangSpriteTextObject(gameObject);
    }

    public void RefreshScreen()
    {
        ShowCurrentAPS();
        ShowProjectedAPS();
        // The full-upgrade panel and its arrow are hidden first, then shown again in either branch
        // only when m_FullUpgradePanelActive is set, in which case they replace the part or legend
        // panel.
        m_TransFullUpgradePanel.gameObject.SetActive(false);
        m_objIncrementedArrow_FULLUPGRADE_PANEL.gameObject.SetActive(false);

        if (UpgradeRobot.IsCustomRobot)
        {
            m_transByorParts.gameObject.SetActive(true);
            m_transPartPanel.gameObject.SetActive(true);
            m_transLegendPanel.gameObject.SetActive(false);
            // The legend ability text is hidden only for custom robots; the legend branch below
            // does not turn it back on.
            legend_ability_text.gameObject.SetActive(false);
            
            m_objIncrementedArrow_PART_PANEL.gameObject.SetActive(true);
            m_objIncrementedArrow_LEGEND_PANEL.gameObject.SetActive(false);
            m_objIncrementedArrow_LT.gameObject.SetActive(true);

            if (m_FullUpgradePanelActive)
            {
                m_transPartPanel.gameObject.SetActive(false);
                m_TransFullUpgradePanel.gameObject.SetActive(true);
                m_objIncrementedArrow_FULLUPGRADE_PANEL.gameObject.SetActive(true);
            }

            m_btnInfo.gameObject.SetActive(true);

            // Custom robots refresh both the part panel and the part selection; the other branch
            // refreshes only the legend panel.
            UpdatePartPanel();
            UpdatePartSelection();
        }
        else
        {
            m_transByorParts.gameObject.SetActive(false);
            m_transPartPanel.gameObject.SetActive(false);
            m_transLegendPanel.gameObject.SetActive(true);
            
            m_objIncrementedArrow_PART_PANEL.gameObject.SetActive(false);
            m_objIncrementedArrow_LEGEND_PANEL.gameObject.SetActive(true);
            m_objIncrementedArrow_LT.gameObject.SetActive(true);

            if (m_FullUpgradePanelActive)
            {
                m_transLegendPanel.gameObject.SetActive(false);
                m_TransFullUpgradePanel.gameObject.SetActive(true);
                m_objIncrementedArrow_FULLUPGRADE_PANEL.gameObject.SetActive(true);
            }

            m_btnInfo.gameObject.SetActive(true);
            
            UpdateLegendPanel();
        }

        m_objMainControllerHandle.UserDataScreenObject.UpdateUserDataRank();
    }

    public void ShowPanel(string strPanelName)
    {
    }

    public void HidePanel()
    {
    }

    /// <summary>
    /// "NONE" blocks back navigation. The checks run in a fixed order: the tutorial first (which
    /// also clears the stored source screen), then info toggle state 0, then whether a source
    /// screen was recorded.
    /// </summary>
    public string GetBackScreenName()
    {
        if (Globals.bIsInUpgradeTutorial)
        {
            Globals.LastScreenInfo.NameNavigateFromScreen = "";
            return "NONE";
        }

        if (m_btnInfo != null && m_btnInfo.GetToggleState()==0)
            return "NONE";

        if (!string.IsNullOrEmpty(Globals.LastScreenInfo.NameNavigateFromScreen))
        {
            // Leaving this way also restores the part selection on the custom robot model from
            // prevPart to selectedPart.
            if (MainController.m_objCustomRobot != null && UpgradeRobot.IsCustomRobot)
                MainController.m_objCustomRobot.ChangeSelection(prevPart, selectedPart);

            return Globals.LastScreenInfo.NameNavigateFromScreen;
        }
        else
            return "NONE";
    }

    public int GetIndex()
    {
        return m_iIndex;
    }

    public int GetSubIndex()
    {
        return m_iSubIndex;
    }
    //////////////////////////////////////////////////////////////////////////
    // Interface Function End

    void Start()
    {
        // The stored value is read before base.Start. IntroPopupCallBackOK writes 1 to the same
        // key once the intro popup has been confirmed.
        m_boolIntroPopUpShown = CustomPlayerPref.GetInt("Dealer_Upgrade_Popup");

        base.Start();

        // Handlers are gathered before InitScreen, which runs after them.
        GetAllHandler();

        InitScreen();
    }

    void Update()
    {
        // Disable if in popup or custom popup
        if (m_bIsPopUpActive || Globals.bIsCustomPopUpActive)
        {
            // Swipe and camera control are stopped or started only when their state needs to
            // change, checked through IsSwipeControllerEnabled, so these calls are not repeated
            // every frame.
            if (m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)
            {
                m_objMainControllerHandle.m_objCamController.StopCameraController();
                m_objMainControllerHandle.m_objCamController.StopSwipeController();
            }
        }
        else if (!m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)
        {
            m_objMainControllerHandle.m_objCamController.StartSwipeController();
            m_objMainControllerHandle.m_objCamController.ContinueCameraController();
        }

        UpdateAllTimer();

        // This is the countdown after a part is equipped. For example, with the timer at 2.0 and
        // 60 frames per second, it reaches zero after about 120 frames. Then the equipped flags
        // are cleared and the displays refresh once.
        if (m_bIsPartEquippedNow)
        {
            if (m_fUpgradeEquippedShowTimer > 0)
            {
                m_fUpgradeEquippedShowTimer -= Time.deltaTime;
            }
            else
            {
                m_bIsPartEquippedNow = false;
                m_fUpgradeEquippedShowTimer = 0f;
                eCurrentlyEquippedPart = eRobotInternalParts.INVALID;

                ShowUpgradeStagePurchaseStatus();
                ShowCurrentAPS();
                ShowProjectedAPS();
                ShowUpgradeStatusOnPartSelectorButtons();
                SetFullUpgradeBtn();
            }
        }

		// isGateAnimstart is a one-shot flag: it is cleared and input is unblocked, then
		// PlayUpgradePreviewAnimation blocks input again and sets the flag that the next check
		// polls.
		if (isGateAnimstart) {
			isGateAnimstart = false;
			UIManager.instance.blockInput = false;
			PlayUpgradePreviewAnimation ();
		}


		// This check is polled each frame until the preview clip stops playing on the robot's
		// Animation component. Then input is released and the upgrade parts are shown.
		if (isUpgradePreviewAnimstart && !m_objMainControllerHandle.m_transUserSelectedRobot.gameObject.GetComponent<Animation>().IsPlaying (UpgradePreviewClipname)) {
			isUpgradePreviewAnimstart = false;
			UIManager.instance.blockInput = false;

			ActivateUpgradeParts ();
		}
    }
    
    /// <summary>
    /// The current rank is shown with a "*" prefix. Each special button is enabled once the upgrade
    /// count reaches its threshold. For example, with 120 upgrades, an SP2 threshold of 100 and an
    /// SP3 threshold of 150, only the SP2 button is enabled; the max button needs 210.
    /// </summary>
    void ShowCurrentAPS()
    {
        m_objCurrentRank.Text = "*" +UpgradeRobot.MyAPS.Rank;

		int data= UpgradeRobot.GetUpgradeCount ();
		sp_title.Text =BaseScreen.GetValueText("upgrade_text") +" : "+UpgradeRobot.GetUpgradeCount()+"/"+210;
		sp2_btn.controlIsEnabled = data>=Globals.SP_2_UPGRADE_COUNT;
		sp3_btn.controlIsEnabled = data>=Globals.SP_3_UPGRADE_COUNT;
		sp_max_btn.controlIsEnabled = (data>=210)?true:false;
		sp_max_img.controlIsEnabled = (data>=210)?true:false;


		// The "achieved_state" radio child of each button mirrors the same threshold test.
		sp2_btn.transform.Find ("achieved_state").GetComponent<UIRadioBtn> ().Value = data>=Globals.SP_2_UPGRADE_COUNT;
		sp3_btn.transform.Find ("achieved_state").GetComponent<UIRadioBtn> ().Value = data>=Globals.SP_3_UPGRADE_COUNT;
		sp_max_btn.transform.Find ("achieved_state").GetComponent<UIRadioBtn> ().Value = data>=210;
    }

    /// <summary>
    /// For a custom robot, the stage, APS and league come from the owned-parts data of the selected
    /// part, looked up by the part key and part index. For any other robot they come from the
    /// owned-robot entry. GetDiffAPS then returns the gain.
    /// </summary>
    void ShowProjectedAPS()
    {
        eUpgradeStage tempstage = eUpgradeStage.Base;
        eLeague league = eLeague.BRONZE;
        APS projAPS = new APS();
        string sKey = "";

        if (UpgradeRobot.IsCustomRobot)
        {
            sKey = UpgradeRobot.CustomRobotData.CustomRobotPartInfo[(int)selectedPart];
            tempstage = (eUpgradeStage)COwnedPartsInfo.Instance.GetPartUpgradeCount(sKey, selectedPart, UpgradeRobot.CustomRobotData.CustomRobotPartIndex[(int)selectedPart]);
            projAPS = COwnedPartsInfo.Instance.GetPartAPS(sKey, selectedPart, UpgradeRobot.CustomRobotData.CustomRobotPartIndex[(int)selectedPart]);
            league = COwnedPartsInfo.Instance.GetCurrentLeague(sKey, selectedPart, UpgradeRobot.CustomRobotData.CustomRobotPartIndex[(int)selectedPart]);
        }
        else
        {
            sKey = UpgradeRobot.RobotName;
            tempstage = (eUpgradeStage)COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName).m_iUpgradeStage;
            projAPS = UpgradeRobot.MyAPS;
            league = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName).m_eCurrLeague;
        }            
            
        APS aps = GetDiffAPS(UpgradeRobot.IsCustomRobot, tempstage, league, projAPS, sKey);

        // A zero rank gain blanks the projected label. Otherwise it shows the current rank plus
        // the gain, for example 500 + 35 shows "535", with no "*" prefix.
        if (aps.Rank == 0)
        {
            m_objProjRank.Text = string.Empty;
        }
        else
        {
            int myaps = UpgradeRobot.MyAPS.Rank + aps.Rank;
            m_objProjRank.Text = myaps.ToString();
        }
    }

    void ShowStatIncreaseInPartShowcase()
    {
    }

    void ShowStatIncreaseInAPSSection()
    {      
    }
    void ShowUpgradeStatusOnPartSelectorButtons()
    {



    }
   

    /// <summary>
    /// The part image button is enabled only for levels above 13, that is, from 14 upward.
    /// </summary>
    void UpdatePartImage(Transform trans, int level)
    {
        UIButton btn = trans.Find("part_image").GetComponent<UIButton>();
		btn.controlIsEnabled = level > 13;
    }

    void ShowUpgradeStagePurchaseStatus()
    {

    }
    
    void DefaultUpgradePurchaseAlgorithm()
    {

    }

    void EnableDisableStageButtons()
    {
    }

    /// <summary>
    /// Changing stage plays the tap sound, logs the sender in debug builds, and then recomputes the
    /// current APS, the projected APS and the part cost.
    /// </summary>
    void ChangeCurrentStage(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        if (Debug.isDebugBuild)
        {
            Debug.Log(obj.name);
        }
        
        ShowCurrentAPS();
        ShowProjectedAPS();
        SetPartCostinCashAndCoins();
    }

    /// <summary>
    /// Only the local x changes: -0.05 when selected and -1.0 when deselected, with y and z kept.
    /// Without an AnimateMe component nothing moves.
    /// </summary>
    void AnimateSelectedPart(Transform trans, bool val)
    {
        Vector3 initpos = trans.localPosition;
        Vector3 finalpos = trans.localPosition;

        AnimateMe am = trans.GetComponent<AnimateMe>();
        if (am != null)
        {
            if (val)
            {
                finalpos = new Vector3(-0.05f, trans.localPosition.y, trans.localPosition.z);
                am.InitAnimation(initpos, finalpos, true);
            }
            else
            {
                finalpos = new Vector3(-1.0f, trans.localPosition.y, trans.localPosition.z);
                am.InitAnimation(initpos, finalpos, true);
            }
        }
    }

    void SetFullUpgradeBtn()
    {    
    }

    /// <summary>
    /// Deselects the radio button matching selectedPart and slides its grandparent transform back
    /// out. Body parts without a case, or buttons that are null, are left untouched.
    /// </summary>
    void ResetSelectedPart()
    {
        switch (selectedPart)
        {
            case eBodyPartType.HEAD:
                if (m_objRadioBtnMF != null)
                {
                    m_objRadioBtnMF.Value = false;
                    AnimateSelectedPart(m_objRadioBtnMF.transform.parent.parent, false);
                }
                break;

            case eBodyPartType.L_HANDS:
                if (m_objRadioBtnMB != null)
                {
                    m_objRadioBtnMB.Value = false;
                    AnimateSelectedPart(m_objRadioBtnMB.transform.parent.parent, false);
                }
                break;

            case eBodyPartType.L_LEGS:
                if (m_objRadioBtnPC != null)
                {
                    m_objRadioBtnPC.Value = false;
                    AnimateSelectedPart(m_objRadioBtnPC.transform.parent.parent, false);
                }
                break;

            case eBodyPartType.R_HANDS:
                if (m_objRadioBtnCool != null)
                {
                    m_objRadioBtnCool.Value = false;
                    AnimateSelectedPart(m_objRadioBtnCool.transform.parent.parent, false);
                }
                break;

            case eBodyPartType.R_LEGS:
                if (m_objRadioBtnHyd != null)
                {
                    m_objRadioBtnHyd.Value = false;
                    AnimateSelectedPart(m_objRadioBtnHyd.transform.parent.parent, false);
                }
                break;
        }
    }

    void SetPartCostinCashAndCoins()
    {
    }

    void ShowCashCoinPurchaseButtons()
    {
    }

    void ShowUpgradeDeliveryWaiting()
    {
    }

    /// <summary>
    /// Showing the equip button moves the tutorial from INSTANT_DELIVERY to EQUIP_UPGARDE.
    /// </summary>
    void ShowEquipButton()
    {
        ShowTag(null);

        m_bIsDeliveryTimerShowing = false;

        if (UpgradeTutState == NewUpgradeScreen.UPGRADE_TUORIAL_STATES.INSTANT_DELIVERY)
        {
            UpgradeTutState = NewUpgradeScreen.UPGRADE_TUORIAL_STATES.EQUIP_UPGARDE;
            ShowUpgradeTutorial();
        }
    }

    void ShowUpgradeEquippedStatus()
    {
    }

    void PurchaseConfirmationByCash_explicit()
    {
    }
        
    void PurchaseConfirmationByCash(IUIObject obj)
    {
    }
    
    void PurchaseConfirmationByCoins_explicit()
    {
    }
    
    void CallBackUpgradeWarring(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        ClosePopUpMessage();
    }

    void InstantPurchasedUpgradeDelivery(IUIObject obj)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(obj.name);
        }
    }

    void InstantPurchaseConfirmationByCash(IUIObject obj)
    {
    }

    /// <summary>
    /// The previous showcase instance is destroyed before a new prefab is loaded. The path uses the
    /// eRobotInternalParts name found at selectedPart's integer value, so that path depends on the
    /// two enums sharing the same numeric order.
    /// </summary>
    void ChangeUpgradeShowcaseImage()
    {
        if (m_transUpgradeImage != null)
        {
            Destroy(m_transUpgradeImage.gameObject);
        }

        m_transUpgradeImage = (Transform)Instantiate(AssetBundles.LoadResource("upgrades/image_prefabs/" + Enum.GetName(typeof(eRobotInternalParts), (int)selectedPart) + "_" + Enum.GetName(typeof(eUpgradeStage), CurrentVersionToDisplay)));
        // The local position is reset after parenting so the image sits exactly on the spawn
        // point.
        m_transUpgradeImage.parent = m_transUpgradeImageSpawnPoint;
        m_transUpgradeImage.localPosition = new Vector3(0, 0, 0);
    }

    void UpdateInternalPartShowcaseScroll(float fScrollDuration)
    {
    }

    void CallBackNoInternetConnection(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
         ClosePopUpMessage();
    }

    /// <summary>
    /// Confirming the intro popup stores 1 under "Dealer_Upgrade_Popup". For a tier-0 robot it also
    /// grants UPGRADE_REWARD_AMT coins and starts the BUY_UPGRADE tutorial step.
    /// </summary>
    void IntroPopupCallBackOK(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_boolIntroPopUpShown = 1;
        CustomPlayerPref.SetInt("Dealer_Upgrade_Popup", m_boolIntroPopUpShown);
        ClosePopUpMessage();

        if (UpgradeRobot.MyTier == 0)
        {
            UpgradeTutState = NewUpgradeScreen.UPGRADE_TUORIAL_STATES.BUY_UPGRADE;
            SecureData.UserData.Instance.Balance.AddCoins(UPGRADE_REWARD_AMT);
            m_objMainControllerHandle.UpdateUserDataOnScreen();
            ShowUpgradeTutorial();
        }
    }
 
    /// <summary>
    /// NoOfAchievement acts as the "none pending" value. It is set back after the animation runs so
    /// each achievement plays only once.
    /// </summary>
    void AchievementCallBACK()
    {
        if (Achievement.Instance.m_eCurrAchievment != eAchievement.NoOfAchievement)
        {
            m_objMainControllerHandle.RunAnimation(Achievement.Instance.m_eCurrAchievment);
            Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
        }
    }

    /// <summary>
    /// Builds keys of the form "Upgrade_&lt;part&gt;_&lt;tier&gt;" for each of the five internal
    /// parts in turn and returns true on the first key found in the gacha inventory.
    /// </summary>
    bool CheckUpgradeInGachaInventory()
    {
        string sCurrentRobottier = SecureData.UserData.Instance.SelectedRobot.MyTier.ToString();
        
        if (GachaInventoryData.Instance.m_InventoryKeysStringList.Contains(eCardType.Upgrade.ToString()  + "_" + eRobotInternalParts.MainFrame.ToString()+ "_" + sCurrentRobottier))
        {
            return true;
        }
        if (GachaInventoryData.Instance.m_InventoryKeysStringList.Contains(eCardType.Upgrade.ToString() + "_" + eRobotInternalParts.PowerCore.ToString() + "_" + sCurrentRobottier))
        {
            return true;
        }
        if (GachaInventoryData.Instance.m_InventoryKeysStringList.Contains(eCardType.Upgrade.ToString() + "_" + eRobotInternalParts.MotherBoard.ToString()+ "_" + sCurrentRobottier))
        {
            return true;
        }
        if (GachaInventoryData.Instance.m_InventoryKeysStringList.Contains(eCardType.Upgrade.ToString() + "_" + eRobotInternalParts.Hydraulics.ToString()+ "_" + sCurrentRobottier))
        {
            return true;
        }
        if (GachaInventoryData.Instance.m_InventoryKeysStringList.Contains(eCardType.Upgrade.ToString() + "_" + eRobotInternalParts.Coolent.ToString() + "_" + sCurrentRobottier))
        {
            return true;
        }
		
        return false;
    }

    /// <summary>
    /// All tutorial elements are hidden first, and then only the current step's elements are shown,
    /// and only while the upgrade FTUE is active.
    /// </summary>
    void ShowUpgradeTutorial()
    {
        HideAllUpgradeTutorial();

        if (Globals.TutorialScreenInfo.bIsUpgradeFTUEActive)
        {
            m_objMainControllerHandle.UserDataScreenObject.HideBackButton();

            switch (UpgradeTutState)
            {
                case NewUpgradeScreen.UPGRADE_TUORIAL_STATES.NONE:
                    m_transPartPricingArea.gameObject.SetActive(false);
					m_transBgAps.gameObject.SetActive (false);
                    break;

                // Buy Upgrade
                case NewUpgradeScreen.UPGRADE_TUORIAL_STATES.BUY_UPGRADE:
                    // The reward flag is set before coins are added, so showing this step again
                    // does not pay the reward twice.
                    if (!Globals.TutorialScreenInfo.IsCoinRewardForUpgradeGiven)
                    {
                        Globals.TutorialScreenInfo.IsCoinRewardForUpgradeGiven = true;
                        SecureData.UserData.Instance.Balance.AddCoins(Globals.TutorialScreenInfo.UPGRADE_REWARD_FOR_UPGRADE_PART);
                        m_objMainControllerHandle.UpdateUserDataOnScreen();

                        if (Globals.gRGAEnable)
                        {
                            // The analytics event carries the reward amount and the balance after
                            // the reward.
                            RalletecMobileAnalyticsManager.getInstance().SendEvent("ExhibitionRobot", "BonusCoins" + ";;;;;;;;;;" + "FTUE", "Coins", Globals.TutorialScreenInfo.UPGRADE_REWARD_FOR_UPGRADE_PART.ToString(),
                                SecureData.UserData.Instance.Balance.Coins.ToString());
                        }
                    }
                    break;

                // Instant Delivery
                case NewUpgradeScreen.UPGRADE_TUORIAL_STATES.INSTANT_DELIVERY:
                    // Like the coin reward, the cash reward is guarded by its own flag so it is
                    // paid once.
                    if (!Globals.TutorialScreenInfo.IsCashRewardForInstallGiven)
                    {
                        Globals.TutorialScreenInfo.IsCashRewardForInstallGiven = true;

                        // Game of Whales Update, adding currency to local balance
                        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                        {   
                            // Game of Whales receives -1 under the reward key and the reward
                            // amount as the gold coin source, and this happens before the cash is
                            // added to the local balance.
                            Dictionary<string, long> Parameters = new Dictionary<string, long>();
                            Parameters.Add("UPGRADE_REWARD_FOR_INSTANT_DELEVERY", -1);
                            Parameters.Add("GOLD_COINS_SOURCE", Globals.TutorialScreenInfo.UPGRADE_REWARD_FOR_INSTANT_DELEVERY);
                            RGGameOfWhalesManager.Converting("UPGRADE_REWARD_FOR_INSTANT_DELEVERY", Parameters);
                            
                        }
                        SecureData.UserData.Instance.Balance.AddCash(Globals.TutorialScreenInfo.UPGRADE_REWARD_FOR_INSTANT_DELEVERY);

                        m_objMainControllerHandle.UpdateUserDataOnScreen();

                        if (Globals.gRGAEnable)
                        {
                            RalletecMobileAnalyticsManager.getInstance().SendEvent("ExhibitionRobot", "BonusGold" + ";;;;;;;;;;" + "FTUE", "Cash", Globals.TutorialScreenInfo.UPGRADE_REWARD_FOR_INSTANT_DELEVERY.ToString(),
                                SecureData.UserData.Instance.Balance.Cash.ToString());
                        }
                    }
                    break;

                // Equip Upgrade
                case NewUpgradeScreen.UPGRADE_TUORIAL_STATES.EQUIP_UPGARDE:
                    break;

                // Show Stage Info (Mark 1,2)
                case NewUpgradeScreen.UPGRADE_TUORIAL_STATES.UPGRADE_STAGE_INFO:
                    m_transOverlayBg.gameObject.SetActive(true);
                    break;

                // Show Preview
                case NewUpgradeScreen.UPGRADE_TUORIAL_STATES.PREVIEW_INFO:
                    m_transOverlayBg.gameObject.SetActive(true);
                    break;
            }
        }
    }

    void HideAllUpgradeTutorial()
    {
    }

    /// <summary>
    /// Fades in over 0.5 seconds, holds until 1.5 seconds have passed, fades out over 0.5 seconds,
    /// then hides the object about 2 seconds after it started.
    /// </summary>
    IEnumerator StageLockUnlockInfo(FadeInOutObject obj)
    {
        obj.gameObject.SetActive(true);
        
        obj.SpriteFadeIn(0.5f);
        yield return new WaitForSeconds(1.5f);
        obj.SpriteFadeOut(0.5f);
        yield return new WaitForSeconds(0.5f);
        
        obj.gameObject.SetActive(false);
    }
    

    void AutoEquip()
    {
    }
    
	void UpdateFullUpgradeCost()
	{
    }
    
    /// <summary>
    /// Both the button callback and MoveToNextScreen go to CareerScreen.
    /// </summary>
    void CallbackNextButtonClicked(IUIObject obj)
    {
        m_objMainControllerHandle.ShowScreen("CareerScreen", true);
    }

    public void MoveToNextScreen()
    {
        m_objMainControllerHandle.ShowScreen("CareerScreen", true);
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        // Any deactivation, including the one in HideScreen, deselects the current part button.
        ResetSelectedPart();
    }

    void UpdateUpgradeProgress()
    {
        ShowInformationOnPartBtns();
    }


	/// <summary>
	/// Input stays blocked until Update sees that the clip has finished, and the flag set here is
	/// what Update polls.
	/// </summary>
	void PlayUpgradePreviewAnimation()
	{
		UIManager.instance.blockInput = true;
		isUpgradePreviewAnimstart = true;
		m_objMainControllerHandle.m_transUserSelectedRobot.gameObject.GetComponent<Animation>().Play(UpgradePreviewClipname);
	}

	/// <summary>
	/// Removes the outline, returns the upgrade camera to its stored position and shows the GUI
	/// camera.
	/// </summary>
	void ActivateUpgradeParts()
	{
		HideOutline();
		SetToInitalPos ();
		m_camGUI.gameObject.SetActive (true);

		if (UpgradeTutState == NewUpgradeScreen.UPGRADE_TUORIAL_STATES.UPGRADE_STAGE_INFO) {
		}
	}

	void DeactivateUpgradeParts()
	{
		m_camGUI.gameObject.SetActive (false);
	}

	void SetToPreviewAnimPos()
	{
		// Only y and z are moved for the preview; x is kept. SetToInitalPos restores the full
		// stored position.
		Vector3 pos=	m_camUpgrade.transform.localPosition;
		pos.y = 3.5f;
		pos.z = -2.3f;

		m_camUpgrade.transform.localPosition = pos;

	}

	void SetToInitalPos()
	{
	
			m_camUpgrade.transform.localPosition = m_UpgradeCamPos;

	}

    void HideOutline()
    {
        // These are global shader keywords, so the change affects every material that uses them,
        // not only this robot.
        Shader.DisableKeyword("WITH_OUTLINE");
        Shader.EnableKeyword("NO_OUTLINE");
    }

    void OnClickOverlayBg(IUIObject obj)
    {
        // Tapping the overlay advances the tutorial only from the stage-info step to the preview
        // step.
        if (Globals.TutorialScreenInfo.bIsUpgradeFTUEActive && UpgradeTutState == NewUpgradeScreen.UPGRADE_TUORIAL_STATES.UPGRADE_STAGE_INFO)
        {
            UpgradeTutState = NewUpgradeScreen.UPGRADE_TUORIAL_STATES.PREVIEW_INFO;
            ShowUpgradeTutorial();
        }
    }
    /// <summary>
    /// The result is Base for every part.
    /// </summary>
    eUpgradeStage GetCurrentVerssion(eBodyPartType InternalPart)
    {
        eUpgradeStage nextUpgradeStage = eUpgradeStage.Base;

        return nextUpgradeStage;

    }
    /// <summary>
    /// Clears every per-part delivery timer flag, then hides both pricing sections.
    /// </summary>
    void IntaialiseVarRequired()
    {
        for (int i = 0; i < m_bIsDeliveryTimerShowingdd.Length; i++)
        {
            m_bIsDeliveryTimerShowingdd[i] = false;
        }
        HidePricingSection();
        HideFullUpgradePricingSection();

    }
    public void ShowInformationOnPartBtns()
    {
    }
    void ShowInfo(eBodyPartType ePart)
    {
		SpriteText HealthPointsInc = null;
        SpriteText AttackPointsInc = null;
        SpriteText PriceInc = null;

        eUpgradeStage eUpgrade = GetCurrentVerssion(ePart);

        int HpValues = 100;
        int AttackValues = 100;
        int RegenerationValues = 100;
        GameCurrency Costs = new GameCurrency(100, 100, 0);


        // Only the first positive value among attack, HP and regeneration is shown. With the local
        // values fixed at 100, the attack branch is always the one taken.
        if (AttackValues > 0)
        {
            AttackPointsInc.Text = "+" + AttackValues.ToString(); ;
        }

        else if (HpValues > 0)
        {
            AttackPointsInc.Text = "+" + HpValues.ToString();
        }

        else if (RegenerationValues > 0)
        {
            AttackPointsInc.Text = "+" + RegenerationValues.ToString();
        }
        else
        {
            AttackPointsInc.Text = ""; ;
        }

        // Coins and cash each add their own segment only when that amount is positive, so the text
        // is empty when both are zero.
        string tempstr = string.Empty;
        if (Costs.Coins > 0)
        {
            tempstr += "£ ";
            tempstr += Costs.Coins;
        }
        if (Costs.Cash > 0)
        {
            tempstr += "       $ ";
            tempstr += Costs.Cash;
        }
        PriceInc.Text = tempstr;
    }

    void UpdateAllTimer()
    {
    }

    void InstantPurchased(IUIObject obj)
    {
    }
    void InstantPurchasedUpgradeDelivery( eBodyPartType epart)
    {
    }
  
    /// <summary>
    /// Opening the pricing section also hides the tutorial popup when the tutorial is at the
    /// free-cash step.
    /// </summary>
    void CallBackBuyUpgradeClick(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        ShowPricingSection();
     
        if (Globals.bIsInUpgradeTutorial && Globals.CurrTutorialState == eTutorialStates.UPGRADE_CRITICAL_FREE_CASH)
        {
            m_transTutorialCommonPopup.gameObject.SetActive(false);
        }
    }
}
