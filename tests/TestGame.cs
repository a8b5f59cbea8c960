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
		public const string Main = "MainUIController/";
		public const string Parts = Main + "NewPartsSelectionScreen";
		public const string Store = Parts + "/CB/parts_section/scroll_section/store_parts_scroll/mover/";
		public const string Buy = Parts + "/RM/part_info_bg/pricing_section/silver_button";
		public const string Ok = Main + "popup_message_screen/CM/popup_section/ok_button";
		public const string Back = Main + "userdata/LT/backbutton";
		public const string Next = Main + "rewardscreen_update/CM/next_button";
		public const string Upgrade = Main + "upgrade_internal_parts_new/";

		public static readonly List<string> Output = new List<string>();

		// A file of the data folder, as the game has written it so far.
		public static string DataFileText(string name)
		{
			return File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR"), name));
		}

		// A fresh data folder (saves, prefs, server store) and a fresh engine.
		public static string NewDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
			EngineHost.Reset();
			// The same opponents' choices each run, so a fight a test must win is won every time.
			UnityEngine.Random.InitState(1);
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
			// No challenge picked yet.
			ChStaticData.m_CHCatSelected = ChallengesScreen.selctedCatIndex = -1;
			ChStaticData.m_CHSelectedChKey = string.Empty;
			ProfileScreen.m_CurrentProfileScreen = eProfileScreens.ACHIEVMENT;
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

		// A fresh player's built robot on the career screen opened at a mode's first tier (as its tab would); the fight
		// button named there opens the prefight screen.
		public static MainController OpenPrefight(eGameModes eMode, string strFightButton)
		{
			BootToMenu(100);
			SelectBuiltRobot();
			MainController objMain = Menu;
			objMain.ShowScreen("CareerScreen");
			CareerScreen objCareer = UnityEngine.Object.FindObjectOfType<CareerScreen>();
			objCareer.SelectedMode = eMode;
			objCareer.SelectedTier = 0;
			objMain.ShowScreen("CareerScreen");
			RunUntil(() => false, 30);
			Assert.True(EZHostInput.Tap(Utility.FindTransform(objCareer.transform, strFightButton).gameObject));
			Assert.Equal("ByorPrefightScreen", objMain.CurrentScreenName);
			return objMain;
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

		// Touches the left punch button every fifth frame until the opponent falls.
		public static void PunchUntilTheOpponentFalls()
		{
			Assert.True(RunUntil(() => GameStateMachine.GetState() == GameState.Fight_With_AI, 600));
			ActionButton objPunch = EngineHost.FindExisting("ingame_menu").GetComponentsInChildren<ActionButton>(true)[0];
			Camera camGUI = GameObject.Find("GUICamera").GetComponent<Camera>();
			int iFrame = 0;
			Assert.True(RunUntil(() =>
			{
				if (iFrame++ % 5 == 0)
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

		// The game started again on the same save, as the player's next launch; a popup the menu opens with is closed.
		public static void Relaunch()
		{
			EngineHost.Reset();
			FreshSingletons();
			Output.Clear();
			GameHost.Start();
			Assert.True(RunUntil(() => SceneLoaded("Menu3Dscene"), 400));
			RunUntil(() => false, 60);
			if (Shows(Ok))
				Tap(Ok);
		}

		public static MainController Menu { get { return GameObject.Find("MainUIController")?.GetComponent<MainController>(); } }

		// A player's tap that must reach an enabled control.
		public static void Press(string path)
		{
			int n = Output.Count;
			Tap(path);
			Assert.DoesNotContain(Output.GetRange(n, Output.Count - n), l => l.StartsWith("no "));
		}

		// The prefight screen's fight button, and the frames to the fight.
		public static void StartTheFight()
		{
			RunUntil(() => false, 150);
			Press(Main + "ByorPrefightScreen/RB/cta_btn");
			Assert.True(RunUntil(() => GameStateMachine.GetState() == GameState.Fight_With_AI, 1200));
		}

		// Back from the arena to the menu's reward screen.
		public static void BackToTheRewardScreen(int iMenus)
		{
			Assert.True(RunUntil(() => Output.FindAll(l => l == "scene: Menu3Dscene").Count > iMenus && Menu != null && Menu.CurrentScreenName == "rewardscreen_update", 1500));
			RunUntil(() => false, 30);
		}

		// The fight from the prefight screen: the left punch button touched until the opponent falls, back to the reward screen.
		public static void FightAndWin()
		{
			int iMenus = Output.FindAll(l => l == "scene: Menu3Dscene").Count;
			StartTheFight();
			PunchUntilTheOpponentFalls();
			BackToTheRewardScreen(iMenus);
		}

		// A first launch, with nothing left of an earlier test's player.
		public static void FirstLaunch()
		{
			Globals.LastScreenInfo.CurrentScreen = null;
			MainController.m_objCustomRobotData = null;
			Boot();
			typeof(CustomRobotHandler).GetField("m_objInstance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
			SecureData.UserData.Instance.Init();
		}

		// A first launch to the title: the legal popup accepted, the menu settled.
		public static void FirstLaunchToTitle()
		{
			FirstLaunch();
			Assert.True(RunUntil(() => SceneLoaded("Video_Logo"), 300));
			RunUntil(() => false, 30);
			GameHost.Execute("tap legal_info_popup/main_section/accept_button");
			Assert.True(RunUntil(() => SceneLoaded("Menu3Dscene"), 300));
			RunUntil(() => false, 60);
		}

		// The build tutorial as a player goes through it: the title's career button, two tutorial taps, a head
		// and a torso bought from the store list, back to the robot screen.
		public static void BuildTheFirstRobot()
		{
			FirstLaunchToTitle();
			foreach (string path in new[] { Main + "title_screen/CM/career_button", Parts + "/CM/tutorial_section/tutorial_bg", Parts + "/CM/tutorial_section/tutorial_bg",
				Parts + "/CB/part_type_section/head_btn", Store + "axelrod-HEAD-BRONZE-NONE/container_bg", Buy, Ok,
				Parts + "/CB/part_type_section/torso_btn", Store + "pinhead-TORSO-BRONZE-NONE/container_bg", Buy, Ok, Back })
				Press(path);
		}

		// The build tutorial, then back from the robot screen's map to the title with the built robot.
		public static void ToTheTitleWithARobot()
		{
			BuildTheFirstRobot();
			Tap(Main + "new_owned_robot_screen/RM/Map_btn");
			Tap(Back);
			Tap(Back);
			Assert.True(Shows(Main + "title_screen/CM/challenge_menu_button"));
		}

		// A first launch through the build tutorial to the sparring fight the career screen points at.
		public static void ToTheFirstSparringFight()
		{
			BuildTheFirstRobot();
			foreach (string path in new[] { Main + "new_owned_robot_screen/RM/Map_btn", Main + "mode_selection_screen/CM/career_mode/career_selection",
				Main + "CareerScreen/CM/freesparring_section/rookie_btn" })
				Press(path);
		}

		// A player past the tutorial: the title's career button, the map, the career's ladder of tier 1, its fight button.
		public static void ToTheLadderFight()
		{
			foreach (string path in new[] { Main + "title_screen/CM/career_button", Main + "new_owned_robot_screen/RM/Map_btn",
				Main + "mode_selection_screen/CM/career_mode/career_selection", Main + "CareerScreen/CT/earn_sel",
				Main + "CareerScreen/CM/earn_section/fights_scroll/mover/fight_0/earn_fight_symbol" })
				Press(path);
		}

		// A story fight of the first tier chosen on the map's career (its story tab), won, and the reward screen's Next.
		public static void WinTheStoryFight(int i)
		{
			Press(Main + "mode_selection_screen/CM/career_mode/career_selection");
			Press(Main + "CareerScreen/CT/tournament_sel");
			Press(Main + "CareerScreen/CM/tournament_section/fight_" + i + "/tourna_fight_symbol");
			FightAndWin();
			Press(Next);
		}

		// The upgrade tutorial that the third story win leads to: a stage bought with coins, its timer skipped with cash, back.
		public static void TheUpgradeTutorial()
		{
			foreach (string path in new[] { Upgrade + "CM/overlay_bg", Upgrade + "CM/overlay_bg", Upgrade + "RM/part_panel/upgrade_pricing/silver_button",
				Upgrade + "RM/part_panel/skip_pricing/gold_button", Upgrade + "CM/overlay_bg", Back })
				Press(path);
		}

		// A new player led by the career: the robot built, the sparring fight won, the robot screen's info, three story fights
		// won, the upgrade tutorial, the map's every mode open and the career's ladder tab that ends the tutorial; then back to
		// the robot screen, with what was earned on the way.
		public static void ToTheRobotScreenPastTheTutorial()
		{
			ToTheFirstSparringFight();
			FightAndWin();
			foreach (string path in new[] { Next, Main + "new_owned_robot_screen/RB/Info_button_off", Main + "new_owned_robot_screen/RB/Info_button_on",
				Main + "new_owned_robot_screen/RM/Map_btn" })
				Press(path);
			for (int i = 0; i < 3; i++)
			{
				WinTheStoryFight(i);
				if (i < 2)
					foreach (string path in new[] { Main + "title_screen/CM/career_button", Main + "new_owned_robot_screen/RM/Map_btn" })
						Press(path);
			}
			TheUpgradeTutorial();
			foreach (string path in new[] { Main + "new_owned_robot_screen/RM/Map_btn", Ok, Main + "mode_selection_screen/CM/career_mode/career_selection",
				Main + "CareerScreen/CT/earn_sel", Back, Back })
				Press(path);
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

		public string DataFile => m_data;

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
