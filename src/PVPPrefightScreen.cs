/*
 * Builds the PvP pre-fight screen from the fight data in PvPController. It picks the section panel
 * for the current 1v1, 2v2 or 3v3 mode, fills in the player and opponent robot cards for the
 * selected opponent slot, and draws matchup arrows, a rank gauge or predicted rewards for each
 * pair. It also shows the player's active potion. In team modes the screen has two phases: first
 * the player may swap the order of their robots by tapping two cards, then Continue ends swapping
 * and reveals predicted points and steel, and a second Continue starts the fight. GetAllHandler
 * must run before InitScreen and before any update method, because they all read the transforms it
 * caches. LateUpdate polls the potion timer and the league cutoff on every frame.
 */
using UnityEngine;

public class PVPPrefightScreen : PopupMessageScreen, IScreen
{
    public PVPPrefightScreen()
    {
    }

    #region Global Declarations

    /// <summary>
    /// Static, so the value is shared by every instance of this screen and outlives it; ShowScreen
    /// overwrites it only when it is passed a nonzero value.
    /// </summary>
    private static int m_iIndex = 0;
    private static int m_iSubIndex = 0;
    /// <summary>
    /// Found lazily by GameObject name, so a scene object called exactly "PVPUIController" must
    /// exist when GetAllHandler runs.
    /// </summary>
    private PVPUIController m_objPVPController;

    private Transform         m_transSection3;
    private Transform         m_transSection2;
    private Transform         m_transSection1;
    /// <summary>
    /// Points at whichever of the three section panels UpdatePVPSection enabled last; the player,
    /// opponent and VS updates do nothing while it is still null.
    /// </summary>
    private Transform         m_transCurrSection;

    private SpriteText          m_txtSeriesMatchup;
    private SpriteText          m_txtSwapInfo;
    private UIButton            m_btnContinue;

    private SpriteText          m_txtCurrPotionTimer;
    private Transform           m_transPotionIcon;

    #endregion

    /// <summary>
    /// -1 means no robot has been picked for a swap yet; otherwise it holds the slot index of the
    /// first robot tapped.
    /// </summary>
    private int m_iSelIndex = -1;
    /// <summary>
    /// Green tint for an arrow on the side that has the advantage; disAdvGlow is the tint for the
    /// side at a disadvantage.
    /// </summary>
    private Color advGlow = new Color(0.027f, 0.78f, 0.098f);
    private Color disAdvGlow = Color.red;

    /// <summary>
    /// False during the team-mode swap phase; true from the start in 1v1 and after the first
    /// Continue press in team modes. It decides what Continue does, whether the radio buttons are
    /// enabled and what the VS area shows.
    /// </summary>
    private bool m_bIsSwapingOver = false;
    /// <summary>
    /// Set while the league cutoff popup is open, so LateUpdate does not open a new popup on every
    /// frame.
    /// </summary>
    private bool isCutOffMsg;

    #region Inherited Functions

    /// <summary>
    /// The base Start runs first, then the references are cached, then the Continue button is
    /// wired, because InitScreen uses m_btnContinue.
    /// </summary>
    void Start()
    {
        base.Start();
        GetAllHandler();
        InitScreen();
    }

    /// <summary>
    /// Looks up children of the base containers m_CM, m_CB, m_RB and m_LT by path. If any path is
    /// missing, Find returns null and the GetComponent call after it throws a
    /// NullReferenceException.
    /// </summary>
    public void GetAllHandler()
    {
        if (m_objPVPController == null)
        {
            m_objPVPController = GameObject.Find("PVPUIController").GetComponent<PVPUIController>();
        }
        m_transSection1 = m_CM.Find("section_1");
        m_transSection2 = m_CM.Find("section_2");
        m_transSection3 = m_CM.Find("section_3");

        m_txtSeriesMatchup = m_CM.Find("series_matchup_text").GetComponent<SpriteText>();

        m_txtSwapInfo = m_CB.Find("swap_robots_text").GetComponent<SpriteText>();
        m_btnContinue = m_RB.Find("continue_btn").GetComponent<UIButton>();

        m_txtCurrPotionTimer = m_LT.Find("potion/potion_bg/potion_timer").GetComponent<SpriteText>();
        m_transPotionIcon = m_LT.Find("potion/potion_icon");
    }

    public void InitScreen()
    {
        // Continue is the only button wired here; the robot radio buttons and mod buttons are
        // wired during every UpdatePlayerSection and UpdateOpponentSection.
        m_btnContinue.SetValueChangedDelegate(CallbackContinueBtnClicked);
    }

    public void HideScreen()
    {
        transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// A zero argument means "keep the last value". For example, ShowScreen() after ShowScreen(2,
    /// 1) leaves the indices at 2 and 1. The object is activated before UpdateScreen so that the
    /// refresh runs on an active hierarchy.
    /// </summary>
    public void ShowScreen(int index = 0, int subIndex = 0)
    {
        if (index != 0) m_iIndex = index;
        if (subIndex != 0) m_iSubIndex = subIndex;
        transform.gameObject.SetActive(true);
        ChangSpriteTextObject(this.gameObject);
        UpdateScreen();
    }

    /// <summary>
    /// Each call restarts the phase. Team modes go back to swapping with no robot selected and show
    /// the swap hint and Continue label, while 1v1 skips straight to the fight label.
    /// UpdatePVPSection must run first because it sets m_transCurrSection, which the later section
    /// updates read.
    /// </summary>
    public void UpdateScreen()
    {
        if (PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE)
        {
            m_bIsSwapingOver = false;
            m_iSelIndex = -1;
            m_txtSwapInfo.Text = BaseScreen.GetValueText("swap_robots_text");
            m_btnContinue.Text = BaseScreen.GetValueText("continue_text");
            m_txtSeriesMatchup.Text = BaseScreen.GetValueText("series_matchup_text");
        }
        else
        {
            m_bIsSwapingOver = true;
            m_txtSwapInfo.Text = string.Empty;
            m_btnContinue.Text = BaseScreen.GetValueText("fight_text");
            m_txtSeriesMatchup.Text = string.Empty;
        }

        UpdatePVPSection();
        UpdatePlayerSection();
        UpdateOpponentSection();
        UpdateRPSSection();
        UpdateVSSection();
        UpdatePotionSection();
    }

    public void ShowPanel(string strPanelName)
    {
    }

    public void HidePanel()
    {

    }

    /// <summary>
    /// Returns "NONE", so going back is left to HandleBackKey and its confirmation popup.
    /// </summary>
    public string GetBackScreenName()
    {
        return "NONE";
    }

    /// <summary>
    /// Asks for confirmation before leaving. "yes_button" returns to the robot selection screen,
    /// and "no_button" or "popup_close_btn" only close the popup. Any other button name falls
    /// through and leaves the popup open.
    /// </summary>
    public void HandleBackKey()
    {
        base.ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, BaseScreen.GetValueText("warning_title"),
                                BaseScreen.GetValueText("pvp_backkey_warning_msg"), null, (IUIObject callBack) =>
                {
                    string strBtnName = callBack.name;
                    switch (strBtnName)
                    {
                        case "yes_button":
                            BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                            ClosePopUpMessage();
                            m_objPVPController.ShowScreen("pvp_robot_selection_screen");
                            break;
                        case "no_button":
                        case "popup_close_btn":
                            BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                            ClosePopUpMessage();                            
                            break;
                    }
                    return;
                });
    }

    public int GetIndex()
    {
        return m_iIndex;
    }

    public int GetSubIndex()
    {
        return m_iSubIndex;
    }

    #endregion

    #region Private Section

    /// <summary>
    /// The icon texture is replaced only when a texture is found for the current potion; otherwise
    /// the previous texture stays. The icon's parent container is shown exactly when the player's
    /// potion is not NONE.
    /// </summary>
    void UpdatePotionSection()
    {
        Texture texIcon = Utility.GetPotionIcon(PotionsSystem.Instance.m_ePlayerPotion);
        if (texIcon != null)
        {
            m_transPotionIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", texIcon);
        }
        m_transPotionIcon.parent.gameObject.SetActive(!(PotionsSystem.Instance.m_ePlayerPotion == ePotion.NONE));
    }

    /// <summary>
    /// Runs every frame. While a potion is active, the timer text is refreshed. An empty timer
    /// string clears the label and re-runs UpdatePotionSection, so the icon and its visibility
    /// follow the current potion state.
    /// </summary>
    void LateUpdate()
    {
        if (m_txtCurrPotionTimer != null && PotionsSystem.Instance.m_ePlayerPotion != ePotion.NONE)
        {
            string strTimer = PotionsSystem.Instance.GetRemainingPotionTimer();
            if (!string.IsNullOrEmpty(strTimer))
            {
                m_txtCurrPotionTimer.Text = strTimer;
            }
            else
            {
                m_txtCurrPotionTimer.Text = string.Empty;
                UpdatePotionSection();
            }   
        }
        
        // check cut off time
        if (RG_Async.RG_AsyncMultiplayer.Instance.CurrentLeague != null &&
            RG_Async.RG_AsyncMultiplayer.Instance.CurrentLeague.timeRemaining < PvPController.Instance.leagueCutOffTime)
        {
            // Once the league's remaining time falls below the controller's cutoff, any custom
            // popup is hidden on every frame while this holds. The warning below is opened only
            // once, and its OK button clears the flag and sends the player to league selection.
            if (m_objPVPController.currentPopUpType != ePopupType.NONE)
            {
                m_objPVPController.HideCustomPopUp(m_objPVPController.currentPopUpType);
            }

            // Without this flag, the OK popup would be rebuilt on every frame for as long as the
            // cutoff condition holds.
            if (!isCutOffMsg)
            {
                isCutOffMsg = true;
                base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"),
                    BaseScreen.GetValueText("league_cutoff_time_msg"), null, (IUIObject obj) =>
                    {
                        isCutOffMsg = false;
                        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                        ClosePopUpMessage();
                        m_objPVPController.ShowScreen("pvp_league_selection_screen");
                    });
            }
        }
    }

    /// <summary>
    /// Disables all three panels, then enables only the one for the current mode. A mode outside
    /// the three cases leaves everything hidden and keeps the old m_transCurrSection.
    /// </summary>
    void UpdatePVPSection()
    {
        // hide all sections first
        m_transSection1.gameObject.SetActive(false);
        m_transSection2.gameObject.SetActive(false);
        m_transSection3.gameObject.SetActive(false);

        switch (PvPController.Instance.currentFightData.m_eSelectedPVPMode)
        {
            case ePVPMode.ONE_VS_ONE:
                m_transCurrSection = m_transSection1;
                m_transSection1.gameObject.SetActive(true);
                break;

            case ePVPMode.TWO_VS_TWO:
                m_transCurrSection = m_transSection2;
                m_transSection2.gameObject.SetActive(true);
                break;

            case ePVPMode.THREE_VS_THREE:
                m_transCurrSection = m_transSection3;
                m_transSection3.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Fills card "robot_i" for each selected robot i, so the active section needs at least as many
    /// robot_ children as selectedRobots has entries. The player name label is rewritten on each
    /// pass of the loop with the same value.
    /// </summary>
    void UpdatePlayerSection()
    {
        if (m_transCurrSection != null)
        {
            // update player robots
            for (int i = 0; i < PvPController.Instance.currentFightData.selectedRobots.Count; i++)
            {
                Transform robot = m_transCurrSection.Find("player_section/player_section_bg/robot_" + i);
                
                // image
                SpriteText txtPlayerName = m_transCurrSection.Find("player_section/player_section_bg/player_name")
                                                 .GetComponent<SpriteText>();
                txtPlayerName.Text = PvPData.Instance.GetDisplayName(RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.userName,
                                                                     RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.name,
                                                                     RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.email).ToUpper();
                Texture texture = null;
                Transform transImage = robot.Find("bg/robot_bg/part_img");
                SpriteText elementType = robot.Find("bg/robot_bg/league_icon").GetComponent<SpriteText>();
                if (PvPController.Instance.currentFightData.selectedRobots[i].IsCustomRobot)
                {
                    // The snapshot type is 0 in 1v1 and 1 in the team modes, cast from an int. The
                    // element symbol comes from whether any custom part has an element.
                    eSnapshotType type = (eSnapshotType)((PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE) ? 0 : 1);
                    texture = Utility.GetRobotSnapshot(PvPController.Instance.currentFightData.selectedRobots[i].CustomRobotData.CustomRobotSlot, type);

                    // update element Type
                    elementType.Text = Globals.GetElementSymbol(PvPController.Instance.currentFightData.selectedRobots[i].CustomRobotData.IsAnyPartElement());
                }
                else
                {
                    // Stock robots use the thumbnail by default. In 1v1 this is replaced by the
                    // medium bio card with a lowercased name, so a robot named "Xyz" loads
                    // "robotscards_ab/robot_bios_cards_medium/xyz_card_0".
                    string strImageName = "byor/legend_ingame_icons/" + PvPController.Instance.currentFightData.selectedRobots[i].RobotName + "_thumbnail";
                    if (PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE)
                    {
                        strImageName = "robotscards_ab/robot_bios_cards_medium/" + PvPController.Instance.currentFightData.selectedRobots[i].RobotName.ToLower() + "_card_0";
                    }
                    texture = (Texture)AssetBundles.LoadResource(strImageName, null, typeof (Texture));

                    // update element Type
                    elementType.Text = string.Empty;
                }                
                // If the texture fails to load, the material keeps whatever texture it already
                // had.
                if (texture != null)
                {
                    transImage.GetComponent<Renderer>().material.SetTexture("_MainTex", texture);    
                }

                // power level
                SpriteText txtRank = robot.Find("bg/robot_bg/part_rank/rank").GetComponent<SpriteText>();
                // The rank is shown with a leading "*". For example, a rank of 120 is shown as
                // "*120".
                txtRank.Text = "*" + PvPController.Instance.currentFightData.selectedRobots[i].MyAPS.Rank.ToString();

                // mod icon
                Transform transMod = robot.Find("bg/mod/mod_icon");
                UIButton btnMod = transMod.GetComponent<UIButton>();
                // The delegate is reassigned on every refresh; CallbackModSelected works out which
                // robot was tapped from the transform names.
                btnMod.SetValueChangedDelegate(CallbackModSelected);
                Texture texMod = null;
                // The mod container is shown whenever mod values exist. The opponent side also
                // requires that the mod is not NONE.
                if (PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues != null)
                {
                    transMod.parent.gameObject.SetActive(true);
                    texMod = Utility.GetModIcon(PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues.m_eMod,
                                                PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues.m_ePotency);
                    // The scale tween is switched on here and only switched off when
                    // CallbackModSelected handles a tap on this icon.
                    btnMod.SetColor(Color.white);
                    transMod.GetComponent<TweenScale>().enabled = true;

                    if (PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE)
                    {
                        // mod name
                        SpriteText txtModName = robot.Find("bg/mod/mod_name").GetComponent<SpriteText>();
                        txtModName.Text = BaseScreen.GetValueText(PvPController.Instance.currentFightData.selectedRobots[i].
                                                                   m_objModValues.m_eMod.ToString().ToLower() + "_header");
                    }
                }
                else
                {
                    transMod.parent.gameObject.SetActive(false);
                }
                if (texMod != null)
                {
                    transMod.GetComponent<Renderer>().material.SetTexture("_MainTex", texMod);
                }

                // robot radio btn handle
                if (PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE)
                {
                    // Each refresh clears the selection state without firing the callback. After
                    // swapping ends, the button is disabled; before that, it is wired to
                    // CallbackRobotClicked and enabled.
                    UIRadioBtn radioBtn = robot.Find("bg/selection").GetComponent<UIRadioBtn>();
                    radioBtn.SetValueRSC(false, false);
                    if (m_bIsSwapingOver)
                    {
                        radioBtn.controlIsEnabled = false;
                    }
                    else
                    {
                        radioBtn.SetValueChangedDelegate(CallbackRobotClicked);
                        radioBtn.controlIsEnabled = true;
                    }
                }
            }

            // total power level
            if (PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE)
            {
                // The team total is read from playerTotalRank in the fight data, whereas the
                // opponent total is summed inside UpdateOpponentSection.
                SpriteText txtTotalRank = m_transCurrSection.Find("player_section/player_section_bg/total_rating_text/value").GetComponent<SpriteText>();
                txtTotalRank.Text = "*" + PvPController.Instance.currentFightData.playerTotalRank.ToString();    
            }
        }
    }

    /// <summary>
    /// Loops over the robot list in the selected opponent slot and adds up their ranks into iRank
    /// for the team total. For example, ranks 120 and 95 give "*215".
    /// </summary>
    void UpdateOpponentSection()
    {
        if (m_transCurrSection != null)
        {
            // Must start at zero on every call, because the total is built up inside the loop.
            int iRank = 0;
            // update opponent robots
            for (int i = 0; i < PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot].Count; i++)
            {
                Transform robot = m_transCurrSection.Find("opponent_section/opp_section_bg/opp_" + i);

                // image
                Texture texture = null;
                Transform transImage = robot.Find("bg/robot_bg/part_img");
                SpriteText elementType = robot.Find("bg/robot_bg/league_icon").GetComponent<SpriteText>();
                if (PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].IsCustomRobot)
                {
                    // A custom opponent robot always gets the same generic opponent card, unlike
                    // player custom robots, which get a per-slot snapshot.
                    string strImageName = "byor/robotcards/fs_opponent_card";
                    texture = (Texture)AssetBundles.LoadResource(strImageName, null, typeof(Texture));

                    // update element Type
                    elementType.Text = Globals.GetElementSymbol(PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].CustomRobotData.IsAnyPartElement());
                }
                else
                {
                    string strImageName = "byor/legend_ingame_icons/" + PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].RobotName + "_thumbnail";
                    if (PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE)
                    {
                        strImageName = "robotscards_ab/robot_bios_cards_medium/" + PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].RobotName.ToLower() + "_card_0";
                    }
                    texture = (Texture)AssetBundles.LoadResource(strImageName, null, typeof(Texture));

                    // update element Type
                    elementType.Text = string.Empty;
                }
                if (texture != null)
                {
                    transImage.GetComponent<Renderer>().material.SetTexture("_MainTex", texture);
                }

                // power level
                SpriteText txtRank = robot.Find("bg/robot_bg/part_rank/rank").GetComponent<SpriteText>();
                txtRank.Text = "*" + PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].MyAPS.Rank.ToString();
                iRank = iRank + PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].MyAPS.Rank;

                // opponent name
                SpriteText txtOppName = robot.Find("bg/robot_bg/opponent_name").GetComponent<SpriteText>();
                // Reads sortedUser at the same slot and index as oppSlots, so for each slot the
                // two lists must line up entry for entry.
                txtOppName.Text = PvPData.Instance.GetDisplayName(PvPController.Instance.sortedUser[PvPController.Instance.selectedOppSlot][i].userName,
                                                                  PvPController.Instance.sortedUser[PvPController.Instance.selectedOppSlot][i].name,
                                                                  PvPController.Instance.sortedUser[PvPController.Instance.selectedOppSlot][i].email).ToUpper();

                // mod icon
                Transform transMod = robot.Find("bg/mod/mod_icon");
                UIButton btnMod = transMod.GetComponent<UIButton>();
                btnMod.SetValueChangedDelegate(CallbackModSelected);
                Texture texMod = null;
                // The mod is shown only when values exist and the mod is not NONE. Unlike the
                // player side, the button color is not reset here.
                if (PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].m_objModValues != null && 
                    PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].m_objModValues.m_eMod != eMods.NONE)
                {
                    transMod.parent.gameObject.SetActive(true);
                    texMod = Utility.GetModIcon(PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].m_objModValues.m_eMod,
                                                PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].m_objModValues.m_ePotency);
                    transMod.GetComponent<TweenScale>().enabled = true;

                    if (PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE)
                    {
                        // mod name
                        SpriteText txtModName = robot.Find("bg/mod/mod_name").GetComponent<SpriteText>();
                        txtModName.Text = BaseScreen.GetValueText(PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].
                                                                   m_objModValues.m_eMod.ToString().ToLower() + "_header");
                    }
                }
                else
                {
                    transMod.parent.gameObject.SetActive(false);
                }
                if (texMod != null)
                {
                    transMod.GetComponent<Renderer>().material.SetTexture("_MainTex", texMod);
                }
                
            }
            if (PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE)
            {
                SpriteText txtTotalRank = m_transCurrSection.Find("opponent_section/opp_section_bg/total_rating_text/value").GetComponent<SpriteText>();
                txtTotalRank.Text = "*" + iRank.ToString();
            }           
        }
    }
    /// <summary>
    /// Pairs player robot i with opponent robot i; element 0 of the result is the player's side and
    /// element 1 is the opponent's. If either value is zero, both arrows are hidden. A positive
    /// value gives a green arrow at 0°, and a negative value gives a red arrow turned 180°. For
    /// example, {10, -10} gives a green upright player arrow and a red flipped opponent arrow. This
    /// method has no null check on m_transCurrSection, and the opponent slot needs at least as many
    /// robots as selectedRobots has.
    /// </summary>
    void UpdateRPSSection()
    {
        for (int i = 0; i < PvPController.Instance.currentFightData.selectedRobots.Count; i++)
        {
            UIButton playerArrow = m_transCurrSection.Find("player_section/player_section_bg/robot_" + i + "/bg/arrow_bg").GetComponent<UIButton>();
            UIButton oppArrow = m_transCurrSection.Find("opponent_section/opp_section_bg/opp_" + i + "/bg/arrow_bg").GetComponent<UIButton>();
            float[] damagePercent = RPSsystem.Instance.GetRPSDamagePercent(PvPController.Instance.currentFightData.selectedRobots[i],
                                                               PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i]);
            if (damagePercent[0] == 0 || damagePercent[1] == 0)
            {
                playerArrow.gameObject.SetActive(false);
                oppArrow.gameObject.SetActive(false);
            }
            else
            {
                playerArrow.gameObject.SetActive(true);
                oppArrow.gameObject.SetActive(true);

                playerArrow.SetColor((damagePercent[0] > 0) ? advGlow : disAdvGlow);
                oppArrow.SetColor((damagePercent[1] > 0) ? advGlow : disAdvGlow);

                playerArrow.transform.localEulerAngles = (damagePercent[0] > 0) ? new Vector3(0f, 0f, 0f) : new Vector3(0f, 0f, 180f);
                oppArrow.transform.localEulerAngles = (damagePercent[1] > 0) ? new Vector3(0f, 0f, 0f) : new Vector3(0f, 0f, 180f);
            }
        }
    }

    /// <summary>
    /// Turns the rank gap for pair "index" into a gauge angle between 0 and 180. When the player is
    /// stronger, the value is 0.5 minus half the relative lead, floored at 0.07; when the player is
    /// weaker, it is 0.5 plus half the relative deficit, capped at 0.95; equal ranks give 0.5. For
    /// example, player 150 against 100 gives 0.25, or 45°, and player 100 against 150 gives 0.75,
    /// or 135°.
    /// </summary>
    float GetPointerValue(int index)
    {
        int iPlayerRank = 0;
        int iOppRank = 0;

        iPlayerRank = PvPController.Instance.currentFightData.selectedRobots[index].MyAPS.Rank;
        iOppRank = PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][index].MyAPS.Rank;

        float fValue = 0f;
        if (iPlayerRank > iOppRank)
        {
            // The gap is measured relative to the weaker rank. With a weaker rank of 0 the float
            // division gives infinity, and the clamp turns that into 0.07 (or 0.95 in the branch
            // below).
            fValue = ((float)(iPlayerRank - iOppRank) / (float)iOppRank);
            fValue = 0.5f - (fValue / 2f);
            if (fValue < 0.07f)
            {
                fValue = 0.07f;
            }
        }
        else if (iPlayerRank < iOppRank)
        {
            fValue = ((float)(iOppRank - iPlayerRank) / (float)iPlayerRank);
            fValue = 0.5f + (fValue / 2f);
            if (fValue > 0.95f)
            {
                fValue = 0.95f;
            }
        }
        else
        {
            fValue = 0.5f;
        }
        // The caller negates this value for the Z rotation of the needle, so 90° is the centre of
        // the gauge.
        return fValue * 180f;
    }
    /// <summary>
    /// Asks the controller to predict the fight score before m_listScore is read below. During
    /// swapping, each pair shows the gauge with no outline and no rewards. Once swapping is over,
    /// each pair shows the outline, the predicted points and the steel, and the gauge stays visible
    /// only in 1v1.
    /// </summary>
    void UpdateVSSection()
    {
        if (m_transCurrSection != null)
        {
            // update probable score
            PvPController.Instance.PredictFightScore();

            for (int i = 0; i < PvPController.Instance.currentFightData.selectedRobots.Count; i++)
            {
                Transform transInfo = m_transCurrSection.Find("vs_section/info_" + i);
                
                Transform transSpeedmeter = transInfo.Find("speedo_meter");
                Transform transScoreData = transInfo.Find("reward_section");
                // "highlighted" is optional in the prefab, which is why it is null-checked while
                // the other lookups are not.
                Transform transOutline = transInfo.Find("highlighted");

                SpriteText txtPoints = transScoreData.Find("points_val").GetComponent<SpriteText>();
                SpriteText txtSteel = transScoreData.Find("steel_val").GetComponent<SpriteText>();

                if (m_bIsSwapingOver)
                {
                    // outline
                    if (transOutline != null)
                    {
                        transOutline.gameObject.SetActive(true);
                    }

                    if (PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE)
                    {
                        transSpeedmeter.gameObject.SetActive(true);
                        transSpeedmeter.Find("speedo_meter_bar").localRotation = Quaternion.Euler(0f, 0f, -GetPointerValue(i));
                    }
                    else
                    {
                        transSpeedmeter.gameObject.SetActive(false);
                    }

                    transScoreData.gameObject.SetActive(true);
                    txtPoints.Text = BaseScreen.GetValueText("points_text") + " : " + PvPController.Instance.currentFightData.m_listScore[i].ToString();
                    // The steel value uses the difficulty stored for the selected opponent slot,
                    // the pair index and a true flag; m_listScore must hold at least one entry per
                    // selected robot.
                    txtSteel.Text = Globals.STEEL_SYMBOL + " : " + PvPController.Instance.GetFightSteel(
                        PvPController.Instance.difficultyArray[PvPController.Instance.selectedOppSlot], i, true).ToString();
                }
                else
                {
                    // outline
                    if (transOutline != null)
                    {
                        transOutline.gameObject.SetActive(false);
                    }

                    transSpeedmeter.gameObject.SetActive(true);
                    transSpeedmeter.Find("speedo_meter_bar").localRotation = Quaternion.Euler(0f, 0f, -GetPointerValue(i));
                    transScoreData.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Acts only when the radio button becomes selected. The robot index is parsed from the name of
    /// the grandparent transform ("robot_N", since the button sits at robot_N/bg/selection). The
    /// first tap stores the index; the second swaps the two entries in selectedRobots, redraws the
    /// affected sections and clears the selection. Tapping the same robot twice swaps an entry with
    /// itself, so the order stays the same.
    /// </summary>
    private void CallbackRobotClicked(IUIObject obj)
    {
        if (m_bIsSwapingOver) return;

        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        if (((UIRadioBtn)obj).Value)
        {
            int iId = Globals.ConvertToInt(Globals.Split(obj.transform.parent.parent.name, '_')[1]);

            if (m_iSelIndex == -1)
            {
                m_iSelIndex = iId;
            }
            else
            {
                PlayerRobotInfo tempSlotInfo = PvPController.Instance.currentFightData.selectedRobots[m_iSelIndex];

                PvPController.Instance.currentFightData.selectedRobots[m_iSelIndex] =
                    PvPController.Instance.currentFightData.selectedRobots[iId];

                PvPController.Instance.currentFightData.selectedRobots[iId] = tempSlotInfo;

                // Player cards, arrows and the VS area all depend on slot order, so all three are
                // redrawn. The opponent side is untouched, so it is not redrawn.
                UpdatePlayerSection();
                UpdateRPSSection();
                UpdateVSSection();   

                m_iSelIndex = -1;
            }
        }
    }

    /// <summary>
    /// Works in two stages. While swapping, a press only ends the swap phase. Once swapping is
    /// over, a press prepares and launches the fight.
    /// </summary>
    private void CallbackContinueBtnClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        if (m_bIsSwapingOver)
        {
            // The timestamp is set before SendFightStartRGA because the analytics payload reads it
            // from the fight data.
            PvPController.Instance.currentFightData.timeStamp = RG_Async.RG_AsyncMultiplayer.Instance.TimeInSeconds.ToString();
            
            // Send RGA Fight Start
            SendFightStartRGA();

            // Clears the results, fight counter and outcome left over from any earlier series, so
            // the fight starts from its first match.
            PvPController.Instance.currentFightData.m_listResult.Clear();
            PvPController.Instance.currentFightData.m_currFightNo = 0;
            PvPController.Instance.currentFightData.eResult = ePvPResult.NONE;

            // Only the first pair is made the active fight pair here; the game starts from fight
            // number 0.
            Globals.playerRobot = PvPController.Instance.currentFightData.selectedRobots[0];
            Globals.opponentRobot = PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0];

            // Selects the user behind the opponent slot's first robot, in the current league.
            RG_Async.RG_AsyncMultiplayer.Instance.SelectOpponent(
                PvPController.Instance.sortedUser[PvPController.Instance.selectedOppSlot][0], null, RG_Async.RG_AsyncMultiplayer.Instance.CurrentLeague, null);
            
            FightAnalysisData.Instance.ResetAnalysisData();
            FightAnalysisData.Instance.FightModePlayed =  eGameModes.PVP;           

            Globals.eCurrLoadingType = eLoadingType.LOADING11;
            Globals.NextLeveltoLoad = Globals.GetRandomArenaName();
            Globals.aiRipOffLevel = eRipOffLevel.Low;

            // The critical damage table is loaded from this file path and read before the scene
            // change, so the data is ready when the fight loads.
            FightAnalysisData.Instance.CriticalDamageFileName = "critical_damage/critical_damage_LE.txt";
            CriticalDamageSystem.Instance.ReadCriticalDamageData(FightAnalysisData.Instance.CriticalDamageFileName);

            Globals.UploadProgressionData();

            Globals.gShowVersusScreen = false;
            // Loads the "Loading" scene by name; LOADING11 and the random arena name set above are
            // left in Globals for it to read.
            Application.LoadLevel("Loading");            
        }
        else
        {
            // Ending the swap phase locks the radio buttons and reveals rewards. The arrows are
            // not redrawn because the robot order cannot change after this.
            m_bIsSwapingOver = true;
            UpdatePlayerSection();
            UpdateVSSection();
            m_txtSwapInfo.Text = string.Empty;
            m_btnContinue.Text = BaseScreen.GetValueText("fight_text");
        }
    }

    /// <summary>
    /// Builds one semicolon-separated event: league id, three player entries, three opponent
    /// entries, one empty field, the timestamp and two empty trailing fields. Each entry is
    /// "&lt;side&gt;_Robot&lt;n&gt;_&lt;rank&gt;.&lt;mod&gt;", with "NoBuff" when a robot has no
    /// mod values. For example, 1v1 with rank 120 and no mod gives "Player_Robot1_120.NoBuff", and
    /// the unused robot fields stay empty. Nothing is sent when gRGAEnable is false.
    /// </summary>
    void SendFightStartRGA()
    {
        if (Globals.gRGAEnable)
        {
            string eventName = "PVP_Fight_Start";
            string league = RG_Async.RG_AsyncMultiplayer.Instance.CurrentLeague.id;
            string player1 = string.Empty;
            string player1_robot2 = string.Empty;
            string player1_robot3 = string.Empty;
            string opp1 = string.Empty;
            string opp1_robot2 = string.Empty;
            string opp1_robot3 = string.Empty;
            string timestamp =  PvPController.Instance.currentFightData.timeStamp;

            switch (PvPController.Instance.currentFightData.m_eSelectedPVPMode)
            {
                case ePVPMode.ONE_VS_ONE:
                player1 = "Player_Robot1_" + PvPController.Instance.currentFightData.selectedRobots[0].MyAPS.Rank + "." + (PvPController.Instance.currentFightData.selectedRobots[0].m_objModValues != null ? PvPController.Instance.currentFightData.selectedRobots[0].m_objModValues.m_eMod.ToString() : "NoBuff");
                opp1 = "Opponent_Robot1_" + PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].MyAPS.Rank + "." + (PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].m_objModValues != null ? PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].m_objModValues.m_eMod.ToString() : "NoBuff");
                RalletecMobileAnalyticsManager.getInstance().SendEvent(eventName, league + ";" + player1 + ";" + player1_robot2 + ";" + player1_robot3 + ";" + opp1 + ";" + opp1_robot2 + ";" + opp1_robot3 + ";" + ";" + timestamp + ";;", string.Empty, string.Empty, string.Empty);
                break;

                case ePVPMode.TWO_VS_TWO:
                player1 = "Player_Robot1_" + PvPController.Instance.currentFightData.selectedRobots[0].MyAPS.Rank + "." + (PvPController.Instance.currentFightData.selectedRobots[0].m_objModValues != null ? PvPController.Instance.currentFightData.selectedRobots[0].m_objModValues.m_eMod.ToString() : "NoBuff");
                player1_robot2 = "Player_Robot2_" + PvPController.Instance.currentFightData.selectedRobots[1].MyAPS.Rank + "." + (PvPController.Instance.currentFightData.selectedRobots[1].m_objModValues != null ? PvPController.Instance.currentFightData.selectedRobots[1].m_objModValues.m_eMod.ToString() : "NoBuff");
                opp1 = "Opponent_Robot1_" + PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].MyAPS.Rank + "." + (PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].m_objModValues != null ? PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].m_objModValues.m_eMod.ToString() : "NoBuff");
                opp1_robot2 = "Opponent_Robot2_" + PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][1].MyAPS.Rank + "." + (PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][1].m_objModValues != null ? PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][1].m_objModValues.m_eMod.ToString() : "NoBuff");
                RalletecMobileAnalyticsManager.getInstance().SendEvent(eventName, league + ";" + player1 + ";" + player1_robot2 + ";" + player1_robot3 + ";" + opp1 + ";" + opp1_robot2 + ";" + opp1_robot3 + ";" + ";" + timestamp + ";;", string.Empty, string.Empty, string.Empty);
                break;

                case ePVPMode.THREE_VS_THREE:
                player1 = "Player_Robot1_" + PvPController.Instance.currentFightData.selectedRobots[0].MyAPS.Rank + "." + (PvPController.Instance.currentFightData.selectedRobots[0].m_objModValues != null ? PvPController.Instance.currentFightData.selectedRobots[0].m_objModValues.m_eMod.ToString() : "NoBuff");
                player1_robot2 = "Player_Robot2_" + PvPController.Instance.currentFightData.selectedRobots[1].MyAPS.Rank + "." + (PvPController.Instance.currentFightData.selectedRobots[1].m_objModValues != null ? PvPController.Instance.currentFightData.selectedRobots[1].m_objModValues.m_eMod.ToString() : "NoBuff");
                player1_robot3 = "Player_Robot3_" + PvPController.Instance.currentFightData.selectedRobots[2].MyAPS.Rank + "." + (PvPController.Instance.currentFightData.selectedRobots[2].m_objModValues != null ? PvPController.Instance.currentFightData.selectedRobots[2].m_objModValues.m_eMod.ToString() : "NoBuff");
                opp1 = "Opponent_Robot1_" + PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].MyAPS.Rank + "." + (PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].m_objModValues != null ? PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].m_objModValues.m_eMod.ToString() : "NoBuff");
                opp1_robot2 = "Opponent_Robot2_" + PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][1].MyAPS.Rank + "." + (PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][1].m_objModValues != null ? PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][1].m_objModValues.m_eMod.ToString() : "NoBuff");
                opp1_robot3 = "Opponent_Robot3_" + PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][2].MyAPS.Rank + "." + (PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][2].m_objModValues != null ? PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][2].m_objModValues.m_eMod.ToString() : "NoBuff");
                RalletecMobileAnalyticsManager.getInstance().SendEvent(eventName, league + ";" + player1 + ";" + player1_robot2 + ";" + player1_robot3 + ";" + opp1 + ";" + opp1_robot2 + ";" + opp1_robot3 + ";" + ";" + timestamp + ";;", string.Empty, string.Empty, string.Empty);
                break;
            }
        }
    }

    /// <summary>
    /// The mod button sits at &lt;card&gt;/bg/mod/mod_icon, so the third parent is "robot_N" or
    /// "opp_N". A first part containing "opp" selects the opponent list, and N is the slot index.
    /// The scale tween is stopped and the button scale is reset to one before the popup opens.
    /// </summary>
    void CallbackModSelected(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        string[] args = Globals.Split(obj.transform.parent.parent.parent.name, '_');
        int iIndex = Globals.ConvertToInt(args[1]);
        TweenScale tweenBtnScale = obj.transform.GetComponent<TweenScale>();
        tweenBtnScale.enabled = false;

        PVPModValues objValue = null;
        if (Globals.Contains(args[0], "opp"))
        {
            objValue = PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][iIndex].m_objModValues; 
        }
        else
        {
            objValue = PvPController.Instance.currentFightData.selectedRobots[iIndex].m_objModValues; 
        }  
        // With no mod values there is no popup; only the tap sound and the stopped tween take
        // effect.
        if (objValue != null)
        {
            eMods modType = objValue.m_eMod;
            ePotency modPotency = objValue.m_ePotency;

            // Spawns a fresh icon object and passes it to the popup to be shown with the text; its
            // local position is set after the popup call.
            GameObject objClone = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/pvp/mod_icon", null, typeof(GameObject)));
            Texture modIconTexture = Utility.GetModIcon(modType, modPotency);
            obj.transform.localScale = Vector3.one;
            if (modIconTexture != null)
            {
                objClone.transform.GetComponent<Renderer>().material.SetTexture("_MainTex", modIconTexture);
            }

            // The text is the mod header, then " : " and the potency label, then a newline and the
            // description text for that mod and potency.
            string strDesc = BaseScreen.GetValueText(modType.ToString().ToLower() + "_header") + " : " +
                          BaseScreen.GetValueText(modPotency.ToString().ToLower() + "_text") + "\n" +
                          Globals.GeModDescText(modType, modPotency); 
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("info_btn_text"),
                                strDesc, objClone, (IUIObject callback) =>
                    {
                        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                        ClosePopUpMessage();
                    });
            objClone.transform.localPosition = new Vector3(1f, 2f, 0f);
        }
    }
    #endregion

}
