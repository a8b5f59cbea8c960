/*
 * Drives a popup that marks tag replayability as unlocked when shown and fills its header and two
 * description labels from text keys. Start resolves the controller and OK button, then wires the
 * button. The OK callback asks the controller to hide this popup type, and HideScreen turns camera
 * swiping back on through that same controller.
 */
using UnityEngine;

/// <summary>
/// This Script Shows The content of Replayability Popup.
/// </summary>
public class TagReplayabilityUnlockedPopup : PopupMessageScreen
{
    //Attributes.
    TagUIController m_objTagControllerHandle              = null;
    UIButton        m_btnOk                               = null;
    
    //--------------------------
    #region Monobehaviour Functions.
    // Use this for initialization.
    void Start()
    {
        base.Start();
        GetAllHandler();
        InitScreen();
    }
    // Update is called once per frame.
    void Update()
    {
    }
    #endregion
    //--------------------------
    #region Public Functions.
    public void GetAllHandler()
    {
        if (m_objTagControllerHandle == null)
        {
            // Found by scene object name only while the field is empty, so later calls keep the
            // cached reference.
            m_objTagControllerHandle = GameObject.Find("TagUIController").GetComponent<TagUIController>();
        }
        m_btnOk   = Utility.FindTransform(m_CM, "ok_btn").GetComponent<UIButton>();
    }

    /// <summary>
    /// Must run after GetAllHandler, because it attaches the callback to the button found there.
    /// </summary>
    void InitScreen()
    {
        m_btnOk.SetValueChangedDelegate(CallbackOkBtnClicked);
    }

    public void ShowScreen()
    {
        gameObject.SetActive(true);
        ChangSpriteTextObject(gameObject);
        UpdateScreen();
    }

    public void UpdateScreen()
    {
        // Set on every show, before the player presses anything.
        Globals.IsTagReplayabilityUnlocked = true;
        Utility.FindTransform(m_CM, "tag_replayability_header").GetComponent<SpriteText>().Text = GetValueText("replay_ftue_popup_header_text");
        Utility.FindTransform(m_CM, "tag_replayability_desc1").GetComponent<SpriteText>().Text = GetValueText("replay_ftue_popup_2_text");
        Utility.FindTransform(m_CM, "tag_replayability_desc2").GetComponent<SpriteText>().Text = GetValueText("replay_ftue_popup_1_text");
    }

    public void HideScreen()
    {
        // Needs the controller found in GetAllHandler, so hiding before Start has run would fail
        // here.
        m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = true;
        gameObject.SetActive(false);
    }

    #endregion
    //--------------------------
    #region IOS Event Handling.
    void CallbackOkBtnClicked(IUIObject obj)
    {
        m_objTagControllerHandle.HideCustomPopUp(ePopupType.TAG_REPLAYABILITY_UNLOCKED_POPUP);
    }
    #endregion
}
