/*
 * Shows the selected robot as fully upgraded: its name, its current rank, the rank of its Base
 * upgrade stage in the league matching the current tournament tier, and its card image on two
 * thumbnails. Start caches child widgets by path and wires the upgrade and close buttons.
 * ShowScreen activates the popup and refreshes every text and image. Upgrade hides the popup and,
 * only for robots that are not custom, opens the internal parts upgrade screen; close just hides
 * it.
 */
using UnityEngine;

public class FullUpgradeLegendPopup : PopupMessageScreen
{
    MainController m_objMainControllerHandle = null;
    UIButton m_objUpgradeButton;
    UIButton m_objCloseButton;
    UIButton m_objLeftThumbnailButton;
    UIButton m_objRightThumbnailButton;
    SpriteText m_objUpgradeText;
    SpriteText m_objUpgradeLegendHeaderText;
    SpriteText m_objRobotNameText;

    SpriteText rank_value1_text;
    SpriteText rank_value2_text;

    SpriteText information_text;

    void Start()
    {
        base.Start();
        GetAllHandler();
        InitScreen();
    }

    void Update()
    {
    }

    void GetAllHandler()
    {
        /// get MainControllerHandle
        if (m_objMainControllerHandle == null)
        {
            m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
        }

        /// get Action Buttons handle
        m_objCloseButton = m_CM.Find("popup_bg_header/popup_close_btn").GetComponent<UIButton>();

        /// get Upgrade Legend Header text handle
        m_objUpgradeLegendHeaderText = m_CM.Find("popup_bg_header/popup_header_text").GetComponent<SpriteText>();

        /// get Robot name Text handle
        m_objRobotNameText = m_CM.Find("robot_name_text").GetComponent<SpriteText>();


        /// get Upgrade Button and text handle
        m_objUpgradeButton = m_CM.Find("upgrade_button").GetComponent<UIButton>();
        m_objUpgradeText = Utility.FindTransform(m_objUpgradeButton.transform, "upgrade_text").GetComponent<SpriteText>();

        /// get Robot stats text handle
        rank_value1_text = m_CM.Find("rank_value1_text").GetComponent<SpriteText>();
        rank_value2_text = m_CM.Find("rank_value2_text").GetComponent<SpriteText>();
        information_text = m_CM.Find("information_text").GetComponent<SpriteText>();

        /// get Robot Thumbnail
        m_objLeftThumbnailButton = m_CM.Find("left_thumbnail").GetComponent<UIButton>();
        m_objRightThumbnailButton = m_CM.Find("right_thumbnail").GetComponent<UIButton>();
    }

    void InitScreen()
    {
        m_objUpgradeButton.SetValueChangedDelegate(OnUpgradeButtonClicked);
        m_objCloseButton.SetValueChangedDelegate(OnCloseButtonClicked);
    }

    void HideObjects()
    {
    }

    void UnHideObjects()
    {
    }

    public void OnUpgradeButtonClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        m_objMainControllerHandle.HideCustomPopUp(ePopupType.FULL_UPGRADE_LEGEND_POPUP);

        // For a custom robot the popup just closes and no upgrade screen opens.
        if (!SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
            m_objMainControllerHandle.ShowScreen("upgrade_internal_parts_new", true);


    }

    public void OnCloseButtonClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.FULL_UPGRADE_LEGEND_POPUP);
    }

    public void ShowScreen()
    {
        this.transform.gameObject.SetActive(true);
        UpdateScreen();
    }

    public void UpdateScreen()
    {
        m_objUpgradeText.Text = BaseScreen.GetValueText("upgrade_text");

        m_objUpgradeLegendHeaderText.Text = BaseScreen.GetValueText("full_upgrade_legend_title_text");

        m_objRobotNameText.Text = SecureData.UserData.Instance.SelectedRobot.RobotName.ToUpper();

        // The rank symbol is joined straight to the rank with no space, and the same goes for the
        // second rank below.
        rank_value1_text.Text = Globals.RANK_SYMBOL + SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank;
        information_text.Text = BaseScreen.GetValueText("full_upgrade_legend_information_text");

        // The tournament's current progressed tier is cast straight to eLeague, so tier numbers
        // and league values must line up.
        eLeague robotLeague = (eLeague)Tournament.Instance.CurrentProgressedTier;
        string rank2 = CRobotsInfo.Instance.GetRobotAPS(SecureData.UserData.Instance.SelectedRobot.RobotName, robotLeague,
                                                       eUpgradeStage.Base).Rank.ToString();
        rank_value2_text.Text = Globals.RANK_SYMBOL + rank2;

        UpdateRobotImage();

        BaseScreen.ChangSpriteTextObject(this.transform.gameObject);
    }

    void UpdateRobotImage()
    {
        // The card name is the robot name plus "_card_0", inside the medium bios card folder of
        // the asset bundle.
        string CardPath = "robotscards_ab/robot_bios_cards_medium/" + SecureData.UserData.Instance.SelectedRobot.RobotName + "_card_0";
        Texture ThumbnailTexture = (Texture)AssetBundles.LoadResource(CardPath, null, typeof(Texture));
        // Both thumbnails get the same texture. If the load returns null, their previous textures
        // stay.
        if (ThumbnailTexture != null)
        {
            m_objLeftThumbnailButton.GetComponent<Renderer>().material.SetTexture("_MainTex", ThumbnailTexture);
            m_objRightThumbnailButton.GetComponent<Renderer>().material.SetTexture("_MainTex", ThumbnailTexture);
        }
    }

    public void HideScreen()
    {
        this.transform.gameObject.SetActive(false);
    }
}
