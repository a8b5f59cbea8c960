using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Crafting screen: the player picks a robot core, a body part and a grade or element, previews the
/// part in 3D or as a stats card, sees cost and shortfall, and buys it with cores of that robot
/// plus steel.
/// </summary>
public class CraftingScreen : PopupMessageScreen, IScreen
{
   
    /// <summary>
    /// Static and resolved once by name in GetAllHandler, so every instance of this screen shares
    /// the first MainController found.
    /// </summary>
    public static MainController m_objMainControllerHandle = null;

    // Crafting Screen
    private UIScrollList m_listRobotCores;
	
	// Right Panel
    private Transform m_transDetails;
    private SpriteText m_txtPartCore;
    private SpriteText m_txtPartRank;
    private SpriteText m_txtMaxRank;
    private SpriteText m_txtLeagueIcon;
    private UIStateToggleBtn m_btnPartLeague;
    private Transform m_transPartImg;
    private UIStateToggleBtn m_btnInfo;

    // Bottom Panel
    private SpriteText m_txtCostInCores;
    private SpriteText m_txtCostInSteel;
    private UIButton m_btnBuy;
    private TweenPosition m_transSuccess;

    // Left Panel
    // Parts
    private UIRadioBtn m_btnHead;
    private UIRadioBtn m_btnTorso;
    private UIRadioBtn m_btnRightHand;
    private UIRadioBtn m_btnLeftHand;
    private UIRadioBtn m_btnRightLeg;
    private UIRadioBtn m_btnLeftLeg;

    // Grades
    private UIRadioBtn m_btnBronze;
    private UIRadioBtn m_btnSilver;
    private UIRadioBtn m_btnGold;
    private UIRadioBtn m_btnPlatinum;
    private UIRadioBtn m_btnFire;
    private UIRadioBtn m_btnIce;
    private UIRadioBtn m_btnElectric;
    private UIRadioBtn m_btnDarkMatter;
    private UIButton m_btnBronzeCores;
    private UIButton m_btnSilverCores;
    private UIButton m_btnGoldCores;
    private UIButton m_btnPlatinumCores;
    private UIButton m_btnFireCores;
    private UIButton m_btnIceCores;
    private UIButton m_btnElectricCores;
    private UIButton m_btnDarkmatterCores;

    // Private Members
    private string m_sSelRobot = string.Empty;
    /// <summary>
    /// Selection state read by every Update* method; UpdateScreen resets it to head, bronze, no
    /// element and no robot before rebuilding the list.
    /// </summary>
    private eBodyPartType m_eSelPartType;
    private eLeague m_eSelLeague;
    /// <summary>
    /// Only meaningful when m_eSelLeague is ELEMENTAL; UpdatePartGrade resets it to NONE for the
    /// metal grades so a stale element never rides along on a bronze to platinum purchase.
    /// </summary>
    private eElement m_eSelElement = eElement.NONE;
	
	// 3d Part specifics
    private Transform m_transPartRot;
    private Transform m_transPart;
    private Camera m_camPart;
    private SpriteText m_txtPartName;
    private SpriteText m_txtGather;
    /// <summary>
    /// Indexed by (int)eBodyPartType, so it holds exactly the six part types filled in InitScreen;
    /// a new part type value would fall outside this array.
    /// </summary>
    private Vector3[] m_PartPos = new Vector3[6];
    /// <summary>
    /// Full turn about the Y axis.
    /// </summary>
    private Vector3 m_RotationPos = new Vector3(0f, 360f, 0f);

    // Robot core list
    public List<RobotCores> m_listRobots;

    //Button colours
    private Color m_clrHighlighted = new Color(54f / 255f, 65f / 255f, 101f / 255f);
    private Color m_clrUnHighlighted = new Color(22f / 255f, 26f / 255f, 44f / 255f);

    //SymBol
    private Color m_clrGreen = new Color(0f, 0.4039f, 0.0588f);
    private Color m_clrRed = new Color(0.6275f, 0.0078f, 0.0078f);

    //Rendering flag
    private bool bIs3DPartVisible = false;

    // Use this for initialization
    void Start()
    {
        base.Start();
        GetAllHandler();
        InitScreen();
    }


    #region Base Functions
    /*****************************************CRAFTING SCREEN *******************************************************/
    /******************************************IMPLEMENTATION********************************************************/
    /// <summary>
    /// Function to create handler to all UI elements
    /// </summary>
    public void GetAllHandler()
    {
        if (m_objMainControllerHandle == null)
        {
            // Throws if no object named "MainUIController" exists or it lacks a MainController;
            // the screen cannot work without it.
            m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
        }

        // details
        m_transDetails = m_CM.Find("details");
        m_txtPartCore = m_CM.Find("details/core_name").GetComponent<SpriteText>();
        m_txtPartRank = m_CM.Find("details/star_val").GetComponent<SpriteText>();
        m_txtMaxRank = m_CM.Find("details/max_val").GetComponent<SpriteText>();
        m_txtLeagueIcon = m_CM.Find("details/part_league/league_icon").GetComponent<SpriteText>();
        m_btnPartLeague = m_CM.Find("details/part_league").GetComponent<UIStateToggleBtn>();
        m_transPartImg = m_CM.Find("details/part_league/part_img");
        m_btnInfo = m_CM.Find("info_button").GetComponent<UIStateToggleBtn>();

        // buy button
        m_txtCostInCores = m_CM.Find("buy_btn/cost_in_cores").GetComponent<SpriteText>();
        m_txtCostInSteel = m_CM.Find("buy_btn/cost_in_steel").GetComponent<SpriteText>();
        m_btnBuy = m_CM.Find("buy_btn").GetComponent<UIButton>();
        m_transSuccess = m_CM.Find("purchase_success").GetComponent<TweenPosition>();

        // Common structure
        m_listRobotCores = m_CB.Find("RobotCore/container/robot_core_scrollist").GetComponent<UIScrollList>();

        // Left Panel
        // Parts
        m_btnHead = m_LM.Find("PartTypeSelection/container/head").GetComponent<UIRadioBtn>();
        m_btnTorso = m_LM.Find("PartTypeSelection/container/torso").GetComponent<UIRadioBtn>();
        m_btnLeftHand = m_LM.Find("PartTypeSelection/container/l_hands").GetComponent<UIRadioBtn>();
        m_btnRightHand = m_LM.Find("PartTypeSelection/container/r_hands").GetComponent<UIRadioBtn>();
        m_btnLeftLeg = m_LM.Find("PartTypeSelection/container/l_legs").GetComponent<UIRadioBtn>();
        m_btnRightLeg = m_LM.Find("PartTypeSelection/container/r_legs").GetComponent<UIRadioBtn>();

        // Grades
        m_btnBronze = m_RM.Find("PartGradeSelection/container/bronze_btn").GetComponent<UIRadioBtn>();
        m_btnSilver = m_RM.Find("PartGradeSelection/container/silver_btn").GetComponent<UIRadioBtn>();
        m_btnGold = m_RM.Find("PartGradeSelection/container/gold_btn").GetComponent<UIRadioBtn>();
        m_btnPlatinum = m_RM.Find("PartGradeSelection/container/platinum_btn").GetComponent<UIRadioBtn>();
        m_btnFire = m_RM.Find("PartGradeSelection/container/fire_btn").GetComponent<UIRadioBtn>();
        m_btnIce = m_RM.Find("PartGradeSelection/container/ice_btn").GetComponent<UIRadioBtn>();
        m_btnElectric = m_RM.Find("PartGradeSelection/container/electric_btn").GetComponent<UIRadioBtn>();
        m_btnDarkMatter = m_RM.Find("PartGradeSelection/container/darkmatter_btn").GetComponent<UIRadioBtn>();
        m_btnBronzeCores = m_btnBronze.transform.Find("count_bg").GetComponent<UIButton>();
        m_btnSilverCores = m_btnSilver.transform.Find("count_bg").GetComponent<UIButton>();
        m_btnGoldCores = m_btnGold.transform.Find("count_bg").GetComponent<UIButton>();
        m_btnPlatinumCores = m_btnPlatinum.transform.Find("count_bg").GetComponent<UIButton>();
        m_btnFireCores = m_btnFire.transform.Find("count_bg").GetComponent<UIButton>();
        m_btnIceCores = m_btnIce.transform.Find("count_bg").GetComponent<UIButton>();
        m_btnElectricCores = m_btnElectric.transform.Find("count_bg").GetComponent<UIButton>();
        m_btnDarkmatterCores = m_btnDarkMatter.transform.Find("count_bg").GetComponent<UIButton>();

        // 3d Part specifics
        m_transPartRot = m_CM.Find("Crafting/CraftingPartRot");
        // Looked up by global name, not under this screen, so these scene objects must exist
        // before Start runs.
        m_transPart = GameObject.Find("CraftingPart").transform;
        m_camPart = GameObject.Find("PartCamera").GetComponent<Camera>();
        m_txtPartName = m_CM.Find("part_name").GetComponent<SpriteText>();
        m_txtGather = m_CM.Find("gather_text").GetComponent<SpriteText>();

    }

    /// <summary>
    /// Fucntion to init the screen with the required data
    /// </summary>
    public void InitScreen()
    {
        // left panel
        // parts
        m_btnHead.SetValueChangedDelegate(CallbackPartTypeSelected);
        m_btnTorso.SetValueChangedDelegate(CallbackPartTypeSelected);
        m_btnLeftHand.SetValueChangedDelegate(CallbackPartTypeSelected);
        m_btnRightHand.SetValueChangedDelegate(CallbackPartTypeSelected);
        m_btnLeftLeg.SetValueChangedDelegate(CallbackPartTypeSelected);
        m_btnRightLeg.SetValueChangedDelegate(CallbackPartTypeSelected);

        // grades
        m_btnBronze.SetValueChangedDelegate(CallbackPartGradeSelected);
        m_btnSilver.SetValueChangedDelegate(CallbackPartGradeSelected);
        m_btnGold.SetValueChangedDelegate(CallbackPartGradeSelected);
        m_btnPlatinum.SetValueChangedDelegate(CallbackPartGradeSelected);
        m_btnFire.SetValueChangedDelegate(CallbackPartGradeSelected);
        m_btnIce.SetValueChangedDelegate(CallbackPartGradeSelected);
        m_btnElectric.SetValueChangedDelegate(CallbackPartGradeSelected);
        m_btnDarkMatter.SetValueChangedDelegate(CallbackPartGradeSelected);

        // bottom panel
        m_btnBuy.SetValueChangedDelegate(CallbackBuyBtnClicked);

        // right panel
        m_btnInfo.SetValueChangedDelegate(CallbackInfoBtnClicked);

        //init part pos with offset
        m_PartPos[(int)eBodyPartType.HEAD] = new Vector3(0f, 5f, -0.5f);
        m_PartPos[(int)eBodyPartType.TORSO] = new Vector3(0f, 6.05f, -2f);
        m_PartPos[(int)eBodyPartType.L_HANDS] = new Vector3(-0.45f, 6f, -2.5f);
        m_PartPos[(int)eBodyPartType.R_HANDS] = new Vector3(0.45f, 6f, -2.5f);
        m_PartPos[(int)eBodyPartType.L_LEGS] = new Vector3(-0.45f, 7f, -2.5f);
        m_PartPos[(int)eBodyPartType.R_LEGS] = new Vector3(0.45f, 7f, -2.5f);
    }

    /// <summary>
    /// Function to show the crafting screen
    /// </summary>
    public void ShowScreen(int index, int subIndex)
    {
        // Activate first so the UI objects touched by UpdateScreen are live.
        gameObject.SetActive(true);
        m_objMainControllerHandle.UserDataScreenObject.ShowHudSteel(true);
        UpdateScreen();
    }

    /// <summary>
    /// Function to hide the crafting screen
    /// </summary>
    public void HideScreen()
    {
        m_objMainControllerHandle.UserDataScreenObject.ShowHudSteel(false);
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Function to update the data shown on screen
    /// </summary>
    public void UpdateScreen()
    {
        // Clearing the robot makes CreateRobotCoresScrollList select the first (highest count)
        // core again instead of the previous one.
        m_sSelRobot = string.Empty;
        m_eSelPartType = eBodyPartType.HEAD;
        m_eSelLeague = eLeague.BRONZE;
        m_eSelElement = eElement.NONE;

        // get hold of bronze button, set to true and trigger callback
        m_btnBronze.SetValueRSC(true);

        // get hold head btn, set to true and trigger callback
        m_btnHead.SetValueRSC(true);

        // update the text for metal grades

        Utility.FindTransform(m_RM, "metal_grade_heading").GetComponent<SpriteText>().Text = GetValueText("metal_text").ToUpper();
        Utility.FindTransform(m_RM, "elemental_grade_heading").GetComponent<SpriteText>().Text = GetValueText("rc5_name").ToUpper();

        // update the cores earned from other systems
        SmartRewardSystem.Instance.Init();

        CreateRobotCoresScrollList();
    }

    /// <summary>
    /// Function to show the further hierarchy of this screen panel if any
    /// </summary>
    /// <param name="strPanelName">Panel name</param>
    public void ShowPanel(string strPanelName)
    {

    }

    /// <summary>
    /// Function to hide this screen panel if any
    /// </summary>
    public void HidePanel()
    {

    }

    /// <summary>
    /// Function to return name of last screen which needs to be shown on back button press
    /// </summary>
    public string GetBackScreenName()
    {
        // Back always returns to this fixed screen name, whatever screen opened crafting.
        return "new_owned_robot_screen";
    }

    public int GetIndex()
    {
        // This screen has no index or sub index; -1 is returned for both.
        return -1;
    }

    public int GetSubIndex()
    {
        return -1;
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Function to creat a scroll list for robot cores
    /// </summary>
    private void CreateRobotCoresScrollList()
    {
        if (m_listRobotCores != null)
        {
            if (m_listRobotCores.Count > 0)
            {
                // Clear before refilling, or every refresh (including after each purchase) would
                // add a duplicate set of core entries.
                m_listRobotCores.ClearList(true);
            }
            //Arrange all the cores in descending order of their count
            SortScrollList();

            for (int i = 0; i < m_listRobots.Count; ++i)
            {
                GameObject objCore = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/crafting/crafting_core_container", null, typeof(GameObject)));
                // The GameObject name holds the core name; CallbackRobotCoreSelected reads it back
                // through obj.Container.name, so the two must stay equal.
                objCore.name = m_listRobots[i].m_sCoreName;
                
                //Load image and apply texture
                Transform selecion = objCore.transform.Find("selection/core_img");
                Texture coreTexture = (Texture)AssetBundles.LoadResource(("byor/Crafting/" + m_listRobots[i].m_sCoreName.ToLower() + "_core"), null, typeof(Texture));
                // Missing textures are skipped and the prefab's own material stays in place.
                if (coreTexture != null)
                { 
                    selecion.GetComponent<Renderer>().material.SetTexture("_MainTex", coreTexture);  
                }

                //Locked transform for robots with count < 1
                Transform trLocked = objCore.transform.Find("selection/locked");
                //Require Robot Core count
                int iCoreCount = m_listRobots[i].m_iCoreCount;
                //Count TextField
                UIButton btnCoreCount = objCore.transform.Find("selection/cores_bg").GetComponent<UIButton>();

                btnCoreCount.Text = iCoreCount.ToString();
                
                // Cores with zero or fewer count keep the locked overlay; only owned cores hide
                // it.
                if (iCoreCount > 0)
                {
                    trLocked.HideTransform(-50f);
                }

                //Store references to callback
                UIRadioBtn selectionButton = objCore.transform.Find("selection").GetComponent<UIRadioBtn>();
                selectionButton.SetValueChangedDelegate(CallbackRobotCoreSelected);

                //Set the first core as selected by default
                if (string.IsNullOrEmpty(m_sSelRobot) && i == 0)
                {
                    m_sSelRobot = m_listRobots[i].m_sCoreName;
                    selectionButton.SetValueRSC(true);
                }
                else if (Globals.Equals(m_sSelRobot, m_listRobots[i].m_sCoreName))
                {
                    selectionButton.SetValueRSC(true);
                }

                //add to scroll list
                m_listRobotCores.AddItem(objCore);
            }
        }
        // Runs even when the scroll list is missing, so the details panel still reflects the
        // current selection.
        UpdatePartDetails();
        
        // Setting these fires the grade and part callbacks again, which reset grade to bronze and
        // part to head after every rebuild, including a purchase.
        m_btnBronze.SetValueRSC(true);
        m_btnHead.SetValueRSC(true);
    }

    /// <summary>
    /// Order the robot cores in descending order , making the robot with most no of cores to come first in the list
    /// </summary>
    private void SortScrollList()
    {
        // Rebuilt from scratch each time so counts reflect the current balance.
        m_listRobots = new List<RobotCores>();
        for (int i = 0; i < SmartRewardSystem.Instance.m_listRobots.Count; ++i)
        {
            RobotCores temp = new RobotCores();
            temp.m_sCoreName = SmartRewardSystem.Instance.m_listRobots[i];
            temp.m_iCoreCount = SecureData.UserData.Instance.Balance.GetRobotCores(temp.m_sCoreName);
            m_listRobots.Add(temp);
        }

        // Sort is stable, so cores with equal counts keep the SmartRewardSystem order; the first
        // entry becomes the default selection.
        m_listRobots = m_listRobots.OrderByDescending(obj => obj.m_iCoreCount).ToList();
    }

    /// <summary>
    /// Function to update which part type selected
    /// </summary>
    /// <param name="sBtnName">Selected body part type</param>
    private void UpdateBodyPartType(string sBtnName)
    {
        // Matches by button GameObject name; an unknown name falls through to HEAD.
        if (Globals.Equals(sBtnName, m_btnLeftHand.name))
        {
            m_eSelPartType = eBodyPartType.L_HANDS;
        }
        else if (Globals.Equals(sBtnName, m_btnRightHand.name))
        {
            m_eSelPartType = eBodyPartType.R_HANDS;
        }
        else if (Globals.Equals(sBtnName, m_btnLeftLeg.name))
        {
            m_eSelPartType = eBodyPartType.L_LEGS;
        }
        else if (Globals.Equals(sBtnName, m_btnRightLeg.name))
        {
            m_eSelPartType = eBodyPartType.R_LEGS;
        }
        else if (Globals.Equals(sBtnName, m_btnTorso.name))
        {
            m_eSelPartType = eBodyPartType.TORSO;
        }
        else
        {
            m_eSelPartType = eBodyPartType.HEAD;
        }
    }

    /// <summary>
    /// Function to update which part league selected
    /// </summary>
    /// <param name="sBtnName">Selected body part grade</param>
    private void UpdatePartGrade(string sBtnName)
    {
        // Defaults to bronze and no element, so an unmatched name yields a plain bronze grade.
        m_eSelLeague = eLeague.BRONZE;
        m_eSelElement = eElement.NONE;

        if (Globals.Equals(sBtnName, m_btnBronze.name))
        {
            m_eSelLeague = eLeague.BRONZE;
        }
        else if (Globals.Equals(sBtnName, m_btnSilver.name))
        {
            m_eSelLeague = eLeague.SILVER;
        }
        else if (Globals.Equals(sBtnName, m_btnGold.name))
        {
            m_eSelLeague = eLeague.GOLD;
        }
        else if (Globals.Equals(sBtnName, m_btnPlatinum.name))
        {
            m_eSelLeague = eLeague.PLATINUM;
        }
        else if (Globals.Equals(sBtnName, m_btnFire.name))
        {
            m_eSelLeague = eLeague.ELEMENTAL;
            m_eSelElement = eElement.FIRE;
        }
        else if (Globals.Equals(sBtnName, m_btnIce.name))
        {
            m_eSelLeague = eLeague.ELEMENTAL;
            m_eSelElement = eElement.ICE;
        }
        else if (Globals.Equals(sBtnName, m_btnDarkMatter.name))
        {
            m_eSelLeague = eLeague.ELEMENTAL;
            m_eSelElement = eElement.DARKMATTER;
        }
        else if (Globals.Equals(sBtnName, m_btnElectric.name))
        {
            m_eSelLeague = eLeague.ELEMENTAL;
            m_eSelElement = eElement.ELECTRIC;
        }
    }

    /// <summary>
    /// Fucntion to update the part ranks and max ranks
    /// </summary>
    /// <param name="bShow3d">show info or 3d</param>
    private void UpdatePartDetails(bool bShow3d = true)
    {
        // No robot is selected yet while the screen is being reset, so there is nothing to show.
        if (string.IsNullOrEmpty(m_sSelRobot))
        {
            return;
        }

        m_txtPartCore.Text = m_sSelRobot.ToUpper();

        // ELEMENTAL lookups ignore the element, so all four elements share one part record and one
        // cost.
        CPart selectedPart = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, m_eSelPartType, m_eSelLeague);
        if (bShow3d == false)
        {
            m_transDetails.gameObject.SetActive(true);
            m_camPart.enabled = false;

            //3D Part name not visible
            m_txtPartName.Text = string.Empty;
            bIs3DPartVisible = false;

            // show the part stats and part image
            m_txtPartRank.Text = "*" + selectedPart.GetPartStageAPS(eUpgradeStage.Base).Rank;
            // Max rank is the Stage7 stats of the same part.
            m_txtMaxRank.Text = GetValueText("max_text") + " : " + CRobotsInfo.Instance.GetPartAPS(selectedPart.m_sRobotName, selectedPart.m_ePartType, selectedPart.m_eLeague, eUpgradeStage.Stage7).Rank;

            // load the image
            string image_path = "byor/thumbnails/" + (int)m_eSelLeague + "_" + m_sSelRobot.ToLower() + "_" + m_eSelPartType.ToString().ToLower();
            
            // This catches PLATINUM itself as well as ELEMENTAL; for platinum the element is NONE
            // here, so the toggle state is 4 + (int)NONE.
            if (m_eSelLeague >= eLeague.PLATINUM)
            {
                // Element toggle states follow the four league states, so element states start at
                // index 4.
                int iElement = 4 + (int)m_eSelElement;

                m_txtLeagueIcon.Text = Globals.GetElementSymbol(m_eSelElement);
                m_btnPartLeague.SetToggleState(iElement, true);

                //Use platinum image for elemental parts
                image_path = "byor/thumbnails/" + "3_" + m_sSelRobot.ToLower() + "_" + m_eSelPartType.ToString().ToLower();

            }
            else
            {
                m_txtLeagueIcon.Text = Globals.GetLeagueSymbol(m_eSelLeague);
                m_btnPartLeague.SetToggleState((int)m_eSelLeague, true);

            }

            Texture tempTexture = (Texture)AssetBundles.LoadResource(image_path, null, typeof(Texture));
            if (tempTexture != null)
            {
                m_transPartImg.GetComponent<Renderer>().material.SetTexture("_MainTex", tempTexture);
            }
        }
        else
        {
            m_transDetails.gameObject.SetActive(false);
            m_camPart.enabled = true;

            m_txtPartName.Text = m_sSelRobot.ToUpper();
            bIs3DPartVisible = true;

            // this is only happening first time.
            if (m_transPartRot.childCount > 0 && m_transPartRot.GetChild(0) != null)
            {
                // Destroyed immediately rather than at frame end so the new part is the only child
                // when the pivot is positioned.
                DestroyImmediate(m_transPartRot.GetChild(0).gameObject);
            }

            // load the 3d image
            Transform newPart = LoadCraftingPart(m_sSelRobot, m_eSelPartType, m_eSelLeague,m_eSelElement);
            if (newPart != null)
            {    
                newPart.transform.SetParent(m_transPart);
                Utility.ChangeLayer(newPart, "PART");
                // Parent to m_transPart first so the per type offset applies there, then move the
                // pivot onto the part's centroid before reparenting, so rotating m_transPartRot
                // spins the part about its own centre.
                newPart.localPosition = m_PartPos[(int)m_eSelPartType];
            
                m_transPartRot.position = calculateCentroid(newPart);
                newPart.transform.SetParent(m_transPartRot);
            }
        }

        // These three always run after the details update so cost, grade bars and part highlights
        // match the new selection.
        UpdatePricingSection();
        UpdateGradeSection();
        UpdatePartTypeSection();
    }

    /// <summary>
    /// Function to calculation centroid of a part using all
    /// </summary>
    /// <param name="partParent">Part to be calculated</param>
    /// <returns>Vector3 centroid of a part</returns>
    private Vector3 calculateCentroid(Transform partParent)
    {
        // With no children the result is the zero vector. Example: children at (0,0,0) and (2,4,0)
        // give (1,2,0).
        Vector3 centroid = new Vector3(0f, 0f, 0f);//get the reference transform
        if (partParent.childCount > 0)
        { //aggregate the transforms
            for (int i = 0; i < partParent.childCount; i++)
            {
                centroid += partParent.GetChild(i).position;
            }
            
            //divide by number of transforms to get our mean
            centroid /= partParent.childCount;
        }
        return centroid;
    }

    /// <summary>
    /// Function to update the panel set the pricing details
    /// </summary>
    private void UpdatePricingSection()
    {
        CPart currentPartInfo = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, m_eSelPartType, m_eSelLeague);

        // update available steel and robot cores
        m_txtCostInCores.Text = GetValueText("cores_text") + " : " + currentPartInfo.m_objCost.Cores;
        m_txtCostInSteel.Text = Globals.STEEL_SYMBOL + " " + currentPartInfo.m_objCost.Steel;

        // show insufficient funds
        int iOwnedCores = SecureData.UserData.Instance.Balance.GetRobotCores(m_sSelRobot);
        int iOwnedSteel = (int)SecureData.UserData.Instance.Balance.Steel;

        // Checked jointly first so one message covers both shortfalls; otherwise the more specific
        // message is shown, and an empty string means affordable.
        if (iOwnedCores < currentPartInfo.m_objCost.Cores && iOwnedSteel < currentPartInfo.m_objCost.Steel)
        {
            m_txtGather.Text = GetValueText("gather_cores_steel_text");
        }
        else if (iOwnedCores < currentPartInfo.m_objCost.Cores)
        {
            m_txtGather.Text = GetValueText("gather_cores_text");
        }
        else if (iOwnedSteel < currentPartInfo.m_objCost.Steel)
        {
            m_txtGather.Text = GetValueText("gather_steel_text");
        }
        else
        {
            m_txtGather.Text = string.Empty;
        }
    }

    /// <summary>
    /// Function to update the body part section color highlights 
    /// </summary>
    private void UpdatePartTypeSection()
    {
        // Highlights use the selected league and only compare cores; steel is not considered for
        // these backgrounds.
        CPart currentPartInfo = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, eBodyPartType.HEAD, m_eSelLeague);

        UIButton bgBtnHead = m_btnHead.transform.Find("bg").GetComponent<UIButton>();
        bgBtnHead.SetColor(SecureData.UserData.Instance.Balance.GetRobotCores(m_sSelRobot) >= currentPartInfo.m_objCost.Cores ? m_clrHighlighted : m_clrUnHighlighted);


        currentPartInfo = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, eBodyPartType.TORSO, m_eSelLeague);

        UIButton bgBtnTorso = m_btnTorso.transform.Find("bg").GetComponent<UIButton>() ;
        bgBtnTorso.SetColor(SecureData.UserData.Instance.Balance.GetRobotCores(m_sSelRobot) >= currentPartInfo.m_objCost.Cores ? m_clrHighlighted : m_clrUnHighlighted);


        currentPartInfo = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, eBodyPartType.L_HANDS, m_eSelLeague);

        UIButton bgBtnLHand = m_btnLeftHand.transform.Find("bg").GetComponent<UIButton>();
        bgBtnLHand.SetColor(SecureData.UserData.Instance.Balance.GetRobotCores(m_sSelRobot) >= currentPartInfo.m_objCost.Cores ? m_clrHighlighted : m_clrUnHighlighted);


        currentPartInfo = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, eBodyPartType.R_HANDS, m_eSelLeague);

        UIButton bgBtnRHand = m_btnRightHand.transform.Find("bg").GetComponent<UIButton>();
        bgBtnRHand.SetColor(SecureData.UserData.Instance.Balance.GetRobotCores(m_sSelRobot) >= currentPartInfo.m_objCost.Cores ? m_clrHighlighted : m_clrUnHighlighted);


        currentPartInfo = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, eBodyPartType.L_LEGS, m_eSelLeague);

        UIButton bgBtnLLeg = m_btnLeftLeg.transform.Find("bg").GetComponent<UIButton>();
        bgBtnLLeg.SetColor(SecureData.UserData.Instance.Balance.GetRobotCores(m_sSelRobot) >= currentPartInfo.m_objCost.Cores ? m_clrHighlighted : m_clrUnHighlighted);


        currentPartInfo = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, eBodyPartType.R_LEGS, m_eSelLeague);

        UIButton bgBtnRLeg = m_btnRightLeg.transform.Find("bg").GetComponent<UIButton>();
        bgBtnRLeg.SetColor(SecureData.UserData.Instance.Balance.GetRobotCores(m_sSelRobot) >= currentPartInfo.m_objCost.Cores ? m_clrHighlighted : m_clrUnHighlighted);

    }

    /// <summary>
    /// Function to update the recipe uyi have avaiilable for the player to buy
    /// </summary>
    private void UpdateGradeSection()
    {
        // Float so the ratio below is fractional; with integer cores 3 of 4 would truncate to 0.
        float fOwnedCores = SecureData.UserData.Instance.Balance.GetRobotCores(m_sSelRobot);

        // get details of bronze league of selected part
        CPart currentPartInfo = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, m_eSelPartType, eLeague.BRONZE);
        if (fOwnedCores >= currentPartInfo.m_objCost.Cores)
        {
            m_btnBronzeCores.SetColor(m_clrGreen);
            m_btnBronzeCores.transform.localScale = Vector3.one;
        }
        else
        {
            m_btnBronzeCores.SetColor(m_clrRed);
            // Bar width is owned / cost, e.g. 3 owned of 12 needed scales to 0.25. Only reached
            // when owned is below cost.
            float val = fOwnedCores / currentPartInfo.m_objCost.Cores;
            m_btnBronzeCores.transform.localScale = new Vector3(val, 1f, 1f);
        }
        m_btnBronzeCores.Text = fOwnedCores + "/" + currentPartInfo.m_objCost.Cores;

        // get details of silver league of selected part
        currentPartInfo = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, m_eSelPartType, eLeague.SILVER);
        if (fOwnedCores >= currentPartInfo.m_objCost.Cores)
        {
            m_btnSilverCores.SetColor(m_clrGreen);
            m_btnSilverCores.transform.localScale = Vector3.one;
        }
        else
        {
            m_btnSilverCores.SetColor(m_clrRed);
            float val = fOwnedCores / currentPartInfo.m_objCost.Cores;
            m_btnSilverCores.transform.localScale = new Vector3(val, 1f, 1f);
        }
        m_btnSilverCores.Text = fOwnedCores + "/" + currentPartInfo.m_objCost.Cores;

        // get details of gold league of selected part
        currentPartInfo = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, m_eSelPartType, eLeague.GOLD);
        if (fOwnedCores >= currentPartInfo.m_objCost.Cores)
        {
            m_btnGoldCores.SetColor(m_clrGreen);
            m_btnGoldCores.transform.localScale = Vector3.one;
        }
        else
        {
            m_btnGoldCores.SetColor(m_clrRed);
            float val = fOwnedCores / currentPartInfo.m_objCost.Cores;
            m_btnGoldCores.transform.localScale = new Vector3(val, 1f, 1f);
        }
        m_btnGoldCores.Text = fOwnedCores + "/" + currentPartInfo.m_objCost.Cores;

        // get details of platinum league of selected part
        currentPartInfo = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, m_eSelPartType, eLeague.PLATINUM);
        if (fOwnedCores >= currentPartInfo.m_objCost.Cores)
        {
            m_btnPlatinumCores.SetColor(m_clrGreen);
            m_btnPlatinumCores.transform.localScale = Vector3.one;
        }
        else
        {
            m_btnPlatinumCores.SetColor(m_clrRed);
            float val = fOwnedCores / currentPartInfo.m_objCost.Cores;
            m_btnPlatinumCores.transform.localScale = new Vector3(val, 1f, 1f);
        }
        m_btnPlatinumCores.Text = fOwnedCores + "/" + currentPartInfo.m_objCost.Cores;

        // get details of elemental league of selected part
        currentPartInfo = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, m_eSelPartType, eLeague.ELEMENTAL);
        // One elemental record covers all four element buttons, so they always show the same cost
        // and fill.
        if (fOwnedCores >= currentPartInfo.m_objCost.Cores)
        {
            m_btnFireCores.SetColor(m_clrGreen);
            m_btnFireCores.transform.localScale = Vector3.one;
            m_btnIceCores.SetColor(m_clrGreen);
            m_btnIceCores.transform.localScale = Vector3.one;
            m_btnElectricCores.SetColor(m_clrGreen);
            m_btnElectricCores.transform.localScale = Vector3.one;
            m_btnDarkmatterCores.SetColor(m_clrGreen);
            m_btnDarkmatterCores.transform.localScale = Vector3.one;
        }
        else
        {
            float val = fOwnedCores / currentPartInfo.m_objCost.Cores;
            Vector3 tempTrans = new Vector3(val, 1f, 1f);
            m_btnFireCores.SetColor(m_clrRed);
            m_btnFireCores.transform.localScale = tempTrans;
            m_btnIceCores.SetColor(m_clrRed);
            m_btnIceCores.transform.localScale = tempTrans;
            m_btnElectricCores.SetColor(m_clrRed);
            m_btnElectricCores.transform.localScale = tempTrans;
            m_btnDarkmatterCores.SetColor(m_clrRed);
            m_btnDarkmatterCores.transform.localScale = tempTrans;
        }
        m_btnFireCores.Text = fOwnedCores + "/" + currentPartInfo.m_objCost.Cores;
        m_btnIceCores.Text = fOwnedCores + "/" + currentPartInfo.m_objCost.Cores;
        m_btnElectricCores.Text = fOwnedCores + "/" + currentPartInfo.m_objCost.Cores;
        m_btnDarkmatterCores.Text = fOwnedCores + "/" + currentPartInfo.m_objCost.Cores;
    }

    /// <summary>
    /// Function to show the success message on clicking buy button
    /// </summary>
    private void ShowSuccess()
    {
        m_transSuccess.enabled = true;
        // Reset before setting the endpoints so a purchase made while the banner is still sliding
        // restarts it from the right.
        m_transSuccess.ResetToBeginning();

        m_transSuccess.from = new Vector3(35f, -3.5f, -5f);
        m_transSuccess.to = new Vector3(-35f, -3.5f, -5f);

        m_transSuccess.PlayForward();
    }
    #endregion

    #region Private Functions


    /// <summary>
    /// Function to load the 3d part for crafting
    /// <param name="robotName">currently selected robot's name</param>
    /// <param name="ePartName">currently selected part name</param>
    /// <param name="eLeague">currently selected league</param> 
    /// </summary>
    /// <returns>Transform of the loaded part</returns>
    private Transform LoadCraftingPart(string robotName, eBodyPartType ePartName, eLeague eLeague , eElement elementType)
    {
        //How the prefabs are named?
        //"byor_parts/prefabs/[Bot name][League(1,2,3,4)]_[Part name]"
        //Bronze Parts are denoted with [League(1)] and that is not added to path

        //Determine league and prepare robotName
        if (eLeague == global::eLeague.ELEMENTAL)
        {
            // Elemental parts load the league 3 prefab for the robot; effects are then added on
            // top.
            robotName = robotName + 3;
        }
        else if (eLeague != global::eLeague.BRONZE)
        {
            robotName = robotName + ((int)eLeague);
        }
        
        //Prepare bodyPart Name
        string bodyPart = ePartName.ToString().ToLower();
        
        //Create the path for asset bundle
        string sAssetBundlePath = "robots_ab/" + robotName + "/byor_parts/prefabs/" + robotName + "_" + bodyPart;

        GameObject craftingPartGameObject = Instantiate(AssetBundles.LoadResource(sAssetBundlePath, null, typeof(GameObject))) as GameObject;

        //Apply elemental effects based on the selected element

        if (elementType != eElement.NONE)
        {
            AddElementalEffects(craftingPartGameObject, elementType);
        }

        //return gameobject's transform for future reference
        return craftingPartGameObject.transform;
    }

    /// <summary>
    /// A function to apply elemental effect based upon the part league type
    /// </summary>
    /// <param name="objRobot">The object to which we are adding the elemental effect</param>
    /// <param name="elementType">Element type of the effect</param>
    private void AddElementalEffects(GameObject objRobot, eElement elementType)
    {
        MeshRenderer[] arrMeshRends = objRobot.GetComponentsInChildren<MeshRenderer>();

        for (int count1 = 0; count1 < arrMeshRends.Length; ++count1)
        {
            ElementalEffects elementalEffects = arrMeshRends[count1].gameObject.GetComponent<ElementalEffects>();
            //Add the elemental effects
            if (null == elementalEffects)
            {
                elementalEffects = arrMeshRends[count1].gameObject.AddComponent<ElementalEffects>();
            }

            // Passed as false to every Attach call below.
            bool isDestroyable = false;

            switch (elementType)
            {
                case eElement.FIRE:
                    {
                        elementalEffects.AttachFireEffect(isDestroyable, true);
                        break;
                    }

                case eElement.ICE:
                    {
                        elementalEffects.AttachIceEffect(isDestroyable, true);
                        break;
                    }

                case eElement.ELECTRIC:
                    {
                        elementalEffects.AttachElectricEffect(isDestroyable, true);
                        break;
                    }

                case eElement.DARKMATTER:
                    {
                        elementalEffects.AttachDarkMatterEffect(isDestroyable, true);
                        break;
                    }
            }
        }


    }
    #endregion


    #region Callback Function

    /// <summary>
    /// Function to set the variable for selected robot
    /// </summary>
    /// <param name="obj">radio button for the component</param>
    private void CallbackRobotCoreSelected(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        UIRadioBtn j = (UIRadioBtn)obj;
        // Radio buttons also fire when turned off; only the newly selected one updates state.
        if (j.Value == true)
        {
            // Container is the instantiated core entry, whose name was set to the core name.
            m_sSelRobot = obj.Container.name;
            UpdatePartDetails();
        }
    }

    /// <summary>
    /// Function to set the varibale for the selected part type
    /// </summary>
    /// <param name="obj">radio button selected</param>
    private void CallbackPartTypeSelected(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        UIRadioBtn j = (UIRadioBtn)obj;
        if (j.Value == true)
        {
            UpdateBodyPartType(obj.name);
            UpdatePartDetails();
        }
    }

    /// <summary>
    /// Fucntion ot set the varibale for the selected part grade
    /// </summary>
    /// <param name="obj">radi button clicked </param>
    private void CallbackPartGradeSelected(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        UIRadioBtn j = (UIRadioBtn)obj;
        if (j.Value == true)
        {
            UpdatePartGrade(obj.name);
            UpdatePartDetails();
        }
    }

    /// <summary>
    /// Fucntion to buy part and add the part in the owned part file
    /// </summary>
    /// <param name="obj">buy button clicked</param>
    private void CallbackBuyBtnClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        // Elemental parts are blocked until the player reaches the unlock fight of the unlock
        // tier; the message shows the tier plus one.
        if (m_eSelLeague == eLeague.ELEMENTAL)
        {
            //check if user is below the unlock tier, or on it and yet to reach the unlock fight
            if (Tournament.Instance.CurrentProgressedTier < Globals.UNLOCK_ELEMENTAL_PART_TIER || (Tournament.Instance.CurrentProgressedTier == Globals.UNLOCK_ELEMENTAL_PART_TIER && Tournament.Instance.PlayerProgressionFightIndex < Globals.UNLOCK_ELEMENTAL_PART_FIGHT))
            {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,
                       GetValueText("locked_txt"),
                       string.Format(GetValueText("unlock_element_part_message"), (Globals.UNLOCK_ELEMENTAL_PART_TIER + 1)),
                       delegate(IUIObject callback)
                       {
                           SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                           ClosePopUpMessage();
                       });
                return;
            }
        }

        // Both resources are checked against the same values used for deduction, and nothing is
        // deducted unless both suffice.
        if (!string.IsNullOrEmpty(m_sSelRobot) && m_eSelLeague != eLeague.NONE)
        {
            CPart currentPartInfo = CRobotsInfo.Instance.GetPartInfo(m_sSelRobot, m_eSelPartType, m_eSelLeague);
            int iCoresRem = SecureData.UserData.Instance.Balance.GetRobotCores(m_sSelRobot);
            int iSteelRem = (int)SecureData.UserData.Instance.Balance.Steel;

            if (iCoresRem >= currentPartInfo.m_objCost.Cores && iSteelRem >= currentPartInfo.m_objCost.Steel)
            {
                // deduct required resources;
                SecureData.UserData.Instance.Balance.SubtractRobotCores(m_sSelRobot, currentPartInfo.m_objCost.Cores);
                SecureData.UserData.Instance.Balance.SubtractSteel(currentPartInfo.m_objCost.Steel);

                // add the part in the owned parts list and change the status to owned true
                COwnedPartsInfo.Instance.AddPartInOwnedList(m_sSelRobot, m_eSelPartType, m_eSelLeague, m_eSelElement);
                COwnedPartsInfo.Instance.SaveDataToPrefs();

                // update screen
                CreateRobotCoresScrollList();
                UpdatePartDetails();

                // show success message
                ShowSuccess();

                // Analytics league is the element name for elemental parts, else the league name;
                // it reads m_eSelLeague after the rebuild above has reset it.
                string league = (m_eSelLeague == eLeague.ELEMENTAL) ? m_eSelElement.ToString() : m_eSelLeague.ToString();
				if( Globals.gRGAEnable )
					Globals.SendRGA("Crafting", m_eSelPartType.ToString(), league, m_sSelRobot, currentPartInfo.m_objCost.Cores.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sink", "9_" + m_sSelRobot, currentPartInfo.m_objCost.Cores.ToString(), SecureData.UserData.Instance.Balance.GetRobotCores(m_sSelRobot).ToString());

				if( Globals.gRGAEnable )
					Globals.SendRGA("Crafting", m_eSelPartType.ToString(), league, m_sSelRobot, currentPartInfo.m_objCost.Steel.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sink", "8", currentPartInfo.m_objCost.Steel.ToString(), (SecureData.UserData.Instance.Balance.Steel).ToString());
            }
            else
            {
                string strValue = GetValueText("insufficient_funds_text");
                if (iCoresRem < currentPartInfo.m_objCost.Cores && iSteelRem < currentPartInfo.m_objCost.Steel)
                {
                    strValue = GetValueText("insufficient_cores_steel_text");
                }
                else if (iCoresRem < currentPartInfo.m_objCost.Cores)
                {
                    strValue = GetValueText("insufficient_cores_text");
                }
                else if (iSteelRem < currentPartInfo.m_objCost.Steel)
                {
                    strValue = GetValueText("insufficient_steel_text");
                }

                // show pop up to charge as there is not enough steel
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,
                    GetValueText("warning_title"),
                    strValue,
                    delegate(IUIObject callBack)
                    {
                        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                        ClosePopUpMessage();
                    });
            }
        }
    }

    /// <summary>
    /// Function to toggle the info and 3d part displaly
    /// </summary>
    /// <param name="obj">the info button</param>
    private void CallbackInfoBtnClicked(IUIObject obj)
    {
        UIStateToggleBtn btn = (UIStateToggleBtn)obj;

        // Toggle state 0 shows the 3D preview, any other state the stats card.
        if (btn.GetToggleState() == 0)
        {
            UpdatePartDetails();
        }
        else
        {
            UpdatePartDetails(false);
        }
    }
	/// <summary>
	/// Hides the part camera while any popup or the level up screen is up, since the 3D part
	/// renders over the UI, and turns it back on afterwards.
	/// </summary>
	void LateUpdate()
    {
        if (bIs3DPartVisible)
        {
            /*
             * Three indications that the crafting part should not be visible if any of the popups are showing
             *      a. popup message is shown
             *      b. a custom popup is shown
             *      c. level up screen is shown
             */
            if (m_bIsPopUpActive || Globals.bIsCustomPopUpActive || m_objMainControllerHandle.IsLevelUpPopupActive())
            {
                if (m_camPart.enabled)
                {
                    m_camPart.enabled = false;
                }
            }
            else if (!m_camPart.enabled)
            {
                m_camPart.enabled = true;
            }
        }
    }

    #endregion

    /// <summary>
    /// Pairs a core name with the player's count of it, used only to sort and fill the core list.
    /// </summary>
    public class RobotCores
    {
        public string m_sCoreName;
        public int m_iCoreCount;
    }
}
