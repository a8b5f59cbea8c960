// Stand-in for the Unity engine's device and platform layer: screen, this machine's system info, Android/Java interop and handheld calls as inert no-ops, caching, profiler, Social, and WWW/asset bundles (file:// URLs read the file; other URLs go to GAME_NET_HOST on this machine, else no network).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }
	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }
	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

	public sealed class Screen
	{
		/// <summary>
		/// width, height and dpi can be set in this stub, unlike Unity's read-only ones, and they
		/// start at fixed values rather than the display's.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 320f;
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }

		/// <summary>
		/// Applies at once and ignores the refresh rate; Unity switches resolution after the
		/// current frame.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// This machine's values where they can be read; the graphics device is the headless null device.
	public sealed class SystemInfo
	{
		static string s_id;

		static string Read(string path) { try { return File.Exists(path) ? File.ReadAllText(path).Trim() : null; } catch { return null; } }

		public static int processorCount { get { return Environment.ProcessorCount; } }
		/// <summary>
		/// Counted in MB from the memory the .NET garbage collector may use, which can be lower
		/// than the physical RAM Unity reports, for example under a container limit.
		/// </summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceModel { get { return Read("/sys/devices/virtual/dmi/id/product_name") ?? RuntimeInformation.OSArchitecture + " PC"; } }

		public static string processorType
		{
			get
			{
				string info = Read("/proc/cpuinfo");
				string line = info?.Split('\n').FirstOrDefault(l => l.StartsWith("model name"));
				return line != null ? line.Substring(line.IndexOf(':') + 1).Trim() : RuntimeInformation.ProcessArchitecture.ToString();
			}
		}

		// Stable per machine: a hash of the machine id (or name).
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_id == null)
				{
					string seed = Read("/etc/machine-id") ?? Read("/var/lib/dbus/machine-id") ?? Environment.MachineName;
					using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
					{
						s_id = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(seed)).Select(b => b.ToString("x2")));
					}
				}
				return s_id;
			}
		}

		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "Unknown"; } }
		public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static int graphicsPixelFillrate { get { return -1; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static bool supportsShadows { get { return true; } }
		public static int supportsStencil { get { return 1; } }
		public static bool supportsVertexPrograms { get { return true; } }
		/// <summary>
		/// Every format is reported as supported in this stub; Unity asks the graphics device.
		/// </summary>
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
	}

	public sealed class Handheld
	{
		// The movie takes over the device: the app pauses and resumes when it ends, at the end of this frame.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { Engine.s_movie = true; return true; }
		/// <summary>
		/// Does nothing in this stub; on a handheld device Unity makes it vibrate.
		/// </summary>
		public static void Vibrate() { }
	}

	public struct LocationInfo
	{
		public float latitude { get; set; }
		public float longitude { get; set; }
	}

	// Java interop does nothing here: calls return the type's default, or an inert Java object stand-in.
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_class;

		public AndroidJavaObject(string className, params object[] args) { m_class = className ?? ""; }

		// The package's version name is the app's own version; everything else is an inert object or the default.
		static T Result<T>(string member)
		{
			if (typeof(T) == typeof(string) && member.EndsWith(".versionName")) return (T)(object)Application.version;
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member) : default(T);
		}

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(m_class + "." + methodName); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(m_class + "." + methodName); }
		public T Get<T>(string fieldName) { return Result<T>(m_class + "." + fieldName); }
		public void Set<T>(string fieldName, T val) { }
		public T GetStatic<T>(string fieldName) { return Result<T>(m_class + "." + fieldName); }
		public void SetStatic<T>(string fieldName, T val) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public delegate void AndroidJavaRunnable();

	public class AndroidJavaProxy
	{
		public readonly string javaInterface;
		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
		/// <summary>
		/// Returns null in this stub; Unity's base Invoke calls a C# method of the proxy with the
		/// same name and arguments.
		/// </summary>
		public virtual AndroidJavaObject Invoke(string methodName, object[] args) { return null; }
	}

	public sealed class AndroidJNIHelper
	{
		public static bool debug { get; set; }
	}

	public sealed class Caching
	{
		public static bool enabled { get; set; } = true;
		public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;
		public static long spaceOccupied { get { return 0; } }
		public static long spaceFree { get { return maximumAvailableDiskSpace - spaceOccupied; } }

		// Nothing is ever downloaded, so nothing is cached.
		public static bool IsVersionCached(string url, int version) { return false; }
		public static bool CleanCache() { return true; }
	}

	public sealed class Profiler
	{
		public static bool enabled { get; set; }
		public static void BeginSample(string name) { }
		public static void EndSample() { }
	}

	public sealed class Ping
	{
		readonly int m_frame = Time.frameCount;
		public Ping(string address) { ip = address; }
		public string ip { get; private set; }
		public bool isDone { get { return Time.frameCount > m_frame; } }
		/// <summary>
		/// Stays -1 even once isDone turns true on the next frame; Unity gives the round trip in
		/// milliseconds when the ping is done.
		/// </summary>
		public int time { get { return -1; } }
	}

	public sealed class AssetBundle : Object
	{
		// The bundle's contents can't be had: each asset comes as Resources gives it (the file under Resources, else a placeholder).
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public Object LoadAsset(string name, Type type) { return Resources.Load(name, type); }
		public void Unload(bool unloadAllLoadedObjects) { }
		/// <summary>
		/// Any existing file counts as a bundle in this stub, named after the file; Unity returns
		/// null for a file that is not a valid bundle.
		/// </summary>
		public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null; }
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// A file:// URL reads the file at once. Any other URL keeps its path and query and goes over HTTP to GAME_NET_HOST
	// (an address on this machine, never another) when that is set; else it ends after a frame with a "no network" error.
	public class WWW : IDisposable
	{
		static readonly System.Net.Http.HttpClient s_http = new System.Net.Http.HttpClient();
		readonly int m_frame;
		readonly bool m_local;
		string m_error;
		byte[] m_bytes = new byte[0];
		volatile bool m_pending;
		AssetBundle m_bundle;

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }
		public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
		/// <summary>
		/// The headers are dropped in this stub; Unity sends them with the request.
		/// </summary>
		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, (Dictionary<string, string>)null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url ?? "";
			m_frame = Time.frameCount;
			if (this.url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				m_local = true;
				string path = Uri.UnescapeDataString(this.url.Substring(7));
				if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
				if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
				else m_error = "Couldn't open file " + path;
			}
			else if (Uri.TryCreate(Environment.GetEnvironmentVariable("GAME_NET_HOST"), UriKind.Absolute, out Uri host) && host.IsLoopback && Uri.TryCreate(this.url, UriKind.Absolute, out Uri to))
			{
				m_pending = true;
				var request = new System.Net.Http.HttpRequestMessage(postData == null ? System.Net.Http.HttpMethod.Get : System.Net.Http.HttpMethod.Post, host.GetLeftPart(UriPartial.Authority) + to.PathAndQuery);
				if (postData != null)
				{
					request.Content = new System.Net.Http.ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", headers != null && headers.TryGetValue("Content-Type", out string type) ? type : "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var h in headers) if (h.Key != "Content-Type") request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				System.Threading.Tasks.Task.Run(async () =>
				{
					try
					{
						using (var answer = await s_http.SendAsync(request))
						{
							m_bytes = await answer.Content.ReadAsByteArrayAsync();
							if (!answer.IsSuccessStatusCode) m_error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
						}
					}
					catch (Exception e) { m_error = "Cannot connect to destination host (" + e.Message + ")"; }
					m_pending = false;
				});
			}
			else
			{
				m_error = "Cannot connect to destination host (no network)";
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return m_local || (!m_pending && Time.frameCount > m_frame); } }
		/// <summary>
		/// Only 0 or 1 in this stub; Unity reports partial progress while a download runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_bytes) : ""; } }
		public string data { get { return text; } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				if (!t.LoadImage(bytes)) t.Resize(8, 8);
				return t;
			}
		}

		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false, AudioType.UNKNOWN); }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.UNKNOWN); }
		/// <summary>
		/// audioType is ignored in this stub and the bytes only go through AudioClip.FromWav; when
		/// that gives null the clip is empty (0 samples, mono, 44100 Hz), where Unity decodes the
		/// type it is told.
		/// </summary>
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return AudioClip.FromWav(Path.GetFileNameWithoutExtension(url), bytes) ?? AudioClip.Create(Path.GetFileNameWithoutExtension(url), 0, 1, 44100, stream); }

		public AssetBundle assetBundle
		{
			get
			{
				// Any finished download without an error gives a bundle in this stub, whatever the
				// bytes hold; Unity gives null when the data is not a bundle.
				if (m_bundle == null && isDone && m_error == null) m_bundle = new AssetBundle { name = Path.GetFileName(url) };
				return m_bundle;
			}
		}

		/// <summary>
		/// version and crc are ignored and nothing is cached in this stub; Unity keeps the bundle
		/// in its cache and checks the crc.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
		public void Dispose() { }
	}

	// Without a social platform sign-in fails; a platform stand-in (Google Play Games) plugs in through Social.Active.
	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public string userName { get { return ""; } }
			public string id { get { return "0"; } }
			public bool isFriend { get { return false; } }
			public UserState state { get { return UserState.Offline; } }
			public Texture2D image { get { return null; } }
			public bool authenticated { get { return false; } }
			public bool underage { get { return false; } }
			public IUserProfile[] friends { get { return new IUserProfile[0]; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
			public void Authenticate(Action<bool, string> callback) { if (callback != null) callback(false, "No social platform"); }
			public void LoadFriends(Action<bool> callback) { if (callback != null) callback(false); }
		}

		sealed class NoPlatform : ISocialPlatform
		{
			readonly ILocalUser m_user = new LocalUser();
			public ILocalUser localUser { get { return m_user; } }
			public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
			public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
			public void ShowAchievementsUI() { }
			public void ShowLeaderboardUI() { }
		}

		public static ISocialPlatform Active { get; set; } = new NoPlatform();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum UserState { Online = 0, OnlineAndAway = 1, OnlineAndBusy = 2, Offline = 3, Playing = 4 }

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		bool underage { get; }
		IUserProfile[] friends { get; }
		void Authenticate(Action<bool> callback);
		void Authenticate(Action<bool, string> callback);
		void LoadFriends(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}
