/*
 * Downloads, caches and loads the asset bundles listed by the ABDownloadManager on the same
 * GameObject, and reports progress and state to the UI. LoadAB decides which bundles need work.
 * Each frame, Update then starts at most one step: it either fetches a bundle, through a resumable
 * background thread (StartDownload) or a WWW coroutine, or loads a fetched bundle with
 * CacheABFromLocalFile. After a load, RegisterSuccessfulBundleDownload fills the AssetBundles
 * asset map. Plain fields such as bDownloadInProgress, bDownloadError, idownloadedBytes, fileSize,
 * sSourceURL and sDestinationPath carry status between the worker and Update. SetState turns the
 * internal state into a UI state and raises OnStateChanged; the ERROR state schedules AutoRetry,
 * which checks the network and then calls RestartDownload. Init must run first, because Update
 * does nothing while the manager reference is null.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading;
using System.Collections.Generic;

public class LoadAssetBundles : MonoBehaviour
{

    public enum eDeviceFamily
    {
        DontOverride,
        Android,
        iOS,
    };

    /// <summary>
    /// Internal loader state. Only SetState writes it, so every change also updates m_UIState where
    /// mapped and raises OnStateChanged.
    /// </summary>
    LOADABSTATE m_LABState;
    /// <summary>
    /// Starts as VERIFYING. States that SetState's switch does not map (NONE, RETRY, CANCEL) leave
    /// the previous UI state in place.
    /// </summary>
    ABUISTATE m_UIState = ABUISTATE.ABUISTATE_VERIFYING;
    ABDownloadManager m_ABDownloadManager;

    /// <summary>
    /// Same list object as the manager's m_localABList, taken in LoadAB, so flag changes made here
    /// are seen by the manager too; it is null until LoadAB runs, which GetProgress and
    /// CancelDownload check for.
    /// </summary>
    List<AssetsBundleInfo> m_abList;

    /// <summary>
    /// Type of the bundle whose fetch Update is tracking. NONE means nothing is tracked; Update
    /// copies progress into the matching entry and resets this to NONE when the fetch ends.
    /// </summary>
    eAssetBundleType abCurrentDownloadType;
    int abCurrentDownloadVersion;

    /// <summary>
    /// Created on the first resumable download and then reused: later downloads wake it through
    /// downloadSignal instead of starting a new thread.
    /// </summary>
    Thread downloadThread;
    AutoResetEvent downloadSignal = new AutoResetEvent(false);
    /// <summary>
    /// Written both by the main thread and by the download thread or coroutines; Update reads these
    /// to move the pipeline forward.
    /// </summary>
    bool bDownloadError;
    bool bDownloadInProgress;
    /// <summary>
    /// Byte counts for the resumable path; in WWW modes fileSize is set to 10000, the same fixed
    /// scale Update uses for WWW progress.
    /// </summary>
    long fileSize;
    long idownloadedBytes;
    string currentABDownload;

    eDeviceFamily EditorModeDevFamily = eDeviceFamily.DontOverride;

    string basePath;
    string bundlesPath;

    /// <summary>
    /// false selects startup mode (essential bundles plus bundles registered before); true selects
    /// mid-game mode (only bundles the manager has in its DLC download list).
    /// </summary>
    bool m_interABLoad = false;

    public bool InterABLoad
    {
        get { return m_interABLoad; }
        set { m_interABLoad = value; }
    }

    bool bCachingInProgress;
    bool bAllABCacheDone;

    /// <summary>
    /// Set last by LoadAB, so Update only works on a fully prepared list; CancelDownload clears it
    /// to stop Update's work.
    /// </summary>
    bool m_isDownloadCacheIntialized;
    bool m_isLoadABCalled;
    bool m_isCancelled;
    bool isLoadingSelectiveAB = false;
    bool isLoadingCachedAB = false;

    /// <summary>
    /// Number of bundles LoadAB found needing a download. The done count goes up once per distinct
    /// bundle name that is registered successfully.
    /// </summary>
    uint m_dloadingCount = 0;
    uint m_dloadingDoneCount = 0;

    public uint DownloadingCount
    {
        get { return m_dloadingCount; }
        set { m_dloadingCount = value; }
    }

    public uint DownloadingDoneCount
    {
        get { return m_dloadingDoneCount; }
        set { m_dloadingDoneCount = value; }
    }

    public bool isLoadingABS()
    {
        return isLoadingSelectiveAB;
    }

    public string CURRENTABDOWNLOADNAME
    {
        get { return currentABDownload; }
    }

    public string BundlesPath
    {
        get { return bundlesPath; }
    }

    public string XmlVersion
    {
        get { return xmlVersion; }
    }

    public string BasePath
    {
        get { return basePath; }
    }

    /// <summary>
    /// Set by LoadAB right before a video starts. LoadAB never resets it, so a video plays at most
    /// once per component lifetime.
    /// </summary>
    [HideInInspector]
    public bool m_bVideoPlayStarted = false;
    bool m_bVideoPlayFinished;
    public bool ClearCacheOneTimeForVersion;
    /// <summary>
    /// Each event starts with an empty delegate, so it can be invoked without a null check even
    /// when nobody has subscribed.
    /// </summary>
    public static event System.Action<ABUISTATE> OnStateChanged = delegate { };
    public static event System.Action<string, int> OnABDownloadStarted = delegate { };
    public static event System.Action<string, int> OnABDownloadSuccess = delegate { };
    public static event System.Action<string, int> OnABDownloadFail = delegate { };
    public static event System.Action OnDownloadCompleted = delegate { };
    public bool testWithLocalAssetBundles = true;
    public string localAssetBundlePath_Editor = "file:///Z:/Local Editor Path/";
    public string localAssetBundlePath_Device = "file:///mnt/sdcard/Device Path/";
    public string httpServerPath_Editor = "http://EditorServerPath/";
    public string Andriod_HttpServerPath = "http://cdn-google.example/URF/AssetBundles/";
    public string iOS_HttpServerPath = "http://cdn-ios.example/URF/AssetBundles/";
    public string Amazon_HttpServerPath = "http://cdn-amazon.example/URF/AssetBundles/";
    public string xmlVersion = "1_0_0";
    /// <summary>
    /// WWW request of the current non-resumable download, watched by the stall timer in Update.
    /// </summary>
    WWW wwwLAB;
    /// <summary>
    /// Stall countdown in milliseconds. Update resets it to NetworkTimeout when progress rises and
    /// reduces it by the frame time when progress does not.
    /// </summary>
    float wwwLABTimeout;
    float lastwwwLABDownloadedBytes;
    float currentwwwLABDownloadedBytes;

    /// <summary>
    /// Connectivity probe that AutoRetry creates and DoInternetCheck polls while
    /// m_ischekingInternet is true.
    /// </summary>
    WWW wwwTest;
    bool m_ischekingInternet;

    float download_percent;
    float lastProgress;

    /// <summary>
    /// Name lists used for de-duplication: a bundle that is retried is still counted or recorded
    /// only once.
    /// </summary>
    List<string> m_downloadedABList = new List<string>();
    List<string> m_failedABList = new List<string>();
    List<string> m_startABList = new List<string>();

    /// <summary>
    /// Scene list of the bundle whose download started most recently, or "NONE" after that bundle
    /// succeeds or fails; CancelDownload and OnApplicationQuit pass it to DeleteStreamedScenes.
    /// </summary>
    string scenelistToDelete = "NONE";

    /// <summary>
    /// Bundle types that LoadSelectiveAB never unloads and that LoadNecessaryAB loads. Init creates
    /// it empty.
    /// </summary>
    List<eAssetBundleType> m_necessaryAB;

    bool downloadCompleted;

    /// <summary>
    /// Stays at -1 until VideoFinished stores the progress reached while the video played.
    /// </summary>
    [HideInInspector]
    public float progressUnderVideo = -1;

    #region UNITY CALLBACKS

    /// <summary>
    /// Must be called before any other method. It fetches the sibling ABDownloadManager, works out
    /// server paths and makes sure the local bundle folder exists.
    /// </summary>
    public void Init()
    {
        m_ABDownloadManager = GetComponent<ABDownloadManager>();
        SetBasePath();
        m_necessaryAB = new List<eAssetBundleType>();

        if (!Directory.Exists(ABUtility.GetLocalABDirPath()))
        {
            Directory.CreateDirectory(ABUtility.GetLocalABDirPath());
        }
    }
    #endregion UNITY CALLBACKS

    #region HELPER METHODS

    /// <summary>
    /// Builds basePath and then bundlesPath = basePath + "Android/" + a subfolder. When buildFor is
    /// not WITHAB, basePath stays null, and because null + string gives the string, the result is
    /// just "Android/". Example: with local testing on and GPU-specific bundles off, bundlesPath =
    /// device path field + "Android/AB/".
    /// </summary>
    void SetBasePath()
    {
        string graphicsdeviceName = SystemInfo.graphicsDeviceVendor;

        if (ABConfig.buildFor == BUILDTYPE.BUILDTYPE_WITHAB)
        {
            if (testWithLocalAssetBundles)
            {
                basePath = localAssetBundlePath_Device;
            }
            else
            {
                // Picks the server base for each platform enum value; any other value, such as the
                // editor, uses httpServerPath_Editor.
                switch (ABConfig.platform)
                {
                    case PLATFORM.PLATFORM_IOS:
                        {
                            basePath = iOS_HttpServerPath;
                            break;
                        }
                    case PLATFORM.PLATFORM_AMAZON:
                        {
                            basePath = Amazon_HttpServerPath;
                            break;
                        }
                    case PLATFORM.PLATFORM_ANDROID:
                        {
                            basePath = Andriod_HttpServerPath;
                            break;
                        }
                    default:
                        {
                            //editor
                            basePath = httpServerPath_Editor;
                            break;
                        }
                }
            }
        }
        // Appended after every branch, whatever the platform.
        basePath = basePath + "Android/";

        bundlesPath = basePath;

        // The GPU vendor string is lowercased and matched by substring, checked in order, so the
        // first match picks the subfolder; a vendor with no match uses "Other/".
        if (ABConfig.bUseGPUSpecificAB)
        {
            graphicsdeviceName = graphicsdeviceName.ToLower();
            if (graphicsdeviceName.Contains("qualcomm"))
            {
                bundlesPath += "Qualcomm/";
            }
            else if (graphicsdeviceName.Contains("imagination"))
            {
                //for SGX GPu
                bundlesPath += "Imagination/";
            }
            else if (graphicsdeviceName.Contains("nvidia"))
            {
                bundlesPath += "Nvidia/";
            }
            else
            {
                bundlesPath += "Other/";
            }
        }
        else
        {
            bundlesPath += "AB/";
        }
    }

    public LOADABSTATE GetCurrentState()
    {
        return m_LABState;
    }

    public ABUISTATE UISTATE
    {
        get { return m_UIState; }
    }

    public bool isDownloadCompleted()
    {
        return downloadCompleted;
    }

    public bool IsCachingABFromDisk()
    {
        return isLoadingCachedAB;
    }

    /// <summary>
    /// Logs in debug builds, stores the state, then sets the UI state, which drives OnStateChanged.
    /// </summary>
    public void SetState(LOADABSTATE state)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("ABUI State: new(" + state + ") | old(" + m_LABState + ")");
        }
        m_LABState = state;

        // Invoke runs on scaled time, so timeScale is set back to 1 first; with a timeScale of 0
        // the scheduled AutoRetry would never fire.
        if (state == LOADABSTATE.ERROR)
        {
            Time.timeScale = 1;
            Invoke("AutoRetry", ABConfig.fAutoRetryTime);
        }
        switch (m_LABState)
        {
            case LOADABSTATE.COMPLETED:
                downloadCompleted = true;
                m_UIState = ABUISTATE.ABUISTATE_COMPLETED;
                break;
            case LOADABSTATE.CONNECTING:
                m_UIState = ABUISTATE.ABUISTATE_CONNECTING;
                break;
            case LOADABSTATE.DOWNLOADING:
                m_UIState = ABUISTATE.ABUISTATE_DOWNLOADING;
                break;
            case LOADABSTATE.ERROR:
                m_UIState = ABUISTATE.ABUISTATE_ERROR;
                break;
            case LOADABSTATE.LOAD_CACHE_AD:
                m_UIState = ABUISTATE.ABUISTATE_CACHING;
                break;
        }
        // Raised on every call, even when the new state does not change the UI state.
        OnStateChanged(m_UIState);
    }

    /// <summary>
    /// Starts a fresh network probe. Any earlier probe is disposed (if allowed) and dropped first,
    /// so only the latest one is polled.
    /// </summary>
    void AutoRetry()
    {
        if (wwwTest != null)
        {
            if (ABConfig.bEnableDispose)
            {
                wwwTest.Dispose();
            }
            wwwTest = null;
        }

        // The "?t=" suffix with the real time makes each probe URL unique, so a cached earlier
        // answer is not returned.
        wwwTest = new WWW(ABConfig.NetCheckWebAddress + "?t=" + Time.realtimeSinceStartup);

        m_ischekingInternet = true;

        // Guarded so that repeated retry cycles do not keep re-entering RETRY.
        if (m_LABState != LOADABSTATE.RETRY)
        {
            SetState(LOADABSTATE.RETRY);
        }
    }

    /// <summary>
    /// Loads the handles of the necessary bundle types, then moves the manager to
    /// DOWNLOAD_XML_LATER in startup mode or to MAX in mid-game mode.
    /// </summary>
    void AssignAssetBundleHandles()
    {
        LoadNecessaryAB();

        print("Assets Bundle Assigned.");

        if (!m_interABLoad)
        {
            m_ABDownloadManager.SetState(ABDownloadManager.ABDM_STATE.DOWNLOAD_XML_LATER);
        }
        else
        {
            m_ABDownloadManager.SetState(ABDownloadManager.ABDM_STATE.MAX);
        }
    }

    /// <summary>
    /// If the manager's bundle list is already updated, clears the error flags and reruns LoadAB;
    /// otherwise asks the manager to retry its own step first, since LoadAB reads that list.
    /// </summary>
    public void RestartDownload()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Restarting downloads " + m_ABDownloadManager.m_ABListIsUpdated);
        }

        if (m_ABDownloadManager.m_ABListIsUpdated)
        {
            bDownloadError = false;
            bAllABCacheDone = false;
            LoadAB();
        }
        else
        {
            m_ABDownloadManager.RetryDownload();
        }
    }

    /// <summary>
    /// Order matters: subscribers hear OnDownloadCompleted first, then the state becomes COMPLETED
    /// (which sets downloadCompleted), then the manager moves on. The one-shot
    /// AssetBundleIdentifier delegate runs last and is cleared, so it fires only once.
    /// </summary>
    public void SetCompleted()
    {
        OnDownloadCompleted.Invoke();

        SetState(LOADABSTATE.COMPLETED);
        if (Debug.isDebugBuild)
        {
            Debug.Log("Asset Bundle Download Complete");
        }

        if (isLoadingSelectiveAB)
        {
            isLoadingSelectiveAB = false;
        }

        if (!m_interABLoad)
        {
            m_ABDownloadManager.SetState(ABDownloadManager.ABDM_STATE.DOWNLOAD_XML_LATER);
        }
        else
        {
            m_ABDownloadManager.SetState(ABDownloadManager.ABDM_STATE.MAX);
        }

        if (AssetBundleIdentifier.m_voidDelegate != null)
        {
            AssetBundleIdentifier.m_voidDelegate();
            AssetBundleIdentifier.m_voidDelegate = null;
        }
    }

    public bool DownloadComplete()
    {
        return bAllABCacheDone;
    }

    public bool DownloadError()
    {
        return bDownloadError;
    }

    /// <summary>
    /// Clearing IsABCachingNeeded takes every bundle out of Update's loops and GetProgress, and
    /// clearing m_isDownloadCacheIntialized makes Update return early. Partial data and the
    /// streamed scenes of the bundle started last are then deleted, and the state becomes NONE.
    /// </summary>
    public void CancelDownload()
    {
        if (m_abList != null)
        {
            for (int i = 0; i < m_abList.Count; i++)
            {
                m_abList[i].IsABCachingNeeded = false;
            }
        }

        m_isDownloadCacheIntialized = false;
        bDownloadError = false;
        bAllABCacheDone = false;
        m_isCancelled = true;

        m_dloadingCount = 0;
        ABUtility.DeleteCorruptedData();

        ABUtility.DeleteStreamedScenes(scenelistToDelete);
        SetState(LOADABSTATE.NONE);
    }

    /// <summary>
    /// Resets all per-run flags and counters, takes the manager's list and marks which bundles need
    /// loading and which of those need a download first. It then enters DOWNLOADING, ERROR or
    /// LOAD_CACHE_AD. Example: in mid-game mode with three bundles, where only one is in the DLC
    /// list and it is not on disk, only that bundle gets IsABCachingNeeded, the count becomes 1 and
    /// the state becomes DOWNLOADING (or ERROR when offline).
    /// </summary>
    public void LoadAB()
    {
        m_isDownloadCacheIntialized = false;
        m_isCancelled = false;
        m_isLoadABCalled = false;
        bDownloadError = false;
        bAllABCacheDone = false;
        m_dloadingCount = 0;
        m_dloadingDoneCount = 0;
        abCurrentDownloadType = eAssetBundleType.NONE;

        downloadCompleted = false;

        m_abList = m_ABDownloadManager.m_localABList;

        if (!m_interABLoad)
        {
            Debug.LogError("LoadAssetBundle LoadAB is starting download");
        }
        else
        {
            Debug.LogError("LoadAssetBundle LoadAB is caching/middle download");
        }

        if (Debug.isDebugBuild)
        {
            Debug.Log(m_abList.Count);
        }

        // Every entry is reset first, so bundles not picked in this run are ignored by Update and
        // GetProgress.
        for (int i = 0; i < m_abList.Count; i++)
        {
            m_abList[i].HasError = false;
            m_abList[i].IsABCachingNeeded = false;

            if (m_interABLoad)
            {
                if (m_ABDownloadManager.isDLCInDownlodList(m_abList[i].BundleType))
                {
                    m_abList[i].IsABCachingNeeded = true;

                    if (IsDownloadNeeded(m_abList[i]))
                    {
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log(m_abList[i].LocalPath);
                        }
                        m_dloadingCount++;
                        m_abList[i].IsDownloadComplete = false;
                        m_abList[i].IsABDownloadInProgress = false;
                        m_abList[i].HasError = false;
                        m_abList[i].IsCachedToDisk = false;
                    }
                    else
                    {
                        // Bundle data is already present, so IsDownloadComplete sends it straight
                        // to CacheABFromLocalFile in Update, with no fetch.
                        m_abList[i].IsDownloadComplete = true;
                        m_abList[i].IsABDownloadInProgress = false;
                        m_abList[i].HasError = false;
                        m_abList[i].IsCachedToDisk = false;

                        if (Debug.isDebugBuild)
                        {
                            Debug.Log("THIS IS LOADED : " + m_abList[i].BundleName);
                        }
                    }
                }
            }
            else
            {
                // In startup mode, essential bundles are always picked; others are picked only
                // when an "AB_" key exists for them, which RegisterSuccessfulBundleDownload
                // writes.
                if (m_abList[i].IsEssential || ABUtility.HasKey("AB_" + m_abList[i].BundleName))
                {
                    m_abList[i].IsABCachingNeeded = true;

                    if (IsDownloadNeeded(m_abList[i]))
                    {
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log(m_abList[i].LocalPath);
                        }
                        m_dloadingCount++;
                        m_abList[i].IsDownloadComplete = false;
                        m_abList[i].IsABDownloadInProgress = false;
                        m_abList[i].HasError = false;
                        m_abList[i].IsCachedToDisk = false;
                    }
                    else
                    {
                        m_abList[i].IsDownloadComplete = true;
                        m_abList[i].IsABDownloadInProgress = false;
                        m_abList[i].HasError = false;
                        m_abList[i].IsCachedToDisk = false;

                        if (Debug.isDebugBuild)
                        {
                            Debug.Log("THIS IS LOADED : " + m_abList[i].BundleName);
                        }
                    }
                }
            }
        }

        if (Debug.isDebugBuild)
        {
            Debug.Log("#### Downloading Count : " + m_dloadingCount);
        }

        // A download is needed but there is no connection: ERROR schedules AutoRetry, which
        // restarts LoadAB once a probe succeeds.
        if (m_dloadingCount > 0)
        {
            isLoadingCachedAB = false;
            if (!ABUtility.isInternetAvailable())
            {
                SetState(LOADABSTATE.ERROR);
            }
            else
            {
                // The native video plays only in startup mode and only if no video has started
                // yet. The ABVideoPlayed pref is set after the first play, so on later runs the
                // real progress is shown.
                if (!string.IsNullOrEmpty(ABConfig.NativeVideoName) && !m_bVideoPlayStarted && !m_interABLoad)
                {
                    m_bVideoPlayStarted = true;
                    NativeVideo.Instance.PlayVideo(ABConfig.NativeVideoName);
                    NativeVideo.Instance.ShowImage("loading_circle", "strong_wifi", "weak_wifi", Screen.width - 50, Screen.height - 50, 1000);

                    if (ABUtility.GetIntPlayerPrefs("ABVideoPlayed", 0) == 1)
                    {
                        ABConfig.ShowRealProgress = true;
                    }

                    ABUtility.SetIntPlayerPrefs("ABVideoPlayed", 1);
                }

                SetState(LOADABSTATE.DOWNLOADING);
            }
        }
        else
        {
            // Everything is already present: GetProgress reports 100 while isLoadingCachedAB is
            // set, and Update only has to load the bundles.
            isLoadingCachedAB = true;
            SetState(LOADABSTATE.LOAD_CACHE_AD);

            if (!string.IsNullOrEmpty(ABConfig.NonNativeVideoName) && !m_bVideoPlayStarted && !m_interABLoad)
            {
                m_bVideoPlayStarted = true;
                // VideoFinished is called before the movie starts, so m_bVideoPlayFinished is
                // already true and Update's completion step is not held back by this video.
                VideoFinished();
                Handheld.PlayFullScreenMovie(ABConfig.NonNativeVideoName, Color.black,
                                             FullScreenMovieControlMode.CancelOnInput,
                                             FullScreenMovieScalingMode.AspectFit);
            }

            ABConfig.ShowProgressBar = true;
        }

        // Set only after the list is fully marked, since Update returns early while this is false.
        m_isDownloadCacheIntialized = true;
        m_isLoadABCalled = true;
    }

    /// <summary>
    /// Marks the video as done, which lets Update call SetCompleted once all bundles are LOADED,
    /// and stores the progress reached so far in progressUnderVideo.
    /// </summary>
    public void VideoFinished()
    {
        m_bVideoPlayFinished = true;
        ABConfig.ShowProgressBar = true;
        if (Debug.isDebugBuild)
        {
            Debug.Log("VideoFinished ");
        }
        NativeVideo.Instance.VideoFinished();
        progressUnderVideo = GetProgress(true);
    }

    /// <summary>
    /// Does nothing unless the build uses asset bundles. It unloads enum values 0 to 3 that are
    /// neither requested nor necessary, drops every existing WWW handle in the list, then starts a
    /// load from the server path keyed by BundleVersion for each requested bundle that is not yet
    /// loaded. An empty request list still unloads and drops handles. isLoadingSelectiveAB keeps
    /// GetProgress at 100 until SetCompleted clears it.
    /// </summary>
    public void LoadSelectiveAB(ref List<eAssetBundleType> a_ABTypeNeeded)
    {
        if (ABConfig.buildFor != BUILDTYPE.BUILDTYPE_WITHAB)
        {
            return;
        }

        isLoadingSelectiveAB = true;

        for (int i = 0; i < 4; i++)
        {
            if (!a_ABTypeNeeded.Contains((eAssetBundleType)i) && !m_necessaryAB.Contains((eAssetBundleType)i))
            {
                UnloadAssetBundle((eAssetBundleType)i);
            }
        }

        // Every bundle's handle is released here, including bundles not in the request.
        foreach (AssetsBundleInfo m_assetBundle in m_ABDownloadManager.m_localABList)
        {
            if (m_assetBundle.AssetWWW != null)
            {
                if (ABConfig.bEnableDispose)
                {
                    m_assetBundle.AssetWWW.Dispose();
                }
                m_assetBundle.AssetWWW = null;
            }

            if (a_ABTypeNeeded.Count > 0)
            {
                foreach (eAssetBundleType ab_Type in a_ABTypeNeeded)
                {
                    bool bLoadNow = false;
                    if (ab_Type == m_assetBundle.BundleType && !AssetBundles.IsAlreadyLoaded(m_assetBundle))
                    {
                        bLoadNow = true;
                    }
                    if (bLoadNow)
                    {
                        // Same layout as GetServerAssetbundlePath: bundlesPath +
                        // name/version/name.unity3d.
                        string loadFromPath = bundlesPath + m_assetBundle.BundleName + "/" + m_assetBundle.BundleVersion + "/" + m_assetBundle.BundleName + ".unity3d";
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log("LOADING AB : " + loadFromPath);
                        }
                        if (ABConfig.bUseCachedAB)
                        {
                            m_assetBundle.AssetWWW = WWW.LoadFromCacheOrDownload(loadFromPath, m_assetBundle.BundleVersion);
                        }
                        else
                        {
                            m_assetBundle.AssetWWW = WWW.LoadFromCacheOrDownload(loadFromPath, m_assetBundle.BundleVersion);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same steps as LoadSelectiveAB, except that requested bundles are loaded from their LocalPath
    /// instead of a server path.
    /// </summary>
    public void LoadSelectiveABList(ref List<eAssetBundleType> a_ABTypeNeeded)
    {
        if (ABConfig.buildFor != BUILDTYPE.BUILDTYPE_WITHAB)
        {
            return;
        }

        isLoadingSelectiveAB = true;

        for (int i = 0; i < 4; i++)
        {
            if (!a_ABTypeNeeded.Contains((eAssetBundleType)i) && !m_necessaryAB.Contains((eAssetBundleType)i))
            {
                UnloadAssetBundle((eAssetBundleType)i);
            }
        }

        foreach (AssetsBundleInfo m_assetBundle in m_ABDownloadManager.m_localABList)
        {
            if (m_assetBundle.AssetWWW != null)
            {
                if (ABConfig.bEnableDispose)
                {
                    m_assetBundle.AssetWWW.Dispose();
                }
                m_assetBundle.AssetWWW = null;
            }

            if (a_ABTypeNeeded.Count > 0)
            {
                foreach (eAssetBundleType ab_Type in a_ABTypeNeeded)
                {
                    bool bLoadNow = false;
                    if (ab_Type == m_assetBundle.BundleType && !AssetBundles.IsAlreadyLoaded(m_assetBundle))
                    {
                        bLoadNow = true;
                    }
                    if (bLoadNow)
                    {
                        m_assetBundle.AssetWWW = WWW.LoadFromCacheOrDownload(m_assetBundle.LocalPath,
                            m_assetBundle.BundleVersion);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Releases every handle in the list, then loads each bundle whose type is in m_necessaryAB and
    /// is not already loaded, from its LocalPath. It also sets isLoadingSelectiveAB, so GetProgress
    /// reports 100.
    /// </summary>
    public void LoadNecessaryAB()
    {
        isLoadingSelectiveAB = true;

        foreach (AssetsBundleInfo m_assetBundle in m_ABDownloadManager.m_localABList)
        {
            if (m_assetBundle.AssetWWW != null)
            {
                if (ABConfig.bEnableDispose)
                {
                    m_assetBundle.AssetWWW.Dispose();
                }
                m_assetBundle.AssetWWW = null;
            }

            if (m_necessaryAB.Count > 0)
            {
                foreach (eAssetBundleType ab_Type in m_necessaryAB)
                {
                    bool bLoadNow = false;
                    if (ab_Type == m_assetBundle.BundleType && !AssetBundles.IsAlreadyLoaded(m_assetBundle))
                    {
                        bLoadNow = true;
                    }
                    if (bLoadNow)
                    {
                        m_assetBundle.AssetWWW = WWW.LoadFromCacheOrDownload(m_assetBundle.LocalPath,
                            m_assetBundle.BundleVersion);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unloads the type through AssetBundles, then finds the first list entry of that type; if it
    /// has a handle, updates the asset map and releases it. The break ends the search at that first
    /// entry even when its handle is null.
    /// </summary>
    void UnloadAssetBundle(eAssetBundleType a_ABType)
    {
        AssetBundles.UnloadAssetBundle(a_ABType);

        for (int index = 0; index < m_ABDownloadManager.m_localABList.Count; index++)
        {
            if (m_ABDownloadManager.m_localABList[index].BundleType == a_ABType)
            {
                if (m_ABDownloadManager.m_localABList[index].AssetWWW != null)
                {
                    AssetBundles.UpdateAssetMap(m_ABDownloadManager.m_localABList[index], false);

                    if (ABConfig.bEnableDispose)
                    {
                        m_ABDownloadManager.m_localABList[index].AssetWWW.Dispose();
                    }
                    m_ABDownloadManager.m_localABList[index].AssetWWW = null;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Returns a percentage from 0 to 100: the mean Progress of the bundles marked for caching,
    /// times 100. Example: two marked bundles with Progress 0.5 and 1.0 give 1.5 × 100 / 2 = 75. It
    /// returns 100 during selective or cached-only loads and when no bundle is marked, and 0 before
    /// LoadAB sets m_abList.
    /// </summary>
    public float GetProgress(bool realProgress = false)
    {
        if (isLoadingABS() || isLoadingCachedAB)
        {
            return 100.0f;
        }

        float progress = 0.0f;
        int cachingCount = 0;
        if (m_abList != null)
        {
            for (int i = 0; i < m_abList.Count; i++)
            {
                if (m_abList[i].IsABCachingNeeded)
                {
                    cachingCount++;
                    progress += m_abList[i].Progress;
                }
            }

            if (cachingCount != 0)
            {
                progress = progress * 100.0f / cachingCount;
            }
            else
            {
                progress = 100.0f;
            }
        }

        lastProgress = progress;
        return progress;
    }

    /// <summary>
    /// Needs _bundle.AssetWWW with a loaded assetBundle. The bundle holds a text asset listing one
    /// asset name per line, and each name is mapped to this bundle, or to null when bUnload is
    /// true; if that text asset is missing, the method logs and stops.
    /// </summary>
    public void UpdateAssetMap(AssetsBundleInfo _bundle, bool bUnload)
    {
        AssetBundles.UpdateAssetMap(_bundle, bUnload);

        TextAsset _list = _bundle.AssetWWW.assetBundle.LoadAsset("ABAI/list") as TextAsset;

        if (_list == null)
        {
            Debug.LogError("#AB Asset map load error for AB " + _bundle.BundleName + " " + _bundle.BundleType);
            return;
        }

        AssetBundle m_AB = _bundle.AssetWWW.assetBundle;

        // Splitting on both '\n' and '\r' leaves empty entries between CRLF pairs; the length
        // check skips them.
        string[] assetInABundle = _list.text.Split(new char[] { '\n', '\r' });

        Debug.LogError(assetInABundle.Length);

        for (int i = 0; i < assetInABundle.Length; i++)
        {
            if (assetInABundle[i].Length > 0)
            {
                if (bUnload)
                {
                    // Keys are lowercased and trimmed, so lookups must use the same form.
                    AssetBundles.m_AssetMap[assetInABundle[i].ToLower().Trim()] = null;
                }
                else
                {
                    AssetBundles.m_AssetMap[assetInABundle[i].ToLower().Trim()] = m_AB;
                }
            }
        }
        Debug.LogError("#AB Asset map loaded for AB " + _bundle.BundleName + " " + _bundle.BundleType);
    }

    /// <summary>
    /// Polled every frame by Update until the probe finishes. On success the download restarts; on
    /// failure another AutoRetry is scheduled, which creates a new probe.
    /// </summary>
    void DoInternetCheck()
    {
        if (wwwTest.isDone)
        {
            m_ischekingInternet = false;
            if (string.IsNullOrEmpty(wwwTest.error))
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("DoInternetCheck Sucess");
                }
                RestartDownload();
            }
            else
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("DoInternetCheck Fail " + wwwTest.error);
                }
                Invoke("AutoRetry", ABConfig.fAutoRetryTime);
            }
        }
    }

    /// <summary>
    /// Raises the start event and records the bundle's scene list, so a cancel or quit can delete
    /// scenes from a fetch that is only partly done.
    /// </summary>
    public void RegisterSuccessfulBundleStart(AssetsBundleInfo _bundle)
    {
        OnABDownloadStarted(_bundle.BundleName, _bundle.BundleVersion);
        scenelistToDelete = _bundle.SceneList;

        if (m_startABList.Contains(_bundle.BundleName))
        {
            return;
        }

        m_startABList.Add(_bundle.BundleName);

    }

    /// <summary>
    /// Stores the bundle's version under "AB_" + name, which LoadAB and IsDownloadNeeded read on
    /// later runs, and saves prefs at once. The asset map is filled while AssetWWW is still alive,
    /// then STATE becomes LOADED, which Update's completion check looks for.
    /// </summary>
    public void RegisterSuccessfulBundleDownload(AssetsBundleInfo _bundle)
    {
        OnABDownloadSuccess(_bundle.BundleName, _bundle.BundleVersion);

        ABUtility.SetIntPlayerPrefs("AB_" + _bundle.BundleName, _bundle.BundleVersion);
        PlayerPrefs.Save();
        scenelistToDelete = "NONE";

        UpdateAssetMap(_bundle, false);
        if (Debug.isDebugBuild)
        {
            Debug.Log("DONE : " + _bundle.BundleName);
        }
        _bundle.STATE = ABSTATE.LOADED;

        // In cached mode, Unity's cache holds the bundle, so the separate local copy is removed.
        if (ABConfig.bUseCachedAB && File.Exists(_bundle.LocalPath))
        {
            File.Delete(_bundle.LocalPath);
        }

        if (_bundle.AssetWWW != null)
        {
            if (ABConfig.bEnableDispose)
            {
                _bundle.AssetWWW.Dispose();
            }
            _bundle.AssetWWW = null;
        }

        // The done count goes up only the first time a bundle name succeeds.
        if (m_downloadedABList.Contains(_bundle.BundleName))
        {
            return;
        }
        m_dloadingDoneCount++;
        m_downloadedABList.Add(_bundle.BundleName);
    }

    /// <summary>
    /// Raises the fail event, releases the handle, deletes the bundle's scenes, partial data and
    /// local file, and resets its flags. HasError stays false and IsDownloadComplete becomes false,
    /// so Update downloads the bundle again from scratch instead of stopping with an error.
    /// </summary>
    public void RegisterBundleDownloadFail(AssetsBundleInfo _bundle)
    {
        OnABDownloadFail(_bundle.BundleName, _bundle.BundleVersion);
        if (Debug.isDebugBuild)
        {
            Debug.Log("FAILED : " + _bundle.BundleName + _bundle.AssetWWW.error + _bundle.AssetWWW.isDone);
        }

        if (_bundle.AssetWWW != null)
        {
            if (ABConfig.bEnableDispose)
            {
                _bundle.AssetWWW.Dispose();
            }
            _bundle.AssetWWW = null;
        }

        ABUtility.DeleteStreamedScenes(_bundle.SceneList);
        scenelistToDelete = "NONE";
        ABUtility.DeleteCorruptedData();

        File.Delete(_bundle.LocalPath);

        _bundle.IsDownloadComplete = false;
        _bundle.IsABDownloadInProgress = false;
        _bundle.HasError = false;
        _bundle.IsCachedToDisk = false;

        if (m_failedABList.Contains(_bundle.BundleName))
        {
            return;
        }
        m_failedABList.Add(_bundle.BundleName);

    }

    /// <summary>
    /// This returns true if its not cached on that particular local directory
    /// else il return false
    /// </summary>
    /// <param name="m_assetBundle"></param>
    /// <returns></returns>
    public bool IsDownloadNeeded(AssetsBundleInfo m_assetBundle)
    {
        if (ABConfig.bUseCachedAB)
        {
            //do not insert it first to Caching as is doesnot have a progress Indicator , this leaves user waiting for asset download
            if (!ABConfig.bEnableResumeFunctionality && IslocalVersionCached(m_assetBundle))
            {
                return false;
            }

            //now inserting it to Caching mechanism, will be taken care of by the caching mechanism
            //also priority is given to cached file first , then Internet is used.
            string sServerPath = string.Empty;
            // With resume on, Caching is checked against the local path the thread writes to;
            // otherwise against the server path.
            if (ABConfig.bEnableResumeFunctionality)
            {
                sServerPath = GetlocalAssetbundlePath(m_assetBundle);
            }
            else
            {
                sServerPath = m_assetBundle.ServerPath;
            }

            if (m_assetBundle.IsEssential)
            {
                if (Caching.IsVersionCached(sServerPath, m_assetBundle.BundleVersion) &&
                    ABUtility.GetIntPlayerPrefs("AB_" + m_assetBundle.BundleName) == m_assetBundle.BundleVersion)
                {
                    return false;
                }
            }
            else
            {
                if (m_ABDownloadManager.isDLCInDownlodList(m_assetBundle.BundleType))
                {
                    return true;
                }
                if (!ABUtility.HasKey("AB_" + m_assetBundle.BundleName))
                {
                    return false;
                }

                if (Caching.IsVersionCached(sServerPath, m_assetBundle.BundleVersion) &&
                    ABUtility.GetIntPlayerPrefs("AB_" + m_assetBundle.BundleName) == m_assetBundle.BundleVersion)
                {
                    return false;
                }
            }
        }
        else
        {
            //ON BASIS -LOCAL OR ONLINE ASSETS
            if (m_assetBundle.IsEssential)
            {
                if (IslocalVersionCached(m_assetBundle) &&
                    ABUtility.GetIntPlayerPrefs("AB_" + m_assetBundle.BundleName) == m_assetBundle.BundleVersion)
                {
                    return false;
                }
            }
            else
            {
                if (m_ABDownloadManager.isDLCInDownlodList(m_assetBundle.BundleType))
                {
                    return true;
                }
                if (!ABUtility.HasKey("AB_" + m_assetBundle.BundleName))
                {
                    return false;
                }
                if (IslocalVersionCached(m_assetBundle) &&
                    ABUtility.GetIntPlayerPrefs("AB_" + m_assetBundle.BundleName) == m_assetBundle.BundleVersion)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public bool IslocalVersionCached(AssetsBundleInfo _bundle)
    {
        return File.Exists(_bundle.LocalPath);
    }

    /// <summary>
    /// Example: bundle "ui" at version 4 gives persistentDataPath + "/AB/ui_4.unity3d".
    /// </summary>
    public string GetlocalAssetbundlePath(AssetsBundleInfo _bundle)
    {
        return Application.persistentDataPath + "/AB/" +
         _bundle.BundleName + "_" + _bundle.BundleVersion + ".unity3d";
    }

    /// <summary>
    /// Example: bundle "ui" at version 4 gives bundlesPath + "ui/4/ui.unity3d".
    /// </summary>
    public string GetServerAssetbundlePath(AssetsBundleInfo _bundle)
    {
        return bundlesPath + _bundle.BundleName + "/" + _bundle.BundleVersion + "/" + _bundle.BundleName + ".unity3d";
    }

    #endregion HELPER METHODS


    #region UNITY CALLBACKS
    /// <summary>
    /// Runs the whole pipeline, one step per frame: polls the network probe, watches a
    /// non-resumable WWW for stalls, copies progress of the tracked fetch, starts the next caching
    /// or fetch, and calls SetCompleted when every marked bundle is LOADED.
    /// </summary>
    void Update()
    {
        if (m_ABDownloadManager == null)
        {
            return;
        }

        if (m_ischekingInternet)
        {
            DoInternetCheck();
        }

        if (m_LABState == LOADABSTATE.DOWNLOADING)
        {
            // Stall timer for non-resumable WWW downloads. It uses unscaled time, so it keeps
            // running when timeScale is 0; the countdown is in milliseconds. Example: with
            // NetworkTimeout 10000 and no progress, it goes below 0 after about 10 seconds.
            if (!ABConfig.bEnableResumeFunctionality
                && bDownloadInProgress
                && wwwLAB != null)
            {
                currentwwwLABDownloadedBytes = wwwLAB.progress;

                if (currentwwwLABDownloadedBytes > lastwwwLABDownloadedBytes)
                {
                    wwwLABTimeout = ABConfig.NetworkTimeout;
                    lastwwwLABDownloadedBytes = wwwLAB.progress;
                }
                else
                {
                    wwwLABTimeout -= Time.unscaledDeltaTime * 1000;
                }

                if (wwwLABTimeout < 0)
                {
                    StopCoroutine(StartDownloadWWW());
                    Debug.LogError("## StartDownloadWWW TIMEOUT : " + wwwLAB.url);
                    // Flagging the error here makes the check below move to ERROR and the gate
                    // after it return early.
                    bDownloadError = true;
                    bDownloadInProgress = false;

                    wwwLAB.Dispose();
                    wwwLAB = null;
                }
            }

            if (DownloadError())
            {
                SetState(LOADABSTATE.ERROR);
            }
        }

        // Nothing more happens until LoadAB has prepared the list, no error is pending, the run is
        // neither cancelled nor finished, and the manager's list is up to date.
        if (!m_isDownloadCacheIntialized || DownloadError()
            || m_LABState == LOADABSTATE.CANCEL
            || m_LABState == LOADABSTATE.COMPLETED
            || !m_ABDownloadManager.m_ABListIsUpdated)
        {
            return;
        }

        // Moves back to DOWNLOADING from states such as RETRY or NONE once a connection is
        // available.
        if (m_LABState != LOADABSTATE.DOWNLOADING &&
            !DownloadError() &&
            m_LABState != LOADABSTATE.LOAD_CACHE_AD &&
            m_LABState != LOADABSTATE.COMPLETED &&
            ABUtility.isInternetAvailable())
        {
            SetState(LOADABSTATE.DOWNLOADING);
        }

        if (abCurrentDownloadType != eAssetBundleType.NONE)
        {
            for (int i = 0; i < m_abList.Count; i++)
            {
                if (m_abList[i].BundleType == abCurrentDownloadType)
                {
                    if (bDownloadInProgress)
                    {
                        if (ABConfig.bEnableResumeFunctionality)
                        {
                            if (idownloadedBytes > 0)
                            {
                                m_abList[i].m_DownloadByteCount = idownloadedBytes;
                            }
                            if (m_abList[i].SIZE == 0)
                            {
                                m_abList[i].SIZE = fileSize;
                            }
                        }
                        else
                        {
                            if (wwwLAB != null && wwwLAB.progress > 0)
                            {
                                m_abList[i].m_DownloadByteCount = (long)(wwwLAB.progress * 10000);
                            }
                            if (m_abList[i].SIZE == 0)
                            {
                                m_abList[i].SIZE = 10000;
                            }
                        }
                    }
                    else
                    {
                        if (!ABConfig.bEnableResumeFunctionality)
                        {
                            m_abList[i].m_DownloadByteCount = 10000;
                        }
                        m_abList[i].IsDownloadComplete = true;
                        m_abList[i].STATE = ABSTATE.DOWNLOAD_COMPLETED;
                        abCurrentDownloadType = eAssetBundleType.NONE;
                    }
                    break;
                }
            }
        }

        //check if bundle is downloading form net
        if (bDownloadInProgress)
        {
            return;
        }

        bCachingInProgress = false;
        //check if caching of all AB is done ??

        if (!bAllABCacheDone)
        {
            // Any marked bundle with HasError stops the run with an error. Any bundle still in
            // CACHING is noted, so that no second load starts at the same time.
            for (int i = 0; i < m_abList.Count; i++)
            {
                if (m_abList[i].IsABCachingNeeded)
                {
                    if (m_abList[i].HasError)
                    {
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log("Download Error");
                        }
                        bDownloadError = true;
                        return;
                    }
                    else
                    {
                        if (m_abList[i].STATE == ABSTATE.CACHING)
                        {
                            bCachingInProgress = true; //if any one is caching - dont go to next step
                        }
                    }
                }
            }

            // Without resume, nothing new starts while a bundle is loading. With resume, a fetch
            // may start, but the check below still blocks a second load.
            if (!ABConfig.bEnableResumeFunctionality && bCachingInProgress)
            {
                return;
            }

            // Takes the first marked, unloaded bundle in list order. If its data is present, it
            // starts loading it; if not, it starts fetching it. Both branches return, so at most
            // one operation starts per frame.
            for (int i = 0; i < m_abList.Count; i++)
            {
                if (bDownloadInProgress)
                {
                    return;
                }
                if (m_abList[i].IsABCachingNeeded && m_abList[i].STATE != ABSTATE.LOADED)
                {
                    if (m_abList[i].IsCachedToDisk || m_abList[i].IsDownloadComplete)
                    {
                        if (!bCachingInProgress && m_abList[i].STATE != ABSTATE.CACHING)
                        {
                            bCachingInProgress = true;
                            m_abList[i].STATE = ABSTATE.CACHING;
                            StartCoroutine(CacheABFromLocalFile(m_abList[i]));
                            return;
                        }
                    }
                    else
                    {
                        bDownloadInProgress = true;
                        abCurrentDownloadType = m_abList[i].BundleType;
                        currentABDownload = m_abList[i].BundleName;
                        idownloadedBytes = 0;
                        fileSize = 0;
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log("Starting Download : " + m_abList[i].BundleName + " " +
                                      m_abList[i].ServerPath + " " + m_abList[i].LocalPath);
                        }
                        // sSourceURL and sDestinationPath must be set before the worker starts,
                        // because the thread and the WWW coroutine read them. Non-file URLs get a
                        // time-based query so that caches do not serve a stale copy.
                        sSourceURL = m_abList[i].ServerPath;
                        if (!sSourceURL.StartsWith("file://"))
                        {
                            sSourceURL = sSourceURL + "?t=" + Time.realtimeSinceStartup;
                        }
                        sDestinationPath = m_abList[i].LocalPath;

                        // Resume mode fetches on the background thread; otherwise the bundle goes
                        // into Unity's cache through StartDownloadWWWCache.
                        if (ABConfig.bEnableResumeFunctionality)
                        {
                            DownloadABFileASync();
                        }
                        else
                        {
                            StartCoroutine(StartDownloadWWWCache(m_abList[i]));
                        }
                        return;
                    }
                }
            }
        }

        //check if all Ab are downloaded and cached properly
        bool isAllABDone = true;
        // Done when no marked bundle is still unloaded; a list with nothing marked counts as done
        // at once.
        for (int i = 0; i < m_abList.Count; i++)
        {
            if (m_abList[i].IsABCachingNeeded && m_abList[i].STATE != ABSTATE.LOADED)
            {
                isAllABDone = false;
                break;
            }
        }

        if (isAllABDone)
        {
            bAllABCacheDone = true;

            // While a started video has not finished, SetCompleted waits. bAllABCacheDone is
            // already true, which skips the work loop, and this check repeats each frame until
            // VideoFinished runs.
            if ((m_bVideoPlayStarted && !m_bVideoPlayFinished))
            {
                return;
            }

            SetCompleted();
        }
    }

    /// <summary>
    /// In resume mode, the first call starts the StartDownload thread; later calls only signal the
    /// waiting thread to take the current sSourceURL. Without resume, it starts the
    /// StartDownloadWWW coroutine.
    /// </summary>
    void DownloadABFileASync()
    {
        if (!ABConfig.bEnableResumeFunctionality)
        {
            StartCoroutine(StartDownloadWWW());
        }
        else
        {
            if (downloadThread == null)
            {
                downloadThread = new Thread(new ThreadStart(StartDownload));
                downloadThread.Start();
            }
            else
            {
                downloadSignal.Set();
            }
        }

    }

    /// <summary>
    /// Unloads all bundles and deletes the streamed scenes of a fetch that had started but not
    /// ended.
    /// </summary>
    void OnApplicationQuit()
    {
        AssetBundles.UnloadAssetBundles();
        ABUtility.DeleteStreamedScenes(scenelistToDelete);
    }

    /// <summary>
    /// Unity passes true when the app pauses, so the native video is paused then and resumed when
    /// the app returns.
    /// </summary>
    void OnApplicationPause(bool bFocus)
    {
        if (!bFocus)
        {
            NativeVideo.Instance.Resume();
        }
        else
        {
            NativeVideo.Instance.Pause();
        }
    }

    IEnumerator CacheABFromLocalFile(AssetsBundleInfo _bundle)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Start : CacheABFromLocalFile " + _bundle.BundleName);
        }

        _bundle.STATE = ABSTATE.CACHING;

        if (_bundle.AssetWWW != null)
        {
            if (ABConfig.bEnableDispose)
            {
                _bundle.AssetWWW.Dispose();
            }
            _bundle.AssetWWW = null;
        }

        string url = string.Empty;

        if (ABConfig.bEnableResumeFunctionality)
        {
            url = "file://" + _bundle.LocalPath;
        }
        else
        {
            url = _bundle.ServerPath;
        }

        if (ABConfig.bUseCachedAB)
        {
            _bundle.AssetWWW = WWW.LoadFromCacheOrDownload(url, _bundle.BundleVersion);
        }
        else
        {
            _bundle.AssetWWW = new WWW(url);
        }
        yield return _bundle.AssetWWW;

        if (_bundle.AssetWWW != null
            && _bundle.AssetWWW.isDone
            && string.IsNullOrEmpty(_bundle.AssetWWW.error))
        {
            RegisterSuccessfulBundleDownload(_bundle);
        }
        else
        {
            RegisterBundleDownloadFail(_bundle);
        }

        if (Debug.isDebugBuild)
        {
            Debug.Log("End : CacheABFromLocalFile");
        }
    }

    /// <summary>
    /// Resets the same shared fields as StartDownloadWWWCache and loads the server URL into wwwLAB,
    /// reporting only through bDownloadInProgress and bDownloadError; it writes no file and
    /// registers nothing. Without a connection it waits for the end of a frame before flagging the
    /// error.
    /// </summary>
    IEnumerator CacheABFromServerFile(AssetsBundleInfo _bundle)
    {
        wwwLABTimeout = ABConfig.NetworkTimeout;
        lastwwwLABDownloadedBytes = 0.0f;
        idownloadedBytes = 0;
        bDownloadError = false;
        bDownloadInProgress = true;
        fileSize = 10000;
        if (ABUtility.isInternetAvailable())
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Start : CacheABFromServerFile " + _bundle.BundleName);
            }

            _bundle.STATE = ABSTATE.CACHING;

            if (wwwLAB != null)
            {
                if (ABConfig.bEnableDispose)
                {
                    wwwLAB.Dispose();
                }
                wwwLAB = null;
            }

            string url = _bundle.ServerPath;

            if (ABConfig.bUseCachedAB)
            {
                wwwLAB = WWW.LoadFromCacheOrDownload(url, _bundle.BundleVersion);
            }
            else
            {
                wwwLAB = new WWW(url);
            }
            yield return wwwLAB;

            if (wwwLAB != null
                && wwwLAB.isDone
                && string.IsNullOrEmpty(wwwLAB.error))
            {
                bDownloadError = false;
                bDownloadInProgress = false;
            }
            else
            {
                bDownloadError = true;
                bDownloadInProgress = false;
            }

            if (Debug.isDebugBuild)
            {
                Debug.Log("End : CacheABFromLocalFile");
            }
        }
        else
        {
            yield return new WaitForEndOfFrame();
            bDownloadError = true;
            bDownloadInProgress = false;
        }
    }

    /// <summary>
    /// Resets the stall timer and counters, then loads ServerPath into Unity's cache keyed by
    /// BundleVersion; no local file is written. The result only sets the shared flags, which Update
    /// reads to mark the bundle complete or to enter ERROR. fileSize 10000 matches the WWW progress
    /// scale used in Update.
    /// </summary>
    public IEnumerator StartDownloadWWWCache(AssetsBundleInfo _bundle)
    {
        if (m_LABState != LOADABSTATE.DOWNLOADING)
        {
            SetState(LOADABSTATE.DOWNLOADING);
        }

        wwwLABTimeout = ABConfig.NetworkTimeout;
        lastwwwLABDownloadedBytes = 0.0f;
        idownloadedBytes = 0;
        bDownloadError = false;
        fileSize = 10000;

        if (ABUtility.isInternetAvailable())
        {
            bDownloadInProgress = true;

            wwwLAB = WWW.LoadFromCacheOrDownload(_bundle.ServerPath, _bundle.BundleVersion);
            if (Debug.isDebugBuild)
            {
                Debug.Log("## Timescale : " + Time.timeScale);
            }
            if (Debug.isDebugBuild)
            {
                Debug.Log("## Start download using www : " + sSourceURL);
            }

            yield return wwwLAB;

            if (wwwLAB.isDone && string.IsNullOrEmpty(wwwLAB.error))
            {
                bDownloadInProgress = false;
                bDownloadError = false;
            }
            else
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log(wwwLAB.error);
                }
                bDownloadInProgress = false;
                bDownloadError = true;
            }

            // The request is always nulled afterwards, so the stall timer in Update stops watching
            // it.
            if (ABConfig.bEnableDispose)
            {
                wwwLAB.Dispose();
            }
            wwwLAB = null;
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("## Internet Not available");
            }
            bDownloadInProgress = false;
            bDownloadError = true;
        }
    }

    /// <summary>
    /// Fetches sSourceURL with a plain WWW and, on success, writes all the bytes to
    /// sDestinationPath at once, where CacheABFromLocalFile can read them later; failure or no
    /// connection only sets bDownloadError.
    /// </summary>
    public IEnumerator StartDownloadWWW()
    {
        if (m_LABState != LOADABSTATE.DOWNLOADING)
        {
            SetState(LOADABSTATE.DOWNLOADING);
        }

        wwwLABTimeout = ABConfig.NetworkTimeout;
        lastwwwLABDownloadedBytes = 0.0f;
        idownloadedBytes = 0;
        bDownloadError = false;
        fileSize = 10000;

        if (ABUtility.isInternetAvailable())
        {
            bDownloadInProgress = true;

            wwwLAB = new WWW(sSourceURL);
            if (Debug.isDebugBuild)
            {
                Debug.Log("## Timescale : " + Time.timeScale);
            }
            if (Debug.isDebugBuild)
            {
                Debug.Log("## Start download using www : " + sSourceURL);
            }

            yield return wwwLAB;

            if (wwwLAB.isDone && string.IsNullOrEmpty(wwwLAB.error))
            {
                bDownloadInProgress = false;
                bDownloadError = false;
                File.WriteAllBytes(sDestinationPath, wwwLAB.bytes);
            }
            else
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log(wwwLAB.error);
                }
                bDownloadInProgress = false;
                bDownloadError = true;
            }

            if (ABConfig.bEnableDispose)
            {
                wwwLAB.Dispose();
            }
            wwwLAB = null;
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("## Internet Not available");
            }
            bDownloadInProgress = false;
            bDownloadError = true;
        }
    }
    /// <summary>
    /// Set by Update right before a fetch starts, and read by the download thread and by
    /// StartDownloadWWW.
    /// </summary>
    string sSourceURL = string.Empty;
    string sDestinationPath = string.Empty;


    public void StartDownload()
    {
        while (!downloadThread.IsAlive) ;
        while (true)
        {
            if (sSourceURL.StartsWith("http://"))
            {
                try
                {
                    idownloadedBytes = 0;
                    fileSize = 0;
                    long fileSizeOnHttp = 0;
                    int BufferSize = ABConfig.DownloadBufferSize;
                    long fileSizeDownloadedTillNow = 0;
                    FileStream fs = null;

                    // The length of an existing partial file is the resume point.
                    if (File.Exists(sDestinationPath))
                    {
                        FileInfo _f = new FileInfo(sDestinationPath);
                        fileSizeDownloadedTillNow = _f.Length;
                    }

                    if (fileSizeDownloadedTillNow > 0)
                    {
                        fs = new FileStream(sDestinationPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    }
                    else
                    {
                        fs = new FileStream(sDestinationPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                    }

                    // A HEAD request gets the full size. ContentLength is -1 when the server sends
                    // no length, which makes bIncomplete false below, so nothing is fetched and
                    // the final size check fails unless both values are 0.
                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(sSourceURL);
                    request.Method = "HEAD";
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        fileSizeOnHttp = response.ContentLength;
                        fileSize = fileSizeOnHttp;
                        Debug.LogError("#### FILE SIZE : " + sSourceURL + " " + fileSizeOnHttp);
                    }

                    if (fileSizeOnHttp > 0)
                    {
                        if (fileSizeOnHttp == fileSizeDownloadedTillNow)
                        {
                            if (Debug.isDebugBuild)
                            {
                                Debug.Log("#### Download is complete : " + sSourceURL + " " + fileSizeDownloadedTillNow);
                            }
                        }
                        else if (fileSizeOnHttp < fileSizeDownloadedTillNow)
                        {
                            if (Debug.isDebugBuild)
                            {
                                Debug.Log("#### Download is corrupted : " + sSourceURL + " " + fileSizeOnHttp + " " + fileSizeDownloadedTillNow);
                            }
                            fs.Close();
                            fileSizeDownloadedTillNow = 0;
                            fs = new FileStream(sDestinationPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                        }
                    }
                    else
                    {
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log("#### Download is incomplete : " + sSourceURL + " : " + fileSizeOnHttp + " : " + fileSizeDownloadedTillNow);
                        }
                    }

                    int bytesSize = -1;
                    byte[] downBuffer = new byte[BufferSize];
                    // Example: server size 1000 and local size 400 gives an append stream, a
                    // request for bytes from 400 on, and reads until 1000 bytes are on disk.
                    bool bIncomplete = fileSizeDownloadedTillNow < fileSizeOnHttp;
                    if (bIncomplete)
                    {
                        HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create(sSourceURL);
                        hwr.AddRange((int)fileSizeDownloadedTillNow);
                        using (HttpWebResponse hws = (HttpWebResponse)hwr.GetResponse())
                        {
                            using (Stream stream = hws.GetResponseStream())
                            {
                                while (bIncomplete)
                                {
                                    try
                                    {
                                        // Progress is published before each read, so the value
                                        // Update sees trails the disk by up to one buffer.
                                        idownloadedBytes = fileSizeDownloadedTillNow;
                                        bytesSize = stream.Read(downBuffer, 0, downBuffer.Length);
                                        if (bytesSize > 0)
                                        {
                                            fs.Write(downBuffer, 0, bytesSize);
                                            fileSizeDownloadedTillNow += bytesSize;
                                            bIncomplete = fileSizeDownloadedTillNow < fileSizeOnHttp;
                                        }
                                        else
                                        {
                                            // A read returning 0 means the stream ended early; the
                                            // size check below then reports an error.
                                            bIncomplete = false;
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // A read error ends the loop only; the partial file stays
                                        // on disk as the resume point for the next attempt.
                                        bIncomplete = false;
                                        if (Debug.isDebugBuild)
                                        {
                                            Debug.Log("#### Download status failure : " + ex.ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }


                    // Success only when the byte count on disk equals the server size exactly.
                    if (fileSizeDownloadedTillNow == fileSizeOnHttp)
                    {
                        idownloadedBytes = fileSizeDownloadedTillNow;
                        bDownloadInProgress = false;
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log("#### Download is complete SUCCESS: " + sSourceURL + " " + fileSizeDownloadedTillNow);
                        }
                    }
                    else
                    {
                        idownloadedBytes = 0;
                        bDownloadInProgress = false;
                        bDownloadError = true;
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log("####  Download is complete FAILURE: " + sSourceURL + " " + fileSizeDownloadedTillNow);
                        }
                    }

                    if (fs != null)
                    {
                        fs.Close();
                    }

                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("## 3");
                    }
                }
                catch (System.Exception ex)
                {
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Exception " + ex.ToString());
                    }
                    idownloadedBytes = 0;
                    bDownloadInProgress = false;
                    bDownloadError = true;
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Download is complete FAILURE: " + sSourceURL + " ");
                    }
                }
            }
            else if (sSourceURL.StartsWith("file://"))
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("STARTING Download from FILESYstem : " + sSourceURL);
                }
                try
                {
                    bDownloadError = false;
                    File.Copy(ABUtility.GetFilepathWithoutProtocol(sSourceURL),
                              ABUtility.GetFilepathWithoutProtocol(sDestinationPath),
                              true);
                    idownloadedBytes = 0;
                    bDownloadInProgress = false;
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log(" Download Complete : " + sSourceURL);
                    }
                }
                catch (System.Exception ex)
                {
                    idownloadedBytes = 0;
                    bDownloadInProgress = false;
                    bDownloadError = true;
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Download error : " + ABUtility.GetFilepathWithoutProtocol(sSourceURL) + " : " + ex.ToString());
                    }
                }
            }
            else
            {
                idownloadedBytes = 0;
                bDownloadInProgress = false;
                bDownloadError = true;
                Debug.LogError("Download can not be started : " + sSourceURL);
            }

            // Blocks until the next DownloadABFileASync call sets the event; AutoResetEvent clears
            // itself, so each Set releases exactly one fetch.
            downloadSignal.WaitOne();
        }
    }

    #endregion UNITY CALLBACKS
}
