/*
 * Shows a reward popup that lists collected reward items in a two-column scroll list, with an
 * optional box-opening animation before the list appears. Callers feed boxes through
 * ParseRewardBoxes, which merges repeated items into m_items and builds m_prioritisedItems for
 * display. ShowPopUp then activates the screen and runs DisplayPopupType, which sets header texts,
 * builds the list rows and, if enabled, starts the animation. The animation runs in order through
 * ShowAnimation, SpawnVfx and HideBox, with input blocked until the window returns. OK and close
 * both hide the popup through whichever scene controller GetAllHandler found.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
public class RewardBoxPopup : PopupMessageScreen
{
    /// <summary>
    /// At most one of these three controller handles is set, because GetAllHandler stops searching
    /// once a controller object is found; the one that is set decides the close behaviour and the
    /// header text variant.
    /// </summary>
    private MainController m_objMainControllerHandle;
    private LiveEventsUIController m_hLiveEventsController;
    private PVPUIController m_objPVPController;

    /// <summary>
    /// Running total of parsed rewards, with one entry per type and name pair; it grows across
    /// ParseRewardBoxes calls until ShowPopUp replaces it.
    /// </summary>
    private List<RewardItem> m_items = new List<RewardItem>();
    /// <summary>
    /// Format argument for the milestone subheader, set through SetCustomString before the popup is
    /// shown.
    /// </summary>
    private string customStr = string.Empty;
    private UIScrollList m_scrollList;

    /// <summary>
    /// The list actually rendered; it is either a type-sorted copy of m_items or the same list
    /// object as m_items.
    /// </summary>
    public List<RewardItem> m_prioritisedItems;

    private SpriteText m_rewardSubHeader;
    private SpriteText m_rewardMsgFooter;
    private SpriteText m_OKtext;
    private SpriteText m_rewardHeader;

    private UIButton m_OkButton;
    private UIButton m_CloseBtn;
    private UISlider m_Slider;
    private Transform VFX_Animation;
    private Transform PopUpwindow;
    private Transform spawn_vfx;
    private Transform box;
    private Transform box_bg;

    /// <summary>
    /// Read by DisplayPopupType to decide whether the box animation plays; set through
    /// ShowAnimation(bool).
    /// </summary>
    private bool m_bShowAnim;

    private void Start()
    {
        base.Start();
        // All UI references are resolved here, so the other methods that touch them are only
        // usable after Start has run.
        GetAllHandler();
    }

    private void Update()
    {
    }

    public void GetAllHandler()
    {
        // Controllers are looked up in the order main, live events, PvP; each later search runs
        // only while hObj is still null.
        GameObject hObj = null;
        hObj = GameObject.Find("MainUIController");
        if (hObj != null)
        {
            m_objMainControllerHandle = hObj.GetComponent<MainController>();
        }

        if (hObj == null)
        {
            hObj = GameObject.Find("LiveEventsUIController");
            if (hObj != null)
            {
                m_hLiveEventsController = hObj.GetComponent<LiveEventsUIController>();
            }
        }

        if (hObj == null)
        {
            hObj = GameObject.Find("PVPUIController");
            if (hObj != null)
            {
                m_objPVPController = hObj.GetComponent<PVPUIController>();
            }
        }

        // Every widget lookup below dereferences its result directly, so the popup prefab under
        // m_CM must contain each named child.
        m_rewardHeader = Utility.FindTransform(m_CM, "reward_header_text").GetComponent<SpriteText>();
        m_rewardSubHeader = Utility.FindTransform(m_CM, "reward_sub_header").GetComponent<SpriteText>();
        m_rewardMsgFooter = Utility.FindTransform(m_CM, "reward_msg_footer").GetComponent<SpriteText>();
        m_OkButton = Utility.FindTransform(m_CM, "ok_btn").GetComponent<UIButton>();
        m_CloseBtn = Utility.FindTransform(m_CM, "popup_close_btn").GetComponent<UIButton>();
        m_OKtext = Utility.FindTransform(m_CM, "ok_btn_text").GetComponent<SpriteText>();
        m_Slider = Utility.FindTransform(m_CM, "slider").GetComponent<UISlider>();
        m_scrollList = Utility.FindTransform(m_CM, "Scrollist").GetComponent<UIScrollList>();
        // OK and close are wired to callbacks with the same behaviour.
        m_OkButton.SetValueChangedDelegate(CallBackOKClicked);
        m_CloseBtn.SetValueChangedDelegate(CallBackCloseClicked);

        PopUpwindow = Utility.FindTransform(m_CM, "PopUpwindow");
        VFX_Animation = Utility.FindTransform(m_CM, "VFX_Animation");
        spawn_vfx = Utility.FindTransform(VFX_Animation, "spawn_vfx");
        box = Utility.FindTransform(VFX_Animation, "box");
        box_bg = Utility.FindTransform(VFX_Animation, "box_bg");
    }

    /// <summary>
    ///  "ShowPopUp" activates the popup, fills it with the collected rewards and then clears the reward lists
    /// </summary>
    public void ShowPopUp()
    {
        gameObject.transform.gameObject.SetActive(true);
        ChangSpriteTextObject(gameObject.transform.gameObject);
        DisplayPopupType();
        // The lists are replaced only after DisplayPopupType has built the rows, so the next batch
        // of ParseRewardBoxes calls starts from an empty total.
        m_prioritisedItems = new List<RewardItem>();
        m_items = new List<RewardItem>();
    }

    /// <summary>
    /// This method destroys the spawned effect, if any, and hides the screen
    /// </summary>
    public void HideScreen()
    {
        // Only the first child is destroyed, which matches SpawnVfx adding one effect instance per
        // animation run.
        if (spawn_vfx.childCount > 0)
        {
            Destroy(spawn_vfx.GetChild(0).gameObject);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides this popup through the active controller and, when Globals.bIsRobotDuplicated is true,
    /// opens the duplication popup next. Only the main controller path also replays the user data
    /// module animation.
    /// </summary>
    private void CallBackCloseClicked(IUIObject a_Obj)
    {
        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.HideCustomPopUp(ePopupType.REWARDBOX_POPUP);
            m_objMainControllerHandle.UserDataScreenObject.PlayModuleAnimation();
            if (Globals.bIsRobotDuplicated == true)
            {
                m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
            }
        }
        else if (m_hLiveEventsController != null)
        {
            m_hLiveEventsController.HideCustomPopUp(ePopupType.REWARDBOX_POPUP);
            if (Globals.bIsRobotDuplicated == true)
            {
                m_hLiveEventsController.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
            }
        }
        else if (m_objPVPController != null)
        {
            m_objPVPController.HideCustomPopUp(ePopupType.REWARDBOX_POPUP);
            if (Globals.bIsRobotDuplicated == true)
            {
                m_objPVPController.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
            }
        }
    }

    /// <summary>
    /// when player clicked on OK, hides this popup through the active controller and shows the robot duplication popup if needed
    /// </summary>
    /// <param name="a_Obj"></param>
    private void CallBackOKClicked(IUIObject a_Obj)
    {
        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.HideCustomPopUp(ePopupType.REWARDBOX_POPUP);
            m_objMainControllerHandle.UserDataScreenObject.PlayModuleAnimation();
            if (Globals.bIsRobotDuplicated == true)
            {
                m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
            }
        }
        else if (m_hLiveEventsController != null)
        {
            m_hLiveEventsController.HideCustomPopUp(ePopupType.REWARDBOX_POPUP);
            if (Globals.bIsRobotDuplicated == true)
            {
                m_hLiveEventsController.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
            }
        }
        else if (m_objPVPController != null)
        {
            m_objPVPController.HideCustomPopUp(ePopupType.REWARDBOX_POPUP);
            if (Globals.bIsRobotDuplicated == true)
            {
                m_objPVPController.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
            }
        }
    }

    /// <summary>
    /// "DisplayPopupType" displaying the old user module, milestone or reward box message
    /// </summary>
    public void DisplayPopupType()
    {
        // Visibility is reset first because an earlier showing may have hidden the footer
        // (milestone case) or the window (animation case).
        m_rewardSubHeader.gameObject.SetActive(true);
        m_rewardMsgFooter.gameObject.SetActive(true);
        PopUpwindow.gameObject.SetActive(true);
        VFX_Animation.gameObject.SetActive(false);

        // Clears a leftover effect from the previous animation before a new one can be spawned.
        if (spawn_vfx.childCount > 0)
        {
            Destroy(spawn_vfx.GetChild(0).gameObject);
        }

        // The old user module text takes precedence over the controller-based choice, even inside
        // live events or PvP.
        if (Globals.RewardOldUserModules == 1)
        {
            m_rewardHeader.Text = GetValueText("old_user_module_reward_header_text");
            m_rewardSubHeader.Text = GetValueText("old_user_module_reward_subheader_text");
            m_rewardMsgFooter.Text = GetValueText("old_user_module_reward_footer_text");
        }
        else if (m_hLiveEventsController != null || m_objPVPController != null)
        {
            m_rewardHeader.Text = GetValueText("milestone_reward_header");
            // Milestone mode uses customStr as the format argument and has no footer line.
            m_rewardSubHeader.Text = string.Format(GetValueText("milestone_x_achcieved_text"), customStr);
            m_rewardMsgFooter.gameObject.SetActive(false);
        }
        else
        {
            m_rewardHeader.Text = GetValueText("reward_box_header_text");
            m_rewardSubHeader.Text = GetValueText("reward_box_subheader_text");
            m_rewardMsgFooter.Text = GetValueText("reward_box_footer_text");
        }

        m_OKtext.Text = GetValueText("ok_text");
        m_Slider.gameObject.SetActive(true);
        m_scrollList.gameObject.SetActive(true);

        // Rows are built from m_prioritisedItems, so ParseRewardBoxes must have run before this
        // point.
        PopulateRewardsScrollList();
        if (m_bShowAnim)
        {
            ShowAnimation();
        }
    }

    public void SetCustomString(string str)
    {
        customStr = str;
    }

    /// <summary>
    /// Adds every item of a copied box into the running total without rebuilding
    /// m_prioritisedItems.
    /// </summary>
    private void ParseBox(RewardBox _box)
    {
        RewardBox rBox = new RewardBox(_box);
        for (int i = 0; i < rBox.m_rewardItems.Count; i++)
        {
            AddInItemList(rBox.m_rewardItems[i]);
        }
    }

    /// <summary>
    /// Adds the box's items to the running total, then rebuilds the displayed list from the whole
    /// total, not just this box. With prioritise, items are sorted by m_type using a stable sort,
    /// so items of equal type keep their insertion order; without it, the displayed list is the
    /// same object as m_items.
    /// </summary>
    public void ParseRewardBoxes(RewardBox _box, bool prioritise = true)
    {
        RewardBox rBox = new RewardBox(_box);
        for (int i = 0; i < rBox.m_rewardItems.Count; i++)
        {
            AddInItemList(rBox.m_rewardItems[i]);
        }
        if (prioritise == true)
        {
            m_prioritisedItems = m_items.OrderBy(RewardItem => RewardItem.m_type).ToList();
        }
        else
        {
            m_prioritisedItems = m_items;
        }
    }

    /// <summary>
    /// Merges by type and name: a match only adds the quantity to the stored entry, so an item of 2
    /// followed by a matching item of 3 leaves one entry of 5. Otherwise the item is appended, and
    /// the empty-list branch is simply the first append.
    /// </summary>
    private void AddInItemList(RewardItem _item)
    {
        if (m_items.Count > 0)
        {
            for (int a = 0; a < m_items.Count; a++)
            {
                if ((m_items[a].m_type == _item.m_type) && (m_items[a].m_name == _item.m_name))
                {
                    m_items[a].m_quantity = m_items[a].m_quantity + _item.m_quantity;
                    return;
                }
            }
        }
        else
        {
            m_items.Add(_item);
            return;
        }
        m_items.Add(_item);
    }

    public void PopulateRewardsScrollList()
    {
        // The container prefab is loaded and instantiated once as a template; each row below is
        // cloned from it.
        m_scrollList.ClearList(true);
        GameObject listItem = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/TagTeam/TagRewardsContainer", null, typeof(GameObject)) as GameObject);
        GameObject rewardsContainer = new GameObject();

        if (Debug.isDebugBuild) Debug.Log("COUNTTTTTTTT " + m_prioritisedItems.Count);
        // Fewer than five items leaves the slider hidden and the list fixed; from five items on
        // the list can be scrolled by touch.
        if (m_prioritisedItems.Count < 5)
        {
            m_Slider.gameObject.SetActive(false);
            m_scrollList.touchScroll = false;
        }
        else
        {
            m_scrollList.touchScroll = true;
        }

        // Items are laid out two per row: an even index starts a new container in slot 0 and hides
        // slot 1 by zero X scale, and an odd index fills slot 1. With 5 items, indices 0–1 and 2–3
        // make full rows and index 4 makes a final row with a hidden second slot, giving 3 rows.
        for (int i = 0; i < m_prioritisedItems.Count; i++)
        {
            if (Debug.isDebugBuild)
                Debug.Log("Count= " + m_prioritisedItems.Count);
            GameObject item;
            if (i % 2 == 0)
            {
                rewardsContainer = GameObject.Instantiate(listItem) as GameObject;
                ChangSpriteTextObject(rewardsContainer);
                item = rewardsContainer.transform.Find("RewardItem0").gameObject;
                rewardsContainer.transform.Find("RewardItem1").localScale = new Vector3(0, 1, 1);
            }
            else
            {
                item = rewardsContainer.transform.Find("RewardItem1").gameObject;
            }

            item.SetActive(true);
            item.transform.localScale = new Vector3(1, 1, 1);
            Transform itemImg = Utility.FindTransform(item.transform, "item_img");

            // The icon texture is only set when loading succeeds; otherwise the slot keeps its
            // prefab texture.
            string imgName = Globals.GetRewardImagePath(m_prioritisedItems[i]);
            Texture img = (Texture)AssetBundles.LoadResource(imgName, null, typeof(Texture));
            if (img != null)
            {
                itemImg.GetComponent<Renderer>().material.SetTexture("_MainTex", img);
            }

            Transform itemImgBg = Utility.FindTransform(item.transform, "item_img_bg");
            switch (m_prioritisedItems[i].m_type)
            {
                case eRewardType.Parts:
                    string imgName1 = string.Empty;
                    // The part name is split on '-' and the pieces are used by position: [0] and
                    // [1] (uppercased to eBodyPartType) and [2] (as eLeague) select the part info,
                    // while the background uses [2], or [3] when [2] equals the ELEMENTAL league
                    // name.
                    string[] robotParts = m_prioritisedItems[i].m_name.Split('-');
                    if (Globals.Equals(robotParts[2], eLeague.ELEMENTAL.ToString()))
                    {
                        imgName1 = "byor/all_part_bg_thumbnail/" + robotParts[3].ToString().ToLower() + "_thumbnail";
                    }
                    else
                    {
                        imgName1 = "byor/all_part_bg_thumbnail/" + robotParts[2].ToString().ToLower() + "_thumbnail";
                    }
                    Texture img1 = (Texture)AssetBundles.LoadResource(imgName1, null, typeof(Texture));
                    if (img1 != null)
                    {
                        itemImgBg.GetComponent<Renderer>().material.SetTexture("_MainTex", img1);
                    }

                    SpriteText rank = Utility.FindTransform(item.transform, "rank").GetComponent<SpriteText>();
                    // The rank shown is the Base upgrade stage rank, written after an asterisk.
                    // The name pieces must parse as enum values, because Enum.Parse throws on
                    // unknown names.
                    int part_rank = CRobotsInfo.Instance.GetPartInfo(robotParts[0], (eBodyPartType)Enum.Parse(typeof(eBodyPartType), robotParts[1].ToUpper()), (eLeague)Enum.Parse(typeof(eLeague), robotParts[2])).GetPartStageAPS(eUpgradeStage.Base).Rank;
                    rank.Text = "*" + part_rank;
                    break;
                case eRewardType.Legend:
                    string imgName11 = string.Empty;
                    // Legend names use [0] for the robot and [1] for the league, which picks both
                    // the background thumbnail and the Base stage rank.
                    string[] robotParts1 = m_prioritisedItems[i].m_name.Split('-');
                    imgName11 = "byor/all_part_bg_thumbnail/" + robotParts1[1].ToString().ToLower() + "_thumbnail";
                    Texture img11 = (Texture)AssetBundles.LoadResource(imgName11, null, typeof(Texture));
                    if (img11 != null)
                    {
                        itemImgBg.GetComponent<Renderer>().material.SetTexture("_MainTex", img11);
                    }
                    Utility.FindTransform(item.transform, "rank").GetComponent<SpriteText>().Text = "*" + CRobotsInfo.Instance.GetRobotAPS(robotParts1[0], (eLeague)Enum.Parse(typeof(eLeague), robotParts1[1]), eUpgradeStage.Base).Rank;
                    break;
                default:
                    // Other reward types have no rank, so the part_rank node is hidden and a fixed
                    // platinum background is used.
                    Utility.HideTransform(Utility.FindTransform(item.transform, "part_rank"), -50);

                    string imgName111 = string.Empty;
                    imgName111 = "byor/all_part_bg_thumbnail/platinum_thumbnail";
                    Texture img111 = (Texture)AssetBundles.LoadResource(imgName111, null, typeof(Texture));
                    if (img111 != null)
                    {
                        itemImgBg.GetComponent<Renderer>().material.SetTexture("_MainTex", img111);
                    }
                    // PvP energy core and mod icons are drawn at 60% size in X and Y.
                    if (m_prioritisedItems[i].m_type == eRewardType.PvPEnergycore || m_prioritisedItems[i].m_type == eRewardType.Mod)
                    {
                        itemImg.localScale = new Vector3(0.6f, 0.6f, 1.0f);
                    }
                    break;
            }

            SpriteText itemName = Utility.FindTransform(item.transform, "name_text").GetComponent<SpriteText>();
            int itemCount = m_prioritisedItems[i].m_quantity;
            itemName.Text = Globals.GetRewardItemName(m_prioritisedItems[i]) + " x " + itemCount;

            //add the container once both slots are filled or the last item is placed.
            if (i % 2 == 1)
            {
                m_scrollList.AddItem(rewardsContainer);
            }
            else if ((i == m_prioritisedItems.Count - 1) && (i % 2 == 0))
            {
                m_scrollList.AddItem(rewardsContainer);
            }
        }
    }

    public void ShowAnimation()
    {
        // Input stays blocked until ShowRewardPopup clears the flag, so HideBox must eventually
        // run after this call.
        UIManager.instance.blockInput = true;
        PopUpwindow.gameObject.SetActive(false);
        VFX_Animation.gameObject.SetActive(true);
        box.gameObject.SetActive(true);
        box_bg.gameObject.SetActive(true);
        // The box scales up from zero to full size; the reward window stays hidden until HideBox.
        TweenScale ts = box.GetComponent<TweenScale>();
        ts.from = Vector3.zero;
        ts.to = Vector3.one;
        ts.PlayForward();
    }

    /// <summary>
    /// Spawns the reward effect under spawn_vfx and, after one second, hides the box and reveals
    /// the reward window through HideBox.
    /// </summary>
    public void SpawnVfx()
    {
        Transform t = Utility.InstantiatePrefab("effects/menu_vfx/box_reward_win", spawn_vfx, Vector3.zero, Vector3.one);
        t.GetChild(0).gameObject.SetActive(true);
        Invoke("HideBox", 1.0f);
    }

    public void HideBox()
    {
        box.gameObject.SetActive(false);
        box_bg.gameObject.SetActive(false);
        ShowRewardPopup();
    }

    /// <summary>
    /// Ends the animation by restoring input and showing the reward list built earlier in
    /// DisplayPopupType.
    /// </summary>
    private void ShowRewardPopup()
    {
        UIManager.instance.blockInput = false;
        PopUpwindow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Has to be set before ShowPopUp, since DisplayPopupType reads the flag when it runs.
    /// </summary>
    public void ShowAnimation(bool val)
    {
        m_bShowAnim = val;
    }
}
