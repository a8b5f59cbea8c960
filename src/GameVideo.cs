/*
 * Runs the startup trailer and shows menu-loading progress. Start hides the loading widgets and
 * plays the full-screen video after one second. Once other code assigns loadOp, Update drives the
 * progress bar. A tap on the loading screen destroys this object only when loading has finished,
 * and resuming the app reloads the asset scene.
 */
using UnityEngine;

public class GameVideo : BaseScreen
{
    private bool m_bGameTrailerPlayed;

    /// <summary>
    /// Assigned from outside; while it is null, Update does nothing.
    /// </summary>
    public AsyncOperation loadOp;

    private UIButton m_LoadingScreen;

    private UIButton m_LoadingBarBg;

    private SpriteText m_LoadingText;

    private bool m_bMenuLoaded;

    private bool m_bMenuLoadingStarted;

    private UIProgressBar m_ProgressBar;

    private PackedSprite m_SydatorLogo;

    private void Start()
    {
        this.m_LoadingScreen = GameObject.Find("loading_bg").GetComponent<UIButton>();
        this.m_LoadingBarBg = GameObject.Find("loadingbar_bg").GetComponent<UIButton>();
        this.m_LoadingScreen.AddValueChangedDelegate(new EZValueChangedDelegate(this.ShowMenuScreen));
        this.m_LoadingText = GameObject.Find("loading_text").GetComponent<SpriteText>();
        this.m_ProgressBar = GameObject.Find("loading_bar").GetComponent<UIProgressBar>();
        this.m_SydatorLogo = GameObject.Find("sydator_logo").GetComponent<PackedSprite>();
        this.m_LoadingScreen.gameObject.SetActive(false);
        this.m_LoadingBarBg.gameObject.SetActive(false);
        this.m_LoadingText.gameObject.SetActive(false);
        this.m_ProgressBar.gameObject.SetActive(false);
        this.m_SydatorLogo.gameObject.SetActive(false);
        // The video starts one second after Start, through Invoke by method name, so renaming
        // PlayGameVideo would break this call silently.
        base.Invoke("PlayGameVideo", 1f);
    }

    private void Update()
    {
        if (this.loadOp != null)
        {
            // The menu counts as loaded only when progress reaches exactly 1.
            if (this.loadOp.progress == 1f)
            {
                this.m_bMenuLoaded = true;
            }
            this.m_ProgressBar.Value = this.loadOp.progress;
        }
    }

    /// <summary>
    /// Taps on the loading screen are ignored until the menu has loaded.
    /// </summary>
    private void ShowMenuScreen(IUIObject obj)
    {
        if (this.m_bMenuLoaded)
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    private void PlayGameVideo()
    {
        // CancelOnInput lets a tap skip the trailer.
        Handheld.PlayFullScreenMovie("game_video_andriod.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
        this.m_bGameTrailerPlayed = true;
        if (Debug.isDebugBuild)
        {
            Debug.Log("PlayGameVideo");
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("OnApplicationPause");
        }
        // On resume, rather than on pause, the AssetDataScene level is reloaded.
        if (!pause)
        {
            Application.LoadLevel("AssetDataScene");
        }
    }
}
