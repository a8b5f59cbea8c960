using System;
using System.Collections.Generic;
using UnityEngine;

public partial class NewUpgradeScreen : PopupMessageScreen, IScreen
{
    /// <summary>
    /// These values take implicit numbers from 0 upward and are saved as ints by UpgradeTutState.
    /// Reordering or inserting members in the middle would make saved progress decode to a
    /// different state. Append new states just before TUTORIAL_COMPLETE only if old saves can still
    /// map correctly.
    /// </summary>
#if REPEAT_COPY // built from NewUpgradeScreen.Abilities.cs
    public enum UPGRADE_TUORIAL_STATES {
        NONE = 0, //Screen Never Ran Tutorial
        INTRO_POPUP_SHOWN, //GS Intro Pop-Up Shown
        EXPLAIN_UPGRADE_ALL_PANEL, //GS explaining Upgrade All Panel
        CTA_BTN_CLICKED, //GS Waiting for CTA Btn Click
        TAP_TO_CONTINUE, //GS Waiting on Tap to Continue Button Click
        TUTORIAL_COMPLETE, //Player has completed Upgrade Tutorial
    }
#endif

	private MainController m_objMainControllerHandle;
    /// <summary>
    /// This is an int rather than a bool. 0 means the intro pop-up has not been recorded as shown
    /// for this instance.
    /// </summary>
    private int m_boolIntroPopUpShown = 0;

	UIRadioBtn m_objRadioBtnMB;
	UIRadioBtn m_objRadioBtnMF;
	UIRadioBtn m_objRadioBtnPC;
	UIRadioBtn m_objRadioBtnCool;
	UIRadioBtn m_objRadioBtnHyd;
	
	UIButton m_objBtnMB;
	UIButton m_objBtnMF;
	UIButton m_objBtnPC;
	UIButton m_objBtnCool;
	UIButton m_objBtnHyd;

    UIButton m_objIncrementedArrow_LT;
    UIButton m_objIncrementedArrow_LEGEND_PANEL;
    UIButton m_objIncrementedArrow_PART_PANEL;
    UIButton m_objIncrementedArrow_FULLUPGRADE_PANEL;

	eUpgradeStage CurrentVersionToDisplay;

    /// <summary>
    /// This is static, so the robot chosen here outlives any one screen instance. It stays set
    /// until code assigns it again or sets it back to null.
    /// </summary>
    public static PlayerRobotInfo UpgradeRobot = null;
	/// <summary>
	/// The array holds five flags, matching the five per-part radio buttons and buttons above and
	/// the five-entry m_FullUpgradeDiscount. Indexing either array at 5 or beyond throws
	/// IndexOutOfRangeException.
	/// </summary>
	private bool[] m_bIsDeliveryTimerShowingdd = new bool[5] ;
    /// <summary>
    /// The delivery time starts at zero, so no delivery time is pending until one is assigned.
    /// </summary>
    private System.TimeSpan m_objTimeForDelivery = System.TimeSpan.Zero;

	/// <summary>
	/// INVALID marks that no part is equipped yet.
	/// </summary>
	eRobotInternalParts eCurrentlyEquippedPart = eRobotInternalParts.INVALID;

	APS CurrentAPS;
	APS ProjectedAPS;

    UnityEngine.Camera m_camUpgrade;
	UnityEngine.Camera m_camGUI;

    float m_fSelectorRotateSpeedDegrees;

	UnityEngine.Transform m_objLogoSection;
	UnityEngine.Transform m_objRobotLogo;

    UnityEngine.Transform m_transUpgradeImage;
    UnityEngine.Transform m_transUpgradeImageSpawnPoint;

    /// <summary>
    /// Both indices are static and shared by every instance of the screen. Their values carry over
    /// when the screen is closed and reopened.
    /// </summary>
    public static int m_iIndex;
	static int m_iSubIndex;

    bool m_bIsDeliveryTimerShowing = false;

	bool m_bIsPartEquippedNow = false;

	const float fUpgradeEquippedShowDuration = 0.0f;
	float m_fUpgradeEquippedShowTimer;

    //Full Upgrade Button for All CTA
    SpriteText m_objFullUpgradeText;
    SpriteText m_objDiscountText;
    bool m_bEnableFullUpgradeBtn = false;
    UnityEngine.Vector3 m_vect3_CoolentPos;

	#region pricing section variables
	UnityEngine.Transform m_transPricingSection;
	bool bIsPricingSectionActive = false;
    bool bIsFullUpgradePricingSectionActive = false;
    /// <summary>
    /// This holds one discount value per slot, and every slot starts at 0. Anything read before it
    /// is filled therefore shows no discount.
    /// </summary>
    float[] m_FullUpgradeDiscount = new float[5];
    #endregion

    SpriteText m_objRobotName;
    SpriteText m_objCurrentRank;
    SpriteText m_objProjRank;

	#region special variables
    GameObject m_goSpecialGrp;
    SpriteText sp_title;
    UIButton sp2_btn;
    SpriteText sp2_desc;
    UIButton sp3_btn;
    SpriteText sp3_desc;
	UIButton sp_max_btn;
    UIButton sp_max_img;
    SpriteText sp_max_desc;
    UnityEngine.Transform m_transSPAbilitySection;
    UnityEngine.Transform m_transAbilitySection;
    UIButton m_btnAbilitySel;
    UIRadioBtn m_btnSP;
    UIRadioBtn m_btnAbility;
    SpriteText m_txtLSUnlock;
    SpriteText m_txtSWUnlock;
    SpriteText m_txtEncoreUnlock;
    UIRadioBtn m_btnLSState;
    UIRadioBtn m_btnSWState;
    UIRadioBtn m_btnEncoreState;
    UnityEngine.Transform m_transByorParts;
	bool m_FullUpgradePanelActive = false;

	#endregion

    UIStateToggleBtn m_btnInfo;
	#region legend panel variables
    UnityEngine.Transform m_transLegendPanel;
    SpriteText legend_name;
    SpriteText legend_stage;
    SpriteText legend_rank;
    SpriteText legend_diff_rank;
    UIButton legend_buy_arrow;
    UIButton legend_skip_arrow;
    UnityEngine.Transform legend_progress_bar;

    #region ...pricing section
    UIButton legend_fullUpgrade_pricing;
    SpriteText legend_fullUpgrade_desc_txt;    
    UnityEngine.Transform legend_upgrade_pricing;
    UnityEngine.Transform legend_transform_pricing;
    UnityEngine.Transform legend_skipTime_pricing;
    #endregion
	UnityEngine.Transform legend_max_reached;
    UIButton legend_silver_upgrade;
    SpriteText legend_silver_upgrade_value;
    UIButton legend_gold_upgrade;
    SpriteText legend_gold_upgrade_value;
    SpriteText legend_del_time_text;
    SpriteText legend_or_text;
    UIButton legend_PlayVideoBtn;

    UIButton legend_shards_transform;
    UIButton legend_silver_transform;
    SpriteText legend_silver_transform_value;
    UIButton legend_gold_transform;
    SpriteText legend_gold_transform_value;
    SpriteText legend_transform_curr_rank;
    SpriteText legend_transform_next_rank;
	SpriteText legend_unlock_next_stage_text;

    UIButton legend_gold_skip;
    SpriteText legend_gold_skip_value;
    SpriteText legend_time_countdown;
    SpriteText legend_time_text;

    SpriteText legend_ability_text;

	#endregion

	#region part panel variables
    UnityEngine.Transform m_transPartPanel;
    SpriteText robot_name;
    SpriteText part_name;
    UnityEngine.Transform part_info;
    SpriteText part_badge;
    SpriteText part_stage;
    UIButton part_icon;
    SpriteText part_rank;
    SpriteText part_diff_rank;
    UIButton part_buy_arrow;
    UIButton part_skip_arrow;
    UnityEngine.Transform part_progress_bar;

    #region ...pricing section
    UIButton part_fullUpgrade_pricing;
    SpriteText part_fullUpgrade_desc_txt;
    UnityEngine.Transform part_upgrade_pricing;
    UnityEngine.Transform part_transform_pricing;
    UnityEngine.Transform part_skipTime_pricing;
    #endregion
    UnityEngine.Transform part_max_reached;
	UIButton m_btnShowElement;
    UIButton m_btnClose;

    UnityEngine.Transform m_transPartElementalSection;
    UIRadioBtn m_btnFireThumb;
    UIRadioBtn m_btnDarkmatterThumb;
    UIRadioBtn m_btnElectricThumb;
    UIRadioBtn m_btnIceThumb;
    /// <summary>
    /// NONE means no element has been chosen on the elemental section yet.
    /// </summary>
    eElement eSelElement = eElement.NONE;

	#endregion

	#region full upgrade panel variables
    UnityEngine.Transform m_TransFullUpgradePanel;
    SpriteText m_FullUpgradeText;
    UIStateToggleBtn m_DiscountTag;
    SpriteText FullUpgradeDiscountText;
    SpriteText m_FullUpgradePartRank;
    SpriteText m_FullUpgradePartDiffRank;
    UIButton m_FullUpgradeBtn;
    SpriteText m_FullUpgradeBtnText;
    UIButton m_FullUpgradePanelCloseBtn;
	#endregion

    /// <summary>
    /// These five six-slot arrays are parallel. The same index in each refers to the same selector
    /// entry, so they must always be resized and filled together. An index of 6 or more throws.
    /// </summary>
    UIRadioBtn[] m_seletion = new UIRadioBtn[6];    
    UIStateToggleBtn[] m_leagueBg = new UIStateToggleBtn[6];
    UIButton[] m_robot_img = new UIButton[6];
    SpriteText[] m_part_rank = new SpriteText[6];
    SpriteText[] m_upgrade_stage = new SpriteText[6];

	eBodyPartType prevPart;

	/// <summary>
	/// The left and right positions mirror each other at ±2.25 on x. All three share z = -1 so they
	/// stay in front of content at z = 0.
	/// </summary>
	UnityEngine.Vector3 centreBtnPos = new UnityEngine.Vector3(0.0f, 0.0f, -1.0f);
    UnityEngine.Vector3 leftBtnPos = new UnityEngine.Vector3(-2.25f, 0.0f, -1.0f);
    UnityEngine.Vector3 rightBtnPos = new UnityEngine.Vector3(2.25f, 0.0f, -1.0f);

    /// <summary>
    /// These mirror the button positions above, raised by 0.53 on y for the part panel layout.
    /// </summary>
    UnityEngine.Vector3 centrePartBtnPos = new UnityEngine.Vector3(0.0f, 0.53f, -1.0f);
    UnityEngine.Vector3 leftPartBtnPos = new UnityEngine.Vector3(-2.25f, 0.53f, -1.0f);
    UnityEngine.Vector3 rightPartBtnPos = new UnityEngine.Vector3(2.25f, 0.53f, -1.0f);

    /// <summary>
    /// These sit at z = -0.5, behind the buttons at z = -1 and in front of content at z = 0.
    /// </summary>
    UnityEngine.Vector3 part_del_time_left_pos = new UnityEngine.Vector3(-2.3f, 2.08f, -0.5f);
    UnityEngine.Vector3 part_del_time_center_pos = new UnityEngine.Vector3(0.0f, 2.08f, -0.5f);

	/// <summary>
	/// This clip name is matched by string, so it must equal the animation clip's name exactly,
	/// including case.
	/// </summary>
	string UpgradePreviewClipname = "upgradepreview";

	int UPGRADE_REWARD_AMT = 500;

    #region Other
    TweenPosition m_objTweenAnim;
	UIButton part_silver_upgrade;
    UIButton part_gold_upgrade;
    SpriteText part_del_time_text;
    SpriteText part_or_text;
    UIButton part_PlayVideoBtn;

    UIButton m_btnUpgradeByModule;
    UIButton m_btnUpgradeByModuleSilver;

    UIButton part_silver_transform;
    SpriteText part_silver_transform_value;
    UIButton part_gold_transform;
    SpriteText part_gold_transform_value;

    UIButton m_btnSilverCore;

    SpriteText m_txtSilverTransCost;
    SpriteText m_txtShardsTransCost;

    UIButton m_btnTransCard;

    UIStateToggleBtn curr_league_bg;
    UIButton curr_part_img;
    SpriteText curr_part_rank;
    SpriteText curr_part_upgrade_text;
    SpriteText curr_part_cat_text;
    SpriteText curr_part_league_symbol;

    UIStateToggleBtn next_league_bg;
    UIButton next_part_img;
    SpriteText next_part_rank;
    SpriteText next_part_upgrade_text;
    SpriteText next_part_cat_text;
    SpriteText next_part_league_symbol;
    SpriteText part_transform_text;
    UIButton part_gold_skip;
    SpriteText part_gold_skip_value;
    SpriteText part_time_countdown;
    SpriteText part_time_text;

    
    UIButton m_btnAnnouncement;
    #endregion

    Transform StartTrailEffect;

	bool bisFromInstantDelivery = false;

	UnityEngine.Vector3 m_v3StageSectionPos;
    UnityEngine.Vector3 m_v3PreviewBtnPos;

	UnityEngine.Transform m_transArmour;
    UnityEngine.Transform m_transBgAps;
    UnityEngine.Transform m_transPower;
    UnityEngine.Transform m_transSpeed;

	UnityEngine.Transform m_transPartPricingArea;

    UIStateToggleBtn m_objPartImage;

    CameraRotationController m_objCameraRotation;

	bool isGateAnimstart;
    eRobotStage m_prevstage;

    bool isUpgradePreviewAnimstart;
    UnityEngine.Vector3 StartCamPos;

    float m_timeToUpdateprogress;

	/// <summary>
	/// This is static, so the stored camera position is kept between instances of the screen.
	/// </summary>
	public static UnityEngine.Vector3 m_UpgradeCamPos;
    /// <summary>
    /// These x offsets place the pricing and buy sections. They differ by 0.11 so the two sit
    /// slightly apart.
    /// </summary>
    Vector3 PricingPositionVector = new Vector3(-9.16f, 0, 0);
    Vector3 BuyPositionVector = new Vector3(-9.05f, 0, 0);

    #region Tutorial Variables

    /// <summary>
    /// Tutorial progress is stored in CustomPlayerPref under "Upgrade_State" as the enum's integer
    /// value. It survives reopening the screen. A missing key reads as NONE, so a player who never
    /// started the tutorial and a cleared preference look the same.
    /// </summary>
    public static UPGRADE_TUORIAL_STATES UpgradeTutState {
        get {
            if (CustomPlayerPref.HasKey("Upgrade_State")) {
                return (UPGRADE_TUORIAL_STATES)CustomPlayerPref.GetInt("Upgrade_State");
            } else {
                return UPGRADE_TUORIAL_STATES.NONE;
            }
        }
        set { CustomPlayerPref.SetInt("Upgrade_State", (int)value, true); }
    }

    UnityEngine.Transform m_transOverlayBg;
    UnityEngine.Transform m_transTutorialIntro;
    UnityEngine.Transform m_transTutorialCommonPopup;
    SpriteText m_objTapToContText;
    SpriteText m_objIntroTapToContText;
    SpriteText m_objCommonTapToContText;
    UnityEngine.Transform m_transSP2Indicator;

    bool bStopSkipCTA = false;
    bool bStopBuyCTA = false;

    COwnedRobot m_robot_timer;

    List<UpgradeReward> lstUpgradeRewards;

    #endregion
}
