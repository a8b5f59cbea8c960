// Stand-in for Unity's Application and SceneManagement.SceneManager/Scene: data folders from settings, the platform, quitting and scene loading through the host.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Platform, language and editor state are fixed values, so the game always sees an English
	/// Android player outside the editor. Data folders are created when first read. OpenURL only
	/// logs the address, whereas Unity opens it.
	/// </summary>
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7,
		IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WP8Player = 21, TizenPlayer = 23
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French,
		German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
		Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown, Hungarian = 18
	}

	public class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		// Reachable only where GAME_NET_HOST points the network requests.
		public static NetworkReachability internetReachability { get { return Environment.GetEnvironmentVariable("GAME_NET_HOST") == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "5.6.0f3"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string persistentDataPath { get { return Folder(Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string d && d.Length > 0 ? d : "run-data"); } }
		public static string temporaryCachePath { get { return Folder(Path.Combine(persistentDataPath, "cache")); } }

		public static string loadedLevelName { get { return Engine.SceneName; } }
		public static int loadedLevel { get { return Engine.SceneIndex; } }

		public static void LoadLevel(string name) { Engine.RequestLoad(name, -1); }
		public static void LoadLevel(int index) { Engine.RequestLoad(null, index); }
		public static void Quit() { EngineHost.QuitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("[engine] Application.OpenURL: " + url); }

		static string Folder(string path)
		{
			string full = Path.GetFullPath(path);
			Directory.CreateDirectory(full);
			return full;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get { return Engine.SceneName; } }
		public int buildIndex { get { return Engine.SceneIndex; } }
		public bool isLoaded { get { return true; } }
	}

	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public class SceneManager
	{
		/// <summary>
		/// Every Scene value reads the host's current scene, whichever instance is held.
		/// </summary>
		public static Scene GetActiveScene() { return new Scene(); }
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName, -1); }
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(null, sceneBuildIndex); }
	}
}
