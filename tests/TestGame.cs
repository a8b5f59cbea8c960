// Starts the game through the host in a fresh data folder, as `dotnet run --project host` would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public static class TestGame
	{
		public static readonly List<string> Output = new List<string>();

		// A fresh data folder (saves, prefs, server store) and a fresh engine.
		public static string NewDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
			EngineHost.Reset();
			FreshSingletons();
			return dir;
		}

		// As in a new process, the game's singletons are made anew (from the fresh data folder) on first use,
		// the game starts offline, logged out, on no screen.
		static void FreshSingletons()
		{
			const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (Type type in typeof(Globals).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
				foreach (FieldInfo field in type.GetFields(statics))
					if (!field.IsInitOnly && !field.IsLiteral && field.FieldType == type)
						field.SetValue(null, null);
			InternetCheker.bInternetAvailable = false;
			Globals.IsUserLoggedIn = false;
			Globals.bIsLoginPopupShown = false;
			Globals.LastScreenInfo.CurrentScreen = null;
		}

		public static void Boot()
		{
			NewDataFolder();
			Output.Clear();
			GameHost.Print = Output.Add;
			GameHost.Start();
		}

		// Runs frames until the condition holds or the frames run out.
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !done(); i++)
				EngineHost.Frame();
			return done();
		}

		public static bool SceneLoaded(string name)
		{
			return Output.Contains("scene: " + name);
		}
	}
}
