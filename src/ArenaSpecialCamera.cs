/*
 * Swaps the main game camera for a child camera that plays a sequence of intro animation clips,
 * then hands control back. Setting SPCamState to anything but None starts the first clip. Update
 * then advances through the clip list as each one finishes, or ends early on a new touch or an
 * Escape release. Either way it restores the game camera and invokes the completion callback.
 * Start has to run before the state is set, because it resolves the two cameras that PlaySPCam and
 * DisableSPCam toggle. AddFadeEventsToIntro attaches animation events that call the fade handlers,
 * which use the FadeInOut assigned through FadeHandle.
 */
using UnityEngine;

/// <summary>
/// Special Camera animation plays at the start of each round for each player
/// </summary>
public class ArenaSpecialCamera : MonoBehaviour {
    /// <summary>
    /// Signature of the callback fired once the intro sequence finishes or is skipped.
    /// </summary>
    public delegate void ArenaAnimationOver();

    private RobotConfig MyRobotConfiguration;
    private Camera MySpCam;
    private Camera GameCam;
    private GameCamera hGameCamera;

    private eArenaSpCameraState spcam_state;
    public bool bSPCamActive; // If the Sp Cam is being played

    private FadeInOut m_objCameraFade;
    public ArenaAnimationOver delegateArenaAnimationOver;

    private float m_fIntroFadeDuration = 0.5f;

    public int SpCamAnimIndex;
    /// <summary>
    /// Played in index order, and every name must exist as a clip on the attached Animation
    /// component, since Play and the indexer look clips up by name.
    /// </summary>
    private string[] ArenaAnimation = new string[2] { "panaromic_centre_tutorial_intro_3", "panaromic_centre_tutorial_intro_2" };


    // Use this for initialization
    void Start() {

        // Get reference to the SP Cam child object
        GameObject SPCamObj = this.transform.GetChild(0).gameObject;
        if (SPCamObj != null) {
            MySpCam = SPCamObj.GetComponent<Camera>();
        }

        GameObject game_cam = GameObject.Find("Game Camera");
        if (game_cam != null) {
            GameCam = game_cam.GetComponent<Camera>();
            hGameCamera = GameCam.GetComponent<GameCamera>();
        }
        // The game camera starts active and the special camera off until SPCamState is assigned.
        DisableSPCam();
    }

    // Update is called once per frame
    void Update() {
        if (bSPCamActive) {
            if (SkipIntro()) {
                DisableSPCam();
                delegateArenaAnimationOver();
                // Cleared after one call, so a caller must assign the callback again before each
                // new play.
                delegateArenaAnimationOver = null;
                return;
            }
            // If the animation has been played
            if (!GetComponent<Animation>().IsPlaying(ArenaAnimation[SpCamAnimIndex])) {
                // With two clips, index 0 finishing moves to 1 and plays it; when 1 finishes the
                // index becomes 2, which equals Length, so the sequence ends.
                SpCamAnimIndex++;

                if (SpCamAnimIndex < ArenaAnimation.Length) {
                    GetComponent<Animation>().Play(ArenaAnimation[SpCamAnimIndex]);
                }
                else {
                    DisableSPCam();
                    delegateArenaAnimationOver();
                    delegateArenaAnimationOver = null;
                }
            }
        }
    }


    void LateUpdate() {
    }

   
    
    private void PlaySPCam() {
        if (SPCamState == eArenaSpCameraState.None)
            return;
        
        GameCam.enabled = false;
        MySpCam.enabled = true;
        
        bSPCamActive = true;
        // The GameCamera component is switched off along with its Camera and is only re-enabled in
        // DisableSPCam.
        hGameCamera.enabled = false;

        SpCamAnimIndex = 0;
        if (Debug.isDebugBuild) {
            Debug.Log("Playing Special Camera Animation :" + ArenaAnimation[SpCamAnimIndex]);
        }
        GetComponent<Animation>().Play(ArenaAnimation[SpCamAnimIndex]);
    }

    void DisableSPCam() {
        GetComponent<Animation>().Stop();
        GameCam.enabled = true;
        MySpCam.enabled = false;
        bSPCamActive = false;
        hGameCamera.enabled = true;
        hGameCamera.Snap();
    }

    bool SkipIntro() {
        bool res = false;
        string AnimName = ArenaAnimation[SpCamAnimIndex];
        // Input counts only while the current clip is playing. A touch counts only on the first
        // frame of touch 0, and Escape only on its release.
        if (GetComponent<Animation>().IsPlaying(AnimName)) {
            if (Input.touchCount > 0) {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                    res = true;
            }
            if (Input.GetKeyUp(KeyCode.Escape))
                res = true;
        }
        return res;
    }

    public eArenaSpCameraState SPCamState {
        get { return spcam_state; }
        set {
            spcam_state = value;
            // Every assignment acts, even with an unchanged value, so assigning a non-None state
            // during playback restarts from the first clip.
            if (SPCamState == eArenaSpCameraState.None) {
                DisableSPCam();
            }
            else {
                PlaySPCam();
            }
        }
    }

    public FadeInOut FadeHandle {
        get { return m_objCameraFade; }
        set { m_objCameraFade = value; }
    }

    /// <summary>
    /// Adds a fade-in at the start of the first clip and a fade-out ending with the last clip. For
    /// a 3 s last clip and a 0.5 s fade, the event fires at 2.5 s with a 0.5 s duration. For a 0.4
    /// s clip it fires at 0 with a 0.4 s duration, spanning the whole clip.
    /// </summary>
    public void AddFadeEventsToIntro() {
        AnimationEvent evt1 = new AnimationEvent();
        evt1.functionName = "FadeInIntroStart";
        evt1.time = 0f;
        evt1.floatParameter = m_fIntroFadeDuration;

        string AnimName = ArenaAnimation[0];
        GetComponent<Animation>()[AnimName].clip.AddEvent(evt1);

        AnimationEvent evt2 = new AnimationEvent();
        evt2.functionName = "FadeOutIntroEnd";

        AnimName = ArenaAnimation[ArenaAnimation.Length - 1];
        if (GetComponent<Animation>()[AnimName].clip.length > m_fIntroFadeDuration) {
            evt2.time = GetComponent<Animation>()[AnimName].clip.length - m_fIntroFadeDuration;
            evt2.floatParameter = m_fIntroFadeDuration;
        }
        else {
            evt2.time = 0f;
            evt2.floatParameter = GetComponent<Animation>()[AnimName].clip.length;
        }
        GetComponent<Animation>()[AnimName].clip.AddEvent(evt2);
    }

    /// <summary>
    /// Invoked by name from the animation event and needs FadeHandle to have been set.
    /// </summary>
    public void FadeInIntroStart(float fduration) {
        m_objCameraFade.FadeIn(fduration);
    }

    public void FadeOutIntroEnd(float fduration) {
        m_objCameraFade.FadeOut(fduration);
    }
}
