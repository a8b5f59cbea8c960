/*
 * Sits on one boost indicator and links that indicator to whatever input can fire it.
 * TappableBuffSystem creates the indicator, then sets the ID, player type, array slot, display
 * slot and owning system before Start runs. For the user robot, Start either creates an on-screen
 * button prefab or, when a game controller is connected, binds both shoulder buttons instead.
 * Firing goes through TappableBuffButton's click handler or through
 * ActivateMyBuffFromGameController. Both paths end in the virtual MyBuffButtonTapped, which
 * subclasses override to apply the effect. State moves from BUFF_TAPPABLE in Start to BUFF_TAPPED
 * in Tapped, which also shows the corner glow.
 */
using UnityEngine;

// Tappable buffs = Boosts.
// In the main script of the button that is used for USING a boost
public class TappableBuff : MonoBehaviour
{
    //Members
    //---------------------------------------------------------------
    //ID of the boost 
    protected eTappableBuff m_eTappableBuffID;

    //Is this my boost- or the AIs
    protected ePlayerType m_ePlayerType;

    protected int m_eFightTier;

    //Boost system which is controlling this boost
    protected TappableBuffSystem m_objMyTappableBuffSystem;

    //State: in active or not
    protected eBuffTapState m_eBuffTapState;

    //Button of the boost which is shown on the robot panel
    protected Transform m_transTappableBuffButton;

    //These are the lines that appear on the corners of the robot panel when a boost is activated
    //To indicate that the boost was tapped
    protected Transform m_transTappableBuffGlow;

    //Script of the tappable buff button
    protected TappableBuffButton m_objTappableBuffBtn;

    //Sound manager for playing buff button tap sounds
    protected SoundManager m_soundMangerHandle;

    //Duration of the buff glow in the corners of the robot panel
    protected float m_fBuffGlowDuration = 0.25f;

    /// <summary>
    /// Position of this boost in the array given to TappableBuffSystem.EquipTappableBoost, counting
    /// INVALID entries. TappableBuffButton uses it to read and clear the saved boost slot. For
    /// {INVALID, DOUBLE_DAMAGE} the double damage boost gets 1.
    /// </summary>
    protected int m_BoostArrayIndexNo = 0;

    /// <summary>
    /// Position among valid boosts only, used to space the HUD button in SetBuffButtonPosition. For
    /// {INVALID, DOUBLE_DAMAGE} the double damage boost gets 0, while its BoostArrayIndexNo is 1.
    /// </summary>
    protected int m_CountNo = 0;

    //Accessors
    //---------------------------------------------------------------

    public TappableBuffSystem MyTappableBuffSystem
    {
        get { return m_objMyTappableBuffSystem; }
        set { m_objMyTappableBuffSystem = value; }
    }

    public eTappableBuff MyBuffID
    {
        get { return m_eTappableBuffID; }
        set { m_eTappableBuffID = value; }
    }

    public ePlayerType MyPlayerType
    {
        get { return m_ePlayerType; }
        set { m_ePlayerType = value; }
    }

    public int BoostArrayIndexNo
    {
        get { return m_BoostArrayIndexNo; }
        set { m_BoostArrayIndexNo = value; }
    }

    public int CountNo
    {
        get { return m_CountNo; }
        set { m_CountNo = value; }
    }

    /// <summary>
    /// Read-only; the state changes only in Start (tappable) and Tapped (tapped).
    /// </summary>
    public eBuffTapState MyTAPState
    {
        get { return m_eBuffTapState; }
    }

    //Local functions
    //---------------------------------------------------------------------

    protected virtual void Awake()
    {
    }

    //Init phase: Assign transforms, scripts and set variables
    protected virtual void Start()
    {
        // Requires a scene object named exactly "SoundManager" carrying a SoundManager component.
        // Otherwise this line throws and the rest of Start never runs.
        m_soundMangerHandle = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        //Buff button is loaded
        if (m_ePlayerType == ePlayerType.USER_ROBOT)
        {
            // Only the user robot gets a button or controller binding; the buff ID and player type
            // it relies on were set by TappableBuffSystem after Instantiate and before Start.
            LoadMyBuffTapButton();

        }
        else if (m_ePlayerType == ePlayerType.OPPONENT_ROBOT)
        {
        }

        // Set after the button is loaded, so every indicator leaves Start as tappable.
        m_eBuffTapState = eBuffTapState.BUFF_TAPPABLE;

        if (Debug.isDebugBuild) Debug.Log(m_eTappableBuffID + "");

        //Glows are activated after the button is tapped
        m_transTappableBuffGlow = transform.Find("glow_" + m_eTappableBuffID.ToString());
        // The glow must be a direct child named "glow_" plus the enum name, e.g.
        // "glow_FULL_DEFENSE". It starts hidden, and Tapped turns it on.
        m_transTappableBuffGlow.gameObject.SetActive(false);

    }

    public void Tapped()
    {
        // Shows the glow and marks the buff tapped; it relies on Start having already found the
        // glow.
        m_transTappableBuffGlow.gameObject.SetActive(true);
        m_eBuffTapState = eBuffTapState.BUFF_TAPPED;
    }
    
    protected virtual void Update()
    {
    }

    //Load the buff button for this indicator, or bind the game controller shoulder buttons when one is connected
    private void LoadMyBuffTapButton()
    {
        // This object sits on a child of the indicator root, and TappableBuffSystem renames the
        // root "buff_indicator_<ID>" after instantiating it. The switch therefore depends on that
        // rename. A parent name that matches no case creates no button and binds nothing.
        switch (transform.parent.name)
        { 
            case "buff_indicator_FULL_HEALTH":
                // With a controller connected no on-screen button is made; LS1 and RS1 both fire
                // this buff, so either shoulder button works.
                if (BaseScreen.MyGameController.IsGameControllerConnected)
                {
                    BaseScreen.MyGameController.AssignButtonPressCallBack(eGameControllerBtn.LS1,
                                                                                    new GameControllerBtn.DelButtonPressAction(ActivateMyBuffFromGameController));
                    BaseScreen.MyGameController.AssignButtonPressCallBack(eGameControllerBtn.RS1,
                                                                                    new GameControllerBtn.DelButtonPressAction(ActivateMyBuffFromGameController));
                }
                else
                {
                    // The prefab path ends in the same ID as the case label. The name is
                    // reassigned because Unity appends "(Clone)" to instantiated objects.
                    m_transTappableBuffButton = Instantiate(
                                                             (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_btn_FULL_HEALTH",
                                                                                                    null,
                                                                                                    typeof(Transform))
                                                              );
                    m_transTappableBuffButton.name = "buff_btn_FULL_HEALTH";
                }
                
                break;

            case "buff_indicator_FULL_BATTLEGUAGE":
                if (BaseScreen.MyGameController.IsGameControllerConnected)
                {
                    BaseScreen.MyGameController.AssignButtonPressCallBack(eGameControllerBtn.LS1,
                                                                                    new GameControllerBtn.DelButtonPressAction(ActivateMyBuffFromGameController));
                    BaseScreen.MyGameController.AssignButtonPressCallBack(eGameControllerBtn.RS1,
                                                                                    new GameControllerBtn.DelButtonPressAction(ActivateMyBuffFromGameController));
                }
                else
                {
                    m_transTappableBuffButton = Instantiate(
                                                            (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_btn_FULL_BATTLEGUAGE", 
                                                                                                 null, 
                                                                                                 typeof(Transform))
                                                             );
                    m_transTappableBuffButton.name = "buff_btn_FULL_BATTLEGUAGE";
                }
                
                break;

            case "buff_indicator_DOUBLE_DAMAGE":
                if (BaseScreen.MyGameController.IsGameControllerConnected)
                {
                    BaseScreen.MyGameController.AssignButtonPressCallBack(eGameControllerBtn.LS1,
                                                                                    new GameControllerBtn.DelButtonPressAction(ActivateMyBuffFromGameController));
                    BaseScreen.MyGameController.AssignButtonPressCallBack(eGameControllerBtn.RS1,
                                                                                    new GameControllerBtn.DelButtonPressAction(ActivateMyBuffFromGameController));
                }
                else
                {
                    m_transTappableBuffButton = Instantiate(
                                                            (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_btn_DOUBLE_DAMAGE", 
                                                                                                 null, 
                                                                                                 typeof(Transform))
                                                             );
                    m_transTappableBuffButton.name = "buff_btn_DOUBLE_DAMAGE";
                }
                
                break;

            case "buff_indicator_FULL_DEFENSE":
                if (BaseScreen.MyGameController.IsGameControllerConnected)
                {
                    BaseScreen.MyGameController.AssignButtonPressCallBack(eGameControllerBtn.LS1,
                                                                                    new GameControllerBtn.DelButtonPressAction(ActivateMyBuffFromGameController));
                    BaseScreen.MyGameController.AssignButtonPressCallBack(eGameControllerBtn.RS1,
                                                                                    new GameControllerBtn.DelButtonPressAction(ActivateMyBuffFromGameController));
                }
                else
                {
                    m_transTappableBuffButton = Instantiate(
                                                            (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_btn_FULL_DEFENSE", 
                                                                                                 null, 
                                                                                                 typeof(Transform))
                                                             );
                    m_transTappableBuffButton.name = "buff_btn_FULL_DEFENSE";
                }
                
                break;
        }

        // The button exists only without a controller, so positioning and the back-link are done
        // only on this path.
        if (!BaseScreen.MyGameController.IsGameControllerConnected)
        {
            if (Debug.isDebugBuild) Debug.Log(m_transTappableBuffButton);

            // SetBoostBtnPos also deactivates this object. The rest of Start still finishes, and
            // the object stays hidden until TappableBuffButton reactivates it on click.
            SetBoostBtnPos();

            m_objTappableBuffBtn = m_transTappableBuffButton.GetComponent<TappableBuffButton>();
            // The back-link lets the button's click handler reach this buff, its slot index and
            // its system.
            m_objTappableBuffBtn.MyTappableBuff = this;
        }        
    }
    
    //Set boost button according to player's config selection on the right or left of the heads up display
    public void SetBuffButtonPosition(eButtonConfig eConfigID)
    {
        // Returns early on the controller path, where no button was created.
        if(m_transTappableBuffButton == null) return;

        // Requires the HUD hierarchy "ingame_menu" > "HUD", with descendants "LB" and "RB" each
        // carrying an EZScreenPlacement.
        Transform TransInGameMenu = GameObject.Find("ingame_menu").transform;
        Transform TransHUD = TransInGameMenu.Find("HUD");

        float fFlipButton = 1f;

        EZScreenPlacement ezLeftBtn;
		EZScreenPlacement ezRightBtn;
        ezLeftBtn = Utility.FindTransform(TransHUD,"LB").GetComponent<EZScreenPlacement>();
        ezRightBtn = Utility.FindTransform(TransHUD,"RB").GetComponent<EZScreenPlacement>();

        float fDistFromScreen = 0.0f;

        // Configs after CONFIG_3 mirror the layout by anchoring LB to the right edge and RB to the
        // left. They also flip the spacing direction and take depth from LB rather than RB.
        if (eConfigID > eButtonConfig.CONFIG_3)
        {			
            ezLeftBtn.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_RIGHT;
            ezLeftBtn.PositionOnScreen();

            ezRightBtn.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_LEFT;
            ezRightBtn.PositionOnScreen();

            fFlipButton = -1.0f;
            fDistFromScreen = ezLeftBtn.transform.position.z - 1.0f;
        }
        else
        {
            ezLeftBtn.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_LEFT;
            ezLeftBtn.PositionOnScreen();

            ezRightBtn.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_RIGHT;
            ezRightBtn.PositionOnScreen();

            fFlipButton = 1.0f;
            fDistFromScreen = ezRightBtn.transform.position.z - 1.0f;
        }

        // The button always follows the RB anchor, so in mirrored configs it moves to the left
        // side with RB.
        m_transTappableBuffButton.parent = ezRightBtn.transform;
        // The x offset is -12 plus CountNo * (-3 * flip). For CountNo 2, normal layout gives -12 -
        // 6 = -18 and mirrored gives -12 + 6 = -6, so buttons fan away from the screen edge. Depth
        // is one unit below the anchor's world z, applied as local z.
        m_transTappableBuffButton.localPosition = new Vector3(-12.0f + (m_CountNo * (-3 * fFlipButton)), 1.6f, fDistFromScreen);
    }

    public void SetBoostBtnPos()
    {
        // Places the button on the indicator root, 2 units along -z from it, then hides this buff
        // object until the button is clicked.
        m_transTappableBuffButton.parent = transform.parent;
        m_transTappableBuffButton.localPosition = new Vector3(0.0f, 0.0f, -2.0f);
        gameObject.SetActive(false);
    }

    //Button has been tapped to activate a buff
    public virtual void MyBuffButtonTapped()
    {
        // The base version only plays the tap sound. Being virtual, it lets both the button path
        // and the controller path reach subclass effects through this one call.
        m_soundMangerHandle.PlaySound(SoundEffect.Buff_Button_Tap);
    }

    
    //Load the buff decision script if the opponent is an AI robot
    private void LoadAIBuffDecisionSystem()
    {
        //This script decides when a buff needs to be activated by the AI robot
        AIBuffDecisionSystem objAIBuffDecSys = gameObject.AddComponent<AIBuffDecisionSystem>();
        objAIBuffDecSys.MyTappableBuff = this;
    }

    /// <summary>
    /// Controller handler. It reads and consumes the single stored CurrentTappableBuff, not the
    /// slot at BoostArrayIndexNo that TappableBuffButton uses.
    /// </summary>
    public void ActivateMyBuffFromGameController()
    {
        // Once one activation sets this to INVALID, later presses return here. This also holds
        // when both shoulder buttons, or several indicators, are bound to the same handler.
        if(SecureData.UserData.Instance.CurrentTappableBuff == eTappableBuff.INVALID)
            return;

        if (Debug.isDebugBuild)
            Debug.Log(this + " Buff Button Callback called from Game Controller button click -------------------------");

        // The stored buff is consumed before the effect runs, so a re-entrant press already sees
        // INVALID.
        SecureData.UserData.Instance.CurrentTappableBuff = eTappableBuff.INVALID;

        // The achievement key is written only while its value is below 1, so repeated activations
        // don't rewrite it.
        if (CustomPlayerPref.GetInt("ACHI_TINKER") < 1)
        {
            CustomPlayerPref.SetInt("ACHI_TINKER", 1, true);
        }

        StatsData.Instance.IsBuffEquiped = true;

        MyBuffButtonTapped();

        // Both shoulder buttons are unbound after one activation, so the controller can fire a
        // boost only once per binding.
        BaseScreen.MyGameController.RemoveButtonPressCallBack(eGameControllerBtn.LS1);
        BaseScreen.MyGameController.RemoveButtonPressCallBack(eGameControllerBtn.RS1);
    }
}
