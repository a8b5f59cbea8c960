// The start: does the engine's part and no more. It loads the splash scene (build index 0), runs frames at a
// fixed step as fast as it can, and takes input as a device would give it, from typed lines on standard input
// (or a file given as the first argument): tap PATH, type PATH TEXT, key NAME, open ID, wait N, repeat N LINE, show, quit.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace Host
{
	public static class GameHost
	{
		public static Action<string> Print = System.Console.WriteLine;

		public static void Start()
		{
			Scenes.Print = s => Print(s);
			EngineHost.SceneLoader = Scenes.Load;
			EngineHost.PrefabLoader = Scenes.Prefab;
			EngineHost.AssetType = Scenes.AssetType;
			EngineHost.LoadScene(0);
			EngineHost.Frame();
			// The first focus after launch.
			EngineHost.Pause(false);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !EngineHost.QuitRequested; i++)
				EngineHost.Frame();
		}

		// Runs one typed command; returns false on quit.
		public static bool Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return true;
			// A tapped path may hold spaces (the game names objects "button 0").
			if (words[0] == "tap" && words.Length > 2)
				words = new[] { "tap", words[1] + " " + words[2] };
			switch (words[0])
			{
			case "quit":
				return false;
			case "wait":
				Frames(words.Length > 1 ? int.Parse(words[1]) : 1);
				break;
			case "repeat":
				// repeat N LINE: LINE's commands (split at ';') in turn, N times.
				for (int i = 0; words.Length > 2 && i < int.Parse(words[1]); i++)
					foreach (string command in words[2].Split(';'))
						if (!Execute(command))
							return false;
				break;
			case "key":
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				Frames(1);
				break;
			case "tap":
			case "type":
				GameObject target = words.Length > 1 ? EngineHost.FindExisting(words[1]) : null;
				if (target == null)
				{
					Print("no object at " + (words.Length > 1 ? words[1] : ""));
					break;
				}
				object done = words[0] == "tap" ? CallInput("Tap", target) : CallInput("Type", target, words.Length > 2 ? words[2] : "");
				if (!(done is bool) || !(bool)done)
					Print("no enabled control at " + words[1]);
				Frames(1);
				break;
			case "open":
				// The player opens a notification that has shown on the phone, by its id: pulling the tray down pauses
				// the game, the tap resumes it.
				MethodInfo open = Assembly.Load("Program").GetType("ZalreLia.PushNotification.RGPushNotification")?.GetMethod("OpenDelivered");
				int id;
				if (words.Length < 2 || !int.TryParse(words[1], out id) || open == null || !(bool)open.Invoke(null, new object[] { id }))
					Print("no delivered notification " + (words.Length > 1 ? words[1] : ""));
				else
				{
					EngineHost.Pause(true);
					EngineHost.Pause(false);
				}
				Frames(1);
				break;
			case "show":
				foreach (GameObject root in EngineHost.RootObjects())
					if (root != null && root.activeInHierarchy)
					{
						string text = (string)CallInput("Describe", root);
						if (!string.IsNullOrEmpty(text))
							Print(text.TrimEnd());
					}
				break;
			default:
				Print("unknown command: " + words[0]);
				break;
			}
			return true;
		}

		// The UI library's input lives in the game's assembly.
		// A handler that throws is logged, and the game goes on, as on the device.
		static object CallInput(string method, params object[] args)
		{
			Type input = Assembly.Load("Program").GetType("EZHostInput");
			object result = null;
			try
			{
				EngineHost.Deliver(() => result = input == null ? null : input.GetMethod(method).Invoke(null, args));
				return result;
			}
			catch (TargetInvocationException e)
			{
				UnityEngine.Debug.LogException(e.InnerException);
				return true;
			}
		}
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : System.Console.In;
			var lines = new BlockingCollection<string>();
			var reader = new Thread(() =>
			{
				string line;
				while ((line = input.ReadLine()) != null)
					lines.Add(line);
			});
			reader.IsBackground = true;
			reader.Start();
			GameHost.Start();
			while (!EngineHost.QuitRequested)
			{
				string line;
				if (lines.TryTake(out line))
				{
					if (!GameHost.Execute(line))
						break;
				}
				else
					EngineHost.Frame();
			}
			EngineHost.Quit();
			return 0;
		}
	}
}
