using UnityEngine;
using System.Collections.Generic;
using System.IO; 

/// <summary>
/// Per-bundle record of paths, version, download flags and ABSTATE. StartDownload changes the flags
/// and the state together, and callers poll Progress, HasError and STATE.
/// </summary>
public class AssetsBundleInfo
{
	private string m_bundleName 							= null;
	
	private bool m_isEssential 								= false;
	
	private eAssetBundleType m_assetBundleType				= 0;
	
	private WWW m_assetWWW									= null;
	
	private string m_sceneList								= null;
	
	private bool m_isABCachingNeeded 						= false;
	
	private bool m_isDownloadComplete						= false;
	
	private bool m_isDownloadInProgress						= false;
	
	private bool m_isCachedToDisk							= false;
	
	private int m_bundleVersion 							= -1;
	
	private string m_serverPath								= null;
	
	private string m_localPath								= null;

	private bool m_bError									= false;
	/*
	* Downloaded bytes : used in resuming downloads
	*/
	public long m_size 										= 0 ;
	
	/// <summary>
	/// Bytes already present in the local file. It is seeded from the file's length and grows with
	/// each chunk written, and Progress divides it by SIZE.
	/// </summary>
	public long m_DownloadByteCount = 0;
	private ABSTATE m_abState 								= ABSTATE.UNLOADED;
		
	
	

	public override string ToString()
	{
		string str = string.Empty + m_bundleName;
		str += "\nCaching Needed : " + m_isABCachingNeeded;
		str += "\nDownload status : " + m_isDownloadComplete;
		str += "\nDownload In Progress : " + m_isDownloadInProgress;
		str += "\nCached to disk : " + m_isCachedToDisk;
		str += "" + m_abState;
		return str;
	}
	
	public WWW AssetWWW
	{
		get
		{
			return m_assetWWW; 	
		}
		set
		{
			m_assetWWW = value;
		}
	}
	
	public bool IsABCachingNeeded
	{
		get
		{
			return m_isABCachingNeeded;
		}
		set
		{
			m_isABCachingNeeded = value;
		}
	}
	
	public bool IsDownloadComplete
	{
		get
		{
			return m_isDownloadComplete;
		}
		set
		{
			m_isDownloadComplete = value;
		}
	}
	
	public bool IsCachedToDisk
	{
		get
		{
			return m_isCachedToDisk;
		}
		set
		{
			m_isCachedToDisk = value;
		}
	}
	
	public int BundleVersion
	{
		get
		{
			return m_bundleVersion;
		}
		set
		{
			m_bundleVersion = value;
		}
	}
	
	public string BundleName
	{
		get
		{
			return m_bundleName;
		}
		set
		{
			m_bundleName = value;
		}
	}
	
	public eAssetBundleType BundleType
	{
		get
		{
			return m_assetBundleType;
		}
		set
		{
			m_assetBundleType = value;
		}
	}

	public bool IsEssential
	{
		get
		{
			return m_isEssential;
		}
		set
		{
			m_isEssential = value;
		}
	}
	
	public string SceneList
	{
		get
		{
			return m_sceneList;
		}
		set
		{
			m_sceneList = value;
		}
	}
	
	public string ServerPath
	{
		get
		{
			return m_serverPath;
		}
		set
		{
			
			m_serverPath = value;
			
		}
	}
	
	public string LocalPath
	{
		get
		{
			return m_localPath;
		}
		set
		{
			m_localPath = value;
		}
	}

	public ABSTATE STATE
	{
		get
		{
			return m_abState;
		}
		set
		{
			m_abState = value;
		}
	}

	public bool IsABDownloadInProgress
	{
		get
		{
			return m_isDownloadInProgress;
		}
		set
		{			
			m_isDownloadInProgress = value;
		}
	}
	/*
    * returns if any errors are there in WWW request. 
    */
	public bool HasError
	{
		get
		{
			return m_bError;
		}
		set
		{	
			m_bError = value;
		}
	}
	/*
	 * Returns the bundle's uncompressed size. It stores it in Prefs if version is same
	 */
	public long SIZE
	{
		get
		{
			// The cached size is used only when the stored version matches. For example, with
			// "ABVERSION_x" = 3 and m_bundleVersion 3, the value of "ABSIZE_x" is parsed; with any
			// other version the size stays 0.
			if(m_size == 0 && ABUtility.GetIntPlayerPrefs("ABVERSION_"+m_bundleName,0) == m_bundleVersion)
			{
				m_size = Globals.ConvertToLong(ABUtility.GetStringPlayerPrefs("ABSIZE_"+m_bundleName, "0"));
			}
			return m_size;
		}
		set
		{
			m_size = value;
			// Only a non-zero size is persisted, so setting 0 leaves the stored version and size
			// untouched.
			if(m_size != 0)
			{
				ABUtility.SetIntPlayerPrefs("ABVERSION_" + m_bundleName , m_bundleVersion);
				ABUtility.SetStringPlayerPrefs("ABSIZE_" + m_bundleName , m_size.ToString());
			}
		}
	}


	private float m_lastProgress = -1;
	private float m_tempProgress = -1;
	/*
	 * Returns the proportional Download percent of the Bundle.
	 */
	public float Progress
	{
		get
		{
			// This zero check reads the field directly, so a size kept only in prefs is not picked
			// up here until SIZE or GetServerABSize has loaded it.
			if(IsDownloadComplete || IsCachedToDisk)
			{
				m_tempProgress = 1;
			}
			else if(m_size == 0)
			{
				m_tempProgress = 0;	
			}
			else
			{
				m_tempProgress = (float)m_DownloadByteCount/SIZE;			
			}
			
			// The last 5% is reserved for caching and loading. For example, 500 of 1000 bytes
			// outside LOADED gives 0.5 × 0.95 = 0.475. A finished download that is not yet loaded
			// shows 0.95. CACHING with a WWW progress of 0.4 gives 0.95 + 0.02 = 0.97.
			if(m_abState == ABSTATE.CACHING && m_assetWWW != null)
			{
				m_tempProgress = 0.95f+0.05f*m_assetWWW.progress;
			}
			else if(m_abState != ABSTATE.LOADED)
			{
				m_tempProgress *= (0.95f);
			}

			m_tempProgress = Mathf.Clamp01(m_tempProgress);
		
			m_lastProgress = m_tempProgress;
						
			return m_lastProgress;
		}
	}

	/*
	 * Updates bundle LoadState after initial set up .
	 */
	public void UpdateStatus()
	{
		// If the Unity cache lacks this version, or the "AB_" pref disagrees with it, the state
		// comes from whether the type is registered as loaded. Otherwise a completed download
		// becomes DOWNLOAD_COMPLETED. In any other case the state is left as it was.
		if(Caching.IsVersionCached(m_localPath , m_bundleVersion) == false || ABUtility.GetIntPlayerPrefs("AB_" + m_bundleName) != m_bundleVersion)
		{
			if(AssetBundles.IsAlreadyLoaded(this))
			{
				m_abState = ABSTATE.LOADED;
			}
			else
			{
				m_abState = ABSTATE.UNLOADED;
			}
		}  
		else if (m_isDownloadComplete) 
		{
			m_abState = ABSTATE.DOWNLOAD_COMPLETED;
		}
	}

	/*
	 * Download bundle from remote host/from Local file system depending upon ServerPath string
	 */
	public void StartDownload()
	{
		// Runs synchronously: the HTTP requests and the copy loop block the caller until they
		// finish or throw. The branch is chosen by the server path's scheme prefix.
		m_isDownloadInProgress = true;
			
		
		if(m_serverPath.StartsWith("http://"))
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("STARTING Download from server : " + m_bundleName);
			}
			
			m_isDownloadComplete = false;
			
			m_bError 	= false;
										
			long ContentLength   			= 0;	
			int bufferSize					= 8192; 
			long existLen 					= 0 ;

			FileStream localStream;

			// Any existing local file is treated as a partial download. Its length becomes the
			// starting byte count, and it is opened for append instead of being truncated.
			if(File.Exists(m_localPath))
			{
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(m_localPath);
				existLen 					= fileInfo.Length;
				m_DownloadByteCount 		= existLen;
			}

			if(existLen > 0)
			{
				localStream = new FileStream(m_localPath ,FileMode.Append , FileAccess.Write , FileShare.ReadWrite);
			}
			else
			{
				localStream = new FileStream(m_localPath ,FileMode.Create , FileAccess.Write , FileShare.ReadWrite);	
			}
			
		
			// The first request is used to learn the full Content-Length, which is then compared
			// with the local length.
			try
			{
				System.Net.HttpWebRequest remoteReq			= (System.Net.HttpWebRequest) System.Net.WebRequest.Create(m_serverPath);
				System.Net.HttpWebResponse remoteResp 		= (System.Net.HttpWebResponse)remoteReq.GetResponse();
				System.IO.Stream remoteStream 				= remoteResp.GetResponseStream();
				ContentLength  = remoteResp.ContentLength;
				
				// Equal lengths mean the file is already whole. A local file longer than the
				// server's is deleted and recreated, and the body of this first response is
				// written from the start. A missing Content-Length is reported as -1, which also
				// takes that branch.
				if(ContentLength == existLen)
				{
					if(Debug.isDebugBuild)
					{
						Debug.Log("Download is complete : " + m_serverPath);
					}
					m_isDownloadComplete = true;
					m_abState = ABSTATE.DOWNLOAD_COMPLETED;
					m_isDownloadInProgress = false;
					remoteStream.Close();
					remoteResp.Close();
					localStream.Close();
					return;
				}
				else if(ContentLength < existLen)
				{
					if(Debug.isDebugBuild)
					{
						Debug.Log("Download is corrupted : " + m_serverPath);
					}
					m_DownloadByteCount = 0;
					existLen  = 0;
					localStream.Close();
					File.Delete(m_localPath);
					localStream = new FileStream(m_localPath ,FileMode.Create , FileAccess.Write , FileShare.ReadWrite);
				}
				else
				{
					// The local file is shorter, including when it is absent, where the range
					// starts at 0. The first response is dropped and a new request asks only for
					// bytes from existLen onward.
					if(Debug.isDebugBuild)
					{
						Debug.Log("Download is incomplete : " + existLen+ " : " + m_serverPath);
					}
					remoteStream.Close();
					remoteResp.Close();
					remoteReq = (System.Net.HttpWebRequest) System.Net.WebRequest.Create(m_serverPath);
					remoteReq.AddRange((int)existLen);
					remoteResp 		= (System.Net.HttpWebResponse)remoteReq.GetResponse();
					remoteStream 	= remoteResp.GetResponseStream();
				}
				
				int byteSize ;
				byte[] downBuffer = new byte[bufferSize];
				// Copies in 8 KB chunks and updates the byte counter after each write, so Progress
				// reflects the bytes written so far.
				while ((byteSize = remoteStream.Read(downBuffer,0,downBuffer.Length)) > 0)
				{
					localStream.Write(downBuffer,0,byteSize);
					m_DownloadByteCount += byteSize;
				}

				remoteStream.Close();
				remoteResp.Close();
				localStream.Close();

				if(Debug.isDebugBuild)
				{
					Debug.Log("Download is complete : " + m_serverPath);
				}
				m_isDownloadComplete = true;
				m_abState = ABSTATE.DOWNLOAD_COMPLETED;
				m_isDownloadInProgress = false;
			}
			catch(System.Exception e)
			{
				m_bError = true;
				m_abState		= ABSTATE.ERROR;
				m_isDownloadInProgress = false;
				
			
				if(Debug.isDebugBuild)
				{
					Debug.Log("Download error : " + m_serverPath + " : " + e.ToString());
				}
				
			}
		}

		else if(m_serverPath.StartsWith("file://"))
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("STARTING Download from FILESYstem : " + m_bundleName);
			}
			try
			{
				m_isDownloadComplete	= false;
				m_isDownloadInProgress	= true;
				m_bError				= false;
				
				// The protocol prefix is stripped from both paths, and the copy overwrites an
				// existing local file.
				File.Copy(ABUtility.GetFilepathWithoutProtocol(m_serverPath) , ABUtility.GetFilepathWithoutProtocol(m_localPath) , true);
				
				m_abState				= ABSTATE.DOWNLOAD_COMPLETED;
				m_isDownloadInProgress	= false;
				m_isDownloadComplete	= true;
				
				if(Debug.isDebugBuild)
				{
					Debug.Log(" Download Complete : " + m_bundleName);
				}
			}
			catch(System.Exception e)
			{	
				m_bError				= true;
				m_abState				= ABSTATE.ERROR;
				m_isDownloadInProgress	= false;
				if(Debug.isDebugBuild)
				{
					Debug.Log("Download error : " + m_serverPath + " : " + e.ToString());
				}
			}
		}
		
		else 
		{
			m_bError		= true;
			m_abState		= ABSTATE.ERROR;
										
			m_isDownloadInProgress = false;
				
			Debug.LogError("Download can not be started : " + m_bundleName);
		}
		
		// Clears the in-progress flag on every path through the method.
		m_isDownloadInProgress = false;
	}

	/*
	 * Updates the downloaded bytes from the localpath
	 */
	public void UpdateLocalABSize()
	{
		// Resyncs the byte count with the file on disk, for example before Progress is shown for a
		// partial download.
		if(File.Exists(m_localPath))
		{
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(m_localPath);
			m_DownloadByteCount 		= fileInfo.Length;
		}
	}

	/*
	 * Updates the size of Bundle from Server . 
	 * This api has been included for possible future use of WebRequest's HTTP Head method  in order to not use WWW class
	 */
	public long GetServerABSize()
	{
		// Looks the size up only when it is unknown, in this order: the prefs cached for this
		// version, then an HTTP HEAD request when resuming is enabled, otherwise a fixed 10000.
		// Assigning through SIZE also stores the result in prefs. If the HEAD request fails, the
		// size stays 0 and 0 is returned.
		if( m_size == 0 )
		{	
			if(ABUtility.GetIntPlayerPrefs("ABVERSION_" + m_bundleName,0) == m_bundleVersion)
			{
				m_size = Globals.ConvertToLong(ABUtility.GetStringPlayerPrefs("ABSIZE_" + m_bundleName, "0"));
			}
			else if( ABConfig.bEnableResumeFunctionality)
			{
				try
				{
					System.Net.WebRequest request 	= System.Net.WebRequest.Create (m_serverPath);
	               	request.Method 					= "HEAD";
	               	System.Net.WebResponse response = request.GetResponse();
					SIZE = response.ContentLength;
					response.Close();
	               	Debug.LogError("#### GetServerABSize " + m_bundleName + " : " + m_size);
				}
				catch(System.Exception e)
				{
					if(Debug.isDebugBuild)
					{
						Debug.Log("GetServerABSize Failed: " + m_bundleName + " : " + m_bundleVersion );
					}
					if(Debug.isDebugBuild)
					{
						Debug.Log("GetServerABSize Failed: " + e.ToString() );					
	               	}
				}	
			}
			else
			{
				SIZE = 10000;
			}
		}
		
		return m_size;
	}

	/*
	 * Updates the status , used while fresh downloading to check the state from after each StartDownLoad , whether it is 
	 * complete  or in progress .
	 */
	public void UpdateDownloadStatus()
	{
		// Marks the download complete only when the local file exists and its length equals the
		// known size. For example, a size of 1000 and a file of 1000 bytes is complete, while 999
		// bytes is not.
		if(File.Exists(m_localPath))
		{
			if(m_size == 0)
			{
				m_size = GetServerABSize();
			}
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(m_localPath);
			
			if(m_size == fileInfo.Length)
			{
				m_isDownloadComplete = true;
			}
			else
			{
				m_isDownloadComplete = false;
			}
		}
		else
		{
			m_isDownloadComplete = false;
		}
	}
}















/// <summary>
/// Static registry of loaded bundles, and the entry point for loading resources and triggering
/// selective bundle loads.
/// </summary>
public class AssetBundles {

	/// <summary>
	/// Keyed by lower-cased, trimmed resource path; LoadResource looks bundles up here.
	/// </summary>
	public static Dictionary<string , AssetBundle>  m_AssetMap   = new Dictionary<string,AssetBundle>();
	/// <summary>
	/// A null value marks a type whose bundle has been unloaded. The key is kept, and
	/// IsAlreadyLoaded treats such an entry as not loaded.
	/// </summary>
	public static Dictionary<eAssetBundleType , AssetBundle> m_assetBundles   = new Dictionary<eAssetBundleType, AssetBundle>();
	private static Dictionary<eAssetBundleType , string>  m_assetBundleType		= new Dictionary<eAssetBundleType,string>();

	/// <summary>
	/// Caches every enum value's name once, so GetAssetBundleType does not call ToString on each
	/// lookup.
	/// </summary>
	static AssetBundles()
	{	
		foreach(eAssetBundleType bundleType in System.Enum.GetValues(typeof(eAssetBundleType)))
		{			
			m_assetBundleType.Add(bundleType , bundleType.ToString());
		}
	}
	
	
	public static string GetAssetBundleType(eAssetBundleType a_assetBundleType)
	{
		if(m_assetBundleType.ContainsKey(a_assetBundleType))
		{
			return m_assetBundleType[a_assetBundleType];
		}
		return null;
	}
	
	/*
	 * Resource Access Variation thats gets redirected to AssetBundle based resource loader if ABConfig.buildFor is eAssetBundleType.PC_ONE_AB_PER_SCENE
	 * A null type sets the type of returned object to GameObject.
	 */
	public static Object LoadResource(string path)
	{
		return LoadResource(path , null , typeof(Object));
	}

	/// <summary>
	/// A null type means a GameObject is loaded.
	/// </summary>
	public static Object LoadResource(string path, System.Type type)
	{
		if(type == null)
		{
			return LoadResource(path , null , typeof(GameObject));
		}
		else
		{
			return LoadResource(path , null , type);
		}
	}

	/*
	 * AssetBundle based resource Access Variation.
	 */
	public static Object LoadResource(string path , AssetBundle ab ,  System.Type type)
	{
		if(ABConfig.buildFor == BUILDTYPE.BUILDTYPE_WITHAB)
		{
			// The key is lower-cased and trimmed, but LoadAsset receives the path only
			// lower-cased. A missing or null map entry falls back to Resources.Load.
			string key = path.ToLower().Trim();
			if (m_AssetMap.ContainsKey(key) && m_AssetMap[key] != null)
			{
				return m_AssetMap[key].LoadAsset(path.ToLower());
			}
			return Resources.Load(path , type);
		}
		else
		{
			return Resources.Load(path , type);
		}


	}
	
	public static AnimationClip LoadAnimClipFromAssetBunddle(string path , string clipname)
	{
		GameObject character  = (GameObject)LoadResource(path , null , typeof(GameObject));
		AnimationClip cachedClip = null;
		if(character != null)
		{
			// Returns the default clip of the Animation component on the loaded prefab; clipname
			// is not consulted.
			cachedClip = character.GetComponent<Animation>().clip;
		}
		return cachedClip;
	}
	
	/*
 	 * Returns  AssetBundle Reference from the previously loaded assetBundles Dictionary.
 	 */
	public static AssetBundle GetAssetBundleRef(eAssetBundleType a_abKey)
	{
		if(m_assetBundles.ContainsKey(a_abKey))
		{
			return m_assetBundles[a_abKey];
		}
		return null;
	}
	
	public static void UnloadAssetBundle(eAssetBundleType a_ABType)
	{
		// Iterates over a copy of the keys, because assigning to a dictionary entry while
		// enumerating the dictionary itself would invalidate the enumerator. Unload(true) also
		// destroys objects loaded from the bundle.
		List<eAssetBundleType> ABTypeList = new List<eAssetBundleType>(m_assetBundles.Keys);
		
		foreach( eAssetBundleType eABType in ABTypeList)
		{
			if(a_ABType == eABType && m_assetBundles[eABType] != null)
			{
				m_assetBundles[eABType].Unload(true);
				m_assetBundles[eABType] = null;
			}
		}
	}
	
	public static void UnloadAssetBundles()
	{
		// Unload(false) frees the bundle data but keeps objects already loaded from it. The
		// entries are not set to null, so IsAlreadyLoaded still reports these types as loaded.
		foreach(KeyValuePair<eAssetBundleType , AssetBundle> ABPair in m_assetBundles)
		{
			if(ABPair.Value != null)
			{
				ABPair.Value.Unload(false);
			}
		}
	}
	

	/// <summary>
	/// True only when the bundle's type has a non-null entry in m_assetBundles.
	/// </summary>
	public static bool IsAlreadyLoaded(AssetsBundleInfo a_assetBundle)
	{		
		if( m_assetBundles.ContainsKey(a_assetBundle.BundleType) && m_assetBundles[a_assetBundle.BundleType] != null)
		{
			return true;
		}
		return false;		
	}

	public static bool IsAlreadyLoaded(eAssetBundleType abtype)
	{		
		if( m_assetBundles.ContainsKey(abtype) && m_assetBundles[abtype] != null)
		{
			return true;
		}
		return false;		
	}

	/// <summary>
	/// Forwards to the LoadAssetBundles component on the scene object named "ABDownloadManager".
	/// Without bundle builds it does nothing.
	/// </summary>
	public static void LoadSelectiveAB(ref List<eAssetBundleType> a_ABTypeNeeded) // load allthe ABs with this enums in a_ABTypeNeeded
	{	
		if(ABConfig.buildFor == BUILDTYPE.BUILDTYPE_WITHAB)
		{
			LoadAssetBundles loadingFromServerManager =  GameObject.Find("ABDownloadManager").GetComponent<LoadAssetBundles>(); 
			loadingFromServerManager.LoadSelectiveAB(ref a_ABTypeNeeded);
		}
	}
	
	public static void LoadSelectiveABList(ref List<eAssetBundleType> a_ABTypeNeeded) // load allthe ABs with this enums in a_ABTypeNeeded
	{	
		if(ABConfig.buildFor == BUILDTYPE.BUILDTYPE_WITHAB)
		{
			LoadAssetBundles loadingFromServerManager =  GameObject.Find("ABDownloadManager").GetComponent<LoadAssetBundles>(); 
			loadingFromServerManager.LoadSelectiveABList(ref a_ABTypeNeeded);
		}
	}



	public static void UpdateAssetMap(AssetsBundleInfo _bundle , bool bUnload)
	{
		// The indexer adds or replaces the entry. The load path reads the bundle from the bundle's
		// WWW, so AssetWWW must be set before this is called.
		if(bUnload)
		{
			m_assetBundles[_bundle.BundleType] = null;
		}
		else
		{
			m_assetBundles[_bundle.BundleType] = _bundle.AssetWWW.assetBundle;
		}
	}
}
