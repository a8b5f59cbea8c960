/*
 * Drives the pre-fight screen shown before a free-sparring, ladder or tournament fight. It builds
 * the player and opponent cards, the element-advantage labels, the buff icons, the reward text and
 * a strength pointer, then plays a timed intro while input is blocked. The Fight button checks the
 * battery, then routes through upgrade, video-ad or warning popups before FightFunctionality
 * spends battery and Fight loads the "Loading" scene after a delay. The current fight comes from
 * the FightAnalysisData singleton and Globals.playerRobot/opponentRobot. IsAdmonetizationEnabled
 * writes the chosen ad offer into AdMonetizationHandler, and GiveReward and the analytics strings
 * read it back later.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
using ZalreLia.Utilities;

public class ByorPrefightScreen: PopupMessageScreen, IScreen
{
    /// <summary>
    /// Static, so the last non-zero index given to ShowScreen is kept across instances and visits
    /// and returned by GetIndex; ShowScreen(0, …) leaves the stored value unchanged.
    /// </summary>
    static private int m_iIndex;
    /// <summary>
    /// Same rule as m_iIndex: only a non-zero subIndex passed to ShowScreen overwrites it, and
    /// GetSubIndex returns it.
    /// </summary>
    static private int m_iSubIndex;

    /// <summary>
    /// Static cache of the MainController found on the "MainUIController" object. GetAllHandler
    /// searches for it only while it is null, so every later instance reuses the first lookup.
    /// </summary>
    private static MainController m_objMainControllerHandle = null;

    // Screen Elements
    private UIButton m_objfight_btn = null;
    /// <summary>
    /// Root under which GetAllHandler finds the cards, labels, reward and buff sections. animate
    /// fades this whole group before showing its parts one by one.
    /// </summary>
    private Transform m_transScreenElements = null;

    private bool m_bPoweMeterAnimation = false;
    private bool m_bPoweMeterAnimReachedMax = false;
    /// <summary>
    /// Fraction from 0 to 1 computed by GetPointerValue at the start of animate; 0.5 means equal
    /// adjusted ranks.
    /// </summary>
    private float m_fPowerMeterPointerValue = 0.5f;

    /// <summary>
    /// Set by ShowPlayerInfo from the selected robot. The two-argument
    /// SetModeSelectionBoisCardForBYOR and SendRGAevents read it, so ShowPlayerInfo has to run
    /// before them.
    /// </summary>
    private RobotInfo m_objPlayerRobotInfo = null;
    /// <summary>
    /// Set by ShowOpponentInfo from Globals.opponentRobot; SendRGAevents reads its rank.
    /// </summary>
    private RobotInfo m_objOpponentRobotInfo = null;

    private Transform m_transPlayerRobotSpawn = null;
    private Transform m_transOpponentRobotSpawn = null;

    private SpriteText m_objPlayerNameText = null;
    private SpriteText m_objOpponentNameText = null;

    /// <summary>
    /// Card instance created under the player spawn point. It is destroyed and recreated on every
    /// UpdateScreen so that repeated visits do not stack cards.
    /// </summary>
    private Transform m_transPlayerRobotThumb = null;
    private Transform m_transOpponentRobotThumb = null;

    /// <summary>
    /// Scale for the robot image on a custom robot card; legend cards use the smaller
    /// m_OpponentCardScaleFactor instead.
    /// </summary>
    private Vector3 m_PlayerCardScaleFactor = new Vector3(1.25f, 1.25f, 1f);
    private Vector3 m_OpponentCardScaleFactor = new Vector3(1.15f, 1.15f, 1f);
    /// <summary>
    /// Local position given to every card instance under its spawn transform, for both sides.
    /// </summary>
    private Vector3 m_boisCardLocalPosition = new Vector3(0, -4.69f, 0);

    private Transform m_transRewardSection = null;
    private SpriteText m_objreward_text = null;
    private SpriteText m_objrewardValue_text = null;

    private Transform m_transBuffSection = null;
    private Transform m_transPlayerBuffSection = null;
    private Transform m_transOpponentBuffSection = null;

    private UIButton m_objPlayerBuffBuyBtn = null;
    private UIButton m_objOppnentBuffBtn = null;

    private Transform m_trans_player_fullhealth = null;
    private Transform m_trans_player_fullBG = null;
    private Transform m_trans_player_doubledamage = null;
    private Transform m_trans_player_fulldefense = null;
    /// <summary>
    /// Child of the player buff button; shown only when the player has no buff, as a prompt to buy
    /// one.
    /// </summary>
    private Transform m_trans_player_buy_icon = null;

    private Transform m_trans_opp_fullhealth = null;
    private Transform m_trans_opp_fullBG = null;
    private Transform m_trans_opp_doubledamage = null;
    private Transform m_trans_opp_fulldefense = null;

    private SpriteText m_objPlayerBuffName = null;
    private SpriteText m_objOppBuffName = null;

    private Transform m_transPlayVideo = null;
    private SpriteText m_txtReward = null;
    private UIButton m_objPlayVideoBtn = null;

    private UIButton m_InfoBubbles = null;
    private UIStateToggleBtn m_btnInfo = null;
    private UIButton m_btnUpgrade = null;

    /// <summary>
    /// Reset to false in ShowScreen and set to true by CallbackRecordingBtnClicked.
    /// </summary>
    private bool m_bIsRecordingEnabled = false;
    private UIButton m_btnRecording = null;
    private UIButton m_btnRecordState = null;

    /// <summary>
    /// Tween on the meter bar. UpdateScreen plays it from 0 to -180 degrees and RotatePointer then
    /// plays it from -180 back to -m_pointerValue.
    /// </summary>
    private TweenRotation m_PointerRotationTween = null;
    /// <summary>
    /// Pointer angle in degrees, set by UpdateScreen as GetPointerValue × 180. For example a value
    /// of 0.4 gives 72, so the pointer settles at -72.
    /// </summary>
    private float m_pointerValue = 0f;

	/// <summary>
	/// GetAllHandler must run before InitScreen, because InitScreen attaches delegates to the
	/// buttons that GetAllHandler looks up; base.Start runs first so the inherited setup is done
	/// before either.
	/// </summary>
	private void Start()
    {
        base.Start();
        GetAllHandler();
        InitScreen();
    }

    /// <summary>
    /// Finds every control by child name under the inherited m_RB, m_CM, m_CB and m_LB roots and
    /// caches it in a field. A renamed child makes Utility.FindTransform fail to return the object,
    /// and the GetComponent call or a later dereference then fails.
    /// </summary>
    public void GetAllHandler()
    {
        // The controller handle is static, so the scene search runs only for the first instance
        // that reaches this point.
        if (m_objMainControllerHandle == null)
            m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();

        m_objfight_btn = Utility.FindTransform(m_RB, "cta_btn").GetComponent<UIButton>();

        m_transScreenElements = Utility.FindTransform(m_CM, "screen_elements");

        m_transPlayVideo        = Utility.FindTransform(m_CB, "playvideo");
        m_txtReward             = Utility.FindTransform(m_transPlayVideo, "reward_txt").GetComponent<SpriteText>();
        m_objPlayVideoBtn       = Utility.FindTransform(m_transPlayVideo, "playvideo_btn").GetComponent<UIButton>();

        m_transPlayerRobotSpawn = Utility.FindTransform(m_transScreenElements, "player_robot");
        m_transOpponentRobotSpawn = Utility.FindTransform(m_transScreenElements, "opponent_robot");

        m_objPlayerNameText = Utility.FindTransform(m_transScreenElements, "player_name_label").GetComponent<SpriteText>();
        m_objOpponentNameText = Utility.FindTransform(m_transScreenElements, "opponent_name_label").GetComponent<SpriteText>();

        m_transRewardSection = Utility.FindTransform(m_transScreenElements, "reward_section");
        m_objreward_text = Utility.FindTransform(m_transRewardSection, "reward_text").GetComponent<SpriteText>();
        m_objrewardValue_text = Utility.FindTransform(m_transRewardSection, "rewardvalue_txt").GetComponent<SpriteText>();


        m_transBuffSection = Utility.FindTransform(m_transScreenElements, "tappablebuff_section");
       
        // The player and opponent sections hold icons with the same child names, so each lookup is
        // scoped to its own section transform to get the right one.
        m_transPlayerBuffSection = Utility.FindTransform(m_transBuffSection, "player_section");
        m_transOpponentBuffSection = Utility.FindTransform(m_transBuffSection, "opponent_section");
        m_trans_player_fullhealth = Utility.FindTransform(m_transPlayerBuffSection, "buff_icon_FULL_HEALTH");
        m_trans_player_fullBG = Utility.FindTransform(m_transPlayerBuffSection, "buff_icon_FULL_BATTLEGUAGE");
        m_trans_player_doubledamage = Utility.FindTransform(m_transPlayerBuffSection, "buff_icon_DOUBLE_DAMAGE");
        m_trans_player_fulldefense = Utility.FindTransform(m_transPlayerBuffSection, "buff_icon_FULL_DEFENSE");

        m_trans_opp_fullhealth = Utility.FindTransform(m_transOpponentBuffSection, "buff_icon_FULL_HEALTH");
        m_trans_opp_fullBG = Utility.FindTransform(m_transOpponentBuffSection, "buff_icon_FULL_BATTLEGUAGE");
        m_trans_opp_doubledamage = Utility.FindTransform(m_transOpponentBuffSection, "buff_icon_DOUBLE_DAMAGE");
        m_trans_opp_fulldefense = Utility.FindTransform(m_transOpponentBuffSection, "buff_icon_FULL_DEFENSE");
        
        m_objPlayerBuffBuyBtn = Utility.FindTransform(m_transPlayerBuffSection, "buff_buy_button").GetComponent<UIButton>();
        // buy_icon is a direct child found with Transform.Find, while buff_name is found through
        // Utility.FindTransform under the same button.
        m_trans_player_buy_icon = m_objPlayerBuffBuyBtn.transform.Find("buy_icon");
        m_objPlayerBuffName = Utility.FindTransform(m_objPlayerBuffBuyBtn.transform, "buff_name").GetComponent<SpriteText>();

        m_objOppnentBuffBtn = Utility.FindTransform(m_transOpponentBuffSection, "buff_bg").GetComponent<UIButton>();
        m_objOppBuffName = Utility.FindTransform(m_transOpponentBuffSection, "buff_name").GetComponent<SpriteText>();

       
        m_InfoBubbles = Utility.FindTransform(m_CM, "info_section").GetComponent<UIButton>();
        // The info bubble and the Info toggle share CallbackInfoBtnClicked, which tells them apart
        // by object name; the bubble's delegate is attached here and the toggle's in InitScreen.
        m_InfoBubbles.SetValueChangedDelegate(CallbackInfoBtnClicked);

        m_btnInfo = Utility.FindTransform(m_RB, "Info_button").GetComponent<UIStateToggleBtn>();
        m_btnUpgrade = Utility.FindTransform(m_LB, "upgradeButton").GetComponent<UIButton>();

        m_btnRecording = Utility.FindTransform(m_CM, "recording_btn").GetComponent<UIButton>();
        m_btnRecordState = Utility.FindTransform(m_CM, "record_state").GetComponent<UIButton>();

        // Only the rotation tween component is kept; UpdateScreen and RotatePointer drive it.
        m_PointerRotationTween = Utility.FindTransform(m_CM, "speedo_meter_bar").GetComponent<TweenRotation>();
    }

    /// <summary>
    /// Wires the button callbacks; it assumes GetAllHandler has already filled the fields.
    /// </summary>
    public void InitScreen()
    {
        m_objfight_btn.SetValueChangedDelegate(FightBtnClicked);

        m_objPlayerBuffBuyBtn.SetValueChangedDelegate(CallBackPlayerBuffButtonClicked);

        m_btnInfo.SetValueChangedDelegate(CallbackInfoBtnClicked);

        m_objPlayVideoBtn.SetValueChangedDelegate(CallbackVideoPlayBtnClicked);

        m_btnUpgrade.SetValueChangedDelegate(CalllbackUpgradeBtnClicked);

        m_btnRecording.SetValueChangedDelegate(CallbackRecordingBtnClicked);
    }

    /// <summary>
    /// Handles the free-video button: it stops with a popup when offline, sends an analytics event
    /// when an ad offer applies, then plays the rewarded video if one is loaded, else shows a
    /// no-video popup.
    /// </summary>
    void CallbackVideoPlayBtnClicked(IUIObject obj)
    {
        // With no connection it only shows an OK popup whose button plays a tap sound and closes
        // it; nothing after this block runs.
        if((Utility.CheckInternetConnection()) == false)
        {
            GameObject gg = null;

            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("no_internet_msg"), gg, (IUIObject callback) =>
            {

                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

                ClosePopUpMessage();

                return;
            });
            return;
        }

        // IsAdmonetizationEnabled is evaluated first and, when it returns true, stores the offer
        // in AdMonetizationHandler.m_currAdmoneInfo, which the lines below read for the quantity,
        // attempts and subtype fields.
        if (IsAdmonetizationEnabled() && Globals.gRGAEnable)
        {
            var param = new StringBuilder();
            // The fields are joined with ";". For example, progressed tier 2, progression fight 5,
            // ladder fight tier 1, fight 4, a CURRENCY "grind" offer of 100 on attempt 2 with no
            // money spent gives
            // "R3_Fight_5;LADDER;R2_Fight_4;CURRENCY;grind;100;2;Grind;Watch_Video".
            param.Append("R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex);
            param.Append(";");
            param.Append(FightAnalysisData.Instance.FightModePlayed.ToString());
            param.Append(";");
            param.Append("R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Fight_");
            // Tournament fights report TournamentFightNo and every other mode reports
            // LadderFightNo.
            param.Append((FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT) ? FightAnalysisData.Instance.TournamentFightNo : FightAnalysisData.Instance.LadderFightNo);
            param.Append(";");
            param.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType.ToString());
            param.Append(";");
            param.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType);
            param.Append(";");
            param.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
            param.Append(";");
            param.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iAttempts);
            param.Append(";");
            // Any recorded spending above zero tags the user "Paid", otherwise "Grind".
            param.Append((Globals.UserSpentMoney > 0) ? "Paid" : "Grind");
            param.Append(";");
            param.Append("Watch_Video");

            RalletecMobileAnalyticsManager.getInstance().SendEvent("Ad_Rewards_Popup", "Pre_Fight;" + param, string.Empty, string.Empty, string.Empty);
        }

        if (RGAdSupportManager.IsVideoAvailable("FREE_BOOST"))
        {
            // The ad is shown with a null callback; no reward is granted in this method.
            RGAdSupportManager.ShowVideoRewardAd("FREE_BOOST", null);

            m_transPlayVideo.gameObject.SetActive(true);
        }
        else
        {
            GameObject noVideoObj = null;

            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, null, BaseScreen.GetValueText("adcolony_no_video"), noVideoObj, (IUIObject callback) =>
            {
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

                ClosePopUpMessage();

                return;
            });
        }
    }

    /// <summary>
    /// Shows the free-video panel only when a video was reported available in ShowScreen, the fight
    /// tier is above 1 and an ad offer is active. The offer check comes last in the condition, so
    /// it runs, and updates the current offer, only when the first two pass.
    /// </summary>
    void EnableDisableFreeVideoBtn()
    {
        if (Globals.bIsPlayVideoAvaiable && FightAnalysisData.Instance.FightTier > 1 && IsAdmonetizationEnabled())
        {
            m_transPlayVideo.gameObject.SetActive(true);

            // The label depends on the offer subtype text in lower case: one containing "grind"
            // shows the silver-coin label, "premium" the gold-coin label, and any other reward
            // type or subtype leaves it empty.
            if (AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType == eAdMoneRewardType.CURRENCY && AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower().Contains("grind"))
            {
                m_txtReward.Text = BaseScreen.GetValueText("silver_coins_text");
            }
            else if (AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType == eAdMoneRewardType.CURRENCY && AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower().Contains("premium"))
            {
                m_txtReward.Text = BaseScreen.GetValueText("gold_coins_text");
            }
            else
            {
                m_txtReward.Text = string.Empty;
            }
        }
        else
        {
            m_transPlayVideo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shared by the info bubble and the Info toggle. Tapping the bubble closes it and puts the
    /// toggle back to state 1; the toggle in state 0 opens the bubbles and hides the Fight button,
    /// and any other state does the reverse.
    /// </summary>
    void CallbackInfoBtnClicked(IUIObject obj)
    {
        if (obj.name == "info_section")
        {
            m_InfoBubbles.gameObject.SetActive(false);
            m_btnInfo.SetToggleState(1, true);
        }
        else
        {
            // Toggle taps are ignored unless the controller reports this screen as current, so
            // taps arriving while another screen is in front change nothing here.
            if (m_objMainControllerHandle.CurrentScreenName == "ByorPrefightScreen")
            {
                // The cast relies on the only other sender being the UIStateToggleBtn, since the
                // bubble was handled by name above.
                var stateToggleButton = (UIStateToggleBtn)obj;
                if (stateToggleButton.GetToggleState() == 0)
                {
                    if (Debug.isDebugBuild)
                        Debug.Log("##################### Info_Button_Tapped :" + m_objMainControllerHandle.CurrentScreenName);

                    if (Globals.gRGAEnable)
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Info_Button_Tapped", m_objMainControllerHandle.CurrentScreenName);

                    m_InfoBubbles.gameObject.SetActive(true);
                    // The Fight button is looked up again by name rather than through
                    // m_objfight_btn; both refer to the "cta_btn" child under m_RB.
                    Utility.FindTransform(m_RB, "cta_btn").GetComponent<UIButton>().gameObject.SetActive(false);
                }
                else
                {
                    m_InfoBubbles.gameObject.SetActive(false);
                    Utility.FindTransform(m_RB, "cta_btn").GetComponent<UIButton>().gameObject.SetActive(true);
                }
            }
        }
    }


    /// <summary>
    /// Entry point each time the screen opens. It stores the indices, resets recording, refreshes
    /// all content through UpdateScreen, records video availability, starts the intro coroutine,
    /// then sets the video panel, the Info button and any contextual-offer popup.
    /// </summary>
    public void ShowScreen(int index, int subIndex)
    {
        if (index != 0)
            m_iIndex = index;

        if (subIndex != 0)
            m_iSubIndex = subIndex;

        m_bIsRecordingEnabled = false;

        // Input is released here, but animate blocks it again on its first frame and
        // animate_apsbar releases it after the intro ends.
        UIManager.instance.blockInput = false;
        this.transform.gameObject.SetActive(true);

        // Clears the origin marker that CalllbackUpgradeBtnClicked sets when leaving for the
        // upgrade screen.
        Globals.LastScreenInfo.NameNavigateFromScreen = string.Empty;

        // Runs before the intro starts, so the cards and texts exist when animate fades and moves
        // them.
        UpdateScreen();

        // The result is cached in Globals.bIsPlayVideoAvaiable, which EnableDisableFreeVideoBtn
        // and FightBtnClicked read instead of asking the ad manager again.
        if (RGAdSupportManager.IsVideoAvailable("FREE_BOOST"))
        {
            Globals.bIsPlayVideoAvaiable = true;
        }else
        {
            Globals.bIsPlayVideoAvaiable = false;
        }

        Debug.Log("Admonetization : fyber free boost -> " + Globals.bIsPlayVideoAvaiable);
        // Started by name so it can be stopped by name; the coroutine itself starts animate_apsbar
        // when it finishes.
        StartCoroutine("animate");

        EnableDisableFreeVideoBtn();

        // During the tutorial the Info button stays hidden until the NEWOWN_INFO_END key has been
        // saved.
        if (!CustomPlayerPref.HasKey(eTutorialStates.NEWOWN_INFO_END.ToString()) && Globals.BYORTutorialModeActive)
        {
            m_btnInfo.gameObject.SetActive(false);
        }
        else
        {
            m_btnInfo.gameObject.SetActive(true);
        }

        if (Debug.isDebugBuild)
        {
            Debug.Log(FightAnalysisData.Instance.FightModePlayed);
            Debug.Log(FightAnalysisData.Instance.FightTier);
            Debug.Log(FightAnalysisData.Instance.TournamentFightNo);
            Debug.Log(FightAnalysisData.Instance.LadderFightNo);
        }

        // A wallet-balance offer for the challenge placement comes first; otherwise a
        // mode-specific prefight offer is checked, and at most one custom popup is opened.
        if (ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.CHALLENGE_PREFIGHT, eConditionType.WALLET_BALANCE) != null)
        {
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
        }
        else if((FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT && ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.CHAMPIONSHIP_PREFIGHT) !=null) ||
                (FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER && ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.TIMEATTACK_PREFIGHT) != null ))
        {
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
        }
    }

    /// <summary>
    /// Plays the intro. The waits add up to 1.0 s before animate_apsbar starts, and input is
    /// blocked from the first frame until animate_apsbar releases it about 0.05 s later.
    /// </summary>
    IEnumerator animate()
    {
        UIManager.instance.blockInput = true;

        // Hide all robots and vs.
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_transScreenElements, 0.0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_RB, 0.0f);
        // The right-side group, including the Fight button, stays inactive and the Upgrade button
        // hidden until animate_apsbar shows them.
        m_RB.gameObject.SetActive(false);
        m_btnUpgrade.gameObject.SetActive(false);

        // Calculate pointer value for power meter.
        m_fPowerMeterPointerValue = GetPointerValue(Globals.playerRobot, Globals.opponentRobot);

        m_bPoweMeterAnimation = true;
        m_bPoweMeterAnimReachedMax = false;

        // Show the BG
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_transScreenElements, "left_bg"), 0f);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_transScreenElements, "right_bg"), 0f);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_transScreenElements, "screen_header_text"), 0.2f);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_transScreenElements, "fight_info_text"), 0.2f);

        // Get the transform of elements that need animation.
        Transform t_vs = Utility.FindTransform(m_transScreenElements, "vs_img");
        Transform t_vs_bg = Utility.FindTransform(m_transScreenElements, "vs_bg_img");
        Transform t_pr = m_transPlayerRobotSpawn;
        Transform t_or = m_transOpponentRobotSpawn;

        // Prepare vs.
        t_vs_bg.gameObject.SetActive(false);
        // The VS background is deactivated and given a 0.4 scale; nothing later in the intro
        // reactivates it.
        m_objMainControllerHandle.obj_ScaleSystem.GetScaled(t_vs_bg, 0.4f, 0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(t_pr, 0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(t_or, 0f);
        // Prepare the robot.
        m_objMainControllerHandle.obj_ScaleSystem.GetScaled(t_vs, 7.0f, 0.0f);
        // The player side is moved by 9 and the opponent by -9. With the later moves of -15 then
        // 6, and 15 then -6, each side's X values sum to zero.
        m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(t_pr, 9f, 0f);
        m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(t_or, -9.0f, 0f);

        // The card label and overlay are faded out here and faded back in after the robots settle.
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(t_pr, "Label"), 0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(t_pr, "ovelay"), 0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(t_or, "Label"), 0f);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(t_or, "ovelay"), 0f);

        // Show VS
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(t_vs, 0.2f, 0f);
        m_objMainControllerHandle.obj_ScaleSystem.GetScaled(t_vs, 0.3f, 0.2f, 0f);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(t_pr, 0.5f, 0.2f);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(t_or, 0.5f, 0.2f);
             

        //play sfx
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.BYOR_VS_sfx);


        // First pause, 0.3 s, while the VS image and both robots fade in.
        yield return new WaitForSeconds(0.3f);

        // Shoop back VS
        m_objMainControllerHandle.obj_ScaleSystem.GetScaled(t_vs, 1f, 0.3f, 0f);

        // Zoom inRobots
        m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(t_pr, -15.0f, 0.1f, 0f);
        m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(t_or, 15.0f, 0.1f, 0f);

        yield return new WaitForSeconds(0.2f);

        // Zoom out Robots
        m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(t_pr, 6.0f, 0.1f, 0f);
        m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(t_or, -6.0f, 0.1f, 0f);

        yield return new WaitForSeconds(0.2f);

        // The reward section fades in together with the names; the buff section follows 0.2 s
        // later.
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_transRewardSection, 0.3f, 0.0f);

        // Show name
        Utility.FindTransform(t_pr, "Label").gameObject.SetActive(true);
        Utility.FindTransform(t_pr, "ovelay").gameObject.SetActive(true);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(t_pr, "Label"), 0.5f, 0f);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(t_pr, "ovelay"), 0.5f, 0f);

        Utility.FindTransform(t_or, "Label").gameObject.SetActive(true);
        Utility.FindTransform(t_or, "ovelay").gameObject.SetActive(true);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(t_or, "Label"), 0.5f, 0f);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(t_or, "ovelay"), 0.5f, 0f);

        yield return new WaitForSeconds(0.2f);

        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_transBuffSection, 0.5f, 0.0f);

        yield return new WaitForSeconds(0.1f);

        // The recording button is hidden once the intro finishes; CallbackRecordingBtnClicked is
        // attached to it in InitScreen.
        m_btnRecording.gameObject.SetActive(false);
       
        // Started by name after the last wait, so the right-side buttons appear only after the
        // whole intro.
        StartCoroutine("animate_apsbar");

    }

    /// <summary>
    /// Brings back the right-side group, pulses the Fight button and releases input after 0.05 s.
    /// The Upgrade button then shows only outside the tutorial.
    /// </summary>
    IEnumerator animate_apsbar()
    {
        m_RB.gameObject.SetActive(true);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_RB, 0.0f, 0.05f);
        
        // Any fade still on the Fight button is removed before the looping fade from 0 to 1
        // starts, so two fades do not run on it at once.
        m_objMainControllerHandle.obj_FadeSystem.Remove(m_objfight_btn.transform);
        m_objMainControllerHandle.obj_FadeSystem.LoopBetween(m_objfight_btn.transform, 0f, 1f, 0.4f, 0f);

        yield return new WaitForSeconds(0.05f);
        UIManager.instance.blockInput = false;

        if (Globals.BYORTutorialModeActive)
        {
            m_btnUpgrade.gameObject.SetActive(false);
        }
        else
        {
            m_btnUpgrade.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stops the looping fades and rotations, which include the Fight button pulse, before
    /// deactivating the screen.
    /// </summary>
    public void HideScreen()
    {
        m_objMainControllerHandle.obj_FadeSystem.RemoveLoops();
        m_objMainControllerHandle.obj_RotateSystem.RemoveLoops();
        this.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds all screen content for the current fight: header and fight counter by mode, both
    /// cards, the reward, the buff section, the reset info state and the meter tween.
    /// </summary>
    public void UpdateScreen()
    {
        SpriteText m_objScreenHeader = Utility.FindTransform(m_transScreenElements, "screen_header_text").GetComponent<SpriteText>();
        SpriteText m_objFightInfo = Utility.FindTransform(m_transScreenElements, "fight_info_text").GetComponent<SpriteText>();

        switch (FightAnalysisData.Instance.FightModePlayed)
        {
            case eGameModes.FREESPARRING:
                m_objScreenHeader.Text = BaseScreen.GetValueText("freesparring_text");
                // Any difficulty other than practice, easy or medium falls to the "hard" text.
                if(CareerScreen.eSelDifficulty == eFreeSparringDifficulty.PRACTICE)
                    m_objFightInfo.Text = BaseScreen.GetValueText("practice_text") + " " + BaseScreen.GetValueText("fight_text");
                else if(CareerScreen.eSelDifficulty == eFreeSparringDifficulty.EASY)
                    m_objFightInfo.Text = BaseScreen.GetValueText("easy_text") + " " + BaseScreen.GetValueText("fight_text");
                else if (CareerScreen.eSelDifficulty == eFreeSparringDifficulty.MEDIUM)
                    m_objFightInfo.Text = BaseScreen.GetValueText("medium_text") + " " + BaseScreen.GetValueText("fight_text");
                else
                    m_objFightInfo.Text = BaseScreen.GetValueText("hard_text") + " " + BaseScreen.GetValueText("fight_text");
                break;

            case eGameModes.LADDER:
                m_objScreenHeader.Text = BaseScreen.GetValueText("ladder_text");
                // The ladder counter shows the next fight number: with 3 fights finished in the
                // tier it reads "fight 4 / max", where max comes from the controller for that
                // tier.
                int Index = (Ladder.GetLadderFightNoFinished(FightAnalysisData.Instance.FightTier) + 1);
                m_objFightInfo.Text = BaseScreen.GetValueText("fight_text") + "  " + Index + " / " + m_objMainControllerHandle.GetMaxFightCountInLadder(FightAnalysisData.Instance.FightTier);
                break;

            case eGameModes.TOURNAMENT:
                m_objScreenHeader.Text = BaseScreen.GetValueText("tournament_text");
                // SelectedTournamentFight is zero-based, so index 0 is shown as fight 1.
                int IndexTournament = (Tournament.Instance.SelectedTournamentFight + 1);
                m_objFightInfo.Text = BaseScreen.GetValueText("fight_text") + "  " + IndexTournament + " / " + Tournament.Instance.GetTotalFights(FightAnalysisData.Instance.FightTier);
                break;

            default:
                break;
        }

        ShowPlayerInfo();
        ShowOpponentInfo();
        UpdateFightRewardandWarningText();

        ShowHideTappableBuffSection();

        // The info bubbles are closed and the toggle reset to state 1 on every refresh, so the
        // screen always opens with the Fight button visible.
        m_InfoBubbles.gameObject.SetActive(false);
        m_btnInfo.SetToggleState(1, true);

        BaseScreen.ChangSpriteTextObject(gameObject);

        // The 0–1 fraction becomes an angle: 0.5 → 90 degrees. The first tween sweeps the full 180
        // degrees, and RotatePointer, run when it finishes, swings back to this angle.
        m_pointerValue = GetPointerValue(Globals.playerRobot, Globals.opponentRobot);
        m_pointerValue = m_pointerValue * 180f;

        m_PointerRotationTween.enabled = true;
        m_PointerRotationTween.ResetToBeginning();
        m_PointerRotationTween.from = new Vector3(0f, 0f, 0f);
        m_PointerRotationTween.to = new Vector3(0f, 0f, -180f);
        m_PointerRotationTween.PlayForward();
        // RotatePointer is added as the finish handler every time UpdateScreen runs.
        m_PointerRotationTween.AddOnFinished(new EventDelegate.Callback(RotatePointer));
    }


    public void ShowPanel(string strPanelName)
    {

    }

    public void HidePanel()
    {

    }

    /// <summary>
    /// The back key and HandleBackKey lead to the career screen.
    /// </summary>
    public string GetBackScreenName()
    {
        return "CareerScreen";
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
    /// Returns the consecutive-loss count used as the attempt number for ad offers. Ladder tiers
    /// 0–3 map to the four regional counters, a tournament reads a stored string, and free sparring
    /// or any other ladder tier gives 0.
    /// </summary>
    int GetCurrFightAttemptCounts()
    {
        int currAttempt = 0;

        switch (FightAnalysisData.Instance.FightModePlayed)
        {
            case eGameModes.LADDER:
                if (FightAnalysisData.Instance.FightTier == 0)          //Ladder - Rookie
                {
                    currAttempt = SecureData.UserData.Instance.Region1_ConsecutiveFightLost;
                }
                else if (FightAnalysisData.Instance.FightTier == 1)     //Ladder - Amateur
                {
                    currAttempt = SecureData.UserData.Instance.Region2_ConsecutiveFightLost;
                }
                else if (FightAnalysisData.Instance.FightTier == 2)     //Ladder - Pro
                {
                    currAttempt = SecureData.UserData.Instance.Region3_ConsecutiveFightLost;
                }
                else if (FightAnalysisData.Instance.FightTier == 3)     //Ladder - Champ
                {
                    currAttempt = SecureData.UserData.Instance.Region4_ConsecutiveFightLost;
                }
                break;
            case eGameModes.TOURNAMENT:
               // The count is stored as a string preference and converted with
               // Globals.ConvertToInt.
               currAttempt = Globals.ConvertToInt(CustomPlayerPref.GetString("Consecutive_loss_in_TOU"));
                break;
        }

        return currAttempt;
    }

    //------------------- Monetization --------------
    public bool IsAdmonetizationEnabled()
    {
        AdMonetizationInfo info = null;

        if (FightAnalysisData.Instance.FightTier > 1)
        {
            switch (FightAnalysisData.Instance.FightModePlayed)
            {
                case eGameModes.FREESPARRING:
                    break;
                case eGameModes.LADDER:
                case eGameModes.TOURNAMENT:
                    // LADDER and TOURNAMENT share this call and pass the mode itself.
                    info = AdMonetizationHandler.Instance.IsAdAvailable(FightAnalysisData.Instance.FightModePlayed, 2, 1, eZoneId.PREFIGHT);
                    break;
            }          

        }
        else
        {
            switch (FightAnalysisData.Instance.FightModePlayed)
            {
                case eGameModes.FREESPARRING:
                    break;
                case eGameModes.LADDER:
                    // Tiers 0 and 1 pass the tier, the mode's own fight number and the loss count
                    // from GetCurrFightAttemptCounts.
                    info = AdMonetizationHandler.Instance.IsAdAvailable(eGameModes.LADDER, FightAnalysisData.Instance.FightTier, FightAnalysisData.Instance.LadderFightNo,
                                                                        GetCurrFightAttemptCounts(), eZoneId.PREFIGHT, eButtonMode.NA);
                    break;
                case eGameModes.TOURNAMENT:
                     info = AdMonetizationHandler.Instance.IsAdAvailable(eGameModes.TOURNAMENT, FightAnalysisData.Instance.FightTier, FightAnalysisData.Instance.TournamentFightNo,
                                                                       GetCurrFightAttemptCounts(), eZoneId.PREFIGHT, eButtonMode.NA);
                    break;
            }
        }

        // An inactive or missing offer returns false and leaves the handler's current offer as it
        // was.
        if (info != null && info.bIsActive)
        {
            AdMonetizationHandler.Instance.m_currAdmoneInfo = info;           
            return info.bIsActive;
        }
        return false;
    }

    /// <summary>
    /// Grants the current ad reward after showing the reward popup. GiveReward reads
    /// m_currAdmoneInfo, so it must run before ResetCurrentReward.
    /// </summary>
    public void AddFreeBuffReward()
    {
        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ADMONETIZATION_REWARD_POPUP);

        GiveReward();

        AdMonetizationHandler.Instance.ResetCurrentReward();
    }


    /// <summary>
    /// Applies m_currAdmoneInfo by reward type, logs it to analytics, then refreshes the on-screen
    /// balances. Nothing happens when there is no current offer.
    /// </summary>
    void GiveReward()
    {
        if(AdMonetizationHandler.Instance.m_currAdmoneInfo != null)
        {
            if(Debug.isDebugBuild)
                Debug.Log("Admonetization : " + AdMonetizationHandler.Instance.m_currAdmoneInfo.ToString());



            switch (AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType)
            {
                case eAdMoneRewardType.CURRENCY:
                        // The "grind" and "premium" checks are independent ifs, so a subtype
                        // holding both words would add coins and cash.
                        if (AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower().Contains("grind"))
                        {
                            if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                            {
                                // The conversion record pairs the video source with -1 and the
                                // coin source with the reward quantity.
                                Dictionary<string, long> dicCurrenciesData = new Dictionary<string, long>();
                                dicCurrenciesData.Add("WATCH_VIDEO_SILVER_COINS", -1);
                                dicCurrenciesData.Add("SILVER_COINS_SOURCE", AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
                                RGGameOfWhalesManager.Converting("WATCH_VIDEO_REWARD", dicCurrenciesData);
                            }
                            // Silver coins are added through Balance.AddCoins; the premium branch
                            // below uses AddCash.
                            SecureData.UserData.Instance.Balance.AddCoins(AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);                           
                        }
                        if (AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower().Contains("premium"))
                        {
                            if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                            {
                                Dictionary<string, long> dicCurrenciesData = new Dictionary<string, long>();
                                dicCurrenciesData.Add("WATCH_VIDEO_REWARD", -1);
                                dicCurrenciesData.Add("GOLD_COINS_SOURCE", AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
                                RGGameOfWhalesManager.Converting("WATCH_VIDEO_REWARD", dicCurrenciesData);
                            }
                            SecureData.UserData.Instance.Balance.AddCash(AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);                          
                        }
                    break;

                case eAdMoneRewardType.ENERGYCORE:
                    {
                        GachaCard card = new GachaCard();
                        card.CardType = eCardType.EnergyCore;
                        card.Item = "energycore";
                        card.SubItem = string.Empty;
                        card.Qty =AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;
                        GachaInventoryData.Instance.AddGachaCard(card);                       
                    }                   
                    break;

                case eAdMoneRewardType.BOOST:
                    {
                        eTappableBuff buff = AdMonetizationHandler.Instance.GetBufType(AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType);
                        // A boost is equipped at once only when the player has no buff, and the
                        // player buff section is redrawn to show it; otherwise it is stored as a
                        // booster card named by the lower-case subtype.
                        if (SecureData.UserData.Instance.CurrentTappableBuff == eTappableBuff.INVALID)
                        {
                            SecureData.UserData.Instance.CurrentTappableBuff = buff;
                            ShowPlayerBuffSectionContents();

                        }
                        else
                        {
                            GachaCard card = new GachaCard();
                            card.CardType = eCardType.Booster;
                            card.Item = AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower();
                            card.SubItem = string.Empty;
                            card.Qty = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;
                            GachaInventoryData.Instance.AddGachaCard(card);
                        }
                    }                   
                    break;

                case eAdMoneRewardType.REWARD_MULTIPLIER:
                    break;

                case eAdMoneRewardType.DAMAGE_MULTIPLIER:
                    // The quantity is read as a percentage: 150 becomes a damage factor of 1.5 and
                    // 100 becomes 1.0.
                    AdMonetizationHandler.Instance.m_fDamageFactor = (float)AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity / 100;
                    break;

                case eAdMoneRewardType.CONVERSION:
                    break;

                case eAdMoneRewardType.MODULES:
                    // The subtype is upper-cased and parsed as an eElement name. Enum.Parse throws
                    // an ArgumentException when it matches no member, which aborts the rest of
                    // GiveReward.
                    SecureData.UserData.Instance.Balance.AddElementalCurrency((eElement)Enum.Parse(typeof(eElement), AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToUpper()),
                                                                              AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
                    break;

                case eAdMoneRewardType.SHARDS:
                    {
                        GachaCard card = new GachaCard();
                        card.CardType = eCardType.Shards;
                        card.Item = "shards";
                        card.SubItem = string.Empty;
                        card.Qty = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;
                        GachaInventoryData.Instance.AddGachaCard(card);
                    }
                    break;
            }

            if (Globals.gRGAEnable)
            {
                var param = new StringBuilder();
                param.Append("R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex);
                param.Append(";");
                param.Append(FightAnalysisData.Instance.FightModePlayed.ToString());
                param.Append(";");
                param.Append("R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Fight_");
                param.Append((FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT) ? FightAnalysisData.Instance.TournamentFightNo : FightAnalysisData.Instance.LadderFightNo);
                param.Append(";");
                param.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType.ToString());
                param.Append(";");
                param.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType);
                param.Append(";");
                param.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
                param.Append(";");
                param.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iAttempts);
                param.Append(";");
                param.Append((Globals.UserSpentMoney > 0) ? "Paid" : "Grind");
                param.Append(";");
                param.Append("Watch_Video");

                // Currency rewards add a ";Source" suffix, a currency code ("1" for coins, "3" for
                // cash), the quantity and the balance after the reward was added; other types send
                // only the parameter string.
                if (AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType == eAdMoneRewardType.CURRENCY && AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower().Contains("grind"))
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Ad_Rewards_Popup", "Pre_Fight;" + param + ";Source", "1", AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());

                }
                else if (AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType == eAdMoneRewardType.CURRENCY && AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower().Contains("premium"))
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Ad_Rewards_Popup", "Pre_Fight;" + param + ";Source", "3", AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());

                }else
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Ad_Rewards_Popup", "Pre_Fight;" + param,string.Empty, string.Empty, string.Empty);
                }
            }

            // Runs even when analytics is off, so the wallet display reflects the reward.
            m_objMainControllerHandle.UpdateUserDataOnScreen();

        }
    }

    /// <summary>
    /// Resumes the fight after an ad reward: it starts the fight when the battery covers the mode's
    /// cost and opens the battery popup otherwise. No practice exemption is applied here, unlike in
    /// FightBtnClicked.
    /// </summary>
    public void NavigateToFightAfterAdReward()
    {
        int batteryRequiredForFight = SecureData.UserData.Instance.RobotBattery.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);

        if (SecureData.UserData.Instance.RobotBattery.BatteryLevel >= batteryRequiredForFight)      //Fight available - Battery
        {
            FightFunctionality();
        }
        else
        {
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.BATTERY);       
        }
    }

    /// <summary>
    /// Spends the battery and blocks input, then runs Fight after 2 seconds through Invoke. The
    /// forced-intro tutorial state and practice sparring spend nothing and leave input as it is.
    /// </summary>
    public void FightFunctionality()
    {
        int batteryRequiredForFight = SecureData.UserData.Instance.RobotBattery.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
        if (Globals.CurrTutorialState != eTutorialStates.MODESEL_FORCE_INTRO)
        {
            if (!(FightAnalysisData.Instance.FightModePlayed == eGameModes.FREESPARRING && CareerScreen.eSelDifficulty == eFreeSparringDifficulty.PRACTICE))
            {
                // The amount is the mode's full requirement from BatteryRequiredForFight.
                SecureData.UserData.Instance.RobotBattery.ConsumeBatteryLevelByValue(batteryRequiredForFight, true);
                UIManager.instance.blockInput = true;
            }
        }
        // Fight is invoked by method name, so renaming Fight breaks this call without a compile
        // error.
        Invoke("Fight", 2.0f);
    }

    /// <summary>
    /// Sets up global state for the fight scene and loads it: the player robot, the uploaded
    /// progress, the arena name, the loading type and the versus flag. Tournaments also reschedule
    /// battery notifications.
    /// </summary>
    private void Fight()
    {
        Globals.m_bPlayAnimation = true;

        // Globals.playerRobot is refreshed from the selected robot before loading, since the fight
        // scene reads it.
        Globals.playerRobot = SecureData.UserData.Instance.SelectedRobot;

        Globals.UploadProgressionData();

        switch (FightAnalysisData.Instance.FightModePlayed)
        {
            case eGameModes.FREESPARRING:
                Globals.eCurrLoadingType = eLoadingType.LOADING2;
                Globals.NextLeveltoLoad = m_objMainControllerHandle.GetArenaName(FightAnalysisData.Instance.FightModePlayed);
                m_objMainControllerHandle.CheckForNewArena();

                Globals.gShowVersusScreen = false;
                // Free sparring and ladder take the same path: LOADING2, arena from the
                // controller, no versus screen.
                Application.LoadLevel("Loading");
                break;

            case eGameModes.LADDER:
                Globals.eCurrLoadingType = eLoadingType.LOADING2;
                Globals.NextLeveltoLoad = m_objMainControllerHandle.GetArenaName(FightAnalysisData.Instance.FightModePlayed);
                m_objMainControllerHandle.CheckForNewArena();

                Globals.gShowVersusScreen = false;
                Application.LoadLevel("Loading");
                break;

            case eGameModes.TOURNAMENT:
                Globals.NextLeveltoLoad = Tournament.Instance.GetCurrentFightArenaName();

                int batteryFullInterruptId = 500;
                // Notification 500 is always cancelled and is only scheduled again when the
                // battery is empty. Its delay is the fill time × 1000; for example 3600 becomes
                // 3,600,000 ms.
                ZalreLia.PushNotification.RGPushNotification.CancelLocalNotification(batteryFullInterruptId);
                if (SecureData.UserData.Instance.RobotBattery.BatteryLevel <= 0)
                {
                    int batteryFullNotificationTime = SecureData.UserData.Instance.RobotBattery.GetBatteryLevelFillingTime * 1000; //In MS
                    ZalreLia.PushNotificationData notificationContent = new ZalreLia.PushNotificationData(string.Empty,true);
                    notificationContent.title = string.Empty;
                    notificationContent.message = BaseScreen.GetValueText("Local_Push_3");
                    notificationContent.pnid = batteryFullInterruptId;
                    ZalreLia.PushNotification.RGPushNotification.ScheduleLocalNotification(notificationContent, batteryFullNotificationTime);
                }

                int battery50PercentInterruptId = 400;
                // Notification 400 is cancelled and rescheduled on every tournament fight, with
                // GiveFullBatteryWaitSecs converted to milliseconds the same way.
                int time = SecureData.UserData.Instance.RobotBattery.GiveFullBatteryWaitSecs() * 1000;
                ZalreLia.PushNotificationData content = new ZalreLia.PushNotificationData(string.Empty, true);
                content.title = string.Empty;
                content.message = BaseScreen.GetValueText("Local_Push_2");
                content.pnid = battery50PercentInterruptId;
                ZalreLia.PushNotification.RGPushNotification.CancelLocalNotification(battery50PercentInterruptId);
                ZalreLia.PushNotification.RGPushNotification.ScheduleLocalNotification(content, time);

                m_objMainControllerHandle.CheckForNewArena();
                Globals.gShowVersusScreen = true;

                // Progressed tiers above 2 (the fourth tier onward) use LOADING9; lower tiers use
                // LOADING2.
                if (Tournament.Instance.CurrentProgressedTier > 2)
                {
                    Globals.eCurrLoadingType = eLoadingType.LOADING9;
                }
                else
                {
                    Globals.eCurrLoadingType = eLoadingType.LOADING2;
                }
                Application.LoadLevel("Loading");
                break;
        }

        // The code below runs after LoadLevel has been called; it releases the menu custom robot
        // and sends the fight-start analytics.
        if (MainController.m_objCustomRobot != null)
        {
            MainController.m_objCustomRobot.DestroyRobot();
            MainController.m_objCustomRobot = null;
        }

        if (Globals.gRGAEnable)
        {
            SendRGAevents();
        }
    }

    /// <summary>
    /// Fight button handler. It checks the battery, resets and reloads the robot's ability, then
    /// picks one path: full-upgrade popup, legend ability message, ad video popup, fight warning
    /// popup, or straight to FightFunctionality. On low battery it opens the battery popup instead.
    /// </summary>
    void FightBtnClicked(IUIObject obj)
    {
        ClosePopUpMessage();

        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Fight_button);

        int batteryRequiredForFight = SecureData.UserData.Instance.RobotBattery.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
        // Practice sparring costs nothing, so it always passes the battery check.
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.FREESPARRING && CareerScreen.eSelDifficulty == eFreeSparringDifficulty.PRACTICE)
            batteryRequiredForFight = 0;
        if (SecureData.UserData.Instance.RobotBattery.BatteryLevel >= batteryRequiredForFight)      //Fight available - Battery
        {
            // The ability is cleared on every press and set again only for exclusive or fully
            // upgraded legend robots below, so a value from an earlier fight does not carry over.
            SecureData.UserData.Instance.SelectedRobot.RobotAbility = eRobotAbility.None;
            // IsAbilityActive returns a league; any value other than NONE or MAX counts as a
            // full-upgrade bonus in the check below.
            SecureData.UserData.Instance.SelectedRobot.m_UpgradeBonusLeague = SecureData.UserData.Instance.SelectedRobot.IsAbilityActive();

            // Exclusive robots always load their ability for their current league, and they skip
            // the full-upgrade branch below.
            if(Globals.IsExclusiveRobot(SecureData.UserData.Instance.SelectedRobot.RobotName))
            {
                COwnedRobot objOwnedRobotInfo = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(SecureData.UserData.Instance.SelectedRobot.RobotName);        //Get owned robot
                CRobot objRobotInfo = CRobotsInfo.Instance.GetRobotInfo(SecureData.UserData.Instance.SelectedRobot.RobotName, objOwnedRobotInfo.m_eCurrLeague);  //Get Robot from Database
                SecureData.UserData.Instance.SelectedRobot.RobotAbility = objRobotInfo.m_eAbility;
                SecureData.UserData.Instance.SelectedRobot.m_RobotAbilityValues.LoadValues(objRobotInfo.m_AbilityValue, objRobotInfo.m_eAbility);
            }

            if (SecureData.UserData.Instance.SelectedRobot.m_UpgradeBonusLeague != eLeague.NONE && SecureData.UserData.Instance.SelectedRobot.m_UpgradeBonusLeague != eLeague.MAX && (!Globals.IsExclusiveRobot(SecureData.UserData.Instance.SelectedRobot.RobotName)))
            {
                // Custom robots get a dedicated popup; legend robots load their league ability and
                // show a message whose Fight button calls GoToFight.
                if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
                {
                    m_objMainControllerHandle.ShowCustomPopUp(ePopupType.FULL_UPGRADE_BYOR_POPUP);
                }
                else
                {
                    COwnedRobot objOwnedRobotInfo = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(SecureData.UserData.Instance.SelectedRobot.RobotName);        //Get owned robot
                    CRobot objRobotInfo = CRobotsInfo.Instance.GetRobotInfo(SecureData.UserData.Instance.SelectedRobot.RobotName, objOwnedRobotInfo.m_eCurrLeague);  //Get Robot from Database

                    SecureData.UserData.Instance.SelectedRobot.RobotAbility = objRobotInfo.m_eAbility;
                    SecureData.UserData.Instance.SelectedRobot.m_RobotAbilityValues.LoadValues(objRobotInfo.m_AbilityValue, objRobotInfo.m_eAbility);

                    ShowPopUpMessage(NotifyPopUp.NOTIFY_FIGHT, BaseScreen.GetValueText("full_upgrade_achieved_legend_title_text"),
                                        Globals.GetLegendAbilityText(SecureData.UserData.Instance.SelectedRobot.RobotAbility, SecureData.UserData.Instance.SelectedRobot.m_RobotAbilityValues),
                                        null, GoToFight); 
                }
            }
            else
            {
                // The video offer is shown only outside the tutorial, when a video was available
                // at ShowScreen, in tiers 0 or 1, and with an active offer; the offer check is
                // last, so it runs only when the rest pass.
                if (!Globals.BYORTutorialModeActive && Globals.bIsPlayVideoAvaiable && (FightAnalysisData.Instance.FightTier == 0 || FightAnalysisData.Instance.FightTier == 1) && IsAdmonetizationEnabled())
                {
                        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP);
                }
                else if (!Globals.BYORTutorialModeActive || Globals.CurrTutorialState == eTutorialStates.MODESEL_ALLMODES_UNLOCK || Globals.CurrTutorialState == eTutorialStates.UPGRADE_FTUE_END || Globals.CurrTutorialState == eTutorialStates.UPGRADE_MAP_PROGRESSION)
                {
                    if (CareerScreen.eSelDifficulty != eFreeSparringDifficulty.PRACTICE && FightWarningPopupScreen.CheckForFightWarningPopup(FightAnalysisData.Instance.FightModePlayed, FightAnalysisData.Instance.FightTier) != eFightWarningPopUpType.INVALID)
                    {
                        // The pressed flag is cleared before the warning popup opens.
                        FightDetails.Instance.m_bFightButtonPressed = false;
                        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.FIGHT_WARNING_POPPUP);
                    }
                    else
                        FightFunctionality();

                }
                else
                    FightFunctionality();
            }
        }
        else
        {
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.BATTERY);
            // The early return skips the m_bPlayAnimation assignment below, so it is set only when
            // the battery check passed.
            return;
        }

        Globals.m_bPlayAnimation = true;
    }

    /// <summary>
    /// Closes the legend ability message and continues to the fight.
    /// </summary>
    void GoToFight(IUIObject obj)
    {
        ClosePopUpMessage();
        FightFunctionality();
    }

    /// <summary>
    /// Rebuilds the player card: it picks the custom or legend prefab, places and names it, sets
    /// the image, the rank and the element-advantage row, and for custom robots makes the element
    /// icon open the comparison popup.
    /// </summary>
    void ShowPlayerInfo()
    {
        // The previous card is destroyed first so a new ShowScreen does not leave two cards under
        // the spawn point.
        if (m_transPlayerRobotThumb != null)
            Destroy(m_transPlayerRobotThumb.gameObject);

        m_objPlayerRobotInfo = SecureData.UserData.Instance.SelectedRobot;

        if (m_objPlayerRobotInfo.IsCustomRobot)
        {
            m_transPlayerRobotThumb = (Transform)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/BYORCards/byor_card_modeselection", null, typeof(Transform)));
        }
        else
        {
            m_transPlayerRobotThumb = (Transform)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/BYORCards/legend_card_modeselection", null, typeof(Transform)));
        }

        m_transPlayerRobotThumb.parent = m_transPlayerRobotSpawn;
        m_transPlayerRobotThumb.localPosition = m_boisCardLocalPosition;

        // The card is named after the robot before SetModeSelectionBoisCardForBYOR runs, because
        // the legend path builds the texture path from this name.
        m_transPlayerRobotThumb.name = m_objPlayerRobotInfo.RobotName;  // For Mode selection Boiscard by default 1st card i.e. 000 pose for any robot
        if (m_objPlayerRobotInfo.IsCustomRobot)
            SetModeSelectionBoisCardForBYOR(m_transPlayerRobotThumb, m_PlayerCardScaleFactor);
        else
            SetModeSelectionBoisCardForBYOR(m_transPlayerRobotThumb, m_OpponentCardScaleFactor);

       

        Transform label = m_transPlayerRobotThumb.Find("Label");

        SpriteText txtRank = label.Find("myrobot_rank_value").GetComponent<SpriteText>();
        txtRank.Text = Globals.RANK_SYMBOL + m_objPlayerRobotInfo.MyAPS.Rank.ToString();
        m_objPlayerNameText.Text = string.Empty;

        // Index 0 of the array is this robot's own percentage against the other robot;
        // ShowOpponentInfo passes the robots in reverse order for the same reason.
        float[] fPlayerRPS = RPSsystem.Instance.GetRPSDamagePercent(Globals.playerRobot, Globals.opponentRobot);
        // Only custom robots can have a part element; legend robots are always treated as NONE.
        eElement elementType = Globals.playerRobot.IsCustomRobot ? Globals.playerRobot.CustomRobotData.IsAnyPartElement() : eElement.NONE;

        //Save Current Player RPS Percentage
        SetRPSinfo(m_objPlayerRobotInfo.IsCustomRobot, m_transPlayerRobotThumb, fPlayerRPS[0], elementType);

        if (m_objPlayerRobotInfo.IsCustomRobot)
        {
            Utility.FindTransform(m_transPlayerRobotThumb, "element_icon").GetComponent<UIButton>().SetValueChangedDelegate(CallbackElementIconClicked);

            SpriteText txtElement = Utility.FindTransform(m_transPlayerRobotThumb, "rps_element").GetComponent<SpriteText>();
            txtElement.Text = Globals.GetElementSymbol(elementType);


            if (elementType != eElement.NONE)
            {
                // With an element symbol present, the rank label moves to x = -1.5 to make room
                // for it.
                label.Find("myrobot_rank_value").localPosition = new Vector3(-1.5f, 0f, -0.5f);
            }
        }
    }

    /// <summary>
    /// Rebuilds the opponent card the same way as ShowPlayerInfo, but the image and name come from
    /// SetModeSelectionBoisCardForOpponent and the element icon is hidden rather than made
    /// clickable.
    /// </summary>
    void ShowOpponentInfo()
    {
        if (m_transOpponentRobotThumb != null)
            Destroy(m_transOpponentRobotThumb.gameObject);

        m_objOpponentRobotInfo = Globals.opponentRobot;

        if (m_objOpponentRobotInfo.IsCustomRobot)
        {
            m_transOpponentRobotThumb = (Transform)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/BYORCards/byor_card_modeselection", null, typeof(Transform)));
        }
        else
        {
            m_transOpponentRobotThumb = (Transform)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/BYORCards/legend_card_modeselection", null, typeof(Transform)));
        }

        m_transOpponentRobotThumb.parent = m_transOpponentRobotSpawn;
        m_transOpponentRobotThumb.localPosition = m_boisCardLocalPosition;

        m_transOpponentRobotThumb.name = m_objOpponentRobotInfo.RobotName; // For Mode selection Boiscard by default 1st card i.e. 000 pose for any robot

        m_objOpponentNameText.Text = string.Empty;
        SetModeSelectionBoisCardForOpponent(m_objOpponentRobotInfo, m_transOpponentRobotThumb, m_OpponentCardScaleFactor);

        Transform label = m_transOpponentRobotThumb.Find("Label");

        SpriteText txtRank = label.Find("myrobot_rank_value").GetComponent<SpriteText>();
        txtRank.Text = Globals.RANK_SYMBOL + m_objOpponentRobotInfo.MyAPS.Rank.ToString();

        float[] fOpponentRPS = RPSsystem.Instance.GetRPSDamagePercent(Globals.opponentRobot, Globals.playerRobot);
        eElement elementType = Globals.opponentRobot.IsCustomRobot ? Globals.opponentRobot.CustomRobotData.IsAnyPartElement() : eElement.NONE;

        //Save Current Opponent RPS Percentage
        SetRPSinfo(m_objOpponentRobotInfo.IsCustomRobot, m_transOpponentRobotThumb, fOpponentRPS[0], elementType);

        if (m_objOpponentRobotInfo.IsCustomRobot)
        {
            Utility.FindTransform(m_transOpponentRobotThumb, "element_icon").gameObject.SetActive(false);

            SpriteText txtElement = Utility.FindTransform(m_transOpponentRobotThumb, "rps_element").GetComponent<SpriteText>();
            txtElement.Text = Globals.GetElementSymbol(elementType);

            if (elementType != eElement.NONE)
            {
                label.Find("myrobot_rank_value").localPosition = new Vector3(-1.5f, 0f, -0.5f);
            }
        }
    }

    /// <summary>
    /// Shows the advantage row only when both robots are custom and both have a part element;
    /// otherwise it hides the row on custom cards and leaves legend cards untouched.
    /// </summary>
    void SetRPSinfo(bool isCustom, Transform trans, float percent, eElement elementType)
    {
        if (!Globals.playerRobot.IsCustomRobot || !Globals.opponentRobot.IsCustomRobot ||
            Globals.playerRobot.CustomRobotData.IsAnyPartElement() == eElement.NONE || Globals.opponentRobot.CustomRobotData.IsAnyPartElement() == eElement.NONE)
        {
            if (isCustom)
                Utility.FindTransform(trans, "rps_info").gameObject.SetActive(false);
        }
        else
        {
            Transform objRPSInfo = Utility.FindTransform(trans, "rps_info");
            UIButton objRPSarrow = Utility.FindTransform(objRPSInfo, "rps_arrow").GetComponent<UIButton>();
            SpriteText txtRPSPercent = Utility.FindTransform(objRPSInfo, "rps_desc_text").GetComponent<SpriteText>();

            Utility.FindTransform(trans, "myrobot_rank_value").localPosition = new Vector3(-1.5f, 0f, -0.5f);
            objRPSInfo.gameObject.SetActive(true);

            // Arrow colour and direction depend only on the sign: a positive percentage gives a
            // green arrow at 90 degrees, zero or below a red one at -90.
            objRPSarrow.Color = (percent > 0) ? Color.green : Color.red;
            objRPSarrow.transform.localEulerAngles = (percent > 0) ? new Vector3(0, 0, 90) : new Vector3(0, 0, -90);

            // An exact zero shows the neutral text in white and hides the arrow.
            if (percent == 0)
            {
                txtRPSPercent.Text = BaseScreen.GetValueText("elemental_neutral_text");
                txtRPSPercent.Color = Color.white;
                objRPSarrow.gameObject.SetActive(false);
            }
            else
            {
                // The value is formatted with two decimals into the bonus or disadvantage text:
                // 12.5 becomes "+12.50" and -7 becomes "-7.00".
                txtRPSPercent.Text = String.Format(BaseScreen.GetValueText((percent > 0) ? "elemental_bonus_text" : "elemental_disadv_text"), ((percent > 0) ? "+" + percent.ToString("0.00") : percent.ToString("0.00")));
                txtRPSPercent.Color = (percent > 0) ? Color.green : Color.red;
                objRPSarrow.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows the reward section with FightPrize and enables the Fight button for every listed mode;
    /// other modes leave both as they were.
    /// </summary>
    void UpdateFightRewardandWarningText()
    {
        switch (FightAnalysisData.Instance.FightModePlayed)
        {
            case eGameModes.FREESPARRING:
                m_transRewardSection.gameObject.SetActive(true);
                m_objrewardValue_text.Text = FightAnalysisData.Instance.FightPrize.ToString();
                m_objfight_btn.controlIsEnabled = true;
                break;

            case eGameModes.LADDER:
            case eGameModes.TOURNAMENT:
                m_transRewardSection.gameObject.SetActive(true);
                m_objrewardValue_text.Text = FightAnalysisData.Instance.FightPrize.ToString();
                m_objfight_btn.controlIsEnabled = true;
                break;
        }
    }

    /// <summary>
    /// Loads frame 0 of the medium bio-card texture named after the card transform and applies it
    /// to the card's own renderer. The card itself is scaled, even when no texture is found.
    /// </summary>
    public void SetModeSelectionBoisCardDecal(Transform robot_card, Vector3 scale, eCustomizationDecal DecalValue = eCustomizationDecal.INVALID_INDEX)
    {
        string robotFileName = string.Empty;
        string robotName = (robot_card).name;

        int animToLoad = 0;

        robotFileName = "robotscards_ab/robot_bios_cards_medium/" + robotName + "_card_" + ((int)animToLoad);         //ROBOT LEGEND PORTRAIT CHANGE

        Texture Texture = (Texture)AssetBundles.LoadResource(robotFileName.Trim(), null, typeof(Texture));
        if (Texture != null)
        {
            robot_card.GetComponent<Renderer>().material.mainTexture = Texture;
        }
        robot_card.localScale = scale;
    }

    /// <summary>
    /// Uses the custom robot's saved portrait snapshot. When there is none, the display name is
    /// written into the overlay in its place; the image scale is applied in both cases.
    /// </summary>
    public void SetModeSelectionBoisCardForBYOR(CustomRobotData aCustomRobotData, Transform robot_card, Vector3 scale)
    {
        Transform robotImageTransform = robot_card.Find("robot_img");

        Texture Texture = Utility.GetRobotSnapshot(aCustomRobotData.CustomRobotSlot, eSnapshotType.PORTRAIT);        
        if (Texture != null)
        {
            robotImageTransform.GetComponent<Renderer>().material.mainTexture = Texture;
        }
        else
        {
            robot_card.Find("ovelay").Find("txt_robot_name").GetComponent<SpriteText>().Text = aCustomRobotData.CustomRobotDisplayName.ToUpper();
        }
        robotImageTransform.localScale = scale;
    }

    /// <summary>
    /// Chooses the opponent image. Tournaments load a bio card named after the robot, and other
    /// modes use one fixed opponent texture; the overlay always shows the name in upper case.
    /// </summary>
    public void SetModeSelectionBoisCardForOpponent(RobotInfo roboInfo, Transform robot_card, Vector3 scale)
    {
        Transform robotImageTransform = robot_card.Find("robot_img");
        string robotFileName = string.Empty;

        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT)
        {
            string robotName;
            if (roboInfo.IsCustomRobot)
                robotName = roboInfo.CustomRobotData.CustomRobotDisplayName;
            else
                robotName = roboInfo.RobotName;

            // The check is case-sensitive: any name containing "asura" uses the asura card.
            if (robotName.Contains("asura"))
                robotName = "asura";

            // Spaces are removed and the name lower-cased, so "Iron Fist" loads
            // "robotscards_ab/robot_bios_cards_medium/ironfist_card_0".
            robotName = robotName.Replace(" ", string.Empty);
            robotFileName = "robotscards_ab/robot_bios_cards_medium/" + robotName.Trim().ToLower() + "_card_" + 0;
        }
        else
        {
            robotFileName = "byor/robotcards/fs_opponent_card";
        }

        Texture Texture = (Texture)AssetBundles.LoadResource(robotFileName.Trim(), null, typeof(Texture));
        if (Texture != null)
        {
            robotImageTransform.GetComponent<Renderer>().material.mainTexture = Texture;
        }
        else
        {
            Debug.Log("Image Not found......!");
        }

        if (roboInfo.IsCustomRobot)
            robot_card.Find("ovelay").Find("txt_robot_name").GetComponent<SpriteText>().Text = roboInfo.CustomRobotData.CustomRobotDisplayName.ToUpper();
        else
            robot_card.Find("ovelay").Find("txt_robot_name").GetComponent<SpriteText>().Text = roboInfo.RobotName.ToUpper();

        robotImageTransform.localScale = scale;
    }

    /// <summary>
    /// Player card image: the portrait snapshot for custom robots, or the bio card named after the
    /// card transform for legends. It reads m_objPlayerRobotInfo, so that field must already hold
    /// the selected robot.
    /// </summary>
    public void SetModeSelectionBoisCardForBYOR(Transform robot_card, Vector3 scale)
    {
        Transform robotImageTransform = robot_card.Find("robot_img");
        Texture Texture = null;

        if (m_objPlayerRobotInfo.IsCustomRobot)
        {
            Texture = Utility.GetRobotSnapshot(m_objPlayerRobotInfo.CustomRobotData.CustomRobotSlot, eSnapshotType.PORTRAIT);
        }
        else
        {
            string robotFileName = "robotscards_ab/robot_bios_cards_medium/" + robot_card.name + "_card_" + 0;
            Texture = (Texture)AssetBundles.LoadResource(robotFileName.Trim(), null, typeof(Texture));
        }

        if (Texture != null)
        {
            robotImageTransform.GetComponent<Renderer>().material.mainTexture = Texture;
        }
        else
        {
            Debug.Log("Image Not found......!");
        }

        if (m_objPlayerRobotInfo.IsCustomRobot)
            robot_card.Find("ovelay").Find("txt_robot_name").GetComponent<SpriteText>().Text = m_objPlayerRobotInfo.CustomRobotData.CustomRobotDisplayName.ToUpper();
        else
            robot_card.Find("ovelay").Find("txt_robot_name").GetComponent<SpriteText>().Text = m_objPlayerRobotInfo.RobotName.ToUpper();

        robotImageTransform.localScale = scale;
    }

    /// <summary>
    /// The buff area is hidden during the forced-intro tutorial. Otherwise the player part is
    /// always shown and the opponent part only in ladder and tournament fights.
    /// </summary>
    void ShowHideTappableBuffSection()
    {
        if (Globals.CurrTutorialState == eTutorialStates.MODESEL_FORCE_INTRO)
        {
            m_transBuffSection.gameObject.SetActive(false);
        }
        else
        {
            m_transBuffSection.gameObject.SetActive(true);

            if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT || FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER)
            {
                m_transOpponentBuffSection.gameObject.SetActive(true);
                ShowOpponentSelectedBuff();
            }
            else
            {
                m_transOpponentBuffSection.gameObject.SetActive(false);
            }

            m_transPlayerBuffSection.gameObject.SetActive(true);
            ShowPlayerBuffSectionContents();
        }
    }

    /// <summary>
    /// Shows the opponent's buff as a disabled button with one icon. With no buff (INVALID) the
    /// button is hidden and the name cleared.
    /// </summary>
    void ShowOpponentSelectedBuff()
    {
        m_objOppnentBuffBtn.gameObject.SetActive(true);
        m_objOppnentBuffBtn.controlIsEnabled = false;

        // All icons are hidden first so that only the one chosen by the switch is visible.
        m_trans_opp_fullhealth.gameObject.SetActive(false);
        m_trans_opp_fullBG.gameObject.SetActive(false);
        m_trans_opp_doubledamage.gameObject.SetActive(false);
        m_trans_opp_fulldefense.gameObject.SetActive(false);

        switch (FightAnalysisData.Instance.OpponentBuff)
        {
            case eTappableBuff.INVALID:
                m_objOppnentBuffBtn.gameObject.SetActive(false);
                m_trans_opp_fullhealth.gameObject.SetActive(false);
                m_objOppBuffName.Text = string.Empty;
                break;

            case eTappableBuff.FULL_HEALTH:
                m_trans_opp_fullhealth.gameObject.SetActive(true);
                m_objOppBuffName.Text = BaseScreen.GetValueText("boost_fh");
                // For languages other than English the label size is adjusted through
                // SetTextFontSize with the same text key.
                if (BaseScreen.m_eSelectedLanguage != eLangauges.English)
                    SetTextFontSize(m_objOppBuffName, "boost_fh", 1f);
                break;

            case eTappableBuff.FULL_BATTLEGUAGE:
                m_trans_opp_fullBG.gameObject.SetActive(true);
                m_objOppBuffName.Text = BaseScreen.GetValueText("boost_fb");
                if (BaseScreen.m_eSelectedLanguage != eLangauges.English)
                    SetTextFontSize(m_objOppBuffName, "boost_fb", 1f);
                break;

            case eTappableBuff.DOUBLE_DAMAGE:
                m_trans_opp_doubledamage.gameObject.SetActive(true);
                m_objOppBuffName.Text = BaseScreen.GetValueText("boost_dd");
                if (BaseScreen.m_eSelectedLanguage != eLangauges.English)
                    SetTextFontSize(m_objOppBuffName, "boost_dd", 1f);
                break;

            case eTappableBuff.FULL_DEFENSE:
                m_trans_opp_fulldefense.gameObject.SetActive(true);
                m_objOppBuffName.Text = BaseScreen.GetValueText("boost_fd");
                if (BaseScreen.m_eSelectedLanguage != eLangauges.English)
                    SetTextFontSize(m_objOppBuffName, "boost_fd", 1f);
                break;
        }
    }

    /// <summary>
    /// Redraws the player buff button from the current buff. It is public and is also called from
    /// GiveReward after an ad boost is equipped.
    /// </summary>
    public void ShowPlayerBuffSectionContents()
    {
        m_trans_player_buy_icon.gameObject.SetActive(false);
        m_trans_player_fullhealth.gameObject.SetActive(false);
        m_trans_player_fullBG.gameObject.SetActive(false);
        m_trans_player_doubledamage.gameObject.SetActive(false);
        m_trans_player_fulldefense.gameObject.SetActive(false);

        switch (SecureData.UserData.Instance.CurrentTappableBuff)
        {
            // With no buff the buy icon and the shop header text are shown instead of a buff icon.
            case eTappableBuff.INVALID:
                m_trans_player_buy_icon.gameObject.SetActive(true);
                m_objPlayerBuffName.Text = BaseScreen.GetValueText("tappable_buff_header");
                break;

            case eTappableBuff.FULL_HEALTH:
                m_trans_player_fullhealth.gameObject.SetActive(true);
                m_objPlayerBuffName.Text = BaseScreen.GetValueText("boost_fh");
                break;

            case eTappableBuff.FULL_BATTLEGUAGE:
                m_trans_player_fullBG.gameObject.SetActive(true);
                m_objPlayerBuffName.Text = BaseScreen.GetValueText("boost_fb");
                break;

            case eTappableBuff.DOUBLE_DAMAGE:
                m_trans_player_doubledamage.gameObject.SetActive(true);
                m_objPlayerBuffName.Text = BaseScreen.GetValueText("boost_dd");
                break;

            case eTappableBuff.FULL_DEFENSE:
                m_trans_player_fulldefense.gameObject.SetActive(true);
                m_objPlayerBuffName.Text = BaseScreen.GetValueText("boost_fd");
                break;
        }

        m_objPlayerBuffBuyBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// The analytics event is sent for any sender, but the buff shop opens only when the sender's
    /// name matches the player buff button.
    /// </summary>
    void CallBackPlayerBuffButtonClicked(IUIObject obj)
    {
        if (Debug.isDebugBuild)
            Debug.Log("##################### Buff_Shop_Tapped : " + m_objMainControllerHandle.CurrentScreenName);

        if (Globals.gRGAEnable)
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Buff_Shop_Tapped", m_objMainControllerHandle.CurrentScreenName, string.Empty, string.Empty, string.Empty);

        if (obj.name == m_objPlayerBuffBuyBtn.gameObject.name)
        {
            BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.TAPPABLE_BUFF);
        }
    }

    /// <summary>
    /// Sends one fight-start event. The parameters are fight info, player, opponent, both buffs,
    /// both ranks, upgrade count, an empty field and ability, joined by ";". A mode not listed
    /// leaves the event name and parameters empty.
    /// </summary>
    void SendRGAevents()
    {
        string eventName = string.Empty;
        string eventParams = string.Empty;

        string playerRobotName;
        // A custom player robot is reported by its slot, for example "Custom_3", while a custom
        // opponent is reported by its display name in lower case.
        if (Globals.playerRobot.IsCustomRobot)
            playerRobotName = "Custom_" + Globals.playerRobot.CustomRobotData.CustomRobotSlot;
        else
            playerRobotName = Globals.playerRobot.RobotName.ToLower();

        string opponentRobotName;
        if (Globals.opponentRobot.IsCustomRobot)
            opponentRobotName = Globals.opponentRobot.CustomRobotData.CustomRobotDisplayName.ToLower();
        else
            opponentRobotName = Globals.opponentRobot.RobotName.ToLower();

        switch (FightAnalysisData.Instance.FightModePlayed)
        {
            case eGameModes.FREESPARRING:
                {
                    string fightInfo = string.Empty;
                    // In the forced-intro tutorial the event name is "FTUE" and the fight info
                    // starts with "FS_Fight_Start;".
                    if (Globals.BYORTutorialModeActive && Globals.CurrTutorialState == eTutorialStates.MODESEL_FORCE_INTRO)
                    {
                        eventName = "FTUE";
                        fightInfo = "FS_Fight_Start;";
                    }
                    else
                    {
                        eventName = "FS_Fight_Start";
                    }

                    switch (CareerScreen.eSelDifficulty)
                    {
                        // Difficulties map to labels: practice → Practice, easy → Rookie, medium →
                        // Amateur, hard → Pro. Tier 0 on easy gives "R1_Rookie".
                        case eFreeSparringDifficulty.PRACTICE:
                            fightInfo = fightInfo + "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Practice";
                            break;
                        case eFreeSparringDifficulty.EASY:
                            fightInfo = fightInfo + "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Rookie";
                            break;
                        case eFreeSparringDifficulty.MEDIUM:
                            fightInfo = fightInfo + "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Amateur";
                            break;
                        case eFreeSparringDifficulty.HARD:
                            fightInfo = fightInfo + "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Pro";
                            break;
                    }

                    string playerBuff = "NoBuff";
                    if (SecureData.UserData.Instance.CurrentTappableBuff != eTappableBuff.INVALID)
                        playerBuff = SecureData.UserData.Instance.CurrentTappableBuff.ToString();

                    // Free sparring always reports the opponent buff as "NoBuff".
                    string opponentBuff = "NoBuff";
                    string playerRank = m_objPlayerRobotInfo.MyAPS.Rank.ToString();
                    string opponentRank = m_objOpponentRobotInfo.MyAPS.Rank.ToString();

                    var param = new StringBuilder();
                    param.Append(fightInfo);
                    param.Append(";");
                    param.Append(playerRobotName);
                    param.Append(";");
                    param.Append(opponentRobotName);
                    param.Append(";");
                    param.Append(playerBuff);
                    param.Append(";");
                    param.Append(opponentBuff);
                    param.Append(";");
                    param.Append(playerRank);
                    param.Append(";");
                    param.Append(opponentRank);
                    param.Append(";");
                    param.Append(Globals.playerRobot.GetUpgradeCount().ToString());
                    param.Append(";");
                    // The empty append leaves an empty field, so this part of the string reads
                    // ";;" before the ability.
                    param.Append(string.Empty);
                    param.Append(";");
                    param.Append(Globals.playerRobot.RobotAbility.ToString());
                    eventParams = param.ToString();
                }
                break;

            case eGameModes.LADDER:
                {
                    eventName = "TA_Fight_Start";
                    // Ladder fight info uses the raw LadderFightNo: tier 1, fight 4 gives
                    // "R2_Fight_4".
                    string fightInfo = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Fight_" + FightAnalysisData.Instance.LadderFightNo.ToString();

                    string playerBuff = "NoBuff";
                    if (SecureData.UserData.Instance.CurrentTappableBuff != eTappableBuff.INVALID)
                        playerBuff = SecureData.UserData.Instance.CurrentTappableBuff.ToString();

                    string opponentBuff = "NoBuff";
                    if (FightAnalysisData.Instance.OpponentBuff != eTappableBuff.INVALID)
                        opponentBuff = FightAnalysisData.Instance.OpponentBuff.ToString();

                    string playerRank = m_objPlayerRobotInfo.MyAPS.Rank.ToString();
                    string opponentRank = m_objOpponentRobotInfo.MyAPS.Rank.ToString();

                    var param = new StringBuilder();
                    param.Append(fightInfo);
                    param.Append(";");
                    param.Append(playerRobotName);
                    param.Append(";");
                    param.Append(opponentRobotName);
                    param.Append(";");
                    param.Append(playerBuff);
                    param.Append(";");
                    param.Append(opponentBuff);
                    param.Append(";");
                    param.Append(playerRank);
                    param.Append(";");
                    param.Append(opponentRank);
                    param.Append(";");
                    param.Append(Globals.playerRobot.GetUpgradeCount().ToString());
                    param.Append(";");
                    param.Append(string.Empty);
                    param.Append(";");
                    param.Append(Globals.playerRobot.RobotAbility.ToString());
                    eventParams = param.ToString();
                }
                break;

            case eGameModes.TOURNAMENT:
                {
                    eventName = "Ch_Fight_Start";
                    // Tournament fight info uses the zero-based selected fight + 1, and the
                    // opponent buff comes from the tournament's current fight rather than
                    // FightAnalysisData.
                    string fightInfo = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Fight_" + (Tournament.Instance.SelectedTournamentFight + 1).ToString();

                    string playerBuff = "NoBuff";
                    if (SecureData.UserData.Instance.CurrentTappableBuff != eTappableBuff.INVALID)
                        playerBuff = SecureData.UserData.Instance.CurrentTappableBuff.ToString();

                    string opponentBuff = "NoBuff";
                    if (Tournament.Instance.GetCurrentFightAITappableBuff() != eTappableBuff.INVALID)
                        opponentBuff = Tournament.Instance.GetCurrentFightAITappableBuff().ToString();

                    string playerRank = m_objPlayerRobotInfo.MyAPS.Rank.ToString();
                    string opponentRank = m_objOpponentRobotInfo.MyAPS.Rank.ToString();

                    var param = new StringBuilder();
                    param.Append(fightInfo);
                    param.Append(";");
                    param.Append(playerRobotName);
                    param.Append(";");
                    param.Append(opponentRobotName);
                    param.Append(";");
                    param.Append(playerBuff);
                    param.Append(";");
                    param.Append(opponentBuff);
                    param.Append(";");
                    param.Append(playerRank);
                    param.Append(";");
                    param.Append(opponentRank);
                    param.Append(";");
                    param.Append(Globals.playerRobot.GetUpgradeCount().ToString());
                    param.Append(";");
                    param.Append(string.Empty);
                    param.Append(";");
                    param.Append(Globals.playerRobot.RobotAbility.ToString());
                    eventParams = param.ToString();
                }
                break;
        }

        RalletecMobileAnalyticsManager.getInstance().SendEvent(eventName, eventParams, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// In the forced-intro tutorial the back key asks to quit the app, unless the app is pinned.
    /// Otherwise a toggle in state 0 is set back to 1, and any other case returns to the career
    /// screen.
    /// </summary>
    public void HandleBackKey()
    {
        if (Globals.BYORTutorialModeActive && Globals.CurrTutorialState == eTutorialStates.MODESEL_FORCE_INTRO)
        {
            if (AndroidNativeManager.IsAppInPinnedMode())
                return;

            ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, BaseScreen.GetValueText("exit_confirmation_title"), BaseScreen.GetValueText("exit_confirmation_txt"), null, CallbackExitConfirmation);
        }
        else if (m_btnInfo != null && m_btnInfo.GetToggleState() == 0)
        {
            m_btnInfo.SetToggleState(1, true);
        }
        else
        {
            m_objMainControllerHandle.ShowScreen(GetBackScreenName(), true);
        }
    }

    /// <summary>
    /// "yes_button" quits the app; "no_button" and "popup_close_btn" only close the popup, and any
    /// other name does nothing.
    /// </summary>
    void CallbackExitConfirmation(IUIObject obj)
    {
        switch (obj.name)
        {
            case "yes_button":
                Application.Quit();
                break;

            case "no_button":
            case "popup_close_btn":
                ClosePopUpMessage();
                break;
        }
    }

    /// <summary>
    /// Compares both robots' ranks after adjusting Power by the element bonus. It returns 0.5 when
    /// the ranks are equal, less when the player is stronger (down to 0) and more when the opponent
    /// is stronger (up to 1).
    /// </summary>
    float GetPointerValue(RobotInfo playerInfo, RobotInfo oppInfo)
    {
        float pointerValue;
        float[] fRPS = RPSsystem.Instance.GetRPSDamagePercent(playerInfo, oppInfo);
        Debug.Log("RPS Player : " + fRPS[0] + " Opponent : " + fRPS[1]);

        // Power is raised by its RPS percentage before the rank is computed: power 200 with a 10
        // percent bonus becomes 220.
        int playerRank = new APS(playerInfo.MyAPS.Armor, playerInfo.MyAPS.Power + playerInfo.MyAPS.Power * fRPS[0] / 100f, playerInfo.MyAPS.Speed).Rank;
        int opponentRank = new APS(oppInfo.MyAPS.Armor, oppInfo.MyAPS.Power + oppInfo.MyAPS.Power * fRPS[1] / 100f, oppInfo.MyAPS.Speed).Rank;

        if (playerRank > opponentRank)
        {
            // The gap is divided by the weaker rank and halved: player 120 against 100 gives
            // 20/100 = 0.2, so 0.5 - 0.1 = 0.4.
            pointerValue = (float)(playerRank - opponentRank) / (float)opponentRank;
            pointerValue = 0.5f - pointerValue / 2f;
            if (pointerValue < 0f)
                pointerValue = 0f;
        }
        else if (playerRank < opponentRank)
        {
            // Player 100 against 150 gives 50/100 = 0.5, so 0.5 + 0.25 = 0.75; player 50 against
            // 150 gives 2, so 1.5, which is clamped to 1.
            pointerValue = (float)(opponentRank - playerRank) / (float)playerRank;
            pointerValue = 0.5f + pointerValue / 2f;
            if (pointerValue > 1f)
                pointerValue = 1f;
        }
        else
        {
            pointerValue = 0.5f;
        }

        return pointerValue;
    }

    /// <summary>
    /// Saves this screen as the origin before opening the upgrade screen; ShowScreen clears the
    /// marker on return.
    /// </summary>
    void CalllbackUpgradeBtnClicked(IUIObject obj)
    {
        Globals.LastScreenInfo.NameNavigateFromScreen = "ByorPrefightScreen";
        m_objMainControllerHandle.ShowScreen("upgrade_internal_parts_new", true);
    }

    /// <summary>
    /// Second stage of the meter: it tweens from -180 back to -m_pointerValue. It then calls
    /// RemoveOnFinished with a new EventDelegate wrapping itself.
    /// </summary>
    public void RotatePointer()
    {
        m_PointerRotationTween.enabled = true;
        m_PointerRotationTween.ResetToBeginning();
        m_PointerRotationTween.from = new Vector3(0f, 0f, -180f);
        m_PointerRotationTween.to = new Vector3(0f, 0f, -m_pointerValue);
        m_PointerRotationTween.PlayForward();
        m_PointerRotationTween.RemoveOnFinished(new EventDelegate(RotatePointer));
    }

    /// <summary>
    /// Plays the tap sound, optionally logs the click with the fight details, then opens the
    /// element comparison popup.
    /// </summary>
    void CallbackElementIconClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        if (Globals.gRGAEnable)
        {
            Globals.SendRGA("RPS_Comparison_PopUp", FightAnalysisData.Instance.FightModePlayed.ToString(), Globals.GetFightDetailsForRGA(), "Clicks",
                            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.RPS_COMPARISON_POPUP);
    }

    /// <summary>
    /// Makes the record-state button active and passes it to BeOpaque with zero arguments, then
    /// sets the recording flag that ShowScreen clears.
    /// </summary>
    void CallbackRecordingBtnClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        m_btnRecordState.gameObject.SetActive(true);
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_btnRecordState.transform, 0f, 0f);

        m_bIsRecordingEnabled = true;
    }
}
