/*
 * Sets up and runs a tag-team fight between a player team and an opponent team of robots. The
 * constructor builds every robot, gives each one animation, health, battle gauge, special camera,
 * collision and root-motion components (plus an AI controller for opponents), and then hides them
 * all. InitTeam shows one fighter per side and binds the pair to each other, to health carry-over,
 * boosts and the HUD. SwapRobot replaces one side's active fighter, redoes the same pairwise
 * binding and moves the newcomer to the outgoing robot's spot. Update runs the swap-lock countdown
 * and queued or automatic player swaps, and CheckOpponentRobotSwapping decides opponent swaps from
 * health. The methods share the current and previous index per side, the sequence arrays, the lock
 * timers and a static instance reference.
 */
using System;
using System.Collections.Generic;
using SecureData;
using UnityEngine;

public class TagTeamController
{
    /// <summary>
    /// Robots in the order their TagRobotInfo entries were passed in. Other methods copy each
    /// robot's robotIndex into the current-index fields and then use that value as a list position,
    /// so the two numbers are treated as the same.
    /// </summary>
    private List<RobotData> m_objPlayerRobots;
    private List<RobotData> m_objOpponentRobots;
    /// <summary>
    /// The value -1 means no fighter is active yet. InitTeam sets the real value.
    /// </summary>
    private int currentPlayerIndex = -1;
    private int currentOpponenetIndex = -1;
    /// <summary>
    /// These stay at -1 until a side's first swap. DisableRobot does nothing for a side while its
    /// value is still -1.
    /// </summary>
    private int previousPlayerIndex = -1;
    private int previousOppenentIndex = -1;
    /// <summary>
    /// Seconds left before that side may swap again. UpdateSwapLockTime counts it down using real
    /// time.
    /// </summary>
    private float playerSwapLockTime;
    private float opponentSwapLockTime;
    /// <summary>
    /// realtimeSinceStartup stamp of the last swap or countdown step. UpdateSwapLockTime uses it as
    /// the start of the next elapsed interval.
    /// </summary>
    private float playerPrevSwapTime;
    private float opponentPrevSwapTime;
    public InitGame m_objInitGame;

    public GameObject hud;
    
    public static Transform leftBar;
    public static Transform rightBar;

    public GameCamera m_objGameCamera;
    public InGameController m_objIGMenu;

    private TappableBuffSystem m_TappableBuffSysPlayer;
    private TappableBuffSystem m_TappableBuffSysOpponent;
    private AIBuffDecisionSystem m_AIBoostSystem;
    public HUDScreen m_objHud;
    /// <summary>
    /// The constructor resets this to false.
    /// </summary>
    public static bool b_LoadingCompleted;
    /// <summary>
    /// Set by the constructor. Clear only nulls it when it still points at this object, so clearing
    /// an older controller does not unhook a newer one.
    /// </summary>
    public static TagTeamController Instance_TagteamController;
    public Transform m_transPlayerSpawnObject;
    public Transform m_transOpponentSpawnObject;
    public Transform m_transArenaShowCasePosition;
    /// <summary>
    /// CheckOpponentRobotSwapping raises this when the active opponent falls to the health
    /// threshold. SwapRobot lowers it after any swap.
    /// </summary>
    public bool m_bAIRobotNeedToSwap;
    /// <summary>
    /// Health percentage at or below which the AI wants to swap out. GetNextFesibleOpponentRobot
    /// halves it whenever no teammate is above it, and the value stays lowered afterwards. Only the
    /// constructor restores it to 50.
    /// </summary>
    private float m_fHealthThreashHold = 50f;

    /// <summary>
    /// Lock lengths applied after a swap: 8.5 seconds for the player and 5 seconds for the
    /// opponent.
    /// </summary>
    private static float PLAYER_SWAP_LOCK_SEC = 8.5f;
    private static float OPPONENT_SWAP_LOCK_SEC = 5f;

    public float MinimunSafeDistance = 3;

    /// <summary>
    /// Player swap requested but not yet carried out, or -1 when none is queued. While one is
    /// queued, SetPendingSwapIndex ignores further requests.
    /// </summary>
    private int pendingSwapIndex = -1;

    /// <summary>
    /// Each array starts as 0..n-1, and position 0 always holds the active robot. A swap exchanges
    /// position 0 with whichever of positions 1 or 2 holds the incoming index. For example, with
    /// [0,1,2], swapping to robot 2 gives [2,1,0].
    /// </summary>
    public int[] playerSequenceArr;
    public int[] opponentSequenceArr;

    /// <summary>
    /// True when at least one opponent's health and gauge were restored from carryForwardOpponents
    /// in InitTeam.
    /// </summary>
    public static bool isCarryForwardMatch;

    /// <summary>
    /// Seconds of scaled frame time gathered in AutoTagInTagOut. It resets to 0 only after an
    /// automatic swap, so a blocked swap fires on the first frame it becomes allowed.
    /// </summary>
    private float temp_tag_sec;
    private float auto_tag_time_sec;
    /// <summary>
    /// When true, Update drives automatic player swaps instead of queued ones. InitTeam sets it to
    /// false.
    /// </summary>
    private bool bAutoTagInTagOut;

    /// <summary>
    /// Expects one TagRobotInfo per robot for each side. Both lists must be non-empty, because each
    /// robot is bound to the other side's first robot.
    /// </summary>
    public TagTeamController(List<TagRobotInfo> players, List<TagRobotInfo> opponents, InitGame ptrInitGame)
    {
        // Resets the AI tagging controller and the player fight-time statistics before any robot
        // is created, so nothing from an earlier fight carries into this one.
        AITaggingController.Init();
        AITaggingController.Instance.Clear();

        FightAnalysisData.Instance.ClearPlayerFightTime();

        pendingSwapIndex = -1;
        b_LoadingCompleted = false;
        m_objInitGame = ptrInitGame;

        Instance_TagteamController = this;
        m_fHealthThreashHold = 50f;
        m_bAIRobotNeedToSwap = false;
         
        // The animation-event list is static, so it is emptied and dropped here to keep entries
        // from an earlier controller out of this fight.
        if (AnimationEvents.Tag_eventAdddedAnimList != null)
        {
            AnimationEvents.Tag_eventAdddedAnimList.Clear();
            AnimationEvents.Tag_eventAdddedAnimList = null;
        }

        // Builds the hierarchy TagTeam/Players/<i> and TagTeam/Opponents/<i>. Each numbered parent
        // holds one robot and its special camera, so toggling the parent shows or hides both.
        GameObject rootTagteamSelection = new GameObject();
        rootTagteamSelection.name = "TagTeam";

        GameObject playerTeamRoot = new GameObject();
        playerTeamRoot.name = "Players";
        playerTeamRoot.transform.parent = rootTagteamSelection.transform;

        GameObject opponentTeamRoot = new GameObject();
        opponentTeamRoot.name = "Opponents";
        opponentTeamRoot.transform.parent = rootTagteamSelection.transform;

        // The spawn points named Player and Opponent set each side's starting pose. The player
        // spawn height is also handed to shaders as fPlaneLocY.
        m_transPlayerSpawnObject = GameObject.Find("Player").transform;
        m_transOpponentSpawnObject = GameObject.Find("Opponent").transform;

        Shader.SetGlobalFloat("fPlaneLocY", m_transPlayerSpawnObject.position.y);
        m_transArenaShowCasePosition = GameObject.Find("ArenaShowCasePosition").transform;
        if (m_transPlayerSpawnObject == null || m_transOpponentSpawnObject == null)
        {
            Debug.LogError("Current Scene does not has player/opponent game object.");
            return;
        }
        m_objPlayerRobots = new List<RobotData>();
        m_objOpponentRobots = new List<RobotData>();

        // Identity sequences sized to each team, so position 0 starts with robot 0.
        playerSequenceArr = new int[players.Count];
        for (int i = 0; i < playerSequenceArr.Length; i++)
            playerSequenceArr[i] = i;

        opponentSequenceArr = new int[opponents.Count];
        for (int i = 0; i < opponentSequenceArr.Length; i++)
            opponentSequenceArr[i] = i;

        m_objIGMenu = GameObject.Find("ingame_menu").GetComponent<InGameController>();

        // leftBar and rightBar are static. AddControllersAndEvents picks one of them by robot
        // type, so both must be found before the controller loops below run.
        hud = GameObject.Find("HUD") as GameObject;
        leftBar = Utility.FindTransform(hud.transform, "LeftBar");
        rightBar = Utility.FindTransform(hud.transform, "RightBar");


        m_objHud = m_objIGMenu.m_objHUDScreen;
        m_objGameCamera = GameObject.Find("Game Camera").GetComponent<GameCamera>();

        m_objIGMenu = GameObject.Find("ingame_menu").GetComponent<InGameController>();

        // Each robot gets a parent named after its list index, and the robot and its special
        // camera are moved under that parent.
        for (int i = 0; i < players.Count; i++) {
            m_objPlayerRobots.Add(new RobotData(players[i]));
            m_objPlayerRobots[i].AddComponents();

            m_objPlayerRobots[i].m_goParent = new GameObject();
            m_objPlayerRobots[i].m_goParent.name = i.ToString();
            m_objPlayerRobots[i].m_goParent.transform.parent = playerTeamRoot.transform;
            m_objPlayerRobots[i].m_goRobot.transform.parent = m_objPlayerRobots[i].m_goParent.transform;
            m_objPlayerRobots[i].m_goSPCam.transform.parent = m_objPlayerRobots[i].m_goParent.transform;
        }

        for (int i = 0; i < opponents.Count; i++) {
            m_objOpponentRobots.Add(new RobotData(opponents[i]));
            m_objOpponentRobots[i].AddComponents();

            m_objOpponentRobots[i].m_goParent = new GameObject();
            m_objOpponentRobots[i].m_goParent.name = i.ToString();
            m_objOpponentRobots[i].m_goParent.transform.parent = opponentTeamRoot.transform;
            m_objOpponentRobots[i].m_goRobot.transform.parent = m_objOpponentRobots[i].m_goParent.transform;
            m_objOpponentRobots[i].m_goSPCam.transform.parent = m_objOpponentRobots[i].m_goParent.transform;
            // An opponent gets tagData only when both its initial and its later AI tag types are
            // set. Later code checks tagData for null before using it.
            if (m_objOpponentRobots[i].m_objRobotInfo.m_tagTypeInitial != AITaggingController.AI_Type.NONE && m_objOpponentRobots[i].m_objRobotInfo.m_tagTypeAfter != AITaggingController.AI_Type.NONE)
            {
                m_objOpponentRobots[i].tagData = new TagData(m_objOpponentRobots[i].m_objRobotInfo.m_tagTypeInitial, m_objOpponentRobots[i].m_objRobotInfo.m_tagTypeAfter);
            }
        }

        // Components are added only after both lists are filled, because each robot loads reaction
        // info from every robot on the other side and binds to that side's first robot. This
        // binding is provisional: InitTeam and SwapRobot rebind the actual pair.
        for (int i = 0; i < m_objPlayerRobots.Count; i++) {
            AddControllersAndEvents(m_objPlayerRobots[i], m_objOpponentRobots);
        }
        for (int i = 0; i < m_objOpponentRobots.Count; i++) {
            AddControllersAndEvents(m_objOpponentRobots[i], m_objPlayerRobots);
        }

        // Starts every DynamicVFX under each robot. GetComponentsInChildren returns an empty array
        // when none exist, so in that case the inner loop does nothing.
        for (int i = 0; i < m_objPlayerRobots.Count; i++) {
            DynamicVFX[] dynamicVFX = m_objPlayerRobots[i].m_goRobot.GetComponentsInChildren<DynamicVFX>();
            if (dynamicVFX != null)
            {
                for (int j = 0; j < dynamicVFX.Length; j++) {
                    dynamicVFX[j].StartEmitting();
                }           
            }
        }

        for (int i = 0; i < m_objOpponentRobots.Count; i++) {
            DynamicVFX[] dynamicVFX = m_objOpponentRobots[i].m_goRobot.GetComponentsInChildren<DynamicVFX>();
            if (dynamicVFX != null)
            {
                for (int j = 0; j < dynamicVFX.Length; j++) {
                    dynamicVFX[j].StartEmitting();
                }
            }
        }

        // All robots start hidden. InitTeam shows the chosen pair, and SwapRobot shows each
        // incoming robot.
        for (int i = 0; i < m_objPlayerRobots.Count; i++) {
            m_objPlayerRobots[i].m_goParent.SetActive(false);
        }

        for (int i = 0; i < m_objOpponentRobots.Count; i++) {
            m_objOpponentRobots[i].m_goParent.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the controller built most recently, or null after Clear on that same instance.
    /// </summary>
    public static TagTeamController GetInstance()
    {
        return Instance_TagteamController;
    }

    public void Clear()
    {
        if (Instance_TagteamController == this) Instance_TagteamController = null;
    }

    /// <summary>
    /// The finalizer only drops the static reference, and only if it still points here.
    /// </summary>
    ~TagTeamController()
    {
        Clear();
    }
   
    /// <summary>
    /// Each component is added only when missing and reused otherwise. The AnimationController
    /// comes first because every later step reads or fills a field on it. The HUD pieces come from
    /// the bar for the robot's side, found by child name: healthbar, glowhealthbar, tmphealthbar,
    /// healthvalue and battlemeter.
    /// </summary>
    private void AddControllersAndEvents(RobotData robot, List<RobotData> opponents)
    {
        if (robot.m_acRobot == null) {
            robot.m_acRobot = robot.m_transRobot.gameObject.AddComponent<AnimationController>();
            robot.m_acRobot.RobotConfiguration = robot.m_objRobotConfig;
        }

        // Calls LoadUniqueReactionInfo and LoadUniqueReactions once for each non-null robot on the
        // other side, in list order.
        for (int i = 0; i < opponents.Count; i++) {
            RobotData opponent = opponents[i];

            if (opponent != null)
            {
                robot.m_objRobotConfig.LoadUniqueReactionInfo(opponent.m_objRobotConfig);
                robot.m_objRobotConfig.LoadUniqueReactions();
            }
        }

        // Binds to the other team's first robot. The real opponent is set later by InitTeam or
        // SwapRobot.
        robot.m_acRobot.Opponent = opponents[0].m_transRobot.gameObject;
        robot.m_acRobot.OppAnimController = opponents[0].m_acRobot;

        // Only opponents built with both tag types have tagData. Here it is bound to the other
        // team's first robot, and InitTeam binds it again to the actual player.
        if (robot.tagData != null)
        {
            robot.tagData.Init(robot, opponents[0]);
        }
        
        Transform barTransform = robot.type == RobotType.PLAYER ? leftBar : rightBar;
        if (robot.m_acRobot.HealthSystemReference == null)
        {
            robot.m_acRobot.HealthSystemReference = robot.m_acRobot.gameObject.AddComponent<RobotHealthSystem>();
            robot.m_acRobot.HealthSystemReference.m_objRobot_Health_Bar = Utility.FindTransform(barTransform, "healthbar").GetComponent<UIProgressBar>();
            robot.m_acRobot.HealthSystemReference.m_objGlowRobot_Health_Bar = Utility.FindTransform(barTransform, "glowhealthbar").GetComponent<UIProgressBar>();
            robot.m_acRobot.HealthSystemReference.m_objtmp_Health_Bar = Utility.FindTransform(barTransform, "tmphealthbar").GetComponent<UIProgressBar>();
            robot.m_acRobot.HealthSystemReference.m_objHealth_value = Utility.FindTransform(barTransform, "healthvalue").GetComponent<SpriteText>();          
        }
        // Health specs are reapplied from the robot info on every call, even when the health
        // system already existed.
        robot.m_acRobot.HealthSystemReference.InitHealthSystemSpecs(robot.m_objRobotInfo);

       
        if (robot.m_acRobot.BattleMeter == null)
        {
            robot.m_acRobot.BattleMeter = robot.m_transRobot.gameObject.AddComponent<BattleGauge>();
        }
     
        robot.m_acRobot.BattleMeter.BattleMeterBar = Utility.FindTransform(barTransform, "battlemeter").GetComponent<UIProgressBar>();

        // In the first tutorial step, the gauge starts at the tutorial's initial value. This is
        // set before InitBattleGuageConstants runs.
        if (Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
            robot.m_acRobot.BattleMeter.BattleGaugePoints = IngameTutorialScreen.PlayerInitialSPvalue;
        }
        robot.m_acRobot.BattleMeter.Tag_Setup(robot.m_acRobot, opponents[0].m_acRobot);
        robot.m_acRobot.BattleMeter.InitBattleGuageConstants(robot.m_objRobotInfo);
        

        robot.m_acRobot.HitReachType = robot.m_objRobotInfo.HitReach;

        // Load Animation Info
        robot.m_acRobot.AnimationInfoLoader();


        if (robot.m_animevent == null)
        {
            robot.m_animevent = robot.m_transRobot.gameObject.AddComponent<AnimationEvents>();
        }
        robot.m_animevent.Tag_Setup(robot.m_acRobot, opponents[0].m_acRobot);


        // A special camera is created from the prefab only when the robot does not already have
        // one. It is named by side and robot name.
        if (robot.m_goSPCam == null) {
            robot.m_goSPCam = UnityEngine.Object.Instantiate(AssetBundles.LoadResource("prefabs3D/specialcamera")) as GameObject;
            robot.m_goSPCam.name = (robot.type == RobotType.PLAYER ? "PlayerSPCam_" : "OpponentSPCam_") + robot.m_objRobotInfo.RobotName;
        }
        robot.m_objSPCam = robot.m_goSPCam.GetComponentInChildren<SpecialCamera>();
        robot.m_acRobot.MySpecialCamera = robot.m_objSPCam;

        // Load Camera Info
        
        if (robot.m_objRobotInfo.IsCustomRobot)
        {
            robot.m_objSPCam.LoadCameraAnimationsForBYOR(robot.m_objRobotConfig);
        }
        else
        {
            robot.m_objSPCam.LoadCameraAnimations(robot.m_objRobotConfig);
        }
        robot.m_objSPCam.AddFadeEventsToIntro();

        robot.m_acRobot.Tag_Setup();
       
        if (robot.m_objCc == null) {
            robot.m_objCc = robot.m_transRobot.gameObject.AddComponent<CollisionController>();
        }
        robot.m_objCc.Tag_Setup(robot.m_acRobot, opponents[0].m_acRobot);
        robot.m_objCc.opponent = opponents[0].m_transRobot.gameObject;

        if (robot.type == RobotType.OPPONENT) {

            string AI = "AINew";
            NewAIController ai = robot.m_transRobot.GetComponent<NewAIController>();

            if (ai == null) {
                ai = robot.m_transRobot.gameObject.AddComponent<NewAIController>();
                ai.settingsArray[(int)NewAITypes.BASICSETTINGS] = new NewAISettings();
                ai.settingsArray[(int)NewAITypes.BASICSETTINGS].aiDataFile = Utility.GetFileData("AIConfig/" + AI + ".txt");
                ai.settingsArray[(int)NewAITypes.OVERRIDDENSETTINGS] = new NewAISettings();
                ai.RobotBehavior = robot.m_objRobotInfo.RobotBehavior;
                robot.m_acRobot.AIHandler = ai;
            }
            ai.Tag_Setup(robot.m_acRobot, opponents[0].m_acRobot);

            opponents[0].m_transRobot.GetComponent<AnimationController>().observer = ai;
            robot.m_transRobot.GetComponent<AnimationController>().observer = ai;
        }
        else {
            robot.m_acRobot.AIHandler = null;
        }

        // Root motion is computed as XZ translation with applyMotion off, and the robot's first
        // child is used as the pelvis.
        RootMotionComputer rootMotion = robot.m_transRobot.GetComponent<RootMotionComputer>();
        if (rootMotion == null) {
            rootMotion = robot.m_transRobot.gameObject.AddComponent<RootMotionComputer>();
        }
        rootMotion.rootNode = robot.m_transRobot;
        rootMotion.anim = robot.m_transRobot.GetComponent<Animation>();
        rootMotion.pelvis = robot.m_transRobot.GetChild(0);
        rootMotion.applyMotion = false;
        rootMotion.isDebugMode = false;
        rootMotion.computationMode = RootMotionComputationMode.XZTranslation;

        robot.m_transRobot.GetComponent<AnimationController>().InitOtherCompObject();
        rootMotion.Tag_Setup();
        
        // Each side is placed on its own spawn point. myPos and myRot are recorded after the
        // vertical adjustment, so they hold the final start pose.
        if (robot.type == RobotType.PLAYER)
        {
            robot.m_transRobot.position = m_transPlayerSpawnObject.position;
            robot.m_transRobot.rotation = m_transPlayerSpawnObject.rotation;
            robot.m_acRobot.InitRobotVerticalPosition(robot.m_transRobot);

            robot.m_acRobot.myPos = robot.m_transRobot.transform.position;
            robot.m_acRobot.myRot = robot.m_transRobot.transform.rotation;
        }
        else if (robot.type == RobotType.OPPONENT)
        {
            robot.m_transRobot.position = m_transOpponentSpawnObject.position;
            robot.m_transRobot.rotation = m_transOpponentSpawnObject.rotation;
            robot.m_acRobot.InitRobotVerticalPosition(robot.m_transRobot);
            
            robot.m_acRobot.myPos = robot.m_transRobot.transform.position;
            robot.m_acRobot.myRot = robot.m_transRobot.transform.rotation;
        }
    }

    /// <summary>
    /// When CriticalDamageFileName is the string "no", the method returns and leaves
    /// critical-damage data unchanged. Otherwise it looks up one table item from the rank gap and
    /// gives the PL values to the player and the AI values to the opponent.
    /// </summary>
    private void ProcessCriticalDamage(RobotData player, RobotData opponent)
    {
        if (Globals.Equals(FightAnalysisData.Instance.CriticalDamageFileName, "no")) return;
        int CurrentRankDifference = (player.m_objRobotInfo.MyAPS.Rank - opponent.m_objRobotInfo.MyAPS.Rank);
        // This uses integer division, truncated toward zero. For example, ranks 10 and 8 give a
        // difference of 2 and 200 / 10 = 20. Ranks 3 and 4 give -1 and -100 / 3 = -33.
        int RankChangePercent =(CurrentRankDifference * 100) / player.m_objRobotInfo.MyAPS.Rank;

        CriticalDamageItem NewItem =  CriticalDamageSystem.Instance.GetCriticalDamageItem(RankChangePercent);
        player.m_acRobot.HealthSystemReference.CDData.m_DiffInRank = CurrentRankDifference;
        player.m_acRobot.HealthSystemReference.CDData.m_DamageInPercent = NewItem.m_DamageInPercentPL;
        player.m_acRobot.HealthSystemReference.CDData.m_Probability = NewItem.m_ProbabilityPL;

        opponent.m_acRobot.HealthSystemReference.CDData.m_DiffInRank = CurrentRankDifference;
        opponent.m_acRobot.HealthSystemReference.CDData.m_DamageInPercent = NewItem.m_DamageInPercentAI;
        opponent.m_acRobot.HealthSystemReference.CDData.m_Probability = NewItem.m_ProbabilityAI;
    }

    /// <summary>
    /// On a swap, a running DOUBLE_DAMAGE or FULL_DEFENSE buff is taken off the old bindings, the
    /// buff systems are re-bound, and the buff is applied to the new fighter. An active
    /// FULL_BATTLEGUAGE or FULL_HEALTH buff has already acted, so the systems are only re-bound.
    /// </summary>
    private void ProcessBoost(RobotType type, RobotData player, RobotData opponent)
    {
        if (type == RobotType.PLAYER)
        {
            // The player and opponent branches mirror each other, one per buff system. Whichever
            // side swapped, SetBoost rebinds both systems to the current pair.
            if (m_TappableBuffSysPlayer.m_ActiveTappableBuff != null)
            {   
                if (m_TappableBuffSysPlayer.m_ActiveTappableBuff.MyBuffID != eTappableBuff.FULL_BATTLEGUAGE && m_TappableBuffSysPlayer.m_ActiveTappableBuff.MyBuffID != eTappableBuff.FULL_HEALTH)
                {
                    // Order matters. ResetBoostEffect writes through the system's controller and
                    // health references, which still point at the outgoing robot until SetBoost
                    // replaces them. LoadBoostEffect runs afterwards, so it lands on the incoming
                    // robot.
                    ResetBoostEffect(type);
                    SetBoost(player, opponent);
                    LoadBoostEffect(m_TappableBuffSysPlayer.m_ActiveTappableBuff.MyBuffID, type);
                }
                else
                {
                    SetBoost(player, opponent);
                }
            }
            else
            {
                SetBoost(player, opponent);
            }
        }
        else
        {
            if (m_TappableBuffSysOpponent.m_ActiveTappableBuff != null)
            {
                if (m_TappableBuffSysOpponent.m_ActiveTappableBuff.MyBuffID != eTappableBuff.FULL_BATTLEGUAGE && m_TappableBuffSysOpponent.m_ActiveTappableBuff.MyBuffID != eTappableBuff.FULL_HEALTH)
                {
                    ResetBoostEffect(type);
                    SetBoost(player, opponent);
                    LoadBoostEffect(m_TappableBuffSysOpponent.m_ActiveTappableBuff.MyBuffID, type);
                }
                else
                {
                    SetBoost(player, opponent);
                }
            }
            else
            {
                SetBoost(player, opponent);
            }
        }
    }

    /// <summary>
    /// Undoes only DOUBLE_DAMAGE (multiplier back to 1) and FULL_DEFENSE (reduction factor 1,
    /// in-use flag false), and restores default body colour for both. Any other active buff, or no
    /// buff, leaves everything unchanged.
    /// </summary>
    private void ResetBoostEffect(RobotType type)
    {
        if (type == RobotType.PLAYER)
        {
            if (m_TappableBuffSysPlayer.m_ActiveTappableBuff != null)
            {
                if (m_TappableBuffSysPlayer.m_ActiveTappableBuff.MyBuffID == eTappableBuff.DOUBLE_DAMAGE)
                {
                    m_TappableBuffSysPlayer.MyAnimController.ATTACK_Buff_Multiplier = 1;
                    m_TappableBuffSysPlayer.MyRobotConfig.ResetBuffAllBodyDefaultColor();
                }
                else if (m_TappableBuffSysPlayer.m_ActiveTappableBuff.MyBuffID == eTappableBuff.FULL_DEFENSE)
                {
                    m_TappableBuffSysPlayer.MyHealthSystem.DEFENSE_Buff_reductionfactor = 1;
                    m_TappableBuffSysPlayer.MyHealthSystem.IS_DEFENSE_BUFF_BeingUsed = false;
                    m_TappableBuffSysPlayer.MyRobotConfig.ResetBuffAllBodyDefaultColor();
                }
            }
        }
        else
        {
            if (m_TappableBuffSysOpponent.m_ActiveTappableBuff != null)
            {
                if (m_TappableBuffSysOpponent.m_ActiveTappableBuff.MyBuffID == eTappableBuff.DOUBLE_DAMAGE)
                {
                    m_TappableBuffSysOpponent.MyAnimController.ATTACK_Buff_Multiplier = 1;
                    m_TappableBuffSysOpponent.MyRobotConfig.ResetBuffAllBodyDefaultColor();
                }
                else if(m_TappableBuffSysOpponent.m_ActiveTappableBuff.MyBuffID == eTappableBuff.FULL_DEFENSE)
                {
                    m_TappableBuffSysOpponent.MyHealthSystem.DEFENSE_Buff_reductionfactor = 1;
                    m_TappableBuffSysOpponent.MyHealthSystem.IS_DEFENSE_BUFF_BeingUsed = false;
                    m_TappableBuffSysOpponent.MyRobotConfig.ResetBuffAllBodyDefaultColor();
                }                
            }
        }
    }

    /// <summary>
    /// Branches on the active buff's ID, not on the buff argument. The argument is used only to
    /// pick the colour. DOUBLE_DAMAGE sets the attack multiplier to 2, and FULL_DEFENSE sets the
    /// damage reduction factor to 0 and marks defence in use.
    /// </summary>
    private void LoadBoostEffect(eTappableBuff buff, RobotType type)
    {
        if (type == RobotType.PLAYER)
        {
            if (m_TappableBuffSysPlayer.m_ActiveTappableBuff != null)
            {
                if (m_TappableBuffSysPlayer.m_ActiveTappableBuff.MyBuffID == eTappableBuff.DOUBLE_DAMAGE)
                {
                    m_TappableBuffSysPlayer.MyAnimController.ATTACK_Buff_Multiplier = 2;
                    m_TappableBuffSysPlayer.MyRobotConfig.ResetBuffAllBodyDefaultColor();
                    m_TappableBuffSysPlayer.MyRobotConfig.ApplyTappableBuffColor(buff);
                }
                else if (m_TappableBuffSysPlayer.m_ActiveTappableBuff.MyBuffID == eTappableBuff.FULL_DEFENSE)
                {
                    m_TappableBuffSysPlayer.MyHealthSystem.DEFENSE_Buff_reductionfactor = 0;
                    m_TappableBuffSysPlayer.MyHealthSystem.IS_DEFENSE_BUFF_BeingUsed = true;
                    m_TappableBuffSysPlayer.MyRobotConfig.ResetBuffAllBodyDefaultColor();
                    m_TappableBuffSysPlayer.MyRobotConfig.ApplyTappableBuffColor(buff);
                }                
            }
        }
        else
        {
            if (m_TappableBuffSysOpponent.m_ActiveTappableBuff != null)
            {
                if (m_TappableBuffSysOpponent.m_ActiveTappableBuff.MyBuffID == eTappableBuff.DOUBLE_DAMAGE)
                {
                    m_TappableBuffSysOpponent.MyAnimController.ATTACK_Buff_Multiplier = 2;
                    m_TappableBuffSysOpponent.MyRobotConfig.ResetBuffAllBodyDefaultColor();
                    m_TappableBuffSysOpponent.MyRobotConfig.ApplyTappableBuffColor(buff);
                }
                else if(m_TappableBuffSysOpponent.m_ActiveTappableBuff.MyBuffID == eTappableBuff.FULL_DEFENSE)
                {
                    m_TappableBuffSysOpponent.MyHealthSystem.DEFENSE_Buff_reductionfactor = 0;  
                    m_TappableBuffSysOpponent.MyHealthSystem.IS_DEFENSE_BUFF_BeingUsed = true;
                    m_TappableBuffSysOpponent.MyRobotConfig.ResetBuffAllBodyDefaultColor();
                    m_TappableBuffSysOpponent.MyRobotConfig.ApplyTappableBuffColor(buff);
                }
            }
        }
    }
    /// <summary>
    /// Each call adds new TappableBuffSystem components to both HUD bars, plus an
    /// AIBuffDecisionSystem on the right bar that drives the opponent's buff system. InitTeam calls
    /// it once, before SetBoost, which needs these components.
    /// </summary>
    private void InitBoost(RobotData player, RobotData opponent)
    {
        m_TappableBuffSysPlayer = leftBar.gameObject.AddComponent<TappableBuffSystem>();
        m_TappableBuffSysOpponent = rightBar.gameObject.AddComponent<TappableBuffSystem>();

        m_AIBoostSystem = rightBar.gameObject.AddComponent<AIBuffDecisionSystem>();
        m_AIBoostSystem.SetBuffSystem(m_TappableBuffSysOpponent);
    }
    /// <summary>
    /// Points each buff system at its side's current controller, health system, gauge and config,
    /// registers both with the in-game menu, and links the two systems to each other.
    /// </summary>
    private void SetBoost(RobotData player, RobotData opponent)
    {
        m_TappableBuffSysPlayer.MyAnimController = player.m_acRobot;
        m_TappableBuffSysPlayer.MyHealthSystem = player.m_acRobot.HealthSystemReference;
        m_TappableBuffSysPlayer.MyBattleGuage = player.m_acRobot.BattleMeter;
        m_TappableBuffSysPlayer.MyRobotConfig = player.m_objRobotConfig;
        m_TappableBuffSysPlayer.hInGameController = m_objIGMenu;
        m_objIGMenu.m_objTappableBuffSysPlayer = m_TappableBuffSysPlayer;

        m_TappableBuffSysOpponent.MyAnimController = opponent.m_acRobot;
        m_TappableBuffSysOpponent.MyHealthSystem = opponent.m_acRobot.HealthSystemReference;
        m_TappableBuffSysOpponent.MyBattleGuage = opponent.m_acRobot.BattleMeter;
        m_TappableBuffSysOpponent.MyRobotConfig = opponent.m_objRobotConfig;
        m_TappableBuffSysOpponent.hInGameController = m_objIGMenu;
        m_objIGMenu.m_objTappableBuffSysOpponent = m_TappableBuffSysOpponent;

        m_TappableBuffSysPlayer.OppTappableBuffSystem = m_TappableBuffSysOpponent;
        m_TappableBuffSysOpponent.OppTappableBuffSystem = m_TappableBuffSysPlayer;
    }

    /// <summary>
    /// Starts a round with the given pair. It must run after the constructor and before Update or
    /// any swap, because it sets the current indices and creates the buff systems that SwapRobot
    /// relies on.
    /// </summary>
    public void InitTeam(int playerIndex, int opponentIndex)
    {
        bAutoTagInTagOut = false;
        pendingSwapIndex = -1;
        ResetSwapTime(RobotType.PLAYER);
        ResetSwapTime(RobotType.OPPONENT);

        m_objPlayerRobots[playerIndex].m_goParent.SetActive(true);
        m_objOpponentRobots[opponentIndex].m_goParent.SetActive(true);

        RobotData player = m_objPlayerRobots[playerIndex];
        RobotData opponent = m_objOpponentRobots[opponentIndex];

        // Binds the two active robots to each other in the same order SwapRobot uses: targets,
        // unique reactions, animation events, collision, AI and observers.
        player.m_acRobot.Opponent = opponent.m_transRobot.gameObject;
        player.m_acRobot.OppAnimController = opponent.m_acRobot;

        opponent.m_acRobot.Opponent = player.m_transRobot.gameObject;
        opponent.m_acRobot.OppAnimController = player.m_acRobot;

        player.m_objRobotConfig.LoadUniqueReactionInfo(opponent.m_objRobotConfig);
        opponent.m_objRobotConfig.LoadUniqueReactionInfo(player.m_objRobotConfig);

        player.m_acRobot.UniqueReactionInfoLoader();
        opponent.m_acRobot.UniqueReactionInfoLoader();

        player.m_animevent.Tag_Assign(player.m_acRobot, opponent.m_acRobot);
        opponent.m_animevent.Tag_Assign(opponent.m_acRobot, player.m_acRobot);

        player.m_animevent.CreateAnimationEventCommonMoves();    player.m_animevent.CreateAnimationEventsUniqueMoves();
        opponent.m_animevent.CreateAnimationEventCommonMoves();    opponent.m_animevent.CreateAnimationEventsUniqueMoves();

        player.m_objCc.Tag_Assign(player.m_acRobot, opponent.m_acRobot);
        opponent.m_objCc.Tag_Assign(opponent.m_acRobot, player.m_acRobot);

        // Only opponents have an AIHandler, and it is set in AddControllersAndEvents. The AI then
        // becomes the observer of both active animation controllers.
        opponent.m_acRobot.AIHandler.Tag_Assign(opponent.m_acRobot, player.m_acRobot);

        opponent.m_transRobot.GetComponent<AnimationController>().observer = opponent.m_acRobot.AIHandler;
        player.m_transRobot.GetComponent<AnimationController>().observer = opponent.m_acRobot.AIHandler;

        player.m_transRobot.GetComponent<AnimationController>().InitOtherCompObject();
        opponent.m_transRobot.GetComponent<AnimationController>().InitOtherCompObject();

        // The active player's specs are reapplied. Then every player robot's current health is
        // taken from its roster entry by robot name, so damage carries over from earlier matches.
        player.m_acRobot.HealthSystemReference.InitHealthSystemSpecs(player.m_objRobotInfo);
        for (int i = 0; i < m_objPlayerRobots.Count; i++)
        {
            m_objPlayerRobots[i].m_acRobot.HealthSystemReference.CurrentHealth = TagProgressionController.Instance.GetRosterRobot(m_objPlayerRobots[i].m_objRobotInfo.RobotName).health;
        }

        isCarryForwardMatch = false;

        // Each opponent starts from fresh specs. When carryForwardOpponents has a non-null entry
        // at the same index, that entry's health and gauge points replace the fresh values and
        // mark the match as carry-forward. A missing or shorter list leaves the rest fresh.
        for (int i = 0; i < m_objOpponentRobots.Count; i++)
        {
            m_objOpponentRobots[i].m_acRobot.HealthSystemReference.InitHealthSystemSpecs(m_objOpponentRobots[i].m_objRobotInfo);
            if (TagProgressionController.Instance.carryForwardOpponents != null && TagProgressionController.Instance.carryForwardOpponents.Count > i && TagProgressionController.Instance.carryForwardOpponents[i] != null)
            {
                m_objOpponentRobots[i].m_acRobot.HealthSystemReference.CurrentHealth = TagProgressionController.Instance.carryForwardOpponents[i].health;
                m_objOpponentRobots[i].m_acRobot.BattleMeter.BattleGaugePoints = TagProgressionController.Instance.carryForwardOpponents[i].battleGaugePoints;

                isCarryForwardMatch = true;
            }
        }

        // In TAG_LADDER_3, every robot's RPS damage is set against the opposing active fighter.
        // SwapRobot later recomputes this for the side facing a newcomer.
        if (TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
        {
            for (int i = 0; i < m_objPlayerRobots.Count; i++)
            {
                m_objPlayerRobots[i].m_acRobot.HealthSystemReference.SetRPSDamage(m_objPlayerRobots[i].m_objRobotInfo, opponent.m_objRobotInfo);
            }
            for (int i = 0; i < m_objOpponentRobots.Count; i++)
            {
                m_objOpponentRobots[i].m_acRobot.HealthSystemReference.SetRPSDamage(m_objOpponentRobots[i].m_objRobotInfo, player.m_objRobotInfo);
            }
        }

        currentPlayerIndex = player.robotIndex;
        currentOpponenetIndex = opponent.robotIndex;

        Globals.playerRobot = player.m_objRobotInfo;
        Globals.opponentRobot = opponent.m_objRobotInfo;

        //Boost
        InitBoost(player, opponent);
        SetBoost(player, opponent);
        ProcessCriticalDamage(player, opponent);

        // Reloads saved boosts, then equips the user's list on the player side and the AI list on
        // the opponent side.
        UserData.Instance.m_BoostSystem.LoadBoostsFromPref();
        m_TappableBuffSysPlayer.EquipTappableBoost(UserData.Instance.m_BoostSystem.m_PlayerBoosts, ePlayerType.USER_ROBOT);
        m_TappableBuffSysOpponent.EquipTappableBoost(UserData.Instance.m_BoostSystem.m_AIBoosts, ePlayerType.OPPONENT_ROBOT);

        // An opponent with tag data is bound to the actual player and handed to the AI tagging
        // controller with the GetOut state.
        if (opponent.tagData != null)
        {
            opponent.tagData.Init(opponent, player);
            AITaggingController.Instance.PerformTagInTagOut(opponent.tagData, CharacterState.GetOut);
        }

        m_objIGMenu.Tag_Assign(player, opponent);

        m_objInitGame.LoadTagteamSoundSFX();

        m_objGameCamera.Robot1 = player.m_transRobot;
        m_objGameCamera.Robot2 = opponent.m_transRobot;

        player.m_acRobot.InitRobotVerticalPosition(player.m_transRobot);
        opponent.m_acRobot.InitRobotVerticalPosition(opponent.m_transRobot);

        // Marks both roster offers as due for the ladder type currently selected.
        TagRosterScreen.m_shouldShowOffer1[(int)TagProgressionController.Instance.SelectedLadderType] = true;
        TagRosterScreen.m_shouldShowOffer2[(int)TagProgressionController.Instance.SelectedLadderType] = true;
    }

    /// <summary>
    /// Hides the robot that last left the given side. It does nothing for a side that has not
    /// swapped yet. Because &amp;&amp; binds tighter than ||, each side is checked only against its
    /// own previous index.
    /// </summary>
    public void DisableRobot(RobotType type)
    {
        if (type == RobotType.PLAYER && previousPlayerIndex >= 0 || type == RobotType.OPPONENT && previousOppenentIndex >= 0)
        {
            RobotData currentRobot = type == RobotType.PLAYER ? m_objPlayerRobots[previousPlayerIndex] : m_objOpponentRobots[previousOppenentIndex];
            currentRobot.m_goParent.SetActive(false);
        }
    }
    
    /// <summary>
    /// Queues a player swap. Only the first request is kept until SwapPendingRobot performs it, or
    /// until SwapRobot or InitTeam clears the queue. The pending-animation flag is raised only when
    /// the request is accepted.
    /// </summary>
    public void SetPendingSwapIndex(int robotIndex)
    {
        if (pendingSwapIndex == -1)
        {
            pendingSwapIndex = robotIndex;
            Globals.bShowPendingAnimation = true;
        }
    }

    /// <summary>
    /// The queued swap runs only when all of these hold: fight state, no player lock, both robots
    /// alive, another teammate alive, a target that differs from the current robot, a player that
    /// is ready to act and not reacting or attacking, and an opponent that is not doing a special
    /// or HP move. Otherwise it stays queued and Update retries it on the next frame.
    /// </summary>
    private void SwapPendingRobot()
    {
        if (pendingSwapIndex != -1
            && GameStateMachine.GetState() == GameState.Fight_With_AI
            && !IsSwapLocked(RobotType.PLAYER)
            && IsRobotAlive(RobotType.PLAYER, pendingSwapIndex)
            && IsRobotAlive(RobotType.PLAYER, currentPlayerIndex)
            && CanSwap(RobotType.PLAYER)
            && pendingSwapIndex != currentPlayerIndex
            && GetCurrentPlayer().m_acRobot.IsReadyToAct
            && !IsThisReaction(GetCurrentPlayer().m_acRobot.GetState())
            && !IsThisAction(GetCurrentPlayer().m_acRobot.GetState())
            && !IsThisSpecial(GetCurrentOpponent().m_acRobot.GetState())
            && !IsThisHp(GetCurrentOpponent().m_acRobot.GetState())
            )
        {
            SwapRobot(RobotType.PLAYER, pendingSwapIndex, CharacterState.GetOut);
            pendingSwapIndex = -1;
        }
    }

    /// <summary>
    /// Returns without any change when the target is already active, or when every robot on the
    /// other side will die. For player swaps, the queued request is cleared before the second
    /// check.
    /// </summary>
    public void SwapRobot(RobotType type, int robotIndex, CharacterState nextState = CharacterState.GetOut)
    {
        if (robotIndex == (type == RobotType.PLAYER ? currentPlayerIndex : currentOpponenetIndex)) return;
        if(type == RobotType.PLAYER) pendingSwapIndex = -1;
        RobotType R_type;
        if (type == RobotType.PLAYER) R_type = RobotType.OPPONENT;
        else R_type = RobotType.PLAYER;
        if (AreAllDead(R_type))
        {
            return;
        }

        RobotData currentRobot = type == RobotType.PLAYER ? m_objPlayerRobots[currentPlayerIndex] : m_objOpponentRobots[currentOpponenetIndex];
        // A fighter whose pending damage will finish it has its affected health reset and its
        // health set to zero as it leaves.
        if (currentRobot.m_acRobot.HealthSystemReference.WillDie())
        {
            currentRobot.m_acRobot.HealthSystemReference.ResetAffectedHealth();
            currentRobot.m_acRobot.HealthSystemReference.ResetHealthToZero();
        }
        CharacterState robotNewState = nextState;
        if (type == RobotType.PLAYER) {
            // The outgoing robot loses its collider and root motion and is put into nextState
            // (GetOut by default). The incoming robot's parent is shown so both appear during the
            // exchange.
            m_objPlayerRobots[currentPlayerIndex].m_objCapsuleCollider.enabled = false;
            m_objPlayerRobots[currentPlayerIndex].m_acRobot.rootMotionComputer.enabled = false;
            m_objPlayerRobots[currentPlayerIndex].m_acRobot.SetState(robotNewState);

            m_objPlayerRobots[robotIndex].m_goParent.SetActive(true);

            previousPlayerIndex = currentPlayerIndex;
            currentPlayerIndex = robotIndex;
            // Starts the 8.5-second player lock, shows it on the HUD and stamps the time from
            // which UpdateSwapLockTime starts counting down.
            playerSwapLockTime = PLAYER_SWAP_LOCK_SEC;
            FightAnalysisData.Instance.TagPlayerSwapCount++;
            m_objIGMenu.m_objHUDScreen.SetSwapLockTimer(playerSwapLockTime);
            playerPrevSwapTime = Time.realtimeSinceStartup;

            if (m_objHud == null) m_objHud = m_objIGMenu.m_objHUDScreen;
            m_objHud.ResetRobotPendingSwapAnimation();

            // Moves the incoming index to position 0. Any target not found at position 1 is
            // assumed to be at position 2. For example, [1,0,2] swapped to 2 becomes [2,0,1].
            int temp = playerSequenceArr[0];
            int index = playerSequenceArr[1] == robotIndex ? 1 : 2;
            playerSequenceArr[0] = playerSequenceArr[index];
            playerSequenceArr[index] = temp;

            Globals.bIsPlayerSwappedRobot = true;
        }
        else if (type == RobotType.OPPONENT) {
            m_objOpponentRobots[currentOpponenetIndex].m_objCapsuleCollider.enabled = false;
            m_objOpponentRobots[currentOpponenetIndex].m_acRobot.rootMotionComputer.enabled = false;
            m_objOpponentRobots[currentOpponenetIndex].m_acRobot.SetState(robotNewState);

            m_objOpponentRobots[robotIndex].m_goParent.SetActive(true);
            previousOppenentIndex = currentOpponenetIndex;
            currentOpponenetIndex = robotIndex;
            opponentSwapLockTime = OPPONENT_SWAP_LOCK_SEC;
            opponentPrevSwapTime = Time.realtimeSinceStartup;

            int temp = opponentSequenceArr[0];
            int index = opponentSequenceArr[1] == robotIndex ? 1 : 2;
            opponentSequenceArr[0] = opponentSequenceArr[index];
            opponentSequenceArr[index] = temp;
        }

        // Rebinds the current pair exactly as InitTeam does, and also binds the two battle meters
        // to each other.
        RobotData player = m_objPlayerRobots[currentPlayerIndex];
        RobotData opponent = m_objOpponentRobots[currentOpponenetIndex];

        player.m_acRobot.Opponent = opponent.m_transRobot.gameObject;
        player.m_acRobot.OppAnimController = opponent.m_acRobot;

        opponent.m_acRobot.Opponent = player.m_transRobot.gameObject;
        opponent.m_acRobot.OppAnimController = player.m_acRobot;

        player.m_objRobotConfig.LoadUniqueReactionInfo(opponent.m_objRobotConfig);
        opponent.m_objRobotConfig.LoadUniqueReactionInfo(player.m_objRobotConfig);

        player.m_acRobot.UniqueReactionInfoLoader();
        opponent.m_acRobot.UniqueReactionInfoLoader();

        player.m_animevent.Tag_Assign(player.m_acRobot, opponent.m_acRobot);
        opponent.m_animevent.Tag_Assign(opponent.m_acRobot, player.m_acRobot);

        player.m_animevent.CreateAnimationEventCommonMoves();
        player.m_animevent.CreateAnimationEventsUniqueMoves();
        opponent.m_animevent.CreateAnimationEventCommonMoves();
        opponent.m_animevent.CreateAnimationEventsUniqueMoves();

        player.m_objCc.Tag_Assign(player.m_acRobot, opponent.m_acRobot);
        opponent.m_objCc.Tag_Assign(opponent.m_acRobot, player.m_acRobot);

        opponent.m_acRobot.AIHandler.Tag_Assign(opponent.m_acRobot, player.m_acRobot);

        opponent.m_transRobot.GetComponent<AnimationController>().observer = opponent.m_acRobot.AIHandler;
        player.m_transRobot.GetComponent<AnimationController>().observer = opponent.m_acRobot.AIHandler;

        player.m_transRobot.GetComponent<AnimationController>().InitOtherCompObject();
        opponent.m_transRobot.GetComponent<AnimationController>().InitOtherCompObject();

        m_objIGMenu.Tag_Assign(player, opponent);

        player.m_acRobot.BattleMeter.Tag_Assign(player.m_acRobot, opponent.m_acRobot);
        opponent.m_acRobot.BattleMeter.Tag_Assign(opponent.m_acRobot, player.m_acRobot);

        // The current indices are rewritten from each robot's own robotIndex.
        currentPlayerIndex = player.robotIndex;
        currentOpponenetIndex = opponent.robotIndex;

        Globals.playerRobot = player.m_objRobotInfo;
        Globals.opponentRobot = opponent.m_objRobotInfo;

        //Boost
        ProcessBoost(type, player, opponent);
        ProcessCriticalDamage(player, opponent);

        if (type == RobotType.PLAYER)
        {
            // The incoming player takes the outgoing robot's X and Z position with the side's
            // spawn height, so the distance to the opponent is kept.
            player.m_acRobot.transform.position = currentRobot.m_acRobot.transform.position;
            Vector3 pos = player.m_acRobot.transform.position;
            pos.y = m_transPlayerSpawnObject.position.y;
            player.m_acRobot.transform.position = pos;

            player.m_acRobot.rootMotionComputer.enabled = false;
            player.m_objCapsuleCollider.enabled = true;
            // With collider on and root motion off, the newcomer plays GetIn. The camera then
            // follows it as Robot1.
            player.m_acRobot.SetState(CharacterState.GetIn);
            player.m_acRobot.InvokeTimeScale();
            m_objGameCamera.Robot1 = player.m_transRobot;

            player.m_acRobot.InitRobotVerticalPosition(player.m_transRobot);
            player.m_acRobot.HealthSystemReference.UpdateHealthBarColorAndGlow(true);

            m_objIGMenu.m_objHUDScreen.Tag_HideSpMovesUnlocked(player.m_objRobotInfo, type);

            if (TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
            {
                for (int i = 0; i < m_objOpponentRobots.Count; i++)
                {
                    m_objOpponentRobots[i].m_acRobot.HealthSystemReference.SetRPSDamage(m_objOpponentRobots[i].m_objRobotInfo, player.m_objRobotInfo);
                }
            }
            // The outgoing robot's invincible ability is reset once the newcomer is in place.
            currentRobot.m_acRobot.HealthSystemReference.ResetInvincibleAbility();
        }
        else if (type == RobotType.OPPONENT)
        {
            // The incoming opponent takes the outgoing robot's X and Z position with the opponent
            // spawn height, then plays GetIn, and the camera follows it as Robot2.
            opponent.m_acRobot.transform.position = currentRobot.m_acRobot.transform.position;
            Vector3 pos = opponent.m_acRobot.transform.position;
            pos.y = m_transOpponentSpawnObject.position.y;
            opponent.m_acRobot.transform.position = pos;

            opponent.m_acRobot.rootMotionComputer.enabled = false;
            opponent.m_objCapsuleCollider.enabled = true;
            opponent.m_acRobot.SetState(CharacterState.GetIn);
            opponent.m_acRobot.InvokeTimeScale();
            m_objGameCamera.Robot2 = opponent.m_transRobot;

            opponent.m_acRobot.InitRobotVerticalPosition(opponent.m_transRobot);
            opponent.m_acRobot.HealthSystemReference.UpdateHealthBarColorAndGlow(true);

            m_objIGMenu.m_objHUDScreen.Tag_HideSpMovesUnlocked(player.m_objRobotInfo, type);

            // After an opponent swap, any buffered player input is dropped.
            if (player.inputContoller != null)
                player.inputContoller.ClearInputBuffer();


            if(TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
            {
                for (int i = 0; i < m_objPlayerRobots.Count; i++)
                {
                    m_objPlayerRobots[i].m_acRobot.HealthSystemReference.SetRPSDamage(m_objPlayerRobots[i].m_objRobotInfo, opponent.m_objRobotInfo);
                }
            }
        }

        // The state is set to GetIn_GetOut. Update's swap logic only runs in Fight_With_AI, so no
        // further swap starts until other code returns the state to fight.
        m_bAIRobotNeedToSwap = false;
        if (m_objHud == null) m_objHud = m_objIGMenu.m_objHUDScreen;
        m_objHud.SwapButton(type, robotIndex);

        GameStateMachine.SetState(GameState.GetIn_GetOut);
    }
    
    /// <summary>
    /// A plain method that its owner must call every frame. Automatic tagging takes priority over a
    /// queued swap, and both run only in Fight_With_AI.
    /// </summary>
    public void Update()
    {
        if (GameStateMachine.GetState() == GameState.Fight_With_AI)
        {
            UpdateSwapLockTime();
            if (bAutoTagInTagOut)
            {
                AutoTagInTagOut();
            }
            else if (pendingSwapIndex != -1)
            {
                SwapPendingRobot();
            }
        }
    }
    
    /// <summary>
    /// Counts scaled frame time, unlike the lock, which counts real time. Once the interval has
    /// passed and the current player is alive with a living teammate, it swaps to
    /// GetNextPlayerIndex under the same readiness and opponent-move checks as a queued swap. It
    /// does not check the swap lock.
    /// </summary>
    public void AutoTagInTagOut()
    {
        temp_tag_sec += Time.deltaTime;
        if (temp_tag_sec >= auto_tag_time_sec && IsRobotAlive(RobotType.PLAYER, GetCurrentPlayerIndex()) && CanSwap(RobotType.PLAYER))
        {
            int index = GetNextPlayerIndex();
            if (index != GetCurrentPlayerIndex())
            {
                RobotData player = GetCurrentPlayer();
                RobotData opponent = GetCurrentOpponent();
                if (player.m_acRobot.IsReadyToAct
                    && !IsThisReaction(player.m_acRobot.GetState())
                    && !IsThisAction(player.m_acRobot.GetState())
                    && !IsThisSpecial(opponent.m_acRobot.GetState())
                    && !IsThisHp(opponent.m_acRobot.GetState())
                    )
                {
                    SwapRobot(RobotType.PLAYER, index, CharacterState.GetOut);
                    temp_tag_sec = 0;
                }
            }
        }     
    }

    /// <summary>
    /// The decrement is real time since the last stamp, and the stamp only moves while this runs.
    /// Time spent outside the fight state therefore counts in one step when fighting resumes. For
    /// example, a swap at 100 s followed by 2 s of GetIn_GetOut leaves 8.5 - 2 = 6.5 s.
    /// </summary>
    public void UpdateSwapLockTime()
    {
        if (playerSwapLockTime > 0)
        {
            float deltaTime = Time.realtimeSinceStartup - playerPrevSwapTime;
            playerSwapLockTime -= deltaTime;
            playerPrevSwapTime = Time.realtimeSinceStartup;
            if (playerSwapLockTime < 0)
            {
                // The player swap button returns to full opacity once the lock runs out.
                m_objIGMenu.m_objHUDScreen.ChangePlayerButtonAlpha(1f);
            }
        }
        if (opponentSwapLockTime > 0)
        {
            float deltaTime = Time.realtimeSinceStartup - opponentPrevSwapTime;
            opponentSwapLockTime -= deltaTime;
            opponentPrevSwapTime = Time.realtimeSinceStartup;
        }
    }
    /// <summary>
    /// Clears a side's lock and stamp, so IsSwapLocked reports false until the next swap.
    /// </summary>
    public void ResetSwapTime(RobotType type)
    {
        if (type == RobotType.PLAYER)
        {
            playerSwapLockTime = 0;
            playerPrevSwapTime = 0;
        }
        else if (type == RobotType.OPPONENT)
        {
            opponentSwapLockTime = 0;
            opponentPrevSwapTime = 0;
        }
    }

    /// <summary>
    /// Locked while the remaining time is above zero.
    /// </summary>
    public bool IsSwapLocked(RobotType type)
    {
        return (type == RobotType.PLAYER ? playerSwapLockTime : opponentSwapLockTime) > 0f ? true : false;
    }
    /// <summary>
    /// True when any robot other than the current one will survive its pending damage. For example,
    /// with three robots where robot 0 is active, robot 1 is dying and robot 2 is healthy, the loop
    /// returns true at i = 2.
    /// </summary>
    public bool CanSwap(RobotType type)
    {
        int currentRobotIndex = type == RobotType.PLAYER ? currentPlayerIndex : currentOpponenetIndex;
        List<RobotData> robotList = type == RobotType.PLAYER ? m_objPlayerRobots : m_objOpponentRobots;

        for (int i = 0; i < robotList.Count; i++)
        {
            if (currentRobotIndex != i && !robotList[i].m_acRobot.HealthSystemReference.WillDie())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only when every robot on the side, including the active one, will die. An empty list
    /// also gives true.
    /// </summary>
    public bool AreAllDead(RobotType type)
    {
        int currentRobotIndex = type == RobotType.PLAYER ? currentPlayerIndex : currentOpponenetIndex;
        List<RobotData> robotList = type == RobotType.PLAYER ? m_objPlayerRobots : m_objOpponentRobots;

        for (int i = 0; i < robotList.Count; i++)
        {
            if (!robotList[i].m_acRobot.HealthSystemReference.WillDie())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Alive here means WillDie is false, so a robot whose pending damage will finish it already
    /// counts as dead.
    /// </summary>
    public bool IsRobotAlive(RobotType type, int robotIndex)
    {
        List<RobotData> robotList = type == RobotType.PLAYER ? m_objPlayerRobots : m_objOpponentRobots;
        return !robotList[robotIndex].m_acRobot.HealthSystemReference.WillDie();
    }

    /// <summary>
    /// Tries the next index, wrapping from the last to 0. If that robot will die, it scans from
    /// index 0 for the first other survivor. If there is none, it returns the current index. For
    /// example, with three robots and current 2, next is 0; if 0 is dying and 1 is alive, the
    /// result is 1.
    /// </summary>
    public int GetNextPlayerIndex()
    {
        int nextIndex = (currentPlayerIndex >= m_objPlayerRobots.Count - 1) ? 0 : currentPlayerIndex + 1;
        if (!m_objPlayerRobots[nextIndex].m_acRobot.HealthSystemReference.WillDie())
        {
            return nextIndex;
        }
        else
        {
            for (int i = 0; i < m_objPlayerRobots.Count; i++)
            {
                if (currentPlayerIndex != i && !m_objPlayerRobots[i].m_acRobot.HealthSystemReference.WillDie())
                {
                    return i;
                }
            }
        }
        return currentPlayerIndex;
    }
    /// <summary>
    /// Wraps to the next opponent index without checking health. For example, current 2 of 3 gives
    /// 0.
    /// </summary>
    public int GetNextOpponentIndex()
    {
        int nextIndex = (currentOpponenetIndex >= m_objOpponentRobots.Count - 1) ? 0 : currentOpponenetIndex + 1;
        return nextIndex;
    }
    public int GetCurrentPlayerIndex() { return currentPlayerIndex; }
    public int GetCurrentOpponentIndex() { return currentOpponenetIndex; }
    public int GetPrevPlayerIndex() { return previousPlayerIndex; }
    public int GetPrevOpponentIndex() { return previousOppenentIndex; }
    /// <summary>
    /// Returns null while either list is missing, for example when the constructor stopped early.
    /// </summary>
    public RobotData GetRobotData(RobotType type, int robotIndex) {
        if (m_objPlayerRobots != null && m_objOpponentRobots != null)
            return type == RobotType.PLAYER ? m_objPlayerRobots[robotIndex] : m_objOpponentRobots[robotIndex];
        return null;
    }
    public RobotData GetCurrentPlayer() { return m_objPlayerRobots[currentPlayerIndex]; }
    public List<RobotData> GetPlayerList() { return m_objPlayerRobots; }
    public List<RobotData> GetOpponentList() { return m_objOpponentRobots; }
    public RobotData GetCurrentOpponent() { return m_objOpponentRobots[currentOpponenetIndex]; }
    public RobotData GetPlayer(int robotIndex) { return m_objPlayerRobots[robotIndex]; }
    public RobotData GetOpponent(int robotIndex) { return m_objOpponentRobots[robotIndex]; }
    /// <summary>
    /// Each range is inclusive and depends on the order of the CharacterState values: block and hit
    /// reactions, special and rip-off reactions, and the states from getting up through corpse.
    /// </summary>
    public static bool IsThisReaction(CharacterState s)
    {
        return ((s >= CharacterState.UpperBlock && s <= CharacterState.PowerfulTurboReaction) ||
                (s >= CharacterState.SpecialMove1Reaction && s <= CharacterState.RipOffReaction) ||
                 (s >= CharacterState.GetUp && s <= CharacterState.Corpse));
    }

    /// <summary>
    /// Inclusive range of attack states, from LeftPunch to PowerfulTurbo.
    /// </summary>
    public static bool IsThisAction(CharacterState s)
    {
        return s >= CharacterState.LeftPunch && s <= CharacterState.PowerfulTurbo;
    }

    /// <summary>
    /// Special moves, including their fail states, and the rip-off moves, including the fail state.
    /// </summary>
    public static bool IsThisSpecial(CharacterState s)
    {
        return (s >= CharacterState.SpecialMove1 && s <= CharacterState.SpecialMove3Fail) ||
                (s >= CharacterState.RipOff && s <= CharacterState.RipOffFail);
    }

    public static bool IsThisHp(CharacterState s)
    {
        // HP move states are the range DoubleUppercut..PowerfulTurbo.
        return s >= CharacterState.DoubleUppercut && s <= CharacterState.PowerfulTurbo;
    }

    /// <summary>
    /// Compares the active opponent's health percentage with the current threshold, inclusive. With
    /// the starting threshold of 50, a robot at 50% already qualifies.
    /// </summary>
    public bool IsAINeedToSwap()
    {
        if (m_objOpponentRobots[currentOpponenetIndex].GetHealthPercentage() <= m_fHealthThreashHold)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Works in two calls. A call that finds low health only raises the flag, and a later call
    /// swaps if a teammate can still survive. It returns true only on the call that performs a
    /// swap.
    /// </summary>
    public bool CheckOpponentRobotSwapping()
    {
        if (!m_bAIRobotNeedToSwap)          //if Robot is not in pe swapping
        {
            m_bAIRobotNeedToSwap = IsAINeedToSwap();
        }
        else if (CanSwap(RobotType.OPPONENT))
        {
            int index = GetNextFesibleOpponentRobot();
            if (index != -1)
            {
                SwapRobot(RobotType.OPPONENT, index, CharacterState.GetOut);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Lists non-active opponents whose health is strictly above the threshold, in list order.
    /// </summary>
    public List<RobotData> GetValidRobotList()
    {
        List<RobotData> returnList = new List<RobotData>();
        for (int i = 0; i < m_objOpponentRobots.Count; i++)
        {
            if (i != currentOpponenetIndex && m_objOpponentRobots[i].GetHealthPercentage() > m_fHealthThreashHold)
            {
                returnList.Add(m_objOpponentRobots[i]);
            }
        }
        return returnList;
    }

    /// <summary>
    /// Lowers the threshold until a candidate appears: 50, then 25, then 12.5, which drops to 0
    /// because it is below 20. At 0, any teammate above 0% qualifies. Among several candidates, the
    /// healthiest wins, and on a tie the earliest in list order is kept.
    /// </summary>
    public int GetNextFesibleOpponentRobot()
    {
        List<RobotData> feasibleRobotList = GetValidRobotList();

        while (feasibleRobotList.Count == 0)
        {
            m_fHealthThreashHold = m_fHealthThreashHold / 2;
            if (m_fHealthThreashHold < 20) m_fHealthThreashHold = 0;
            feasibleRobotList = GetValidRobotList();
        }
        
        if (feasibleRobotList.Count == 1)
        {
            return feasibleRobotList[0].robotIndex;
        }
        else
        {
            int index = 0;
            float currentRobotHealth = feasibleRobotList[index].GetHealthPercentage();
            for (int i = 1; i < feasibleRobotList.Count; i++)
            {
                if (feasibleRobotList[i].GetHealthPercentage() > currentRobotHealth)
                {
                    currentRobotHealth = feasibleRobotList[i].GetHealthPercentage();
                    index = i;
                }
            }

            // Returns the chosen robot's own robotIndex, which SwapRobot then uses as a list
            // position.
            return feasibleRobotList[index].robotIndex;
        }
    }
}
