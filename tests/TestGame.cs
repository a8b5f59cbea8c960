// Starts the game through the host in a fresh data folder, as `dotnet run --project host` would.
using System;
using System.Collections.Generic;
using System.IO;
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
			return dir;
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
