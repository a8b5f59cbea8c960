// Starts the game through the host in a fresh data folder, as `dotnet run --project host` would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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
			// No challenge picked yet.
			ChStaticData.m_CHCatSelected = ChallengesScreen.selctedCatIndex = -1;
			ChStaticData.m_CHSelectedChKey = string.Empty;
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

		// The player's built robot as the parts screen leaves it: six owned bronze parts (axelrod's, unless named) in
		// slot 0 (or the one given) with the default moves, selected.
		public static void SelectBuiltRobot(int slot = 0, string parts = "axelrod")
		{
			CustomRobotData objRobot = new CustomRobotData();
			objRobot.CustomRobotSlot = slot;
			objRobot.CustomRobotDisplayName = "Mine";
			for (int i = 0; i < 6; i++)
			{
				objRobot.CustomRobotPartInfo[i] = parts;
				objRobot.CustomRobotPartLeague[i] = 0;
				objRobot.CustomRobotPartIndex[i] = COwnedPartsInfo.Instance.AddPartInOwnedList(parts, (eBodyPartType)i, eLeague.BRONZE);
			}
			// The default move set of every slot.
			for (int i = 0; i < 11; i++)
				objRobot.CustomRobotAnimInfo[i] = "bluebot";
			CustomRobotHandler.Instance.SaveCustomRobot(objRobot);
			SecureData.UserData.Instance.PlayerRobotName = objRobot.CustomRobotName;
		}

		// From the title, through the robot screen and the map, to the story's current fight (the boss's marker is its
		// own button) and its prefight's fight button; returns once the arena's fight has begun.
		public static int StartStoryFight(int iFight)
		{
			int iFrom = Output.Count;
			Tap("MainUIController/title_screen/CM/career_button");
			Tap("MainUIController/new_owned_robot_screen/RM/Map_btn");
			Tap("MainUIController/mode_selection_screen/CM/career_mode/career_selection");
			Tap("MainUIController/CareerScreen/CT/tournament_sel");
			Tap("MainUIController/CareerScreen/CM/tournament_section/fight_" + iFight + (iFight < 4 ? "/tourna_fight_symbol" : ""));
			RunUntil(() => false, 150);
			Tap("MainUIController/ByorPrefightScreen/RB/cta_btn");
			Assert.True(RunUntil(() => Output.IndexOf("scene: abandon_factory", iFrom) >= 0, 600));
			return iFrom;
		}

		// Back in the menu (loaded after iFrom) on the reward screen.
		public static void UntilTheRewardScreen(int iFrom)
		{
			Assert.True(RunUntil(() => Output.IndexOf("scene: Menu3Dscene", iFrom) >= 0
				&& GameObject.Find("MainUIController")?.GetComponent<MainController>().CurrentScreenName == "rewardscreen_update", 900));
			RunUntil(() => false, 30);
		}

		// The first tier as a player clears it from the title: its five story fights won in turn, the boss's victory scene
		// left by its next button; ends on the reward screen with the tier's reward popup.
		public static void ClearTheFirstTier()
		{
			for (int i = 0; i < 5; i++)
			{
				Assert.Equal(i, Tournament.Instance.PlayerProgressionFightIndex);
				int iFrom = StartStoryFight(i);
				PunchUntilTheOpponentFalls();
				if (i == 4)
				{
					Assert.True(RunUntil(() => Shows("victory_menu/victory_gui_screen/next_button"), 900));
					Assert.True(SceneLoaded("abandon_factory_victory"));
					Tap("victory_menu/victory_gui_screen/next_button");
				}
				UntilTheRewardScreen(iFrom);
				if (i < 4)
					Tap("MainUIController/rewardscreen_update/CM/next_button");
			}
			Assert.Equal(1, Tournament.Instance.CurrentProgressedTier);
		}

		// Touches the left punch button every tenth frame until the opponent falls.
		public static void PunchUntilTheOpponentFalls()
		{
			Assert.True(RunUntil(() => GameStateMachine.GetState() == GameState.Fight_With_AI, 600));
			ActionButton objPunch = EngineHost.FindExisting("ingame_menu").GetComponentsInChildren<ActionButton>(true)[0];
			Camera camGUI = GameObject.Find("GUICamera").GetComponent<Camera>();
			int iFrame = 0;
			Assert.True(RunUntil(() =>
			{
				if (iFrame++ % 10 == 0)
					EngineHost.Touch(camGUI.WorldToScreenPoint(objPunch.transform.position));
				return GameStateMachine.GetState() == GameState.Win_Animation;
			}, 3000));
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

	// This machine's stand-in for what a test's game asks of the network (GAME_NET_HOST points the game's
	// requests here): Answer gives the body of a request, or null for not found. Stopped when disposed.
	public abstract class LoopbackServer : IDisposable
	{
		readonly HttpListener m_listener = new HttpListener();

		protected LoopbackServer()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			m_listener.Start();
			Environment.SetEnvironmentVariable("GAME_NET_HOST", "http://127.0.0.1:" + port);
			new Thread(Serve) { IsBackground = true }.Start();
		}

		protected abstract string Answer(HttpListenerRequest request);

		void Serve()
		{
			try
			{
				while (m_listener.IsListening)
				{
					HttpListenerContext c = m_listener.GetContext();
					string body = Answer(c.Request);
					c.Response.StatusCode = body == null ? 404 : 200;
					byte[] bytes = Encoding.UTF8.GetBytes(body ?? "not found");
					c.Response.OutputStream.Write(bytes, 0, bytes.Length);
					c.Response.Close();
				}
			}
			catch (HttpListenerException) { }
			catch (ObjectDisposedException) { }
		}

		public virtual void Dispose()
		{
			Environment.SetEnvironmentVariable("GAME_NET_HOST", null);
			m_listener.Close();
		}
	}
}
