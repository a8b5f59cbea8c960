/*
 * Shows the tag-ladder selection menu. ShowScreen activates the screen, initialises
 * TagProgressionController and rebuilds a scroll list with one card per ladder, and each card
 * shows progress and can show a lock. Tapping a card's selection button does one of two things. If
 * that ladder's ownership requirement is unmet, it replays a warning tween. Otherwise it stores
 * the selected ladder type, sends an analytics event and asks TagUIController to show
 * TagRosterScreen. A card's info and close buttons start a flip: ShowFlippedSide or ShowNormalSide
 * picks which side shrinks and which grows, and Update drives FlipMechanics every frame with UI
 * input blocked until the flip ends.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using UnityEngine;

public class TagLadderSelectionScreen : PopupMessageScreen, IScreen
{
    /// <summary>
    /// Static, so it is shared by every instance and kept across ShowScreen calls, which overwrite
    /// it only with non-zero values.
    /// </summary>
    static int m_iIndex = 0; //Status to indentify what is being shown on Screen
    static int m_iSubIndex = 0; //Status to indentify what is being shown on Screen

    /// <summary>
    /// Horizontal scale of the side that grows during a flip, in 0..1; each flip resets it to 0.
    /// </summary>
    private float increaseCnt = 0;
    /// <summary>
    /// Horizontal scale of the side that shrinks during a flip, in 0..1; each flip resets it to 1.
    /// </summary>
    private float decreaseCnt = 1;
    /// <summary>
    /// Set by ShowFlippedSide and ShowNormalSide, and cleared by FlipMechanics once the growing
    /// side has reached full width.
    /// </summary>
    private bool m_bShowAnimation = false;
    /// <summary>
    /// Scale change per second; at 60 fps each frame moves about 0.27, so each half of a flip takes
    /// about four frames.
    /// </summary>
    private float m_animSpeed = 16;

    /// <summary>
    /// The two card sides being animated; they are null until the first flip, and FlipMechanics
    /// does nothing while either is null.
    /// </summary>
    private Transform m_decreaseScale;
    private Transform m_IncreaseScale;

    /// <summary>
    /// Local positions used to swap the sides at the halfway point of a flip; the off-screen
    /// position pushes the hidden side 100 units along z.
    /// </summary>
    private Vector3 m_offScreen = new Vector3(0, 0, 100);
    private Vector3 m_onScreen = new Vector3(0.0f, 0.0f, 0.0f);
    private UIButton m_createRosterBtn;
    private UIButton m_createRosterBG;
    private TagUIController m_objTagControllerHandle;

    private Transform m_transSupportItem;
    private UIButton m_objSupportBtn;
    public UIScrollList m_scrollList;
    private TweenAlphaText tag_legend_warnning_tw;
    private TweenAlphaText tag_rps_warnning_tw;
    /// <Summary>
    /// 	Start method of MonoBehaviour
    /// </Summary>	
    void Start()
    {
        // base.Start runs first, then GetAllHandler, which searches under the inherited m_RB and
        // m_CM. InitScreen comes last because it wires a delegate onto m_objSupportBtn, which
        // GetAllHandler finds.
        base.Start();
        GetAllHandler();
        InitScreen();
    }

    void Update()
    {
        FlipMechanics();
    }

    /// <Summary>
    /// 	GetAllHandler method is called to Initialize all GameObject and their Components in this Screen
    /// </Summary>
    public void GetAllHandler()
    {
        // The controller is looked up by scene object name only when it is not already set, so
        // repeated calls keep the first handle.
        if (m_objTagControllerHandle == null) {
            m_objTagControllerHandle = GameObject.Find("TagUIController").GetComponent<TagUIController>();
        }

        m_transSupportItem = Utility.FindTransform(m_RB, "Support");
        m_objSupportBtn = Utility.FindTransform(m_transSupportItem, "Support").GetComponent<UIButton>();

        tag_legend_warnning_tw = Utility.FindTransform(m_CM, "tag_legend_warnning").GetComponent<TweenAlphaText>();
        tag_rps_warnning_tw = Utility.FindTransform(m_CM, "tag_rps_warnning").GetComponent<TweenAlphaText>();
        m_objSupportBtn.gameObject.SetActive(true);

        // On iPhone X layouts the scroll list's viewable width becomes 37.5 while its height is
        // kept, and the slider under m_CM is hidden.
        if (Globals.IsIPhoneX) {
            m_scrollList.viewableArea = new Vector2(37.5f, m_scrollList.viewableArea.y);
            m_CM.Find("slider").gameObject.SetActive(false);
        }
    }

    /// <Summary>
    /// 	InitScreen method initialize the Screen
    /// </Summary>
    public void InitScreen()
    {
        m_objSupportBtn.SetValueChangedDelegate(SupportButtonClicked);
    }

    void SupportButtonClicked(IUIObject obj)
    {
        Debug.LogError(">>>>>>>>>>>>>>>>>>>>>>> SupportButtonClicked");
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // Hands this screen to the controller before asking it to open the tag help popup.
        m_objTagControllerHandle.SetTagHelpPopupPtr(this);
        m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_HELP_POPUP);
    }

    /// <Summary>
    /// 	HideScreen method Hides this Screen
    /// </Summary>
    public void HideScreen()
    {
        transform.gameObject.SetActive(false);
    }

    /// <Summary>
    /// 	ShowScreen method Show this Screen
    /// </Summary>
    public void ShowScreen(int index, int subIndex)
    {
        // Zero means keep the previous value; e.g. ShowScreen(0, 2) leaves m_iIndex alone and sets
        // m_iSubIndex to 2.
        if (index != 0) {
            m_iIndex = index;
        }

        if (subIndex != 0) {
            m_iSubIndex = subIndex;
        }

        transform.gameObject.SetActive(true);

        if (Globals.IsIPhoneX) {
            transform.localScale = new Vector3(Globals.fIPhoneXScaleFactor, Globals.fIPhoneXScaleFactor, 1);
        }
        // Init runs before the list is built because CreateTagUIScrollList reads MAX_TAG_LADDERS,
        // checkpoints and noOfFights from TagProgressionController.Instance.
        TagProgressionController.Init();
        CreateTagUIScrollList();
        ChangSpriteTextObject();
        // Runs last, so both warning tweens are rewound and disabled every time the screen is
        // shown.
        UpdateScreen();
    }

    public void UpdateScreen()
    {
        tag_legend_warnning_tw.ResetToBeginning();
        tag_legend_warnning_tw.enabled = false;
        tag_rps_warnning_tw.ResetToBeginning();
        tag_rps_warnning_tw.enabled = false;
    }

    public void ShowPanel(string strPanelName)
    {
    }

    /// <Summary>
    /// 	HidePanel method hides a panel
    /// </Summary>
    public void HidePanel()
    {
    }

    public string GetBackScreenName()
    {
        return "NONE";
    }

    /// <Summary>
    /// 	HandleBackKey method handles the back key
    /// </Summary>
    public void HandleBackKey()
    {
        // Passes the "NONE" name from GetBackScreenName to the controller.
        m_objTagControllerHandle.ShowScreen(GetBackScreenName());
    }

    /// <Summary>
    /// 	Function will return the Index of the Screen
    /// </Summary>
    /// <returns>Index</returns>
    public int GetIndex()
    {
        return m_iIndex;
    }

    /// <Summary>
    /// 	Function will return the SubIndex of the Screen
    /// </Summary>
    /// <returns>Index</returns>
    public int GetSubIndex()
    {
        return m_iSubIndex;
    }

    void CreateTagUIScrollList()
    {
        // The list is emptied first, so each ShowScreen rebuilds it rather than appending to it.
        m_scrollList.ClearList(true);
        List<string> list = new List<string>();

        // These strings only set the item count; at each position i, the prefab, child names and
        // ladder type come from ladderOrder[i].
        for (int i = 0; i < TagProgressionController.Instance.MAX_TAG_LADDERS; i++) {
            list.Add("test" + (i + 1));
        }

        for (int i = 0; i < list.Count; i++) {
            // E.g. i = 0 loads TagLadderContainer1 and looks for selection_1 inside it.
            GameObject temp = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/TagTeam/TagLadderContainer" + ladderOrder[i], null, typeof(GameObject)));
            UIButton tempButton = Utility.FindTransform(temp.transform, "selection_" + ladderOrder[i]).GetComponent<UIButton>();
            tempButton.SetValueChangedDelegate(OnCreateRosterBtnPressed);
            // The selection button is renamed to its ladder's enum name, because
            // OnCreateRosterBtnPressed parses obj.name back into eTagLadderType.
            tempButton.name = ((eTagLadderType)ladderOrder[i]).ToString();
            // The info and close buttons share OnClick, which tells the front from the back by the
            // name of the button's grandparent.
            tempButton = Utility.FindTransform(temp.transform, "Info_button").GetComponent<UIButton>();
            tempButton.SetValueChangedDelegate(OnClick);
            if (Debug.isDebugBuild) {
                Debug.Log(tempButton.name);
            }

            tempButton = Utility.FindTransform(temp.transform, "popup_close_btn").GetComponent<UIButton>();
            tempButton.SetValueChangedDelegate(OnClick);
            if (Debug.isDebugBuild) {
                Debug.Log(tempButton.name);
            }
            // Ladder 2's lock shows while no robots are owned, and ladder 3's while no element
            // robot is owned, matching the checks in OnCreateRosterBtnPressed.
            if (ladderOrder[i] == 2) {
                Utility.FindTransform(temp.transform, "lock").gameObject.SetActive(COwnedRobotsInfo.Instance.GetOwnedRobotsList().Count == 0);
            }
            if (ladderOrder[i] == 3) {
                Utility.FindTransform(temp.transform, "lock").gameObject.SetActive(CustomRobotHandler.Instance.IsElementRobotOwned() == false);
            }
            m_scrollList.AddItem(temp);

            UIProgressBar progressBar = Utility.FindTransform(temp.transform, "progress_bar").GetComponent<UIProgressBar>();
            // Progress is the checkpoint divided by that ladder's fight count; e.g. checkpoint 3
            // of 8 fights fills the bar to 0.375.
            progressBar.Value = (float)TagProgressionController.Instance.GetLadderCheckPoint((eTagLadderType)ladderOrder[i]) / TagProgressionController.Instance.noOfFights[ladderOrder[i]];
            SpriteText progressBarText = Utility.FindTransform(temp.transform, "progress_text").GetComponent<SpriteText>();
            // Uses the same ratio times 100, cast to int so it truncates: 0.375 gives 37.5, shown
            // as "37%".
            progressBarText.Text = ((int)(((float)TagProgressionController.Instance.GetLadderCheckPoint((eTagLadderType)ladderOrder[i]) / TagProgressionController.Instance.noOfFights[ladderOrder[i]]) * 100)) + "%";
        }
    }

    /// <summary>
    /// Display order: list position i shows ladder ladderOrder[i], so ladder 1 comes first and
    /// ladder 2 last.
    /// </summary>
    int[] ladderOrder = new int[] { 1, 0, 3, 2 };

    public void OnCreateRosterBtnPressed(IUIObject obj)
    {
        if (Debug.isDebugBuild) {
            Debug.Log("ROSTER CALLBACK");
        }
        if (Debug.isDebugBuild) {
            Debug.Log(obj.name);
        }
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // The button name is uppercased before Enum.Parse. A locked ladder rewinds and replays its
        // warning tween, then returns without changing the selection or the screen.
        if ((eTagLadderType)Enum.Parse(typeof(eTagLadderType), obj.name.ToUpper()) == eTagLadderType.TAG_LADDER_2 && COwnedRobotsInfo.Instance.GetOwnedRobotsList().Count == 0) {
            tag_legend_warnning_tw.ResetToBeginning();
            tag_legend_warnning_tw.PlayForward();
            return;
        }
        if ((eTagLadderType)Enum.Parse(typeof(eTagLadderType), obj.name.ToUpper()) == eTagLadderType.TAG_LADDER_3 && CustomRobotHandler.Instance.IsElementRobotOwned() == false) {
            tag_rps_warnning_tw.ResetToBeginning();
            tag_rps_warnning_tw.PlayForward();
            return;
        }
        if (obj != null) {
            // Stores the parsed type on the shared TagProgressionController instance, then sends
            // its lowercased name as the event's second argument.
            TagProgressionController.Instance.SelectedLadderType = (eTagLadderType)Enum.Parse(typeof(eTagLadderType), obj.name.ToUpper());
            string ladderString = string.Empty;
            ladderString = TagProgressionController.Instance.SelectedLadderType.ToString().ToLower();
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_Explore", ladderString, string.Empty, string.Empty, string.Empty);
        }
        m_objTagControllerHandle.ShowScreen("TagRosterScreen");
    }

    void FlipMechanics()
    {
        // Works in two phases: shrink the decreasing side to 0, then swap the positions and grow
        // the other side to 1.
        if (m_bShowAnimation == true && m_IncreaseScale != null && m_decreaseScale != null) {
            if (decreaseCnt > 0) {
                float val = Time.deltaTime * m_animSpeed;
                // Clamped so the scale never goes below zero.
                if (decreaseCnt - val > 0) {
                    decreaseCnt -= Time.deltaTime * m_animSpeed;
                } else {
                    decreaseCnt = 0f;
                }
            } else {
                decreaseCnt = 0;
                // The swap happens while the shrunk side has zero width, and these positions are
                // reapplied every frame of the second phase.
                m_decreaseScale.localPosition = m_offScreen;
                m_IncreaseScale.localPosition = m_onScreen;
                if (increaseCnt < 1) {
                    float val = Time.deltaTime * m_animSpeed;
                    if (increaseCnt + val < 1) {
                        increaseCnt += Time.deltaTime * m_animSpeed;
                    } else {
                        increaseCnt = 1;
                    }
                } else {
                    // Input is unblocked one frame after increaseCnt reaches 1. With a step of
                    // about 0.267, decreaseCnt goes 0.733, 0.467, 0.2, 0 over four frames,
                    // increaseCnt goes 0.267, 0.533, 0.8, 1 over the next four, and the ninth
                    // frame ends the flip.
                    UIManager.instance.blockInput = false;
                    increaseCnt = 1;
                    m_bShowAnimation = false;
                }
            }

            // Only the x scale changes, and both scales are written on every animating frame.
            m_decreaseScale.localScale = new Vector3(decreaseCnt, 1, 1);
            m_IncreaseScale.localScale = new Vector3(increaseCnt, 1, 1);
        }
    }

    void OnClick(IUIObject obj)
    {
        if (Debug.isDebugBuild) {
            Debug.Log("Clicked on bg");
        }
        // A grandparent named NormalSide means the tap came from the front, FlippedSide from the
        // back; any other hierarchy is ignored.
        if (obj.transform.parent.parent.name == "NormalSide")
        {
            if (Debug.isDebugBuild) {
                Debug.Log("FLIPPING");
            }
            ShowFlippedSide(obj);
        }

        else if (obj.transform.parent.parent.name == "FlippedSide"){
            if (Debug.isDebugBuild) {
                Debug.Log("NORMALIZING");
            }
            ShowNormalSide(obj);
        }
    }

    void ShowNormalSide(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        //screen/grid/C/NormalSide  //screen/grid/C/FlippedSide
        Transform parent = obj.transform.parent.parent.parent;
        if (Debug.isDebugBuild) {
            Debug.Log(parent.name);
        }
        // Both sides are found as children of the card three levels above the tapped button.
        Transform normalSide = parent.Find("NormalSide");
        Transform flippedSide = parent.Find("FlippedSide");
        if (Debug.isDebugBuild) {
            Debug.Log(normalSide.name + "and" + flippedSide.name);
        }
        // Resetting the counters restarts the flip from full width even if one was already
        // running; here the back shrinks and the front grows.
        decreaseCnt = 1;
        increaseCnt = 0;
        m_decreaseScale = flippedSide;
        m_IncreaseScale = normalSide;
        m_bShowAnimation = true;
        // Stays blocked until FlipMechanics sets blockInput back to false at the end of the
        // animation.
        UIManager.instance.blockInput = true;
    }

    void ShowFlippedSide(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        //screen/grid/C/NormalSide  //screen/grid/C/FlippedSide
        Transform parent = obj.transform.parent.parent.parent;
        if (Debug.isDebugBuild) {
            Debug.Log(parent.name);
        }
        Transform normalSide = parent.Find("NormalSide");
        Transform flippedSide = parent.Find("FlippedSide");
        if (Debug.isDebugBuild) {
            Debug.Log(normalSide.name + "and" + flippedSide.name);
        }
        decreaseCnt = 1;
        increaseCnt = 0;
        // Mirror of ShowNormalSide: the front shrinks and the back grows.
        m_decreaseScale = normalSide;
        m_IncreaseScale = flippedSide;
        m_bShowAnimation = true;
        UIManager.instance.blockInput = true;
    }
}
