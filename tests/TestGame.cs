// Starts the game through the host in a fresh data folder, as `dotnet run --project host` would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
			// The game-server stand-in's answers still queued for the last game's frames.
			object answers = typeof(Globals).Assembly.GetType("Playblazer.PBServer").GetField("queue", statics).GetValue(null);
			answers.GetType().GetMethod("Clear").Invoke(answers, null);
			InternetCheker.bInternetAvailable = false;
			Globals.IsUserLoggedIn = false;
			Globals.bIsLoginPopupShown = false;
			Globals.IsPvPBtnClicked = false;
			Globals.LastScreenInfo.CurrentScreen = null;
			Globals.LastScreenInfo.Contoller = 0;
			typeof(RG_Async.RG_AsyncMultiplayer).GetField("currentTimeInSeconds", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0.0);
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

		// A first launch to the menu: the legal popup accepted, then the frames the menu takes to settle.
		public static void BootToMenu(int settleFrames)
		{
			Boot();
			Assert.True(RunUntil(() => SceneLoaded("Video_Logo"), 300));
			RunUntil(() => false, 30);
			GameHost.Execute("tap legal_info_popup/main_section/accept_button");
			Assert.True(RunUntil(() => SceneLoaded("Menu3Dscene"), 300), string.Join("\n", Output));
			RunUntil(() => false, settleFrames);
		}

		// The player's built robot as the parts screen leaves it: six owned bronze parts in slot 0 with the default moves, selected.
		public static void SelectBuiltRobot()
		{
			CustomRobotData objRobot = new CustomRobotData();
			objRobot.CustomRobotSlot = 0;
			objRobot.CustomRobotDisplayName = "Mine";
			for (int i = 0; i < 6; i++)
			{
				objRobot.CustomRobotPartInfo[i] = "axelrod";
				objRobot.CustomRobotPartLeague[i] = 0;
				objRobot.CustomRobotPartIndex[i] = COwnedPartsInfo.Instance.AddPartInOwnedList("axelrod", (eBodyPartType)i, eLeague.BRONZE);
			}
			// The default move set of every slot.
			for (int i = 0; i < 11; i++)
				objRobot.CustomRobotAnimInfo[i] = "bluebot";
			CustomRobotHandler.Instance.SaveCustomRobot(objRobot);
			SecureData.UserData.Instance.PlayerRobotName = objRobot.CustomRobotName;
		}

		// A player's tap through the host, and the frames it takes to land.
		public static void Tap(string path)
		{
			GameHost.Execute("tap " + path);
			RunUntil(() => false, 10);
		}

		public static bool Shows(string path)
		{
			GameObject go = EngineHost.FindExisting(path);
			return go != null && go.activeInHierarchy;
		}

		public static bool SceneLoaded(string name)
		{
			return Output.Contains("scene: " + name);
		}
	}

	// The game's web services stand-in (stubs/WebServices) for a test: a fresh data file, a free loopback port that
	// GAME_NET_HOST points the game at, and the server on it once started (until then the network is down). Clock
	// sets the time the services answer (null: this machine's). Stopped when disposed.
	public sealed class WebStandIn : IDisposable
	{
		readonly string m_data = Path.Combine(Path.GetTempPath(), "web-" + Guid.NewGuid().ToString("N") + ".json");
		readonly int m_port;
		WebServices.WebServer m_server;
		string m_clock;

		public WebStandIn(string clock, bool start = true)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			m_port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Environment.SetEnvironmentVariable("GAME_NET_HOST", "http://127.0.0.1:" + m_port);
			m_clock = clock;
			if (start)
				Start();
		}

		public void Start()
		{
			m_server = new WebServices.WebServer(m_port, m_data);
			Clock = m_clock;
		}

		public string Clock
		{
			set
			{
				Newtonsoft.Json.Linq.JObject data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(m_data));
				data["Clock"] = m_clock = value;
				File.WriteAllText(m_data + ".new", data.ToString());
				File.Move(m_data + ".new", m_data, true);
			}
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("GAME_NET_HOST", null);
			m_server?.Dispose();
		}
	}
}
