/*
 * Shows a robot duplication popup with three sections under one root. The robot section compares
 * the owned card with its converted card. After the convert button, the popup shows either an IAP
 * section, when the duplicate yields coins, or a reward section, when it yields element modules.
 * All displayed data comes from Globals.objDuplicateRoboInfo, which has to be filled before
 * ShowScreen is called. Start finds the handlers and wires the buttons, ShowScreen opens the robot
 * section, and the convert callback swaps to a result section. Closing clears
 * Globals.bIsRobotDuplicated and asks each UI controller found in the scene to hide this popup
 * type.
 */
using UnityEngine;
using System;

public class RobotDuplicationPopUp : PopupMessageScreen
{
    #region PRIVATE_VARIABLES
    /// <summary>
    /// Controller handles are looked up by GameObject name in GetAllHandler; any of them stays null
    /// when that object is not in the current scene, so every use is null-checked.
    /// </summary>
    private MainController m_objMainControllerHandle = null;
    private TagUIController m_objTagUIControlerHandle = null;
    private LiveEventsUIController m_objLiveEventsController = null;
    private PVPUIController m_objPVPUIController = null;
    private InAppController m_objInAppController = null;

    // Convert Section
    private UIButton m_Convertbtn = null;
    /// <summary>
    /// Hidden in GetAllHandler, yet InitScreen still registers OkClosePopup on it.
    /// </summary>
    private UIButton m_CloseBtn = null;
    /// <summary>
    /// Glow behind the module image, tinted per element in UpdateModulesOrCoinsInfo.
    /// </summary>
    private UIButton m_modules_glow = null;
    private Transform m_transRewardSection = null;
    private Transform m_transIAPSection = null;
    private Transform m_transRobotSection = null;
    /// <summary>
    /// Card roots are searched again on every update call and keep whichever section was searched
    /// last, since the right card is looked up under the robot, IAP or reward section.
    /// </summary>
    private Transform m_transLeftRobotSection = null;
    private Transform m_transRightRobotSection = null;
    private Transform m_transModulesSection = null;
    private SpriteText m_transHeaderText = null;
    #endregion

    #region INTERFACE_METHODS
    /// <summary>
    /// GetAllHandler must run before InitScreen, because InitScreen registers delegates on the
    /// buttons that GetAllHandler finds.
    /// </summary>
    private void Start()
    {
        base.Start();
        GetAllHandler();
        InitScreen();
    }
    #endregion

    #region UI_BUTTON_CALLBACKS

    // Get Handler
    public void GetAllHandler()
    {
        // A missing scene object is tolerated here: the field simply keeps null.
        GameObject objMainCont = GameObject.Find("MainUIController");
        if (objMainCont != null)
        {
            m_objMainControllerHandle = objMainCont.GetComponent<MainController>();
        }

        GameObject objTagUIControler = GameObject.Find("TagUIController");
        if (objTagUIControler != null)
        {
            m_objTagUIControlerHandle = objTagUIControler.GetComponent<TagUIController>();
        }

        objMainCont = GameObject.Find("LiveEventsUIController");
        if (objMainCont != null)
        {
            m_objLiveEventsController = objMainCont.GetComponent<LiveEventsUIController>();
        }

        objMainCont = GameObject.Find("PVPUIController");
        if (objMainCont != null)
        {
            m_objPVPUIController = objMainCont.GetComponent<PVPUIController>();
        }

        objTagUIControler = GameObject.Find("InAppUIController");
        if (objTagUIControler != null)
        {
            m_objInAppController = objTagUIControler.GetComponent<InAppController>();
        }

        // These section lookups have no null check, so the prefab under m_CM must contain all
        // three. They start hidden until ShowScreen or the convert callback turns one on.
        m_transRewardSection = Utility.FindTransform(m_CM, "RewardSection");
        m_transIAPSection = Utility.FindTransform(m_CM, "IAPSection");
        m_transRobotSection = Utility.FindTransform(m_CM, "RobotSection");
        m_transRewardSection.gameObject.SetActive(false);
        m_transIAPSection.gameObject.SetActive(false);
        m_transRobotSection.gameObject.SetActive(false);

        m_transHeaderText = Utility.FindTransform(m_CM, "robot_dup_header_text").GetComponent<SpriteText>();

        // Both result sections own an ok_btn with the same callback, so either one ends the popup
        // the same way.
        UIButton okBtn = Utility.FindTransform(m_transIAPSection, "ok_btn").GetComponent<UIButton>();
        okBtn.SetValueChangedDelegate(CallbackOkBtnClicked);

        okBtn = Utility.FindTransform(m_transRewardSection, "ok_btn").GetComponent<UIButton>();
        okBtn.SetValueChangedDelegate(CallbackOkBtnClicked);


        m_CloseBtn = Utility.FindTransform(m_CM, "popup_close_btn").GetComponent<UIButton>();
        m_CloseBtn.gameObject.SetActive(false);
        m_Convertbtn = Utility.FindTransform(m_CM, "convert_btn").GetComponent<UIButton>();
        m_modules_glow = Utility.FindTransform(m_CM, "modules_glow").GetComponent<UIButton>();

    }

    private void InitScreen()
    {
        m_Convertbtn.SetValueChangedDelegate(CallbackConvertBtnClicked);
        m_CloseBtn.SetValueChangedDelegate(OkClosePopup);
    }

    /// <summary>
    /// Activates the root and the robot section, refreshes sprite text through BaseScreen, then
    /// fills both comparison cards.
    /// </summary>
    public void ShowScreen()
    {
        this.transform.gameObject.SetActive(true);
        m_transRobotSection.gameObject.SetActive(true);
        BaseScreen.ChangSpriteTextObject(this.transform.gameObject);
        UpdateScreen();
    }

    public void UpdateScreen()
    {
        UpdateOwnedRobotInfo(m_transRobotSection);
        UpdateTransformedRobotInfo(m_transRobotSection);
    }

    /// <summary>
    /// Fills the left card from the current league and rank. For the ELEMENTAL league the icon
    /// shows the robot's element symbol instead of a league symbol. A robot named X loads
    /// robotscards_ab/robot_bios_cards_medium/X_card_0; when loading returns null, the previous
    /// texture stays on the card.
    /// </summary>
    public void UpdateOwnedRobotInfo(Transform transRobotCard)
    {

        m_transLeftRobotSection = Utility.FindTransform(transRobotCard, "left_robot_card");
        Transform transForImage = Utility.FindTransform(m_transLeftRobotSection, "robot_img");

        Texture txe2D = null;

        SpriteText robotName = Utility.FindTransform(m_transLeftRobotSection, "robot_name").GetComponent<SpriteText>();

        SpriteText league_text = Utility.FindTransform(m_transLeftRobotSection, "league_icon").GetComponent<SpriteText>();
        SpriteText rank_text = Utility.FindTransform(m_transLeftRobotSection, "rank_left").GetComponent<SpriteText>();

        eLeague tmpLeague = Globals.objDuplicateRoboInfo.m_eCurrentLeague;
        if (tmpLeague == eLeague.ELEMENTAL)
        {
            league_text.Text = Globals.GetElementSymbol(Globals.objDuplicateRoboInfo.m_eElementType);
        }
        else
        {
            league_text.Text = Globals.GetLeagueSymbol(tmpLeague);
        }
        // Rank gets a "* " prefix, e.g. rank 4 is shown as "* 4".
        rank_text.Text = "* " + Globals.objDuplicateRoboInfo.m_iCurrentRank.ToString();

        string sRobotPath = "robotscards_ab/robot_bios_cards_medium/" + Globals.objDuplicateRoboInfo.m_sRobotName + "_card_0";
        txe2D = (Texture)AssetBundles.LoadResource(sRobotPath, null, typeof(Texture));
        robotName.Text = Globals.objDuplicateRoboInfo.m_sRobotName.ToUpper();
        if (txe2D != null)
        {
            transForImage.GetComponent<Renderer>().material.SetTexture("_MainTex", txe2D);
        }

    }

    /// <summary>
    /// Works like UpdateOwnedRobotInfo for the right card, but uses the next league and next rank;
    /// the same card texture is loaded for both sides. Because it is also called with the IAP or
    /// reward section as parent, those sections need their own right_robot_card child.
    /// </summary>
    public void UpdateTransformedRobotInfo(Transform transRobotCard)
    {

        m_transRightRobotSection = Utility.FindTransform(transRobotCard, "right_robot_card");
        Transform transForImage = Utility.FindTransform(m_transRightRobotSection, "robot_img");

        Texture txe2D = null;

        SpriteText robotName = Utility.FindTransform(m_transRightRobotSection, "robot_name").GetComponent<SpriteText>();

        SpriteText league_text = Utility.FindTransform(m_transRightRobotSection, "league_icon").GetComponent<SpriteText>();
        SpriteText rank_text = Utility.FindTransform(m_transRightRobotSection, "rank_right").GetComponent<SpriteText>();

        eLeague tmpLeague = Globals.objDuplicateRoboInfo.m_eNextLeague;
        if (tmpLeague == eLeague.ELEMENTAL)
        {
            league_text.Text = Globals.GetElementSymbol(Globals.objDuplicateRoboInfo.m_eElementType);
        }
        else
        {
            league_text.Text = Globals.GetLeagueSymbol(tmpLeague);
        }
        rank_text.Text = "* " + Globals.objDuplicateRoboInfo.m_iNextRank.ToString();
        string sRobotPath = "robotscards_ab/robot_bios_cards_medium/" + Globals.objDuplicateRoboInfo.m_sRobotName + "_card_0";
        txe2D = (Texture)AssetBundles.LoadResource(sRobotPath, null, typeof(Texture));
        robotName.Text = Globals.objDuplicateRoboInfo.m_sRobotName.ToUpper();
        if (txe2D != null)
        {
            transForImage.GetComponent<Renderer>().material.SetTexture("_MainTex", txe2D);
        }

    }

    /// <summary>
    /// Fills the modules card inside the given section. A positive m_iCoinsQty selects the coin
    /// branch: a fixed silver thumbnail, an empty name and "X " followed by the coin count.
    /// Otherwise the card shows the element quantity and element name, and the thumbnail path uses
    /// the lower-cased element name.
    /// </summary>
    public void UpdateModulesOrCoinsInfo(Transform transRobotCard)
    {

        m_transModulesSection = Utility.FindTransform(transRobotCard, "modules_info_card");
        Transform transForImage = Utility.FindTransform(m_transModulesSection, "module_img");

        Texture txe2D = null;

        SpriteText itemName = Utility.FindTransform(m_transModulesSection, "module_name").GetComponent<SpriteText>();
        SpriteText itemRobo_text = Utility.FindTransform(m_transModulesSection, "module_value").GetComponent<SpriteText>();
        if (Globals.objDuplicateRoboInfo.m_iCoinsQty > 0)
        {
            itemRobo_text.Text = "X " + Globals.objDuplicateRoboInfo.m_iCoinsQty.ToString();
            string sItemPath = "byor/modules_robot_duplication_thumbnails/" + "silver";
            txe2D = (Texture)AssetBundles.LoadResource(sItemPath, null, typeof(Texture));
            itemName.Text = string.Empty;

        }
        else
        {
            // Only the four listed elements tint the glow; any other element keeps the glow's
            // previous color.
            switch (Globals.objDuplicateRoboInfo.m_eElementType)
            {
                case eElement.DARKMATTER: m_modules_glow.SetColor(new Color(153.0f / 255.0f, 51.0f / 255.0f, 204.0f / 255.0f));
                    break;
                case eElement.ELECTRIC: m_modules_glow.SetColor(new Color(17 / 255.0f, 153 / 255.0f, 1.0f));
                    break;
                case eElement.FIRE: m_modules_glow.SetColor(new Color(1.0f, 153 / 255.0f, 1 / 255.0f));
                    break;
                case eElement.ICE: m_modules_glow.SetColor(new Color(24.0f / 255.0f, 166 / 255.0f, 166 / 255.0f));
                    break;
            }
            itemRobo_text.Text = "X " + Globals.objDuplicateRoboInfo.m_iElementQuantity.ToString();
            // The enum name is lower-cased, e.g. FIRE gives
            // byor/modules_robot_duplication_thumbnails/fire.
            string sItemPath = "byor/modules_robot_duplication_thumbnails/" + Globals.objDuplicateRoboInfo.m_eElementType.ToString().ToLower();
            txe2D = (Texture)AssetBundles.LoadResource(sItemPath, null, typeof(Texture));
            itemName.Text = Globals.objDuplicateRoboInfo.m_eElementType.ToString();
        }

        if (txe2D != null)
        {
            transForImage.GetComponent<Renderer>().material.SetTexture("_MainTex", txe2D);
        }

    }

    /// <summary>
    /// Only deactivates the root; sections and the global flag are left unchanged.
    /// </summary>
    public void HideScreen()
    {
        this.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs the same shutdown as the ok button: hide all three sections, clear the duplication
    /// flag, then ask every controller that was found to hide this popup type. Several controllers
    /// receive the call when several exist in the scene.
    /// </summary>
    public void HandleBackKey()
    {
        m_transRewardSection.gameObject.SetActive(false);
        m_transIAPSection.gameObject.SetActive(false);
        m_transRobotSection.gameObject.SetActive(false);
        Globals.bIsRobotDuplicated = false;
        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
        if (m_objTagUIControlerHandle != null)
        {
            m_objTagUIControlerHandle.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
        if (m_objLiveEventsController != null)
        {
            m_objLiveEventsController.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
        if (m_objPVPUIController != null)
        {
            m_objPVPUIController.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
        if (m_objInAppController != null)
        {
            m_objInAppController.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
    }
    /// <summary>
    /// Replaces the comparison view with a result view. The choice uses the same m_iCoinsQty test
    /// as UpdateModulesOrCoinsInfo, so a coin result always appears in the IAP section and a module
    /// result in the reward section.
    /// </summary>
    private void CallbackConvertBtnClicked(IUIObject obj)
    {
        m_transRobotSection.gameObject.SetActive(false);
        if (Globals.objDuplicateRoboInfo.m_iCoinsQty > 0)
        {
            m_transIAPSection.gameObject.SetActive(true);
            UpdateTransformedRobotInfo(m_transIAPSection);
            UpdateModulesOrCoinsInfo(m_transIAPSection);
        }
        else
        {
            m_transRewardSection.gameObject.SetActive(true);
            UpdateTransformedRobotInfo(m_transRewardSection);
            UpdateModulesOrCoinsInfo(m_transRewardSection);
        }
    }

    /// <summary>
    /// Ok in either result section ends the popup: the sections are hidden first, then the flag is
    /// cleared and the controllers are told to hide it.
    /// </summary>
    private void CallbackOkBtnClicked(IUIObject obj)
    {
        m_transRewardSection.gameObject.SetActive(false);
        m_transIAPSection.gameObject.SetActive(false);
        m_transRobotSection.gameObject.SetActive(false);
        Globals.bIsRobotDuplicated = false;
        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
        if (m_objTagUIControlerHandle != null)
        {
            m_objTagUIControlerHandle.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
        if (m_objLiveEventsController != null)
        {
            m_objLiveEventsController.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
        if (m_objPVPUIController != null)
        {
            m_objPVPUIController.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
        if (m_objInAppController != null)
        {
            m_objInAppController.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
    }
    
    /// <summary>
    /// Close-button path. Unlike the ok and back paths, it leaves the sections' active states
    /// unchanged and only clears the flag and hides the popup through the controllers.
    /// </summary>
    void OkClosePopup(IUIObject obj)
    {
        Globals.bIsRobotDuplicated = false;
        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
        if (m_objTagUIControlerHandle != null)
        {
            m_objTagUIControlerHandle.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
        if (m_objLiveEventsController != null)
        {
            m_objLiveEventsController.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
        if (m_objPVPUIController != null)
        {
            m_objPVPUIController.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
        if (m_objInAppController != null)
        {
            m_objInAppController.HideCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        }
    }
    #endregion
}
