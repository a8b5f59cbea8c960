/*
 * Drives asset-bundle start-up as a state machine: SetState runs each state's one-time entry
 * action, and Update polls the current state each frame to move on. From START it decides, from a
 * stored XML version and a file under persistentDataPath, whether a usable local bundle-version
 * XML exists. It then either downloads that XML through ABTextFileCreator or parses the local copy
 * into m_localABList and compares versions. Actual bundle loading is handed to the
 * LoadAssetBundles component on the same GameObject. Initialize must run first, since it fetches
 * that component and builds the paths every state relies on.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class ABDownloadManager : MonoBehaviour 
{
    /// <summary>
    /// MAX is the idle state. Neither SetState nor Update has a case for it, so entering MAX stops
    /// all per-frame work.
    /// </summary>
    public enum ABDM_STATE
    {
        START, CHECK_FOR_UPDATE, DOWNLOAD_XML_INSTANT, DOWNLOAD_XML_LATER,
        LOAD_AB, LOAD_AB_INTERMEDIATE, ERROR, MAX
    }

    /// <summary>
    /// Starts at MAX so Update does nothing until Initialize moves the machine to START.
    /// </summary>
    private ABDM_STATE m_currentState = ABDM_STATE.MAX;
    private bool m_isInitialized = false;
    /// <summary>
    /// Cleared only after a freshly downloaded XML is saved in DOWNLOAD_XML_INSTANT. From then on
    /// CompareLocalVersions goes straight to loading, so a version mismatch cannot loop between
    /// download and compare.
    /// </summary>
    private bool m_needToUpdateLocalXML = true;
    [HideInInspector]
    public bool m_hasLocalFile;
    [HideInInspector]
    public bool m_ABListIsUpdated;
    /// <summary>
    /// GenerateABList runs on every CHECK_FOR_UPDATE entry, so this flag limits the cleanup
    /// coroutine to one start per instance.
    /// </summary>
    private bool bDeleteABCalled = false;
    //XML Parse Variables
    private string m_AB_XML_LocalDir;
    private string m_AB_XML_FileName;
    private string m_AB_XML_URL;
    //AssetBundle List
    public List<AssetsBundleInfo> m_localABList;
    /// <summary>
    /// Filled by AddDownloadDLC with one entry per matching bundle, so a type can appear more than
    /// once.
    /// </summary>
    public List<eAssetBundleType> m_interABDloadList;
    private ABTextFileCreator m_fileCreator;
    private LoadAssetBundles m_loadAssetBundle;

    /// <summary>
    /// Entry actions run synchronously and may call SetState again. For example, entering
    /// CHECK_FOR_UPDATE runs CompareLocalVersions, which can move to LOAD_AB or
    /// DOWNLOAD_XML_INSTANT before this call returns.
    /// </summary>
    public void SetState(ABDM_STATE a_state)
    {
        m_currentState = a_state;
        switch (m_currentState)
        {
            case ABDM_STATE.START:
            {
                // The loader is put into VERIFYING first; CheckForLocalXML then sets
                // m_hasLocalFile, which Update reads on the next frame.
                m_loadAssetBundle.SetState(LOADABSTATE.VERIFYING);
                CheckForLocalXML();
                break;
            }
            case ABDM_STATE.CHECK_FOR_UPDATE:
            {
                GenerateABList();
                CompareLocalVersions();
                break;
            }
            // Both download states start the same request. Only Update treats them differently:
            // INSTANT makes errors fatal, while LATER just goes idle.
            case ABDM_STATE.DOWNLOAD_XML_INSTANT:
            {
                DownloadABXml();
                break;
            }
            case ABDM_STATE.DOWNLOAD_XML_LATER:
            {
                DownloadABXml();
                break;
            }
            case ABDM_STATE.LOAD_AB:
            {
                // InterABLoad must be set before LoadAB, because it selects normal or intermediate
                // loading for that call.
                m_loadAssetBundle.InterABLoad = false;
                m_loadAssetBundle.LoadAB();
                break;
            }
            case ABDM_STATE.LOAD_AB_INTERMEDIATE:
            {
                m_loadAssetBundle.InterABLoad = true;
                m_loadAssetBundle.LoadAB();
                break;
            }
            default:
                break;
        }
    }

    /// <summary>
    /// CHECK_FOR_UPDATE has no per-frame work, because its entry action already chose the next
    /// state.
    /// </summary>
    private void Update()
    {
        switch (m_currentState)
        {
            case ABDM_STATE.START:
            {
                if (m_hasLocalFile)
                    SetState(ABDM_STATE.CHECK_FOR_UPDATE);
                else
                    SetState(ABDM_STATE.DOWNLOAD_XML_INSTANT);
                break;
            }
            case ABDM_STATE.CHECK_FOR_UPDATE:
            {
                break;
            }
            case ABDM_STATE.DOWNLOAD_XML_INSTANT:
            {
                // A null creator means no request was started, which is handled as an error.
                if(m_fileCreator != null)
                {
                    if (!string.IsNullOrEmpty(m_fileCreator.ErrorStatus()))
                    {
                        // If the loader is already in ERROR, the machine stays in this state and
                        // returns each frame without changing anything.
                        if (m_loadAssetBundle.GetCurrentState() != LOADABSTATE.ERROR)
                        {
                            if (Debug.isDebugBuild) Debug.Log("File ERROR" + m_fileCreator.ErrorStatus() + m_fileCreator.GetURL());
                            m_loadAssetBundle.SetState(LOADABSTATE.ERROR);
                            SetState(ABDM_STATE.ERROR);
                        }
                        return;
                    }
                    if (m_fileCreator.IsDoneStatus())
                    {
                        if (Debug.isDebugBuild) Debug.Log("File Completed");

                        // Returns false when the downloaded text does not parse as XML; that case
                        // becomes a fatal error.
                        if (m_fileCreator.CreateAndSaveXMLResource())
                        {
                            // Clearing this flag means the next version comparison loads bundles
                            // instead of deleting and fetching the XML again.
                            m_needToUpdateLocalXML = false;
                            m_fileCreator = null;

                            // The saved file now exists, so the CHECK_FOR_UPDATE entry will parse
                            // it into m_localABList.
                            if (!m_hasLocalFile)
                                m_hasLocalFile = true;

                            SetState(ABDM_STATE.CHECK_FOR_UPDATE);
                        }
                        else
                        {
                            m_loadAssetBundle.SetState(LOADABSTATE.ERROR);
                            SetState(ABDM_STATE.ERROR);
                        }
                    }
                }
                else
                {
                    if (Debug.isDebugBuild) Debug.Log("File ERROR ");
                    m_loadAssetBundle.SetState(LOADABSTATE.ERROR);
                    SetState(ABDM_STATE.ERROR);
                }
                break;
            }
            case ABDM_STATE.DOWNLOAD_XML_LATER:
            {
                if (m_fileCreator != null)
                {
                    // Background refresh: failure and success both end in MAX, and the save result
                    // is not checked.
                    if (!string.IsNullOrEmpty(m_fileCreator.ErrorStatus()))
                    {
                        SetState(ABDM_STATE.MAX);
                        return;
                    }
                    if (m_fileCreator.IsDoneStatus())
                    {
                        m_fileCreator.CreateAndSaveXMLResource();
                        if (Debug.isDebugBuild) Debug.Log("Downloaded ABVersion XML in BG");
                        SetState(ABDM_STATE.MAX);
                    }
                }
                break;
            }
            default:
                break;
        }
    }

    /// <summary>
    /// Repeated calls do nothing. The object is kept across scene loads so the download state
    /// survives scene changes.
    /// </summary>
    public void Initialize()
    {
        if (m_isInitialized)
            return;

        m_loadAssetBundle = GetComponent<LoadAssetBundles>();
        m_loadAssetBundle.Init();
        GameObject.DontDestroyOnLoad(gameObject);
        m_currentState = ABDM_STATE.START;

        if (Debug.isDebugBuild) Debug.Log((" m_loadAssetBundle.BasePath " + m_loadAssetBundle.BasePath));

        // The URL becomes BasePath + "xmlDefinitions/" + XmlVersion + "/AssetsVersions.xml". For
        // example, version "3" gives ".../xmlDefinitions/3/AssetsVersions.xml". The file name
        // starts with a slash, so joining it to the directory also yields a valid path.
        string basePath = m_loadAssetBundle.BasePath + "xmlDefinitions/" + m_loadAssetBundle.XmlVersion;
        m_AB_XML_LocalDir = UnityEngine.Application.persistentDataPath + "/AssetsVersions";
        m_AB_XML_FileName = "/AssetsVersions.xml";
        m_AB_XML_URL = basePath + m_AB_XML_FileName;

        // Builds without bundles skip the machine entirely and report loading complete at once.
        if (ABConfig.buildFor == BUILDTYPE.BUILDTYPE_WITHOUTAB)
        {
            SetState(ABDM_STATE.MAX);
            m_loadAssetBundle.SetCompleted();
        }
        else
            SetState(ABDM_STATE.START);
    }

    /// <summary>
    /// The cache clean runs when the stored marker differs from the device build version; the
    /// marker is then written from Utility.GetAPKVersion.
    /// </summary>
    private void CheckForLocalXML()
    {
        //Clear cache one time for latest build... as it was causing some issues
        if (m_loadAssetBundle.ClearCacheOneTimeForVersion && ABUtility.GetStringPlayerPrefs("ClearCacheOneTimeForVersion", string.Empty) != ZalreLia.Utilities.DeviceInfoManager.GetBuildVersion())
        {
            Caching.CleanCache();
            ABUtility.SetStringPlayerPrefs("ClearCacheOneTimeForVersion", Utility.GetAPKVersion());
            if (File.Exists(m_AB_XML_LocalDir + m_AB_XML_FileName))
                File.Delete(m_AB_XML_LocalDir + m_AB_XML_FileName);
        }
        // The file name is also the PlayerPrefs key that ABTextFileCreator writes with the saved
        // XML's version. A mismatch means the saved file belongs to another version, so it is
        // deleted and must be downloaded.
        if (ABUtility.GetStringPlayerPrefs(m_AB_XML_FileName, string.Empty) != m_loadAssetBundle.XmlVersion)
        {
            if (File.Exists(m_AB_XML_LocalDir + m_AB_XML_FileName))
            {
                if (Debug.isDebugBuild) Debug.Log("############################################ " + ABUtility.GetStringPlayerPrefs(m_AB_XML_FileName, string.Empty));
                File.Delete(m_AB_XML_LocalDir + m_AB_XML_FileName);
            }
            // Reset the ABVideoPlayed flag if we need to download a new XML file
            ABUtility.SetIntPlayerPrefs("ABVideoPlayed", 0);
            m_hasLocalFile = false;
        }
        else
        {
            // When the versions match, only the file's presence decides whether a download is
            // needed.
            if (!File.Exists(m_AB_XML_LocalDir + m_AB_XML_FileName))
                m_hasLocalFile = false;
            else
                m_hasLocalFile = true;
        }
    }

    /// <summary>
    /// Any earlier creator is dropped and replaced. The new WWW request starts as soon as
    /// InitilizeDownload runs.
    /// </summary>
    private void DownloadABXml()
    {
        if (m_fileCreator != null)
        {
            m_fileCreator = null;
        }
        
        m_fileCreator = new ABTextFileCreator();
        m_fileCreator.InitilizeDownload(m_AB_XML_LocalDir, m_AB_XML_FileName, m_AB_XML_URL, m_loadAssetBundle.XmlVersion);
    }

    /// <summary>
    /// During bundle loading this restarts the loader's download. In any other state, including
    /// ERROR, it fetches the XML again as a blocking INSTANT download.
    /// </summary>
    public void RetryDownload()
    {
        if (m_currentState == ABDM_STATE.LOAD_AB || m_currentState == ABDM_STATE.LOAD_AB_INTERMEDIATE)
        {
            m_loadAssetBundle.RestartDownload();
        }
        else
        {
            SetState(ABDM_STATE.DOWNLOAD_XML_INSTANT);
        }
    }

    public void CancelDownload()
    {
        m_loadAssetBundle.CancelDownload();
        SetState(ABDM_STATE.MAX);
    }

    /// <summary>
    /// Rebuilt from scratch on each check. The list stays empty when there is no local file, which
    /// CompareLocalVersions treats as nothing to download.
    /// </summary>
    private void GenerateABList()
    {
        if (m_localABList != null)
        {
            m_localABList.Clear();
            m_localABList = null;
        }
        m_localABList = new List<AssetsBundleInfo>();

        if (m_hasLocalFile)
        {
            AssetBundleXmlReader m_assetBundleXmlReader = new AssetBundleXmlReader("AssetsVersions/AssetsVersions", ABXMLReaderBase.eParserType.LOCAL_DATA, false);
            m_assetBundleXmlReader.FillAllABData(ref m_localABList);
            for (int i = 0; i < m_localABList.Count; ++i)
            {
                m_localABList[i].LocalPath = m_loadAssetBundle.GetlocalAssetbundlePath(m_localABList[i]);
                m_localABList[i].ServerPath = m_loadAssetBundle.GetServerAssetbundlePath(m_localABList[i]);
                // IsCachedToDisk is simply the inverse of the loader's IsDownloadNeeded for the
                // same entry.
                m_localABList[i].IsCachedToDisk = !m_loadAssetBundle.IsDownloadNeeded(m_localABList[i]);

                if (ABConfig.bEnableResumeFunctionality)
                    m_localABList[i].UpdateLocalABSize();
                m_localABList[i].GetServerABSize();
            }
        }
        //using cached asset bundle then we need to delete previously cached beforehand
        if (ABConfig.bUseCachedAB && !bDeleteABCalled)
        {
            bDeleteABCalled = true;
            StartCoroutine(DeletePreviousAssetBundles());
        }
    }

    //you need to delete the cached files, 
    //when cache is not useful anymore in order that the end-user has not 
    //some unused data in the current cache folder.
    //If we didn't do this then will never ever be able to delete AB
    private IEnumerator DeletePreviousAssetBundles()
    {
        // For each bundle, walks older versions from BundleVersion-1 down to 1. For example,
        // version 3 queries versions 2 then 1, and version 1 queries none. Each cache request is
        // awaited before the next one starts. With resume enabled, the name carries a "_j" version
        // suffix.
        string abpath = string.Empty;
        for (int i = 0; i < m_localABList.Count; i++)
        {
            for (int j = m_localABList[i].BundleVersion - 1; j > 0; j--)
            {
                if (ABConfig.bEnableResumeFunctionality)
                    abpath = @"http://www.test.com/" + m_localABList[i].BundleName + "_" + j + ".unity3d";
                else
                    abpath = @"http://www.test.com/" + m_localABList[i].BundleName + ".unity3d";
                WWW www = WWW.LoadFromCacheOrDownload(abpath, j, 1);
                yield return www;
                if (www.isDone && !string.IsNullOrEmpty(www.error))
                {
                    if(Debug.isDebugBuild) Debug.Log("Asset bundle deleted " + name);
                }
                // Each request is disposed inside the loop so only one is held at a time.
                www.Dispose();
                www = null;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Stops at the first bundle that needs downloading. If the XML has not yet been refreshed this
    /// run, it deletes the local XML and re-downloads it. Otherwise, or when nothing is needed or
    /// the list is empty, it marks the list updated and loads.
    /// </summary>
    void CompareLocalVersions()
    {
        bool bNeedDownload = false;
        if (m_localABList.Count > 0)
        {
            for (int i = 0; i < m_localABList.Count; ++i)
            {
                if (m_loadAssetBundle.IsDownloadNeeded(m_localABList[i]))
                {
                    bNeedDownload = true;
                    if (m_needToUpdateLocalXML)
                    {
                        m_ABListIsUpdated = false;
                        if (Debug.isDebugBuild) Debug.Log("#### Need to update XML");
                        File.Delete(m_AB_XML_LocalDir + m_AB_XML_FileName);
                    }
                    break;
                }
            }
        }
        if (bNeedDownload)
        {
            if (m_needToUpdateLocalXML)
            {
                SetState(ABDM_STATE.DOWNLOAD_XML_INSTANT);
            }
            else
            {
                m_ABListIsUpdated = true;
                SetState(ABDM_STATE.LOAD_AB);
            }
        }
        else
        {
            m_ABListIsUpdated = true;
            SetState(ABDM_STATE.LOAD_AB);
        }
    }

    public void DownloadDLCs()
    {
        // ShowRealProgress is set before the state change, because LOAD_AB_INTERMEDIATE starts
        // loading immediately.
        ABConfig.ShowRealProgress = true;
        //Load AB's in intermediate state && Only DLC AB's added
        SetState(ABDM_STATE.LOAD_AB_INTERMEDIATE);
        if (Debug.isDebugBuild) Debug.Log("Downloading DLCs");
    }

    public void ClearDownloadDLCs()
    {
        if (m_interABDloadList != null)
            m_interABDloadList.Clear();
    }

    // Adds only DLC - Not intended for Intermediate AB's
    public void AddDownloadDLC(eAssetBundleType a_type)
    {
        if (m_interABDloadList == null)
            m_interABDloadList = new List<eAssetBundleType>();
        if (m_localABList != null)
        {
            if (m_localABList.Count > 0)
            {
                for (int i = 0; i < m_localABList.Count; i++)
                {
                    if (m_localABList[i].BundleType == a_type)
                        m_interABDloadList.Add(a_type);
                }
            }
        }
    }

    /// <summary>
    /// Returns false when no DLC has ever been added, because the list is still null.
    /// </summary>
    public bool isDLCInDownlodList(eAssetBundleType a_type) 
    {
        if (m_interABDloadList != null && m_interABDloadList.Contains(a_type))
            return true;
        else
            return false;
    }
    /// <summary>
    /// We can download the required assets from download manager
    /// Creating this method so as to populate the asset bundlelist so as to download it
    /// </summary>
    public void CheckAndAddToList(List<eAssetBundleType> a_ABList, eAssetBundleType a_type)
    {
        // Same filter as AddDownloadDLC, but it appends to the caller's list. That list must be
        // non-null whenever a matching bundle exists.
        if (m_localABList != null)
        {
            if (m_localABList.Count > 0)
            {
                for (int i = 0; i < m_localABList.Count; i++)
                {
                    if (m_localABList[i].BundleType == a_type)
                        a_ABList.Add(a_type);
                }
            }
        }
    }

}
