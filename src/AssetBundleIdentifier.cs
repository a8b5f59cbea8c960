using UnityEngine;
using System.Collections.Generic;

public static class AssetBundleIdentifier 
{
	private static List< eAssetBundleType > m_neededAbType = new List<eAssetBundleType>();
	private static eBundleIdentifier lastId = eBundleIdentifier.COUNT;
	public static VoidDelegate m_voidDelegate = null; 

	public delegate void VoidDelegate(); 

	/// <summary>
	/// Set bundle for the current scene to run.,
	/// - Dispose(false) assetbundles which are not required in the given scene any more.
	/// - Load new assetbundles which are required for the given the scene.
	/// </summary>
	/// <param name="a_bundleIdentifier"> given scene Identifire , it remains constant in project.</param>
	public static void SetBundleIdentifier( eBundleIdentifier a_bundleIdentifier , VoidDelegate a_delegate = null ) 
	{

		// Builds without asset bundles skip all loading, but the callback still runs at once so
		// callers always get their completion.
		if( ABConfig.buildFor == BUILDTYPE.BUILDTYPE_WITHOUTAB )
		{
			if( a_delegate != null )
				a_delegate();
			return;
		}
		// Asking for the scene already set is a no-op, and the new delegate is dropped, not
		// stored.
		if( lastId == a_bundleIdentifier )
		{
			return;
		}
	
		// The id is recorded before loading starts, so a repeat call during the load is ignored.
		lastId = a_bundleIdentifier;

		// Cleared first so a callback from an earlier scene is never carried over to this one.
		m_voidDelegate = null;
		if( a_delegate != null )
			m_voidDelegate = a_delegate;

		switch( a_bundleIdentifier )
		{
		                    case eBundleIdentifier.LOADING_SCENE:
		                            LoadingScene();
		                    break;
		                    case eBundleIdentifier.LOADING_SCENE_GAME:
		                            LoadingSceneGame();
		                    break;
		                    // Any unlisted identifier loads the same bundle set as the game scene.
		                    default:
		                            LoadingSceneGame();
		                    break;
		}
	}

	/// <summary>
	/// Rebuilds the needed list from empty each time; the list is shared and passed by ref to the
	/// loader.
	/// </summary>
	private static void ConfigureNeededABType()
	{
		m_neededAbType.Clear();
	}

	private static void LoadingScene()
	{
		ConfigureNeededABType();
		AssetBundles.LoadSelectiveAB( ref m_neededAbType );		
	}

	private static void LoadingSceneGame()
	{
		ConfigureNeededABType();
		AssetBundles.LoadSelectiveAB( ref m_neededAbType );		
	}

	private static void LoadingDLCPack1()
	{
		ConfigureDLCPack1();
		AssetBundles.LoadSelectiveAB( ref m_neededAbType );		
	}

	private static void LoadingDLCPack2()
	{
		ConfigureDLCPack2();
		AssetBundles.LoadSelectiveAB( ref m_neededAbType );		
	}

	private static void ConfigureDLCPack1()
	{
		m_neededAbType.Clear ();
    }
 
	private static void ConfigureDLCPack2()
	{
		m_neededAbType.Clear ();
}
}
