/*
 * Sets up a one-on-one robot fight scene and drives it from loading, through the intro cinematics,
 * to the start of the fight. Awake finds the spawn markers and camera and creates the in-game
 * menu. It then builds either a single player/opponent pair, wiring controllers, health, buffs, AI
 * and special cameras onto the robots, or a tag-team setup. Start schedules the player intro, and
 * Update polls the intro-finish handlers each frame; these chain player intro, opponent intro and
 * BeginGame through Invoke. BeginGame fades in and leads to the countdown, whose CountDownFinish
 * callback shows the HUD and enables the opponent AI. Tag-mode twins of each step read the current
 * pair from TagTeamController instead of this component's fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs on a scene object of the fight level. Unity calls Awake, Start, Update and OnDestroy. Every
/// other method runs from those, from Invoke by method name, from fade and countdown callbacks, or
/// from the public entry points.
/// </summary>
public class InitGame : MonoBehaviour
{
    /// <summary>
    /// Built in InstantiateGame and kept static, so other code can reach the configs through the
    /// class once the fight is set up; tag mode does not assign them here.
    /// </summary>
    public static RobotConfig m_objPlayerRobotConfig;
    public static RobotConfig m_objOpponentRobotConfig;

    /// <summary>
    /// Height in world units added to the midpoint of the two spawn markers before a ray is cast
    /// straight down, up to 10 units, to find the floor in InstantiateGame.
    /// </summary>
    private const float fDefaultRayCastHeight = 1.5f;

    /// <summary>
    /// Markers used only while the intro cinematics play; the fight itself starts from the plain
    /// Player and Opponent markers declared below.
    /// </summary>
    private Transform m_transPlayerIntroSpawnObject;
    private Transform m_transOpponentIntroSpawnObject;

    private Transform m_transPlayerSpawnObject, m_transOpponentSpawnObject;
    private Transform m_transArenaShowCasePosition;
    private Transform m_transPlayerRobot, m_transOpponentRobot;
    private string m_strPlayerRobotFBX, m_strOpponentRobotFBX;
    private GameObject m_goPlayerRobot, m_goOpponentRobot;
    private GameCamera m_objGameCamera;
    private AnimationController m_acPlayer, m_acOpponent;
    private AnimationEvents m_animeventPlayer, m_animeventOpponent;

    TappableBuffSystem m_TappableBuffSysPlayer;
    TappableBuffSystem m_TappableBuffSysOpponent;

    private GameObject m_goPlayerSPCam, m_goOpponentSPCam;
    private SpecialCamera m_objPlayerSPCam, m_objOpponentSPCam;

    /// <summary>
    /// Blob-shadow instances for each robot, created by InitBlobShadows during PlayerIntro and
    /// switched on and off with their robot while the other robot's intro plays.
    /// </summary>
    private GameObject m_bsGOPlayer, m_bsGOOpponent;
    /// <summary>
    /// Each intro flag is set when its intro starts and cleared by its finish handler. Update polls
    /// the matching handler only while the flag is set and bIsStartGame is still false.
    /// </summary>
    private bool bIsPlayerIntroInitiated = false;
    private bool bIsOpponentIntroInitiated = false;
    /// <summary>
    /// Set by BeginGame or TagBeginGame; once true, Update stops polling both intro-finish handlers
    /// for good.
    /// </summary>
    private bool bIsStartGame = false;

    /// <summary>
    /// Post-processing components of the two special cameras, filled in AddControllersAndEvents and
    /// seeded with the game camera's post-processing values.
    /// </summary>
    public PostProcessing m_ppPlayerRef;
    public PostProcessing m_ppOpponentRef;

    //TAG
    private TagTeamController m_objTagTeamController;
    /// <summary>
    /// In-game menu created in Awake. Its fade handle is shared by the special cameras, and its
    /// sound manager stops and releases the intro and countdown sounds.
    /// </summary>
    private InGameController m_objIGMenu;
    private GameObject m_objCountdown;

    private int m_intOpponentObserverID = -1;
    /// <summary>
    /// Set by NetOpponentReadyToFight and reset in Start; Update reads it together with
    /// m_bReadyToFight and m_bCountdownStarted.
    /// </summary>
    private bool m_bNetOpponentReadyToFight = false;
    private bool m_bReadyToFight = false;
    bool m_bBeginGameCalled = false;
    bool m_bCountdownStarted = false;

    //_____________________________________________________________________
    // UNITY BUILT-IN CALLBACKS
    void Awake()
    {
        // Quality levels below 1 switch off the scene's lens flares before anything else is
        // created.
        if (Globals.m_iQualityLevel < 1)
            DisableLensFlare();

        // Creates the swipe gesture input handler from Resources and moves the game state machine
        // to Init before the scene objects are looked up.
        GameObject objGestureInputHandler = (GameObject)GameObject.Instantiate(UnityEngine.Resources.Load("SwipeInput/Gesture Input Handler", typeof(GameObject)));
        GameStateMachine.SetState(GameState.Init);

        // Getting PlayerIntro,OpponentIntro and normal Player and opponent spawn positions
        m_transPlayerIntroSpawnObject = GameObject.Find("PlayerIntro").transform;
        m_transOpponentIntroSpawnObject = GameObject.Find("OpponentIntro").transform;
        m_transPlayerSpawnObject = GameObject.Find("Player").transform;
        m_transOpponentSpawnObject = GameObject.Find("Opponent").transform;
        m_transArenaShowCasePosition = GameObject.Find("ArenaShowCasePosition").transform;

        if (m_transPlayerSpawnObject == null || m_transOpponentSpawnObject == null)
        {
            Debug.LogError("Current Scene does not has player/opponent game object.");
            return;
        }

        // Get the game camera from scene
        m_objGameCamera = GameObject.Find("Game Camera").GetComponent<GameCamera>();

        // The menu is created before the robots because later setup stores m_objIGMenu in both
        // buff systems and the intros use its fade handle. It is renamed so the name carries no
        // "(Clone)" suffix from Instantiate.
        GameObject objIGMenu = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("controller_prefabs/ingame_menu", null, typeof(GameObject)));
        objIGMenu.name = "ingame_menu";
        m_objIGMenu = objIGMenu.GetComponent<InGameController>();

        // Tag mode builds teams through TagTeamController; otherwise a single player and opponent
        // pair is built and wired directly on this component.
        if(Globals.isTagMode)
            Tag_InstantiateGame();
        else
            InstantiateGame();

        // Festival decorations are looked up by arena name. A level name ending in "_LD" is cut at
        // its first "_LD", so "arena1_LD" yields "arena_decoration/arena1_halloween". A missing
        // prefab is skipped without an error.
        if (Globals.bHalloweenFestivalFlag)
        {
            string strArenaName;

            if (Application.loadedLevelName.EndsWith("_LD"))
                strArenaName = Application.loadedLevelName.Substring(0, Application.loadedLevelName.IndexOf("_LD"));
            else
                strArenaName = Application.loadedLevelName;

            strArenaName = "arena_decoration/" + strArenaName + "_halloween";
            GameObject haloweenPrefabs = (GameObject)AssetBundles.LoadResource(strArenaName);
            if (haloweenPrefabs != null)
                GameObject.Instantiate(haloweenPrefabs, Vector3.zero, Quaternion.identity);
        }
        // Same lookup as the Halloween block, with the "_christmas" suffix. When both festival
        // flags are set, both decorations are spawned at the world origin.
        if (Globals.bIsChristmaxFestivalFlag)
        {
            string strArenaName;

            if (Application.loadedLevelName.EndsWith("_LD"))
                strArenaName = Application.loadedLevelName.Substring(0, Application.loadedLevelName.IndexOf("_LD"));
            else
                strArenaName = Application.loadedLevelName;

            strArenaName = "arena_decoration/" + strArenaName + "_christmas";
            GameObject christmasPrefabs = (GameObject)AssetBundles.LoadResource(strArenaName);
            if (christmasPrefabs != null)
                GameObject.Instantiate(christmasPrefabs, Vector3.zero, Quaternion.identity);
        }

        // Font resources are loaded, then CheckForExtraTexture unloads the menu textures named in
        // its list.
        BaseScreen.LoadResourcesforFont();

        CheckForExtraTexture();
    }

    /// <summary>
    /// Scans every loaded texture, including assets not placed in the scene. It unloads each one
    /// whose name exactly matches an entry in the list, using a case-sensitive List.Contains
    /// comparison; null entries are skipped.
    /// </summary>
    void CheckForExtraTexture()
    {
        Texture[] textures = (Texture[])Resources.FindObjectsOfTypeAll(typeof(Texture));
        List<string> textureToExclude = new List<string> { "byor_menu", "byor_menu_new", "byor_slot_sel", "mat_challenges", "byor_gameprogression",
                                                            "byor_processpanel", "internal_part_selector", "byor_icons", "paintshop", "byor_tutorial",
                                                            "byor_part_thumbnail", "FBPic", "byor_npc", "byor_profilemenu", "inapp", "menu_atlas_1",
                                                            "contextual_offers", "tag_ladder", "tag_menu", "menu_change", "login_bg", "async_commom",
                                                            "live_events"};
        for (int i = 0; i < textures.Length; i++)
        {
            if (textures[i] != null)
            {
                if (textureToExclude.Contains(textures[i].name))
                    Resources.UnloadAsset(textures[i]);
            }
        }
    }

    IEnumerator AssignOpponentObserverIDWhenAvailable()
    {
        while (m_transOpponentRobot == null)
            yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.5f);
        GameObject opGO = m_transOpponentRobot.gameObject;
        Debug.LogWarning("Got opponent, setting observerID to " + m_intOpponentObserverID);
    }

    /// <summary>
    /// Schedules the player intro 0.25 seconds after Start. In tag mode, a carry-forward match gets
    /// no intro, because Tag_InstantiateGame has already begun the fade that leads straight to the
    /// countdown.
    /// </summary>
    void Start()
    {
        Debug.LogError(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "HASJKDHAKJSDHKASHDJKH");
        m_bNetOpponentReadyToFight = false;
        // Invoke finds methods by their string name, so renaming PlayerIntro, OpponentIntro,
        // BeginGame or their tag versions breaks these calls without any compile error.
        if (Globals.isTagMode)
        {
            if(!TagTeamController.isCarryForwardMatch)
                Invoke("TagPlayerIntro", 0.25f);
        }
        else
            Invoke("PlayerIntro", 0.25f);
    }

    /// <summary>
    /// In tag mode, drops the local controller reference and calls Clear on the static
    /// TagTeamController instance, which outlives this component.
    /// </summary>
    void OnDestroy()
    {
        if(Globals.isTagMode)
        {
            if(m_objTagTeamController != null)
            {
                m_objTagTeamController = null;
            }

            if (TagTeamController.Instance_TagteamController != null)
            {
                TagTeamController.Instance_TagteamController.Clear();
            }
        }
    }

    /// <summary>
    /// Tag mode holds back all per-frame work until Tag_InstantiateGame sets b_LoadingCompleted. It
    /// then forwards Update to the tag controller, which is created with new and so gets no Unity
    /// callbacks of its own.
    /// </summary>
    void Update()
    {
        if(Globals.isTagMode && !TagTeamController.b_LoadingCompleted)
        {
            return;
        }

        if(Globals.isTagMode)
        {
            TagTeamController.Instance_TagteamController.Update();
        }

        // Each frame before the fight begins, the handler of whichever intro is running checks
        // whether that intro has ended or been skipped. Tag mode uses the tag handlers only for
        // matches that are not carried forward.
        if (!bIsStartGame && bIsPlayerIntroInitiated)
        {
            if(Globals.isTagMode && !TagTeamController.isCarryForwardMatch)
                HandleTagPlayerIntroFinish();
            else
                HandlePlayerIntroFinish();
        }

        if (!bIsStartGame && bIsOpponentIntroInitiated)
        {
            if(Globals.isTagMode && !TagTeamController.isCarryForwardMatch)
                HandleTagOpponentIntroFinish();
            else
                HandleOpponentIntroFinish();
        }

        if (m_bReadyToFight)
        {
            if (m_bNetOpponentReadyToFight)
            {
                if (!m_bCountdownStarted)
                    NetStartCountdown();
            }
        }

        // Numeric keypad keys force a part rip-off on the opponent for testing: 5 head, 4 left
        // hand, 6 right hand, 2 left leg, 8 right leg. The else-if chain handles at most one key
        // per frame.
        if (Input.GetKeyDown(KeyCode.Keypad5))
        {
            m_animeventOpponent.TestRipOff(eRipOff.Head);
        }
        else if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            m_animeventOpponent.TestRipOff(eRipOff.LeftHand);
        }
        else if (Input.GetKeyDown(KeyCode.Keypad6))
        {
            m_animeventOpponent.TestRipOff(eRipOff.RightHand);
        }
        else if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            m_animeventOpponent.TestRipOff(eRipOff.LeftLeg);
        }
        else if (Input.GetKeyDown(KeyCode.Keypad8))
        {
            m_animeventOpponent.TestRipOff(eRipOff.RightLeg);
        }
    }

    //_____________________________________________________________________

    private void PlaceAtStartPositions()
    {
    }

    /// <summary>
    /// Handles the player intro.
    /// </summary>
    void PlayerIntro()
    {
        // The second block of assignments below overwrites the first. The player robot therefore
        // ends on the opponent intro marker and the opponent robot on the player intro marker.
        NativeIndicator.Instance.Hide();
        //Set Players position
        m_transPlayerRobot.position = m_transPlayerIntroSpawnObject.position ;
        m_transPlayerRobot.rotation = m_transPlayerIntroSpawnObject.rotation;
        m_transOpponentRobot.position = m_transOpponentIntroSpawnObject.position;
        m_transOpponentRobot.rotation = m_transOpponentIntroSpawnObject.rotation;

        //Switch
        m_transPlayerRobot.position = m_transOpponentIntroSpawnObject.position;
        m_transPlayerRobot.rotation = m_transOpponentIntroSpawnObject.rotation;
        m_transOpponentRobot.position = m_transPlayerIntroSpawnObject.position;
        m_transOpponentRobot.rotation = m_transPlayerIntroSpawnObject.rotation;

        // Cache robot height so that while fight RayCast will work to adjust attack animation based on height
        m_acPlayer.InitRobotVerticalPosition(m_transPlayerRobot);
        m_acOpponent.InitRobotVerticalPosition(m_transOpponentRobot);
        // Each controller records its robot's intro pose in myPos and myRot; BeginGame later moves
        // the robots without updating these fields.
        m_acPlayer.myPos = m_acPlayer.transform.position;
        m_acPlayer.myRot = m_acPlayer.transform.rotation;
        m_acOpponent.myPos = m_acOpponent.transform.position;
        m_acOpponent.myRot = m_acOpponent.transform.rotation;
        // Blob shadows are created here rather than in InstantiateGame, so m_bsGOPlayer and
        // m_bsGOOpponent exist only after the first intro has started; the finish handlers toggle
        // them.
        InitBlobShadows();

        //Switch
        m_goPlayerRobot.SetActive(true);
        //Switch
        m_bsGOOpponent.SetActive(true);


        // The player's special camera takes the menu's fade handle, sets it to real-time mode and
        // starts fully black.
        m_objPlayerSPCam.FadeHandle = m_objIGMenu.FadeHandle;
        m_objPlayerSPCam.FadeHandle.bIsRealTime = true;
        m_objPlayerSPCam.FadeHandle.SetBlack();

        // The player controller and its special camera enter their intro states together. When an
        // AnimateParts component is present, it plays the INTRO clip named in the robot's
        // animation list.
        m_acPlayer.SetState(CharacterState.Intro);
        m_objPlayerSPCam.SPCamState = eSpCameraState.Intro;

        //---------------------------------------------------
        // For Bot Game Aniamtion Speed  have been disable
        //---------------------------------------------------
        AnimateParts animParts = m_goPlayerRobot.GetComponent<AnimateParts>();
        if (animParts != null)
            animParts.StartAnimation(m_acPlayer.GetComponent<Animation>(),
                                                               m_acPlayer.animInfoList[(int)PlayerActions.INTRO].animName);

        //Switch
        m_goOpponentRobot.SetActive(false);
        // Net effect for the opponent: its robot and blob shadow are inactive while the player
        // intro plays, and OpponentIntro turns both back on.
        m_bsGOOpponent.SetActive(false);
        // Arms HandlePlayerIntroFinish polling in Update.
        bIsPlayerIntroInitiated = true;

        // Starts the player robot's theme and voice-over, then the intro music.
        m_objIGMenu.LoadnPlayRobotThemeAndVO(ePlayerType.USER_ROBOT, Globals.playerRobot, m_goPlayerRobot);

        // NEW SOUND SYSTEM ===================================================
        m_objIGMenu.PlayMusic(eIngameMusicType.INTRO_MUSIC);
    }

    void TagPlayerIntro()
    {
        // Same sequence as PlayerIntro for the tag controller's current pair, but with no position
        // switch, pose caching or blob shadows. The player robot stands on the player intro marker
        // and the opponent on the opponent marker.
        NativeIndicator.Instance.Hide();
        // Set Players position
        RobotData currentPlayer = TagTeamController.GetInstance().GetCurrentPlayer() as RobotData;
        RobotData currentOpponent = TagTeamController.GetInstance().GetCurrentOpponent() as RobotData;

        currentPlayer.m_transRobot.position = m_transPlayerIntroSpawnObject.position;
        currentPlayer.m_transRobot.rotation = m_transPlayerIntroSpawnObject.rotation;
        currentOpponent.m_transRobot.position = m_transOpponentIntroSpawnObject.position;
        currentOpponent.m_transRobot.rotation = m_transOpponentIntroSpawnObject.rotation;

        // Cache robot height so that while fight RayCast will work to adjust attack animation based on height
        currentPlayer.m_acRobot.InitRobotVerticalPosition(currentPlayer.m_transRobot);
        currentOpponent.m_acRobot.InitRobotVerticalPosition(currentOpponent.m_transRobot);

        currentPlayer.m_goRobot.SetActive(true);
        currentPlayer.m_objSPCam.FadeHandle = m_objIGMenu.FadeHandle;
        currentPlayer.m_objSPCam.FadeHandle.bIsRealTime = true;
        currentPlayer.m_objSPCam.FadeHandle.SetBlack();

        currentPlayer.m_acRobot.SetState(CharacterState.Intro);
        currentPlayer.m_objSPCam.SPCamState = eSpCameraState.Intro;

        // For Bot Game Aniamtion Speed  have been disable
        AnimateParts animParts = currentPlayer.m_goRobot.GetComponent<AnimateParts>();
        if (animParts != null)
            animParts.StartAnimation(currentPlayer.m_acRobot.GetComponent<Animation>(),
                                                               currentPlayer.m_acRobot.animInfoList[(int)PlayerActions.INTRO].animName);

        currentOpponent.m_goRobot.SetActive(false);
        bIsPlayerIntroInitiated = true;

        m_objIGMenu.LoadnPlayRobotThemeAndVO(ePlayerType.USER_ROBOT, currentPlayer.m_objRobotInfo as RobotInfo, currentPlayer.m_goRobot);

        // NEW SOUND SYSTEM ===================================================
        TagTeamController.GetInstance().m_objIGMenu.PlayMusic(eIngameMusicType.INTRO_MUSIC);
    }

    /// <summary>
    /// Handles the opponent intro.
    /// </summary>
    void OpponentIntro()
    {
        // Brings the opponent robot and its blob shadow back and blacks out the shared fade handle
        // through the opponent's special camera. It then starts the opponent's intro; setting
        // bIsOpponentIntroInitiated arms HandleOpponentIntroFinish polling.
        m_goOpponentRobot.SetActive(true);
        //_____________________________
        m_bsGOOpponent.SetActive(true);
        //_____________________________
        m_objOpponentSPCam.FadeHandle = m_objIGMenu.FadeHandle;
        m_objOpponentSPCam.FadeHandle.SetBlack();
        m_acOpponent.SetState(CharacterState.Intro);
        m_objOpponentSPCam.SPCamState = eSpCameraState.Intro;
        bIsOpponentIntroInitiated = true;

        m_objIGMenu.LoadnPlayRobotThemeAndVO(ePlayerType.OPPONENT_ROBOT, Globals.opponentRobot, m_goOpponentRobot);
        //---------------------------------------------------
        // For Bot Game Aniamtion Speed  have been disable
        //---------------------------------------------------
        AnimateParts animParts = m_goOpponentRobot.GetComponent<AnimateParts>();
        if (animParts != null)
            animParts.StartAnimation(m_acOpponent.GetComponent<Animation>(),
                                         m_acOpponent.animInfoList[(int)PlayerActions.INTRO].animName);
    }

    /// <summary>
    /// Handles the opponent intro.
    /// </summary>
    void TagOpponentIntro()
    {
        // Tag counterpart of OpponentIntro, working on the tag controller's current opponent. Tag
        // mode has no blob shadow to re-enable.
        RobotData currentPlayer = TagTeamController.GetInstance().GetCurrentPlayer() as RobotData;
        RobotData currentOpponent = TagTeamController.GetInstance().GetCurrentOpponent() as RobotData;

        currentOpponent.m_goRobot.SetActive(true);
        //_____________________________
        currentOpponent.m_objSPCam.FadeHandle = m_objIGMenu.FadeHandle;
        currentOpponent.m_objSPCam.FadeHandle.SetBlack();
        currentOpponent.m_acRobot.SetState(CharacterState.Intro);
        currentOpponent.m_objSPCam.SPCamState = eSpCameraState.Intro;
        bIsOpponentIntroInitiated = true;

        m_objIGMenu.LoadnPlayRobotThemeAndVO(ePlayerType.OPPONENT_ROBOT, currentOpponent.m_objRobotInfo as RobotInfo, currentOpponent.m_goRobot);
        //---------------------------------------------------
        // For Bot Game Aniamtion Speed  have been disable
        //---------------------------------------------------
        AnimateParts animParts = currentOpponent.m_goRobot.GetComponent<AnimateParts>();
        if (animParts != null)
            animParts.StartAnimation(currentOpponent.m_acRobot.GetComponent<Animation>(),
                                         currentOpponent.m_acRobot.animInfoList[(int)PlayerActions.INTRO].animName);
    }

    /// <summary>
    /// Handles the player intro finish.
    /// </summary>
    void HandlePlayerIntroFinish()
    {
        // Polled every frame while bIsPlayerIntroInitiated is set, and does nothing until the
        // intro clip has finished or a skip is requested. The opponent's AI is switched off inside
        // this branch and is only re-enabled in CountDownFinish. Clearing the flag here stops the
        // branch from running again before OpponentIntro is invoked.
        if (m_acPlayer.HasDoneIntro() || m_acPlayer.CheckForSkipIntro())
        {
            //---------------------------------------------------
            // For Bot Game Aniamtion Speed  have been disable
            //---------------------------------------------------
            AnimateParts animParts = m_goPlayerRobot.GetComponent<AnimateParts>();
            if (animParts != null)
                animParts.SkipAnimation();

            // Disable actual robot
            m_goPlayerRobot.SetActive(false);
            //_____________________________________
            m_bsGOPlayer.SetActive(false);

            // Enable Robot Animation
            m_acPlayer.SetState(CharacterState.Stance);
            // The player's special camera leaves its intro state and goes transparent before the
            // opponent's camera takes over.
            m_objPlayerSPCam.SPCamState = eSpCameraState.None;
            m_objPlayerSPCam.SetTransparent();

            // Disable Opponent AI completely till its time to intro with camera
            m_goOpponentRobot.GetComponent<NewAIController>().enabled = false;

            //Intro flag false
            bIsPlayerIntroInitiated = false;

            // New Sound Focus
            m_objIGMenu.SoundMangerHandle.Stop(SoundEffect.Robot_Intro_VO);
            m_objIGMenu.SoundMangerHandle.Stop(SoundEffect.Robot_Intro_sfx);

            // Invoke Opponent Intro
            Invoke("OpponentIntro", 0f);
        }
    }

    /// <summary>
    /// Handles the player intro finish.
    /// </summary>
    void HandleTagPlayerIntroFinish()
    {
        // Tag counterpart of HandlePlayerIntroFinish for the current pair. It has no blob shadow
        // to hide and stops the intro sounds through the tag controller's menu reference.
        RobotData currentPlayer = TagTeamController.GetInstance().GetCurrentPlayer() as RobotData;
        RobotData currentOpponent = TagTeamController.GetInstance().GetCurrentOpponent() as RobotData;
        if (currentPlayer.m_acRobot.HasDoneIntro() || currentPlayer.m_acRobot.CheckForSkipIntro())
        {
            // For Bot Game Aniamtion Speed  have been disable
            AnimateParts animParts = currentPlayer.m_goRobot.GetComponent<AnimateParts>();
            if (animParts != null)
                animParts.SkipAnimation();

            // Disable actual robot
            currentPlayer.m_goRobot.SetActive(false);

            // Enable Robot Animation
            currentPlayer.m_acRobot.SetState(CharacterState.Stance);
            currentPlayer.m_objSPCam.SPCamState = eSpCameraState.None;
            currentPlayer.m_objSPCam.SetTransparent();

            // Disable Opponent AI completely till its time to intro with camera
            currentOpponent.m_goRobot.GetComponent<NewAIController>().enabled = false;

            //Intro flag false
            bIsPlayerIntroInitiated = false;

            // New Sound Focus
            TagTeamController.GetInstance().m_objIGMenu.SoundMangerHandle.Stop(SoundEffect.Robot_Intro_VO);
            TagTeamController.GetInstance().m_objIGMenu.SoundMangerHandle.Stop(SoundEffect.Robot_Intro_sfx);

            // Invoke Opponent Intro
            Invoke("TagOpponentIntro", 0f);
        }
    }

    // Handles the opponent intro finish
    void HandleOpponentIntroFinish()
    {
        // Polled while bIsOpponentIntroInitiated is set. On finish or skip, it brings the hidden
        // player robot and shadow back, puts both robots in Stance, stops every sound and
        // schedules BeginGame. In the panaromic_center_dream level it also finds WRB_Victory_VFX
        // by name and deactivates it.
        if (m_acOpponent.HasDoneIntro() || m_acOpponent.CheckForSkipIntro())
        {
            //---------------------------------------------------
            // For Bot Game Aniamtion Speed  have been disable
            //---------------------------------------------------
            AnimateParts animParts = m_goOpponentRobot.GetComponent<AnimateParts>();
            if (animParts != null)
                animParts.SkipAnimation();

            // Re-Enable PlayerRobot after Opponent Cam 
            m_goPlayerRobot.SetActive(true);
            //_____________________________
            m_bsGOPlayer.SetActive(true);
            //_____________________________

            //Flags
            bIsOpponentIntroInitiated = false;

            m_objOpponentSPCam.SPCamState = eSpCameraState.None;
            m_objOpponentSPCam.SetTransparent();

            // Enable both robots animations, Fight is about to initiate
            m_acPlayer.SetState(CharacterState.Stance);
            m_acOpponent.SetState(CharacterState.Stance);

            // Stop VO and SFX of Opponent
            m_objIGMenu.SoundMangerHandle.StopAll();

            //Stop FX
            if (Application.loadedLevelName == "panaromic_center_dream")
                GameObject.Find("WRB_Victory_VFX").SetActive(false);

            // Begin Game
            Invoke("BeginGame", 0f);
        }
    }

    /// <summary>
    /// Handles the opponent intro finish.
    /// </summary>
    void HandleTagOpponentIntroFinish()
    {
        // Tag counterpart of HandleOpponentIntroFinish. It ends the current opponent's intro,
        // re-enables the current player robot and schedules TagBeginGame instead of BeginGame.
        RobotData currentPlayer = TagTeamController.GetInstance().GetCurrentPlayer() as RobotData;
        RobotData currentOpponent = TagTeamController.GetInstance().GetCurrentOpponent() as RobotData;

        if (currentOpponent.m_acRobot.HasDoneIntro() || currentOpponent.m_acRobot.CheckForSkipIntro())
        {
            //---------------------------------------------------
            // For Bot Game Aniamtion Speed  have been disable
            //---------------------------------------------------
            AnimateParts animParts = currentOpponent.m_goRobot.GetComponent<AnimateParts>();
            if (animParts != null)
                animParts.SkipAnimation();

            // Re-Enable PlayerRobot after Opponent Cam 
            currentPlayer.m_goRobot.SetActive(true);

            //Flags
            bIsOpponentIntroInitiated = false;

            currentOpponent.m_objSPCam.SPCamState = eSpCameraState.None;
            currentOpponent.m_objSPCam.SetTransparent();

            // Enable both robots animations, Fight is about to initiate
            currentPlayer.m_acRobot.SetState(CharacterState.Stance);
            currentOpponent.m_acRobot.SetState(CharacterState.Stance);

            // Stop VO and SFX of Opponent
            TagTeamController.GetInstance().m_objIGMenu.SoundMangerHandle.StopAll();

            //Stop FX
            if (Application.loadedLevelName == "panaromic_center_dream")
                GameObject.Find("WRB_Victory_VFX").SetActive(false);

            // Begin Game
            Invoke("TagBeginGame", 0f);
        }
    }

    /// <summary>
    /// Public entry point that only records the opponent-ready flag read in Update.
    /// </summary>
    public void NetOpponentReadyToFight()
    {
        if (Debug.isDebugBuild)
            Debug.Log("Opponent Ready To Fight");
        m_bNetOpponentReadyToFight = true;
    }

    void NetStartCountdown()
    {

    }

    /// <summary>
    /// Completion callback of the 2-second fade started by BeginGame or TagBeginGame. If a game
    /// controller is connected and FIRST_GC_HELP_SHOWN is not yet 1, it shows the controller help
    /// popup instead of starting the countdown and stores 1. Every later fight, and any fight
    /// without a controller, starts the countdown here.
    /// </summary>
    void FadeInAfterOpponentIntro()
    {
        // This OpponentIntroFinsihed can be called multiple times because of fadeIn/FadeOut, so be careful
        if (BaseScreen.MyGameController.IsGameControllerConnected)
        {
            if (CustomPlayerPref.GetInt("FIRST_GC_HELP_SHOWN") == 1)
            {
                StartCountDown();
            }
            else
            {
                m_objIGMenu.ShowInGameCustomPopUp(eInGameCustomPopUp.GC_HELP);
                CustomPlayerPref.SetInt("FIRST_GC_HELP_SHOWN", 1, true);
            }
        }
        else
            StartCountDown();
    }

    /// <summary>
    /// Starts the count down. No display is called, its called in 
    /// start from OpponentIntroFinish
    /// </summary>
    public void StartCountDown()
    {
        // Tag mode hides the native indicator first, as TagPlayerIntro does.
        if (Globals.isTagMode)
        {
            NativeIndicator.Instance.Hide();
        }
        // The countdown prefab calls CountDownFinish through delegateActionAfterFadeOut. Until
        // then the HUD timer stays paused and m_bCountDownTimerOver stays false.
        m_objCountdown = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("countdown/countdown", null, typeof(UnityEngine.Object)));
        Countdown comCountdown = m_objCountdown.GetComponent<Countdown>();
        comCountdown.delegateActionAfterFadeOut = CountDownFinish;

        m_objIGMenu.PauseHUDTimer();

        // This will Disable abilities
        m_objIGMenu.m_bCountDownTimerOver = false;
        comCountdown.play();
    }

    /// <summary>
    /// Called after count down is finished
    /// </summary>
    void CountDownFinish()
    {
        // Enable abilities
        m_objIGMenu.m_bCountDownTimerOver = true;
        // Destroys the countdown object created by StartCountDown or FadeInAfterArenaAnimOver. It
        // then releases the intro voice-over, the intro effect and the four countdown sounds.
        GameObject.Destroy(m_objCountdown);

        m_objIGMenu.SoundMangerHandle.Release(SoundEffect.Robot_Intro_sfx);
        m_objIGMenu.SoundMangerHandle.Release(SoundEffect.Robot_Intro_VO);
        m_objIGMenu.SoundMangerHandle.Release(SoundEffect.Countdown_1);
        m_objIGMenu.SoundMangerHandle.Release(SoundEffect.Countdown_2);
        m_objIGMenu.SoundMangerHandle.Release(SoundEffect.Countdown_3);
        m_objIGMenu.SoundMangerHandle.Release(SoundEffect.Countdown_Fight);

        // Tag mode puts the current pair back in Stance and sets Fight_With_AI here. Carry-forward
        // tag matches reach this callback without passing TagBeginGame, the other place that sets
        // that state.
        if(Globals.isTagMode)
        {
            m_objTagTeamController.GetCurrentPlayer().m_acRobot.SetState(CharacterState.Stance);
            m_objTagTeamController.GetCurrentOpponent().m_acRobot.SetState(CharacterState.Stance);
            GameStateMachine.SetState(GameState.Fight_With_AI);
        }

        // The first tutorial step enables the opponent AI and opens the in-game tutorial screen
        // instead of the HUD. Every other fight shows the HUD and enables the opponent AI switched
        // off in the intro-finish handler.
        if (Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
            m_goOpponentRobot.GetComponent<NewAIController>().enabled = true;
            m_objIGMenu.ResumeHUDTimer();
            m_objIGMenu.ShowScreen("IngameTutorialScreen");
        }
        else
        {
            m_objIGMenu.ShowScreen("HUD");
            m_goOpponentRobot.GetComponent<NewAIController>().enabled = true;
            //PvP Ripoff System
            if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
            {
                // In PvP, a robot whose mod is INCREASE_LP_HP_DMG gets the ability effect spawned
                // on its right hand; a null m_objModValues means no mod and no effect.
                if (Globals.playerRobot.m_objModValues != null)
                {
                    if (Globals.playerRobot.m_objModValues.m_eMod == eMods.INCREASE_LP_HP_DMG)
                    {
                        GetPlayerAnimEvent().SpawnAbiltyVfx(SparkingPartReactant.RightHand, -1, eMods.INCREASE_LP_HP_DMG);
                    }
                }
                if (Globals.opponentRobot.m_objModValues != null)
                {
                    if (Globals.opponentRobot.m_objModValues.m_eMod == eMods.INCREASE_LP_HP_DMG)
                    {
                        GetOppAnimEvent().SpawnAbiltyVfx(SparkingPartReactant.RightHand, -1, eMods.INCREASE_LP_HP_DMG);
                    }
                }
            }
        }
        // The HUD's pause start time is zeroed before the timer resumes. Carry-forward tag matches
        // then call SetTagCarryForwrdTime on the HUD screen.
        m_objIGMenu.m_objHUDScreen.m_PauseStartTime = 0;
        m_objIGMenu.ResumeHUDTimer();
        if(TagTeamController.isCarryForwardMatch)
        {
            m_objIGMenu.m_objHUDScreen.SetTagCarryForwrdTime();
        }
    }

    void BeginGame()
    {
        // Set Players position
        m_transPlayerRobot.position = m_transPlayerSpawnObject.position;
        m_transPlayerRobot.rotation = m_transPlayerSpawnObject.rotation;
        m_transOpponentRobot.position = m_transOpponentSpawnObject.position;
        m_transOpponentRobot.rotation = m_transOpponentSpawnObject.rotation;

        // Cache robot height so that while fight RayCast will work to adjust attack animation based on height
        m_acPlayer.InitRobotVerticalPosition(m_transPlayerRobot);
        m_acOpponent.InitRobotVerticalPosition(m_transOpponentRobot);

        // Reset Game camera to its arena position
        m_objGameCamera.transform.position = m_transArenaShowCasePosition.position;

        //Fade Out after opponent intro is finished
        m_objOpponentSPCam.FadeHandle.SetBlack();
        // The opponent special camera's fade handle, which is the menu's shared handle, is set
        // black and faded in over 2 seconds. When the fade completes it calls
        // FadeInAfterOpponentIntro, which leads to the countdown.
        m_objOpponentSPCam.FadeHandle.FadeIn(2f, FadeInAfterOpponentIntro);
        // Setting bIsStartGame ends Update's intro polling. The state becomes Fight_With_AI here,
        // before the countdown has started.
        bIsStartGame = true;
        GameStateMachine.SetState(GameState.Fight_With_AI);

        // NEW SOUND SYSTEM ===================================================
        m_objIGMenu.PlayMusic(eIngameMusicType.THEME_MUSIC);
    }

    void TagBeginGame()
    {
        // Tag counterpart of BeginGame. The spawn markers, game camera and showcase position come
        // from the tag controller rather than from this component's fields.
        RobotData currentPlayer = TagTeamController.GetInstance().GetCurrentPlayer() as RobotData;
        RobotData currentOpponent = TagTeamController.GetInstance().GetCurrentOpponent() as RobotData;
        // Set Players position
        currentPlayer.m_transRobot.position = TagTeamController.GetInstance().m_transPlayerSpawnObject.position;
        currentPlayer.m_transRobot.rotation = TagTeamController.GetInstance().m_transPlayerSpawnObject.rotation;
        currentOpponent.m_transRobot.position = TagTeamController.GetInstance().m_transOpponentSpawnObject.position;
        currentOpponent.m_transRobot.rotation = TagTeamController.GetInstance().m_transOpponentSpawnObject.rotation;

        // Cache robot height so that while fight RayCast will work to adjust attack animation based on height
        currentPlayer.m_acRobot.InitRobotVerticalPosition(currentPlayer.m_transRobot);
        currentOpponent.m_acRobot.InitRobotVerticalPosition(currentOpponent.m_transRobot);

        // Reset Game camera to its arena position
        TagTeamController.GetInstance().m_objGameCamera.transform.position = TagTeamController.GetInstance().m_transArenaShowCasePosition.position;

        //Fade Out after opponent intro is finished
        currentOpponent.m_objSPCam.FadeHandle.SetBlack();
        currentOpponent.m_objSPCam.FadeHandle.FadeIn(2f, FadeInAfterOpponentIntro);
        bIsStartGame = true;
        GameStateMachine.SetState(GameState.Fight_With_AI);

        // NEW SOUND SYSTEM ===================================================
        TagTeamController.GetInstance().m_objIGMenu.PlayMusic(eIngameMusicType.THEME_MUSIC);
    }

    /// <summary>
    /// Public callback for the end of the arena animation. In the first tutorial step it stops the
    /// crowd chant and runs the player intro at once. Otherwise it fades in over 0.5 seconds and
    /// goes straight to the countdown with no robot intros.
    /// </summary>
    public void ArenaAnimationOver()
    {
        // for tutorial skip countdown
        if (Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
            m_objIGMenu.CrowdSFXManagerHandle.Stop(CrowdSoundEffect.Crowd_Chant);
            Invoke("PlayerIntro", 0);
            return;
        }
        m_objIGMenu.FadeHandle.FadeIn(0.5f, FadeInAfterArenaAnimOver);
    }

    /// <summary>
    /// Countdown start used after the arena animation and by tag carry-forward matches. Unlike
    /// StartCountDown, it names the object "countdown" and leaves m_bCountDownTimerOver and the
    /// native indicator alone. It hands off to the same CountDownFinish callback.
    /// </summary>
    void FadeInAfterArenaAnimOver()
    {
        m_objCountdown = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("countdown/countdown", null, typeof(UnityEngine.Object)));
        m_objCountdown.name = "countdown";
        Countdown comCountdown = m_objCountdown.GetComponent<Countdown>();
        comCountdown.delegateActionAfterFadeOut = CountDownFinish;
        m_objIGMenu.PauseHUDTimer();
        comCountdown.play();
    }



    /// <summary>
    /// Walks the hierarchy under rootTransform depth-first and sets fPlaneLocY on each descendant
    /// renderer's shared material; rootTransform's own renderer is not touched. Because
    /// sharedMaterial is edited, every other renderer using that material sees the value too.
    /// </summary>
    private void InitPawnShadows(Transform rootTransform, float a_fPlaneLocY)
    {
        foreach (Transform child in rootTransform)
        {
            Renderer rendererPawn = child.GetComponent<Renderer>();
            if (rendererPawn != null)
                rendererPawn.sharedMaterial.SetFloat("fPlaneLocY", a_fPlaneLocY);

            if (child.childCount > 0)
                InitPawnShadows(child, a_fPlaneLocY);
        }
    }

    /// <summary>
    /// Handles the instantiate game.
    /// </summary>
    void InstantiateGame()
    {
        // With no robots chosen, the test robots named in Globals are used. The loading screen is
        // picked by tournament tier (LOADING9 above tier 2, LOADING2 otherwise), and the current
        // level becomes NextLeveltoLoad, which both configs receive.
        if (Globals.playerRobot == null) // for testing set directly
        {
            Globals.playerRobot = new PlayerRobotInfo(Globals.Testing_PlayerRobotName);
            if (Tournament.Instance.CurrentProgressedTier > 2)
                Globals.eCurrLoadingType = eLoadingType.LOADING9;
            else
                Globals.eCurrLoadingType = eLoadingType.LOADING2;
            Globals.NextLeveltoLoad = Application.loadedLevelName;
        }

        if (Globals.opponentRobot == null)
        {
            Globals.opponentRobot = new RobotInfo(Globals.Testing_OpponentRobotName);
        }

        // Resets the reward screen's static already-updated flag at the start of each fight.
        NewRewardscreen.m_isAlreadyUserDataUpdated = false;

        m_strPlayerRobotFBX = Globals.playerRobot.RobotName;
        m_strOpponentRobotFBX = Globals.opponentRobot.RobotName;

        if (Debug.isDebugBuild)
            Debug.Log("Marlo 0");

        if (Debug.isDebugBuild)
            Debug.Log("Globals.NextLeveltoLoad :" + Globals.NextLeveltoLoad);

        if (Debug.isDebugBuild)
            Debug.Log("Marlo 1");

        //To load Robot

        if (Globals.playerRobot.IsCustomRobot)
        {
            // Custom robots use NewCustomRobotConfig and stock robots use NormalRobotConfig. The
            // player's stock config always gets no element and an empty string, whatever the fight
            // mode.
            m_objPlayerRobotConfig = new NewCustomRobotConfig(Globals.playerRobot, Globals.NextLeveltoLoad, 
                                                               eGameAnimationCategoryMode.NORMAL_GAMEPLAY, true, true);

        }
        else
            m_objPlayerRobotConfig = new NormalRobotConfig(Globals.playerRobot, Globals.NextLeveltoLoad,
                eGameAnimationCategoryMode.NORMAL_GAMEPLAY, false, false, eElement.NONE, string.Empty);


        bool useAsura = false;
        bool bHighestResForProceduralTexture = true;

        // Asura tournament fights set useAsura for the opponent and turn off highest-resolution
        // procedural textures; only the custom-robot opponent config receives the texture setting.
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT && Tournament.Instance.IsItAsuraFight())
        {
            useAsura = true;
            bHighestResForProceduralTexture = false;
        }

        // Exclusive player robots in tournament Asura fights face an element-specific opponent in
        // tiers 3 and 4. Other tiers use the usual opponent config below.
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT && !Globals.playerRobot.IsCustomRobot
            && Globals.IsExclusiveRobot(Globals.playerRobot.RobotName) && Tournament.Instance.IsItAsuraFight()
            && (Tournament.Instance.SelectedTier == 3 || Tournament.Instance.SelectedTier == 4))
        {
            // Tier 3 gives the opponent DARKMATTER and tier 4 gives it ELECTRIC, both with
            // "beast"; the outer condition already limits the tier to 3 or 4.
            if (Tournament.Instance.SelectedTier == 3)
            {
                m_objOpponentRobotConfig = new NormalRobotConfig(Globals.opponentRobot, Globals.NextLeveltoLoad, 
                                                                  eGameAnimationCategoryMode.NORMAL_GAMEPLAY, 
                                                                  useAsura, 
                                                                  true, 
                                                                  eElement.DARKMATTER, 
                                                                  "beast");
            }
            else if (Tournament.Instance.SelectedTier == 4)
            {
                m_objOpponentRobotConfig = new NormalRobotConfig(Globals.opponentRobot, Globals.NextLeveltoLoad, 
                                                                 eGameAnimationCategoryMode.NORMAL_GAMEPLAY, useAsura, 
                                                                 true, eElement.ELECTRIC, 
                                                                 "beast");
            }
        }
        else if (Globals.opponentRobot.IsCustomRobot)
            m_objOpponentRobotConfig = new NewCustomRobotConfig(Globals.opponentRobot, Globals.NextLeveltoLoad,
                                                                eGameAnimationCategoryMode.NORMAL_GAMEPLAY,
                                                                useAsura,
                                                                true, bHighestResForProceduralTexture);
        else
            m_objOpponentRobotConfig = new NormalRobotConfig(Globals.opponentRobot, Globals.NextLeveltoLoad, eGameAnimationCategoryMode.NORMAL_GAMEPLAY,
                                                                 useAsura,
                                                                 false, eElement.NONE, string.Empty);

        // In the first tutorial step, each config also loads the extra dream-fight clip set named
        // by its method.
        if (Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
            if (Debug.isDebugBuild)
                Debug.Log("Loading Dream Fight Additional Animations");

            m_objPlayerRobotConfig.LoadAtomDreamFightAnimations();
            m_objOpponentRobotConfig.LoadZeusDreamFightAnimations();
        }

        #region Set Buff System
        // While the current tinker buff's life is below its maximum, the player robot is tinted
        // with the buff colour; otherwise every body part returns to its default colour.
        if (SecureData.UserData.Instance.GetCurrentTinkerBuffLife() < SecureData.UserData.Instance.GetMaxTinkerBuffLife())
        {
            m_objPlayerRobotConfig.ApplyBuffColor(SecureData.UserData.Instance.CurrentTinkerBuff);
        }
        else
        {
            m_objPlayerRobotConfig.ResetBuffAllBodyDefaultColor();
        }
        #endregion Set Buff System        
        //Provides a unique name for the player and opponent
        m_transPlayerRobot = m_objPlayerRobotConfig.Torso;
        m_transOpponentRobot = m_objOpponentRobotConfig.Torso;
        // The prefixes keep the two torso names distinct even in a mirror match, and
        // UserInputController later receives these names.
        m_transPlayerRobot.name = "Player_" + m_transPlayerRobot.name;
        m_transOpponentRobot.name = "Opponent_" + m_transOpponentRobot.name;

        m_goPlayerRobot = m_transPlayerRobot.gameObject;
        m_goOpponentRobot = m_transOpponentRobot.gameObject;

        if (m_transPlayerRobot == null || m_transOpponentRobot == null)
        {
            Debug.LogError("Unable to load specified player/opponent robot game object.");
            return;
        }

        Vector3 vStartPosition = Vector3.zero;
        if (m_transPlayerSpawnObject != null)
        {
            Vector3 playerStartPosition = (m_transPlayerSpawnObject.position + m_transOpponentSpawnObject.position) / 2f;
            playerStartPosition.y += fDefaultRayCastHeight;
            RaycastHit hit;
            if (Physics.Raycast(playerStartPosition, Vector3.down, out hit, 10.0f))
                vStartPosition = hit.point;
        }

        // Publishes the player spawn marker's height as a global shader value under the same
        // property name that InitPawnShadows sets per material.
        Shader.SetGlobalFloat("fPlaneLocY", m_transPlayerSpawnObject.position.y);

        if (Debug.isDebugBuild)
            Debug.Log("### InitPawnShadows completed............!");

        //Fetch Dimention Data from ASSTBUNDLE
        float pRadius = 0.6f;
        float oRadius = 0.6f;
        float pHeight = 2.4f;
        float oHeight = 2.4f;
        // Data/capsule_size holds lines of name,radius,height. Lines starting with # and blank
        // lines are skipped, and numbers parse with the invariant culture, so "0.75" reads the
        // same under every locale. Robots with no line keep the defaults above: radius 0.6, height
        // 2.4.
        TextAsset capsule_size = (TextAsset)AssetBundles.LoadResource("Data/capsule_size", null, typeof(TextAsset));
        string[] capsule_size1 = capsule_size.text.Split('\n');
        foreach (string line in capsule_size1)
        {
            if (!line.StartsWith("#") && line.Trim() != string.Empty)
            {
                string[] character_capsule_size1 = line.Split(',');
                // Player and opponent are checked independently, so in a mirror match one line
                // sets both sizes, and a later matching line overrides an earlier one.
                if (character_capsule_size1[0] == m_objPlayerRobotConfig.Robot_Name)
                {
                    pRadius = System.Convert.ToSingle(character_capsule_size1[1], System.Globalization.CultureInfo.InvariantCulture);
                    pHeight = System.Convert.ToSingle(character_capsule_size1[2], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (character_capsule_size1[0] == m_objOpponentRobotConfig.Robot_Name)
                {
                    oRadius = System.Convert.ToSingle(character_capsule_size1[1], System.Globalization.CultureInfo.InvariantCulture);
                    oHeight = System.Convert.ToSingle(character_capsule_size1[2], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        // Each capsule's center is raised by half its height so its bottom sits at the torso
        // origin in local space. For example, height 2.4 gives a center at y 1.2, spanning 0 to
        // 2.4.
        CapsuleCollider cc = m_transPlayerRobot.gameObject.AddComponent<CapsuleCollider>();
        cc.height = pHeight;
        cc.center = new Vector3(0f, cc.height / 2, 0f);
        cc.radius = pRadius;

        cc = m_transOpponentRobot.gameObject.AddComponent<CapsuleCollider>();
        cc.height = oHeight;
        cc.center = new Vector3(0f, cc.height / 2, 0f);
        cc.radius = oRadius;

        m_transPlayerRobot.gameObject.layer = LayerMask.NameToLayer("CharacterCapsule");
        m_transOpponentRobot.gameObject.layer = LayerMask.NameToLayer("CharacterCapsule");

        // The game camera tracks the two torsos as Robot1 and Robot2.
        m_objGameCamera.Robot1 = m_transPlayerRobot;
        m_objGameCamera.Robot2 = m_transOpponentRobot;

        // Must run before the code below, which reads m_acPlayer, m_acOpponent and the
        // AnimationController components this call adds.
        AddControllersAndEvents();

        // Each robot gets a CollisionController that points at the other robot.
        CollisionController _collisionController = m_transPlayerRobot.gameObject.AddComponent<CollisionController>();
        _collisionController.opponent = m_transOpponentRobot.gameObject;

        _collisionController = m_transOpponentRobot.gameObject.AddComponent<CollisionController>();
        _collisionController.opponent = m_transPlayerRobot.gameObject;

        // Only the opponent gets an AI controller. Slot 0 holds its fight script:
        // AIConfig/AITutorial.txt in the first tutorial step, otherwise
        // AIConfig/<AISheetName>.txt. Slot 1 always holds AIConfig/AINewPractice.txt.
        NewAIController newAc = m_transOpponentRobot.gameObject.AddComponent<NewAIController>();
        newAc.settingsArray[0] = new NewAISettings();
        if (Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
            newAc.settingsArray[0].aiDataFile = Utility.GetFileData("AIConfig/AITutorial.txt");
        }
        else
        {
            newAc.settingsArray[0].aiDataFile = Utility.GetFileData("AIConfig/" + Globals.opponentRobot.AISheetName + ".txt");
        }
        newAc.settingsArray[1] = new NewAISettings();
        newAc.settingsArray[1].aiDataFile = Utility.GetFileData("AIConfig/AINewPractice.txt");
        newAc.ripOffLevel = Globals.aiRipOffLevel;
        newAc.RobotBehavior = Globals.opponentRobot.RobotBehavior;


        // Difficulty 1 is used for practice free sparring and for the first tutorial step;
        // challenge fights and every other mode use 0.
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.CHALLENGE)
            newAc.SetDiffculty(0);
        else if ((FightAnalysisData.Instance.FightModePlayed == eGameModes.FREESPARRING && (CareerScreen.eSelDifficulty == eFreeSparringDifficulty.PRACTICE)) ||
                 Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
            newAc.SetDiffculty(1);
        else
            newAc.SetDiffculty(0);

        // Both animation controllers report to the same AI observer, but only the opponent's
        // controller gets it as AIHandler; the player's AIHandler is cleared to null.
        m_transPlayerRobot.GetComponent<AnimationController>().observer = newAc;
        m_transOpponentRobot.GetComponent<AnimationController>().observer = newAc;

        //_____________________________________________
        m_acPlayer.AIHandler = null;
        m_acOpponent.AIHandler = newAc;

        // Root motion is computed on XZ only, using each torso's first child as the pelvis, with
        // applyMotion and debug mode both off.
        RootMotionComputer rmWC = m_transPlayerRobot.gameObject.AddComponent<RootMotionComputer>();
        rmWC.rootNode = m_transPlayerRobot;
        rmWC.anim = m_transPlayerRobot.GetComponent<Animation>();
        rmWC.pelvis = m_transPlayerRobot.GetChild(0);
        rmWC.applyMotion = false;
        rmWC.isDebugMode = false;
        rmWC.computationMode = RootMotionComputationMode.XZTranslation;

        rmWC = m_transOpponentRobot.gameObject.AddComponent<RootMotionComputer>();
        rmWC.rootNode = m_transOpponentRobot;
        rmWC.anim = m_transOpponentRobot.GetComponent<Animation>();
        rmWC.pelvis = m_transOpponentRobot.GetChild(0);
        rmWC.applyMotion = false;
        rmWC.isDebugMode = false;
        rmWC.computationMode = RootMotionComputationMode.XZTranslation;

        // Cache robot height so that while fight RayCast will start from top to adjust attack animation based on height
        m_transPlayerRobot.GetComponent<AnimationController>().InitOtherCompObject();
        m_transOpponentRobot.GetComponent<AnimationController>().InitOtherCompObject();

        // Damage factors are applied in this order. First come custom-robot abilities, inside
        // AddControllersAndEvents, then challenge modifiers. Next, tournament DDA values replace
        // CHDamageFactor on both controllers. Last, the pending ad bonus is added to whatever the
        // opponent's factor is at that point.
        InitChFightModifiers();

        InitDDA();

        //------- For Admob AD Start-------
        AdmonetizationIncreaseDamageFactor();
        //------- For Admob AD End  -------

        UserInputController userInputController = m_transPlayerRobot.gameObject.AddComponent<UserInputController>();
        userInputController.InitController(m_transPlayerRobot.name, m_transOpponentRobot.name);

        // Robot-specific sound effects are loaded by LoadSFX 0.25 seconds later.
        Invoke("LoadSFX", 0.25f);
    }

    /// <summary>
    /// Adds the ad monetization handler's pending damage factor to the opponent controller's
    /// CHDamageFactor and resets it to 0, so each bonus is spent once. For example, an existing 1.5
    /// with a pending 0.25 becomes 1.75.
    /// </summary>
    void AdmonetizationIncreaseDamageFactor()
    {
        if (AdMonetizationHandler.Instance.m_fDamageFactor > 0)
        {
            m_acOpponent.CHDamageFactor += AdMonetizationHandler.Instance.m_fDamageFactor;
            AdMonetizationHandler.Instance.m_fDamageFactor = 0f;
        }
    }

    /// <summary>
    /// Tournament-only difficulty adjustment driven by the stored count of consecutive tournament
    /// losses. Nothing changes with zero or fewer losses, or when no matching file exists.
    /// </summary>
    private void InitDDA()
    {
        if (FightAnalysisData.Instance.FightModePlayed != eGameModes.TOURNAMENT)
        {
            return;
        }
        int consizutiveLossNo = Globals.ConvertToInt(CustomPlayerPref.GetString("Consecutive_loss_in_TOU"));
        if (consizutiveLossNo <= 0)
        {
            return;
        }

        // The file name comes from the tier and the previous fight number: tier 2, fight 3 reads
        // dda/T2_F2.txt.
        string tourInfoTxt = "T" + FightAnalysisData.Instance.FightTier + "_F" + (FightAnalysisData.Instance.TournamentFightNo - 1);
        string textAsset = Utility.GetFileData("dda/" + tourInfoTxt + ".txt");
        if (textAsset == null)
        {
            return;
        }
        // Each non-comment record is rankMin-rankMax followed by groups of four fields: player
        // damage range, AI damage range, AI behaviour ("0" keeps the current one) and AI animation
        // factor. Only the first record whose inclusive rank range contains the player's rank is
        // applied.
        string[] records = Globals.Split(textAsset, '\n', false);
        for (int i = 0; i < records.Length; i++)
        {
            if (string.IsNullOrEmpty(records[i]) || records[i].StartsWith("#"))
            {
                continue;
            }
            string[] recordData = Globals.Split(records[i], ',', false);
            string[] aps = Globals.Split(recordData[0], '-', false);
            if (Globals.playerRobot.MyAPS.Rank < Globals.ConvertToInt(aps[0]) || Globals.playerRobot.MyAPS.Rank > Globals.ConvertToInt(aps[1]))
            {
                continue;
            }

            // Picks the field group for the loss count: 1 loss uses fields 1 to 4 and 2 losses use
            // fields 5 to 8. A count past the last group falls back to it; with 9 fields, 3 losses
            // give 9, which is reset to 5.
            int baseIndex = ((consizutiveLossNo - 1) * 4) + 1;
            // Assign Last Value if More
            if (baseIndex >= recordData.Length)
            {
                baseIndex = recordData.Length - 4;
            }
            // Assign player damage
            aps = Globals.Split(recordData[baseIndex], '-', false);
            // Each factor is drawn from its min-max range, so "0.8-0.9" gives a value between 0.8
            // and 0.9. This replaces any CHDamageFactor set earlier on that controller.
            m_acPlayer.CHDamageFactor = UnityEngine.Random.Range(Globals.ConvertToFloat(aps[0]), Globals.ConvertToFloat(aps[1]));
            // Assign AI Factor
            aps = Globals.Split(recordData[baseIndex + 1], '-', false);
            m_acOpponent.CHDamageFactor = UnityEngine.Random.Range(Globals.ConvertToFloat(aps[0]), Globals.ConvertToFloat(aps[1]));
            // Assign Ai Behaviour
            if (!Globals.Equals(recordData[baseIndex + 2], "0"))
            {
                NewAIController nacMa = m_transOpponentRobot.gameObject.GetComponent<NewAIController>();
                // The behaviour text is uppercased and parsed as an eRobotBehavior member name;
                // Enum.Parse throws when no member has that name.
                nacMa.RobotBehavior = (eRobotBehavior)Enum.Parse(typeof(eRobotBehavior), recordData[baseIndex + 2].ToUpper());
            }
            m_acOpponent.AnimFactor = Globals.ConvertToFloat(recordData[baseIndex + 3]);
            break;
        }
    }

    /// <summary>
    /// Outside challenge fights, an active custom ability (a league other than NONE) sets one
    /// factor from the table entry at that league's index. Increased HP goes on the player's
    /// controller; increased damage and special damage go on the opponent's. It runs from
    /// AddControllersAndEvents right after both controllers are linked.
    /// </summary>
    void InitCustomRobotAbilities()
    {
        if (FightAnalysisData.Instance.FightModePlayed != eGameModes.CHALLENGE )
        {
            eLeague leagueIndex = ((PlayerRobotInfo)Globals.playerRobot).IsAbilityActive();
            if (leagueIndex != eLeague.NONE)
            {
                switch (Globals.playerRobot.RobotAbility)
                {
                    case eRobotAbility.Custom_Increased_HP:
                        m_acPlayer.CHIncreasedHealth = CustomRobotAbilityValues.Instance.m_IncreasedHP[(int)leagueIndex];
                        break;
                    case eRobotAbility.Custom_Increased_Damage:
                        m_acOpponent.CHDamageFactor = CustomRobotAbilityValues.Instance.m_IncreasedDamage[(int)leagueIndex];
                        break;
                    case eRobotAbility.Custom_Increased_SP_Damage:
                        m_acOpponent.CHSPDamageFactor = CustomRobotAbilityValues.Instance.m_IncreasedSPDamage[(int)leagueIndex];
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Challenge fights only. The ease-out difficulty factors are set for both sides, then each
    /// modifier of the current challenge fight writes one factor. A modifier named for one side
    /// often writes the other side's controller; for example, an opponent damage increase sets the
    /// player's CHDamageFactor. When a modifier repeats, the last one wins.
    /// </summary>
    void InitChFightModifiers()
    {
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.CHALLENGE)
        {
            ChFight selectedFt = ChStaticData.GetSelectedFt();
            m_acPlayer.CH_Easy_DamageFactor = Globals.ConvertToFloat(selectedFt.m_EaseoutDifficultyPL);
            m_acOpponent.CH_Easy_DamageFactor = Globals.ConvertToFloat(selectedFt.m_EaseoutDifficultyAI);

            List<ChFight.ModifierData> currFtModList = ChStaticData.GetCurrentChFtMods();
            for (int i = 0; i < currFtModList.Count; i++)
            {
                switch (currFtModList[i].m_Mod)
                {
                    case Ch_FtMod_Const.FM_OPPO_HP_HEAL:
                        m_acOpponent.CHHealthRegenFactor = Globals.ConvertToFloat(currFtModList[i].m_Val);
                        break;
                    // Player HP reduction is stored as a negative regen factor, so "0.5" becomes
                    // -0.5.
                    case Ch_FtMod_Const.FM_PL_HP_REDU:
                        m_acPlayer.CHHealthRegenFactor = -1f * Globals.ConvertToFloat(currFtModList[i].m_Val);
                        break;
                    case Ch_FtMod_Const.FM_OPPO_DMG_INCR:
                        m_acPlayer.CHDamageFactor = Globals.ConvertToFloat(currFtModList[i].m_Val);
                        break;
                    case Ch_FtMod_Const.FM_PL_DMG_DCR:
                        m_acOpponent.CHDamageFactor = Globals.ConvertToFloat(currFtModList[i].m_Val);
                        break;
                    // Special-damage increase and decrease both store the same value on both
                    // sides; the direction comes from the value in the data.
                    case Ch_FtMod_Const.FM_ALL_SP_DM_ICR:
                        m_acPlayer.CHSPDamageFactor = Globals.ConvertToFloat(currFtModList[i].m_Val);
                        m_acOpponent.CHSPDamageFactor = Globals.ConvertToFloat(currFtModList[i].m_Val);
                        break;
                    case Ch_FtMod_Const.FM_ALL_SP_DM_DCR:
                        m_acPlayer.CHSPDamageFactor = Globals.ConvertToFloat(currFtModList[i].m_Val);
                        m_acOpponent.CHSPDamageFactor = Globals.ConvertToFloat(currFtModList[i].m_Val);
                        break;
                    case Ch_FtMod_Const.FM_OPPO_SP_REGEN_INCR:
                        m_acOpponent.CHBGFactor = Globals.ConvertToFloat(currFtModList[i].m_Val);
                        break;
                    case Ch_FtMod_Const.FM_PL_SP_REGEN_DCR:
                        m_acPlayer.CHBGFactor = Globals.ConvertToFloat(currFtModList[i].m_Val);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Loads sound effects for both robots by name; InstantiateGame schedules it through Invoke.
    /// </summary>
    void LoadSFX()
    {
        m_objIGMenu.LoadRobotSpecificSFX(Globals.playerRobot.RobotName, Globals.opponentRobot.RobotName);
    }

    /// <summary>
    /// Adds the controllers and events.
    /// </summary>
    void AddControllersAndEvents()
    {
        // Each config first loads unique reaction info against the other config, and only then
        // builds its own unique reactions, so both cross-references exist before either set is
        // built.
        m_objPlayerRobotConfig.LoadUniqueReactionInfo(m_objOpponentRobotConfig);
        m_objOpponentRobotConfig.LoadUniqueReactionInfo(m_objPlayerRobotConfig);
        m_objPlayerRobotConfig.LoadUniqueReactions();
        m_objOpponentRobotConfig.LoadUniqueReactions();

        // HUD Components
        GameObject HUD = GameObject.Find("HUD");
        print(HUD);
        // The HUD bars are found by name. The left bar serves the player and the right bar the
        // opponent, for health, battle meter and tappable buffs.
        Transform leftBar = Utility.FindTransform(HUD.transform, "LeftBar");
        Transform rightBar = Utility.FindTransform(HUD.transform, "RightBar");

        // Animation controllers are added to the torsos and cross-linked with each other's robot
        // and controller before any later step reads them.
        m_acPlayer = m_transPlayerRobot.gameObject.AddComponent<AnimationController>();
        m_acPlayer.RobotConfiguration = m_objPlayerRobotConfig;

        m_acOpponent = m_transOpponentRobot.gameObject.AddComponent<AnimationController>();
        m_acOpponent.RobotConfiguration = m_objOpponentRobotConfig;

        m_acPlayer.Opponent = m_transOpponentRobot.gameObject;
        m_acOpponent.Opponent = m_transPlayerRobot.gameObject;

        m_acPlayer.OppAnimController = m_acOpponent;
        m_acOpponent.OppAnimController = m_acPlayer;

        // Ability factors write to both controllers, so this call comes right after the two are
        // linked.
        InitCustomRobotAbilities();

        // Health bars and the value text come from the player's side of the HUD. Live Events
        // fights then override the starting health with a value derived from the selected robot's
        // health percent.
        m_acPlayer.HealthSystemReference = m_acPlayer.gameObject.AddComponent<RobotHealthSystem>();
        m_acPlayer.HealthSystemReference.m_objRobot_Health_Bar = Utility.FindTransform(leftBar, "healthbar").GetComponent<UIProgressBar>();
        m_acPlayer.HealthSystemReference.m_objGlowRobot_Health_Bar = Utility.FindTransform(leftBar, "glowhealthbar").GetComponent<UIProgressBar>();
        m_acPlayer.HealthSystemReference.m_objtmp_Health_Bar = Utility.FindTransform(leftBar, "tmphealthbar").GetComponent<UIProgressBar>();
        m_acPlayer.HealthSystemReference.m_objHealth_value = Utility.FindTransform(leftBar, "healthvalue").GetComponent<SpriteText>();
        m_acPlayer.HealthSystemReference.InitHealthSystemSpecs(Globals.playerRobot);
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LIVE_EVENTS)
        {
            m_acPlayer.HealthSystemReference.CurrentHealth = LiveEventsController.Instance.GetHealth(LiveEventsController.Instance.selectedRobot.healthPercent);
        }
        // RPS damage is set with the robot itself first and its rival second, mirrored for the
        // opponent.
        m_acPlayer.HealthSystemReference.SetRPSDamage(Globals.playerRobot, Globals.opponentRobot);

        m_acOpponent.HealthSystemReference = m_acOpponent.gameObject.AddComponent<RobotHealthSystem>();
        m_acOpponent.HealthSystemReference.m_objRobot_Health_Bar = Utility.FindTransform(rightBar, "healthbar").GetComponent<UIProgressBar>();
        m_acOpponent.HealthSystemReference.m_objGlowRobot_Health_Bar = Utility.FindTransform(rightBar, "glowhealthbar").GetComponent<UIProgressBar>();
        m_acOpponent.HealthSystemReference.m_objtmp_Health_Bar = Utility.FindTransform(rightBar, "tmphealthbar").GetComponent<UIProgressBar>();
        m_acOpponent.HealthSystemReference.m_objHealth_value = Utility.FindTransform(rightBar, "healthvalue").GetComponent<SpriteText>();
        m_acOpponent.HealthSystemReference.InitHealthSystemSpecs(Globals.opponentRobot);
        m_acOpponent.HealthSystemReference.SetRPSDamage(Globals.opponentRobot, Globals.playerRobot);
        // Init icritical health here so that health value will be cached and we can use it when player hit AI
        m_acPlayer.HealthSystemReference.InitCriticalHealthProb(m_objOpponentRobotConfig.RobotInformation);
        m_acOpponent.HealthSystemReference.InitCriticalHealthProb(m_objPlayerRobotConfig.RobotInformation);

        // Battle gauge constants come from each robot's info, and the first tutorial step starts
        // the player with the tutorial's preset SP value.
        m_acPlayer.BattleMeter = m_transPlayerRobot.gameObject.AddComponent<BattleGauge>();
        m_acPlayer.BattleMeter.BattleMeterBar = Utility.FindTransform(leftBar, "battlemeter").GetComponent<UIProgressBar>();
        m_acPlayer.BattleMeter.InitBattleGuageConstants(Globals.playerRobot);

        //To Init Sp Value with 1 when in tutorial
        if (Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
            m_acPlayer.BattleMeter.BattleGaugePoints = IngameTutorialScreen.PlayerInitialSPvalue;
        }

        m_acOpponent.BattleMeter = m_transOpponentRobot.gameObject.AddComponent<BattleGauge>();
        m_acOpponent.BattleMeter.BattleMeterBar = Utility.FindTransform(rightBar, "battlemeter").GetComponent<UIProgressBar>();
        m_acOpponent.BattleMeter.InitBattleGuageConstants(Globals.opponentRobot);

        // The tappable buff systems live on the HUD bars and hold their robot's controller,
        // health, gauge and config plus the menu. They point at each other, and the menu keeps
        // both. The AI decision component is added on the right bar and given the opponent's buff
        // system.
        m_TappableBuffSysPlayer = leftBar.gameObject.AddComponent<TappableBuffSystem>();
        m_TappableBuffSysPlayer.MyAnimController = m_acPlayer;
        m_TappableBuffSysPlayer.MyHealthSystem = m_acPlayer.HealthSystemReference;
        m_TappableBuffSysPlayer.MyBattleGuage  = m_acPlayer.BattleMeter;
        m_TappableBuffSysPlayer.MyRobotConfig = m_objPlayerRobotConfig;
        m_TappableBuffSysPlayer.hInGameController = m_objIGMenu;
        m_objIGMenu.m_objTappableBuffSysPlayer = m_TappableBuffSysPlayer;

        m_TappableBuffSysOpponent = rightBar.gameObject.AddComponent<TappableBuffSystem>();
        m_TappableBuffSysOpponent.MyAnimController = m_acOpponent;
        m_TappableBuffSysOpponent.MyHealthSystem = m_acOpponent.HealthSystemReference;
        m_TappableBuffSysOpponent.MyBattleGuage = m_acOpponent.BattleMeter;
        m_TappableBuffSysOpponent.MyRobotConfig = m_objOpponentRobotConfig;
        m_TappableBuffSysOpponent.hInGameController = m_objIGMenu;
        m_objIGMenu.m_objTappableBuffSysOpponent = m_TappableBuffSysOpponent;

        m_TappableBuffSysPlayer.OppTappableBuffSystem = m_TappableBuffSysOpponent;
        m_TappableBuffSysOpponent.OppTappableBuffSystem = m_TappableBuffSysPlayer;

        AIBuffDecisionSystem AiBuffDecisionSysComp = rightBar.gameObject.AddComponent<AIBuffDecisionSystem>();
        AiBuffDecisionSysComp.SetBuffSystem(m_TappableBuffSysOpponent);

        // PvP fights skip preset buffs for both sides.
        if (FightAnalysisData.Instance.FightModePlayed != eGameModes.PVP)
        {
            LoadPlayerBuffBasedOnUserData();
            LoadAIBuffBasedOnGameMode();
        }

        // HitReachType is set before AnimationInfoLoader runs for each robot.
        m_acPlayer.HitReachType = Globals.playerRobot.HitReach;
        m_acPlayer.AnimationInfoLoader();

        m_animeventPlayer = m_transPlayerRobot.gameObject.AddComponent<AnimationEvents>();

        m_acOpponent.HitReachType = Globals.opponentRobot.HitReach;
        m_acOpponent.AnimationInfoLoader();

        m_animeventOpponent = m_transOpponentRobot.gameObject.AddComponent<AnimationEvents>();

        // The static alreadyProcessedAnimationEvent collection is cleared before the events are
        // created and again at the end of this method. The player builds common-move events, then
        // unique ones; the opponent builds unique, then common.
        AnimationEvents.alreadyProcessedAnimationEvent.Clear();
        m_animeventPlayer.CreateAnimationEventCommonMoves();
        m_animeventPlayer.CreateAnimationEventsUniqueMoves();
        m_animeventOpponent.CreateAnimationEventsUniqueMoves();
        m_animeventOpponent.CreateAnimationEventCommonMoves();


        // For Player SP Handle

        m_goPlayerSPCam = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("prefabs3D/specialcamera", null, typeof(UnityEngine.Object)));
        // Each robot gets its own special camera instance, named after the robot. Custom robots
        // load camera animations through the BYOR loader and others through the standard loader,
        // and fade events are attached to the intro.
        m_goPlayerSPCam.name = "PlayerSPCam_" + Globals.playerRobot.RobotName;

        m_objPlayerSPCam = m_goPlayerSPCam.GetComponentInChildren<SpecialCamera>();
        m_acPlayer.MySpecialCamera = m_objPlayerSPCam;
        if (Globals.playerRobot.IsCustomRobot)
            m_objPlayerSPCam.LoadCameraAnimationsForBYOR(m_objPlayerRobotConfig);
        else
            m_objPlayerSPCam.LoadCameraAnimations(m_objPlayerRobotConfig);
        m_objPlayerSPCam.AddFadeEventsToIntro();
        // The camera's first child carries the post-processing component, which copies the game
        // camera's values when both components exist.
        GameObject cam = m_objPlayerSPCam.transform.GetChild(0).gameObject;
        m_ppPlayerRef = cam.GetComponent<PostProcessing>();
        if (m_objGameCamera != null)
        {
            PostProcessing pp = m_objGameCamera.GetComponentInChildren<PostProcessing>();
            if (m_ppPlayerRef != null && pp != null)
                m_ppPlayerRef.CopyValuesFromCam(pp);
        }

        // Same special camera setup for the opponent.
        m_goOpponentSPCam = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("prefabs3D/specialcamera", null, typeof(UnityEngine.Object)));
        m_goOpponentSPCam.name = "OpponentSPCam_" + Globals.opponentRobot.RobotName;

        m_objOpponentSPCam = m_goOpponentSPCam.GetComponentInChildren<SpecialCamera>();
        m_acOpponent.MySpecialCamera = m_objOpponentSPCam;
        if (Globals.opponentRobot.IsCustomRobot)
            m_objOpponentSPCam.LoadCameraAnimationsForBYOR(m_objOpponentRobotConfig);
        else
            m_objOpponentSPCam.LoadCameraAnimations(m_objOpponentRobotConfig);
        m_objOpponentSPCam.AddFadeEventsToIntro();
        GameObject cam2 = m_objOpponentSPCam.transform.GetChild(0).gameObject;
        m_ppOpponentRef = cam2.GetComponent<PostProcessing>();
        if (m_objGameCamera != null)
        {
            PostProcessing pp = m_objGameCamera.GetComponentInChildren<PostProcessing>();
            if (m_ppOpponentRef != null && pp != null)
                m_ppOpponentRef.CopyValuesFromCam(pp);
        }
        AnimationEvents.alreadyProcessedAnimationEvent.Clear();
    }

    /// <summary>
    /// Binds the ShadowBlobLFoot child of the shadow instance to the robot's left foot joint. Robot
    /// names containing "metro" in any letter case use "Metro L Foot"; all others use "Robot L
    /// Foot".
    /// </summary>
    void SetLeftFootBlobShadows(GameObject BlobShadowGO, Transform RobotTransform)
    {
        GameObject tempGo = BlobShadowGO.transform.Find("ShadowBlobLFoot").gameObject;

        Transform LfootJoint;
        if (RobotTransform.name.ToLower().Contains("metro"))
            LfootJoint = Utility.FindTransform(RobotTransform, "Metro L Foot");
        else
            LfootJoint = Utility.FindTransform(RobotTransform, "Robot L Foot");

        BlobShadow blobShadow = tempGo.GetComponent<BlobShadow>();
        blobShadow.footTransform = LfootJoint;
        blobShadow.RobotTrans = RobotTransform;
    }

    /// <summary>
    /// Mirror of the left-foot setup, for ShadowBlobRFoot and the R Foot joints.
    /// </summary>
    void SetRightFootBlobShadows(GameObject BlobShadowGO, Transform RobotTransform)
    {
        GameObject tempGo = BlobShadowGO.transform.Find("ShadowBlobRFoot").gameObject;

        Transform RfootJoint;
        if (RobotTransform.name.ToLower().Contains("metro"))
            RfootJoint = Utility.FindTransform(RobotTransform, "Metro R Foot");
        else
            RfootJoint = Utility.FindTransform(RobotTransform, "Robot R Foot");


        BlobShadow blobShadow = tempGo.GetComponent<BlobShadow>();
        blobShadow.footTransform = RfootJoint;
        blobShadow.RobotTrans = RobotTransform;
    }

    /// <summary>
    /// Custom robots share one blob-shadow prefab. Stock robots load a per-robot prefab from a
    /// lowercased path, so a robot named Bolt loads
    /// robots_ab/bolt/robot_blobshadows/bolt_blobshadows. Each instance then gets both foot blobs
    /// bound to its robot.
    /// </summary>
    void InitBlobShadows()
    {

        if (Globals.playerRobot.IsCustomRobot)
            m_bsGOPlayer = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("robots_ab/custom_robot/robot_blobshadows/custom_robot_blobshadows", null, typeof(GameObject)));
        else
            m_bsGOPlayer = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("robots_ab/" + Globals.playerRobot.RobotName.ToLower() + "/robot_blobshadows/" + Globals.playerRobot.RobotName.ToLower() + "_blobshadows", null, typeof(GameObject)));

        SetLeftFootBlobShadows(m_bsGOPlayer, m_transPlayerRobot);
        SetRightFootBlobShadows(m_bsGOPlayer, m_transPlayerRobot);

        if (Globals.opponentRobot.IsCustomRobot)
            m_bsGOOpponent = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("robots_ab/custom_robot/robot_blobshadows/custom_robot_blobshadows", null, typeof(GameObject)));
        else
            m_bsGOOpponent = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("robots_ab/" + Globals.opponentRobot.RobotName.ToLower() + "/robot_blobshadows/" + Globals.opponentRobot.RobotName.ToLower() + "_blobshadows", null, typeof(GameObject)));

        SetLeftFootBlobShadows(m_bsGOOpponent, m_transOpponentRobot);
        SetRightFootBlobShadows(m_bsGOOpponent, m_transOpponentRobot);
    }

    /// <summary>
    /// Tutorial steps up to TN_7, by enum order, get no buff; otherwise the user's current tappable
    /// buff is equipped unless it is INVALID.
    /// </summary>
    void LoadPlayerBuffBasedOnUserData()
    {
        if (Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification <= eTutorialNotification.TN_7)
            return;

        if (SecureData.UserData.Instance.CurrentTappableBuff != eTappableBuff.INVALID)
            m_TappableBuffSysPlayer.EquipTappableBoost(SecureData.UserData.Instance.CurrentTappableBuff, ePlayerType.USER_ROBOT);
    }

    /// <summary>
    /// The opponent's buff source depends on the mode: tournament fight data, the ladder tier, the
    /// challenge's stored opponent buff, or the live-event robot's own buff. Other modes equip
    /// nothing.
    /// </summary>
    void LoadAIBuffBasedOnGameMode()
    {
        if (Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification <= eTutorialNotification.TN_7)
            return;

        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT)
            m_TappableBuffSysOpponent.EquipTappableBoost(Tournament.Instance.GetCurrentFightAITappableBuff(), ePlayerType.OPPONENT_ROBOT);
        else if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER)
            m_TappableBuffSysOpponent.EquipTappableBoost((new Ladder(FightAnalysisData.Instance.FightTier)).GetAITappableBuff(), ePlayerType.OPPONENT_ROBOT);
        else if (FightAnalysisData.Instance.FightModePlayed == eGameModes.CHALLENGE)
            m_TappableBuffSysOpponent.EquipTappableBoost(FightAnalysisData.Instance.OpponentBuff, ePlayerType.OPPONENT_ROBOT);
        else if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LIVE_EVENTS)
            m_TappableBuffSysOpponent.EquipTappableBoost(Globals.opponentRobot.tappableBuff, ePlayerType.OPPONENT_ROBOT);
    }

    //LensFlare is prefromance heavy , we are disable it fro lower device
    void DisableLensFlare()
    {
        // FindObjectsOfType returns only active objects, so flares that are inactive now or
        // created later keep their enabled state.
        LensFlare[] listOfLensFlare = GameObject.FindObjectsOfType<LensFlare>();
        foreach (LensFlare lensflare in listOfLensFlare)
        {
            lensflare.enabled = false;
        }
    }

    //TAG
    void Tag_InstantiateGame()
    {
        // The TagTeamController is built once per component. Its team lists pair each robot with
        // its list index and the PLAYER or OPPONENT type.
        if (m_objTagTeamController == null)
        {
            List<TagRobotInfo> playerRobotInfoList = new List<TagRobotInfo>();
            List<TagRobotInfo> opponentRobotInfoList = new List<TagRobotInfo>();
            for (int i = 0; i < TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList.Count; i++)
                playerRobotInfoList.Add(new TagRobotInfo(i, RobotType.PLAYER, 
                                            TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[i] as RobotInfo));

            for (int i = 0; i < TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList.Count; i++)
                opponentRobotInfoList.Add(new TagRobotInfo(i, RobotType.OPPONENT, 
                                            TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList[i] as RobotInfo));

            Debug.LogError("players "+ playerRobotInfoList.Count + " opponents "+ opponentRobotInfoList.Count);
            m_objTagTeamController = new TagTeamController(playerRobotInfoList, opponentRobotInfoList, this);
        }

        int flag = 0;
        // InitTeam is called with 0 for both arguments. The pair it selects becomes
        // m_goPlayerRobot and m_goOpponentRobot, which CountDownFinish later uses for the opponent
        // AI.
        m_objTagTeamController.InitTeam(flag, 0);

        m_goPlayerRobot = m_objTagTeamController.GetCurrentPlayer().m_transRobot.gameObject;
        m_goOpponentRobot = m_objTagTeamController.GetCurrentOpponent().m_transRobot.gameObject;

        // Reset Game camera to its arena position
        m_objGameCamera.transform.position = m_transArenaShowCasePosition.position;

        m_objGameCamera.Robot1 = m_goPlayerRobot.transform;
        m_objGameCamera.Robot2 = m_goOpponentRobot.transform;

        // Carry-forward matches skip the intros and fade straight into the countdown.
        if(TagTeamController.isCarryForwardMatch)
        {
            NativeIndicator.Instance.Hide();
            m_objIGMenu.FadeHandle.FadeIn(0.5f, FadeInAfterArenaAnimOver);
        }

        // Update waits for this flag before doing any tag-mode work.
        TagTeamController.b_LoadingCompleted = true;
    }

    /// <summary>
    /// Defers Load_Tag_SFX by 0.25 seconds; that method sets up the HUD's robot swap buttons
    /// through the tag controller's menu.
    /// </summary>
    public void LoadTagteamSoundSFX()
    {
        Invoke("Load_Tag_SFX", 0.25f);
    }

    void Load_Tag_SFX()
    {
        m_objTagTeamController.m_objIGMenu.m_objHUDScreen.InitRobotSwapBtns();
    }

    /// <summary>
    /// Accessors for the animation event components created in AddControllersAndEvents;
    /// CountDownFinish uses them for the PvP mod effects.
    /// </summary>
    public AnimationEvents GetPlayerAnimEvent()
    {
        return m_animeventPlayer;
    }
    public AnimationEvents GetOppAnimEvent()
    {
        return m_animeventOpponent;
    }
}//End of Class
