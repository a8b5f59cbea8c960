// Stand-in for Unity's Debug: messages go to GAME_DATA_DIR/log.txt, and to the console when GAME_LOG_CONSOLE=1.
using System;
using System.IO;

namespace UnityEngine
{
	public class Debug
	{
		static readonly object s_lock = new object();
		static StreamWriter s_writer;

		/// <summary>
		/// Fixed at false, unlike Unity, where it is true in the Editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static bool developerConsoleVisible { get; set; }

		public static void Log(object message) { Write("Log", message); }
		public static void Log(object message, Object context) { Write("Log", message); }
		public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
		public static void LogException(Exception exception) { Write("Exception", exception); }
		public static void LogException(Exception exception, Object context) { Write("Exception", exception); }
		public static void Assert(bool condition) { if (!condition) Write("Assert", "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write("Assert", message); }
		/// <summary>
		/// The Draw calls and Break do nothing here; in Unity the Draw calls show lines in the
		/// Scene view and Break pauses the Editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }

		static void Write(string level, object message)
		{
			string line = "[" + Time.frameCount + "] " + level + ": " + (message == null ? "Null" : message.ToString());
			lock (s_lock)
			{
				try
				{
					if (s_writer == null)
					{
						string dir = Application.persistentDataPath;
						s_writer = new StreamWriter(new FileStream(Path.Combine(dir, "log.txt"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
					}
					s_writer.WriteLine(line);
				}
				catch (IOException) { }
				if (Environment.GetEnvironmentVariable("GAME_LOG_CONSOLE") == "1") Console.Error.WriteLine(line);
			}
		}

		internal static void Reset()
		{
			lock (s_lock) { s_writer?.Dispose(); s_writer = null; }
		}
	}
}
