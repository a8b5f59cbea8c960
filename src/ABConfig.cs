/*
 * Global static settings for asset-bundle loading, downloads, progress display, native video names
 * and network timeouts; every field is public and mutable, so any code can change it at run time.
 */
using UnityEngine;

public static class ABConfig
{
	public static PLATFORM platform = PLATFORM.PLATFORM_EDITOR;
	public static bool bUseCachedAB = true;
	public static bool bUseGPUSpecificAB = false;
	public static bool bEnableDispose = true;
	public static bool bEnableResumeFunctionality = false;
	public static float fAutoRetryTime = 1.5f;
	public static string NetCheckWebAddress = "http://www.google.com";
	public static bool ShowRealProgress = false;
	public static bool ShowProgressBar = false;
	/// <summary>
	/// When left at BUILDTYPE_WITHOUTAB, AssetBundleIdentifier.SetBundleIdentifier loads nothing
	/// and runs its callback at once.
	/// </summary>
	public static BUILDTYPE buildFor = BUILDTYPE.BUILDTYPE_WITHOUTAB;
	/// <summary>
	/// 1024 * 1024 = 1,048,576.
	/// </summary>
	public static int DownloadBufferSize = 1024 * 1024;

	public static string NativeVideoName = "rgvideo";
	public static string NonNativeVideoName = "game_video.mp4";

	public static int NetworkTimeout = 20000;
}
