/*
 * Shows a download screen that reads a version number from the server, fetches the matching data
 * asset bundle through Unity's cache, and then loads the "Menu3Dscene" level. Start picks sandbox
 * or live from the inspector flag and launches the LoadDataAsset coroutine on the shared
 * DownLoadAssetData singleton. Update polls that singleton every frame, and the singleton loads
 * the level once the bundle request finishes. The version last used is kept in PlayerPrefs under
 * "AssetBundleDataVersion".
 */
using UnityEngine;
using System.Collections;

using System;

public class AssetDataScreen : MonoBehaviour {

	#region Assets Download

	/// <summary>
	/// Lazily created singleton that holds the one bundle request; its state, including the
	/// downloaded flag, lives in a static field, so it is not tied to the screen object.
	/// </summary>
	class DownLoadAssetData 
	{		
		public static DownLoadAssetData Instance
		{
			get
			{
				if(m_objInstance == null)
				{
					m_objInstance = new DownLoadAssetData();
				}
				return m_objInstance;
			}

		}

		private DownLoadAssetData()
		{
			m_assetRequest = null;
			m_bIsDataAssetDownloaded = false;
			m_bIsSanboxTestingEnabled = true;
		}

		static DownLoadAssetData m_objInstance = null;

		WWW m_assetRequest;
		
		bool m_bIsDataAssetDownloaded;

		bool m_bIsSanboxTestingEnabled;

		public void SetEnvironment(bool bIsSanboxEnabled)
		{
			m_bIsSanboxTestingEnabled = bIsSanboxEnabled;
		}


		/// <summary>
		/// Coroutine that makes two requests: first the version text file, then, once a version has
		/// been read, the bundle "Data_&lt;version&gt;.unity3d" through LoadFromCacheOrDownload,
		/// which reuses a cached copy stored under the same version number. serververNo stays -1
		/// when the request errors or the text is not an integer, because Convert throws and the
		/// empty catch swallows it. Example: server text "7" with stored 5 saves 7 and fetches
		/// Data_7.unity3d; with stored 7 the else branch fetches the same file, normally from the
		/// cache.
		/// </summary>
		public IEnumerator LoadDataAsset()
		{
			int serververNo = -1;
			string url = string.Empty;
			if(m_bIsSanboxTestingEnabled)
			{
				url = "http://assets.example/Global/WRB/SANDBOX/dataversion.txt";
			}
			else
			{
				url = "http://assets.example/Global/WRB/LIVE/dataversion.txt";
			}

			WWW versionRequest = new WWW(url);

			//Getting version no. from server. Reading through unity api would throw exception if file not found. So handing that here.
			yield return versionRequest;

			// Returns 0 when the key has never been set.
			int versionNo = PlayerPrefs.GetInt("AssetBundleDataVersion");

			if(versionRequest.error ==null)
			{
				if(versionRequest.text!=null)
				{
					try
					{
						serververNo = Convert.ToInt32 (versionRequest.text);
					}
					catch(Exception)
					{
					}
				}
			}

			if(serververNo != versionNo)
			{

				// The level is loaded at once here and m_assetRequest stays null, so the per-frame
				// poll never triggers a second load.
				if(serververNo ==-1)
				{
					//if file not found on server ,that implies old version of app, so we need to move ahead with resource folder.
					//Or beta AB Testing won't work with exception handling
					loadlevel();
				}
				else
				{

					//Checking version no. from server.
					string assetbunddleName = "Data_"+serververNo+".unity3d";
					
					PlayerPrefs.SetInt("AssetBundleDataVersion", serververNo);
					
					if(m_bIsSanboxTestingEnabled)
					{
						url = "http://assets.example/Global/WRB/SANDBOX/" + assetbunddleName;
					}
					else
					{
						url = "http://assets.example/Global/WRB/LIVE/" + assetbunddleName;
					}
					//http://docs.unity3d.com/ScriptReference/WWW.LoadFromCacheOrDownload.html
					m_assetRequest = WWW.LoadFromCacheOrDownload(url,serververNo);

					yield return m_assetRequest;

					if(Debug.isDebugBuild)
						Debug.Log(m_assetRequest.error);
				}

			}
			else
			{
				string assetbunddleName = "Data_"+serververNo+".unity3d";
				
				PlayerPrefs.SetInt("AssetBundleDataVersion", serververNo);
				
				if(m_bIsSanboxTestingEnabled)
				{
					url = "http://assets.example/Global/WRB/SANDBOX/" + assetbunddleName;
				}
				else
				{
					url = "http://assets.example/Global/WRB/LIVE/" + assetbunddleName;
				}
				
				m_assetRequest = WWW.LoadFromCacheOrDownload(url,serververNo);
				
				yield return m_assetRequest;
				
				if(Debug.isDebugBuild)
					Debug.Log(m_assetRequest.error);
			}
		}
		
		
		public void updateDownlodestatus()
		{
			if(m_assetRequest != null)
			{
				if(m_assetRequest.error != null)
				{
				}
				
				// Update calls this every frame after the request finishes; the flag makes the
				// level load happen only once.
				if(m_assetRequest.isDone == true && !m_bIsDataAssetDownloaded)
				{
					loadlevel();
					m_bIsDataAssetDownloaded = true;
				}
				else
				{
				}
			}
			
		}
		
		public float  GetProgress()
		{
			if(m_assetRequest == null)
			{
				return 0.0f;
			}
			// Scales request progress from 0..1 to 0..99.99.
			return m_assetRequest.progress*99.99f;
		}
		
		void loadlevel()
		{
			Application.LoadLevel("Menu3Dscene");
		}
	}


	#endregion Assets Downlaod 
	

	private GUIStyle My_style;
	private Rect Area_text;
	
	public bool bIsSanboxTestingEnabled = true;
	private string txtToDisplay = "The game requires additional data (about 10KB) to run.\n" +
		" Please do not turn off your phone while download is in progress. \n"+
		"Downloading...";

	void  Start()
	{
		InitRects();

		// The environment must be set before the coroutine starts, because LoadDataAsset reads it
		// immediately to build the version URL.
		AssetDataScreen.DownLoadAssetData.Instance.SetEnvironment(bIsSanboxTestingEnabled);
		StartCoroutine(AssetDataScreen.DownLoadAssetData.Instance.LoadDataAsset());

	}

	void Update()
	{
		AssetDataScreen.DownLoadAssetData.Instance.updateDownlodestatus();
	}
	
	void InitRects()
	{
		Area_text = new Rect(0.1f*Screen.width,0.4f*Screen.height,0.8f*Screen.width,0.3f*Screen.height);
		
	}
}
