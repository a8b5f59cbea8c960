// The game's own server flows (RG_AsyncMultiplayer) against the game-server stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RG_Async;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class OnlineTests
	{
		static string m_sServer;
		const string LoginScreen = "MainUIController/pvp_login_screen/CM/";

		// Frames with a short pause, so that answers from the loopback server arrive between them.
		static bool RunOnline(Func<bool> done, int maxFrames)
		{
			return TestGame.RunUntil(() => { Thread.Sleep(1); return done(); }, maxFrames);
		}

		static void BootToMenu(string serverDir = null)
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_DIR", serverDir);
			TestGame.Boot();
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Video_Logo"), 300));
			TestGame.RunUntil(() => false, 30);
			Host.GameHost.Execute("tap legal_info_popup/main_section/accept_button");
			Assert.True(RunOnline(() => TestGame.SceneLoaded("Menu3Dscene"), 300));
		}

		static bool Shown(string path)
		{
			GameObject o = EngineHost.FindExisting(path);
			return o != null && o.activeInHierarchy;
		}

		// The first launch with the network on: the login screen's create button makes the typed name a login.
		static void LogInFromTheMenu(string name, string serverDir = null)
		{
			BootToMenu(serverDir);
			Assert.True(RunOnline(() => Shown(LoginScreen + "username_text_field"), 300), "no login screen");
			Assert.True(InternetCheker.bInternetAvailable);
			Host.GameHost.Execute("type " + LoginScreen + "username_text_field " + name);
			Host.GameHost.Execute("tap " + LoginScreen + "Login/login_input_part/async_create_button");
			Assert.True(RunOnline(() => Globals.IsUserLoggedIn, 300), "not logged in");
			// Then the day's calendar reward, taken.
			Tap("MainUIController/CalendarScreen/CM/reward_section/continue_btn");
			Tap("MainUIController/CalendarScreen/CM/calendar_bg/close_btn");
		}

		static void Tap(string path)
		{
			bool tapped = false;
			RunOnline(() => tapped || (tapped = EngineHost.FindExisting(path) != null && EZHostInput.Tap(EngineHost.FindExisting(path))), 300);
			Assert.True(tapped, path + "\n" + Screen());
			RunOnline(() => false, 3);
		}

		static string Screen()
		{
			return string.Join("\n", System.Linq.Enumerable.Select(EngineHost.RootObjects(), EZHostInput.Describe));
		}

		// J31: the progress uploaded when the player leaves the profile for the menu reaches the server; a
		// returning player on the same device with fresh prefs is offered that profile and gets its progress.
		[Fact]
		public void ProgressUploadedOnLeavingTheProfileComesBackToTheReturningPlayer()
		{
			string server = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
			using (new WebStandIn(null))
			{
				LogInFromTheMenu("dana", server);
				Tap("MainUIController/userdata/LT/achievement_button");
				Assert.True(RunOnline(() => Application.loadedLevelName == "ProfileScene", 100));
				CustomPlayerPref.SetInt("USER_COIN", 4321);
				Tap("ProfileScreenController/userdata/LT/backbutton");
				Assert.True(RunOnline(() => Application.loadedLevelName == "Menu3Dscene", 300));
				Assert.Contains("4321", File.ReadAllText(Path.Combine(server, "game_server.json")));
			}
			using (new WebStandIn(null))
			{
				BootToMenu(server);
				Assert.Equal(0, CustomPlayerPref.GetInt("USER_COIN"));
				Tap("MainUIController/pvp_returning_user_popup/CM/loadprofile_button");
				Assert.True(RunOnline(() => CustomPlayerPref.GetInt("USER_COIN") == 4321, 300), Screen());
				Assert.Equal("dana", RG_AsyncMultiplayer.UserName);
			}
		}

		// A device whose earlier login never saved any data: on a new install the server finds the login but no data
		// for it, and the menu offers that profile to the returning player.
		[Fact]
		public void ALoginWithoutSavedDataIsOfferedToTheReturningPlayer()
		{
			string server = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
			using (new WebStandIn(null))
			{
				LogInFromTheMenu("finn", server);
				Assert.DoesNotContain("USER_COIN", File.ReadAllText(Path.Combine(server, "game_server.json")));
				BootToMenu(server);
				Assert.True(RunOnline(() => Shown("MainUIController/pvp_returning_user_popup/CM/loadprofile_button"), 300), Screen());
			}
		}

		// J22: past the first tier, the mode selection's PvP entry opens the PvP scene, whose login asks the league
		// service for the running leagues and shows them; the player with a robot joins the league and, for its coin
		// cost, finds the other players saved on the server as opponents, and fights one.
		[Fact]
		public void PvPShowsTheRunningLeaguesOnceTheFirstTierIsCleared()
		{
			using WebStandIn net = new WebStandIn(null);
			// Three other players, each with a robot saved on the server, play on another device.
			NewServer();
			foreach (string other in new[] { "bob", "cy", "dee" })
			{
				Restart();
				string saved = null, loggedIn = null;
				RG_AsyncMultiplayer.OnLoginSuccessEvent = (p, tag) => loggedIn = tag;
				RG_AsyncMultiplayer.OnUpdatePlayerSavedDataSuccessEvent = (u, d, tag) => saved = tag;
				RG_AsyncMultiplayer.Instance.CreateLogin(other, RG_AsyncMultiplayer.RG_Login_Type.UserName, new Hashtable(), null, null, null, new List<string> { "Normal" }, "CREATE_LOGIN");
				Assert.True(TestGame.RunUntil(() => loggedIn != null, 10), "no login");
				TestGame.SelectBuiltRobot();
				InternetCheker.bInternetAvailable = true;
				Globals.UploadProgressionData();
				Assert.True(TestGame.RunUntil(() => saved != null, 10), "not saved");
			}
			string store = Path.Combine(m_sServer, "game_server.json");
			File.WriteAllText(store, File.ReadAllText(store).Replace(RG_AsyncMultiplayer.DeviceID, "bobs-phone"));
			LogInFromTheMenu("eve", m_sServer);
			TestGame.SelectBuiltRobot();
			TestGame.ClearTheFirstTier();
			NewModeSelectionScreen modes = UnityEngine.Object.FindObjectOfType<MainController>().obj_ModeSelectionscreenNew;
			modes.GotoPVPScene();
			Assert.True(RunOnline(() => Application.loadedLevelName == "PVPScene", 300));
			const string Card = "PVPUIController/PVPLeagueSelectionScreen/CM/leagues_scroll/mover/bronze_0/";
			Assert.True(RunOnline(() => Shown(Card + "league_btn"), 300), Screen());
			Assert.Equal("bronze", EngineHost.FindExisting(Card + "name_text").GetComponent<SpriteText>().Text);
			Tap(Card + "league_btn");
			int coins = SecureData.UserData.Instance.Balance.Coins;
			Tap("PVPUIController/PVPRobotSelectionScreen/RB/find_opp_btn");
			Assert.True(RunOnline(() => UnityEngine.Object.FindObjectOfType<PVPUIController>().sCurrentScreen == "pvp_opponent_selection_screen", 100), Screen());
			Assert.Equal(new[] { "bob", "cy", "dee" }, System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Select(PvPController.Instance.Userlist, u => u.userName), n => n));
			Assert.Equal(coins - 10, (int)SecureData.UserData.Instance.Balance.Coins);
			// The fight, lost (the player never touches): the loss is posted to the league's board and the result shows.
			Tap("PVPUIController/PVPOpponentSelectionScreen/RB/continue_btn");
			Tap("PVPUIController/PVPPrefightScreen/RB/continue_btn");
			Assert.True(RunOnline(() => TestGame.Output.Count(l => l == "scene: PVPScene") == 2, 9000), Screen());
			Assert.True(RunOnline(() => Shown("PVPUIController/PVPResultScreen/CM/section_1/player_section/player_name"), 300), Screen());
			Assert.True(RunOnline(() => File.ReadAllText(store).Contains("\"Result\": \"Loss\""), 300));
		}

		// The opponents' difficulties follow the win streak's row of PvP_Global: the first row for a new
		// player, and the last row for a streak above every threshold.
		[Fact]
		public void OpponentDifficultiesFollowTheWinStreakRows()
		{
			TestGame.NewDataFolder();
			PvPController.ClearInstance();
			Assert.Equal(ePvPDifficulty.EASY, PvPController.Instance.GenrateDifficulties(0)[0]);
			Assert.Equal(ePvPDifficulty.INSANE, PvPController.Instance.GenrateDifficulties(5000)[2]);
			Assert.Contains(PvPController.Instance.GenrateDifficulties(1)[1], new[] { ePvPDifficulty.EASY, ePvPDifficulty.MEDIUM });
		}

		static Newtonsoft.Json.Linq.JToken StoredUser()
		{
			return Newtonsoft.Json.Linq.JObject.Parse(TestGame.DataFileText("game_server.json"))["Users"][0];
		}

		// J30: with the network on, the menu's start finds no login for this device and shows the login
		// screen; the name typed there becomes a login on the server and the player is logged in.
		[Fact]
		public void TheMenuStartLogsInANewPlayerThroughTheLoginScreen()
		{
			using (new WebStandIn(null))
			{
				LogInFromTheMenu("annie");
				Assert.Equal("annie", RG_AsyncMultiplayer.UserName);
				Assert.Equal("username:annie", (string)StoredUser()["Logins"][0]);
			}
		}

		// The running leagues come from the league service's URL, here through GAME_NET_HOST to the web services
		// stand-in; the game keeps the running league with its leaderboard, not another game's running beside it.
		[Fact]
		public void TheRunningLeaguesComeFromTheLeagueServiceForTheLoggedInPlayer()
		{
			using (WebStandIn net = new WebStandIn(null))
			{
				Newtonsoft.Json.Linq.JObject data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(net.DataFile));
				Newtonsoft.Json.Linq.JToken other = data["Leagues"][0].DeepClone();
				other["league_id"] = "other";
				other["configs"][1]["config_data"][0]["game_id"] = "OTHER_GAME";
				((Newtonsoft.Json.Linq.JArray)data["Leagues"]).Add(other);
				File.WriteAllText(net.DataFile, data.ToString());
				LogInFromTheMenu("cleo");
				List<RG_League> got = null;
				RG_AsyncMultiplayer.OnGetRunningLeaguesSuccessEvent = (all, list, tag) => got = list;
				RG_AsyncMultiplayer.Instance.GetRunningLeagues_RG("GET_LEAGUES");
				Assert.True(RunOnline(() => got != null, 300), "no leagues");
				RG_League league = Assert.Single(RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues);
				Assert.Equal("bronze", league.id);
				Assert.Equal("bronze_lb", league.leaderboardConfigs[0].id);
			}
		}

		// The completed leagues' chain: when the info request of the last completed league fails (the server no
		// longer has it), the scores of the completed leagues whose info came are still fetched.
		[Fact]
		public void TheCompletedLeaguesScoresAreFetchedWhenTheLastLeaguesInfoFails()
		{
			using WebStandIn net = new WebStandIn(null);
			NewServer();
			string loggedIn = null, scores = null;
			RG_AsyncMultiplayer.OnLoginSuccessEvent = (p, tag) => loggedIn = tag;
			RG_AsyncMultiplayer.Instance.CreateLogin("gus", RG_AsyncMultiplayer.RG_Login_Type.UserName, new Hashtable(), null, null, null, new List<string> { "Normal" }, "CREATE_LOGIN");
			Assert.True(TestGame.RunUntil(() => loggedIn != null, 10), "no login");
			string store = Path.Combine(m_sServer, "game_server.json");
			Newtonsoft.Json.Linq.JObject data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(store));
			data["Leagues"] = new Newtonsoft.Json.Linq.JArray(Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(net.DataFile))["Leagues"][0].ToString(Newtonsoft.Json.Formatting.None));
			File.WriteAllText(store, data.ToString());
			new GameObject("AsyncController").AddComponent<AsyncController>();
			RG_AsyncMultiplayer.OnGetMyGameScoreSuccessEvent += (score, tag) => scores = tag;
			RG_AsyncMultiplayer.OnGetMyGameScoreFailureEvent += (code, msg, tag) => scores = tag;
			PvPData.Instance.CompletedLeagueList = new List<string> { "bronze", "gone" };
			PvPData.Instance.CompletedLeagueInfo.Clear();
			PvPData.Instance.FetchCompleteLeagueInfoCnt = 0;
			RG_AsyncMultiplayer.Instance.GetLeagueInfo("bronze", "GET_MY_INFO_COMPLEATED_LEAGUES");
			Assert.True(TestGame.RunUntil(() => scores != null, 20), "no scores asked for");
			Assert.Equal("GET_MY_GAMESCORE_COMPLETED_LEAGUES", scores);
		}

		// The league board's nearby scores, and its scores, for a player not on that board: the first answer, and one
		// after the player's own entry on another board, both bring this board's top entries and no own entry.
		[Fact]
		public void TheNearbyScoresOfABoardThePlayerIsNotOnShowItsTopEntries()
		{
			using WebStandIn net = new WebStandIn(null);
			NewServer();
			string loggedIn = null;
			RG_GameScores got = null, scored = null;
			RG_AsyncMultiplayer.OnLoginSuccessEvent = (p, tag) => loggedIn = tag;
			RG_AsyncMultiplayer.OnGetNearByGameScoresSuccessEvent = (scores, tag) => got = scores;
			RG_AsyncMultiplayer.OnGetGameScoresSuccessEvent = (scores, tag) => scored = scores;
			foreach (string name in new[] { "bob", "cy" })
			{
				loggedIn = null;
				RG_AsyncMultiplayer.Instance.CreateLogin(name, RG_AsyncMultiplayer.RG_Login_Type.UserName, new Hashtable(), null, null, null, new List<string> { "Normal" }, "CREATE_LOGIN");
				Assert.True(TestGame.RunUntil(() => loggedIn != null, 10), "no login");
			}
			string store = Path.Combine(m_sServer, "game_server.json");
			Newtonsoft.Json.Linq.JObject data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(store));
			data["Boards"] = Newtonsoft.Json.Linq.JObject.Parse("{ \"silver_lb\": { \"1\": 40 }, \"bronze_lb\": { \"2\": 30 } }");
			File.WriteAllText(store, data.ToString());
			foreach (string board in new[] { "silver_lb", "bronze_lb", "silver_lb" })
			{
				scored = null;
				RG_AsyncMultiplayer.Instance.GetGameScores(board, 5, "GET_SCORES");
				Assert.True(TestGame.RunUntil(() => scored != null, 10), "no board scores for " + board);
				Assert.Equal(board, scored.id);
				got = null;
				RG_AsyncMultiplayer.Instance.GetNearByGameScores(board, 5, 20, 20, "GET_LEADERBOARD");
				Assert.True(TestGame.RunUntil(() => got != null, 10), "no scores for " + board);
				Assert.Equal(board, got.id);
			}
			Assert.Null(got.you);
			Assert.Null(scored.you);
			Assert.Equal("bob", Assert.Single(got.global).userName);
		}

		// Without GAME_NET_HOST the ping fails: the menu starts offline and no login is tried.
		[Fact]
		public void WithoutTheNetworkTheMenuStartsWithoutALogin()
		{
			Environment.SetEnvironmentVariable("GAME_NET_HOST", null);
			BootToMenu();
			TestGame.RunUntil(() => false, 200);
			Assert.False(InternetCheker.bInternetAvailable);
			Assert.False(Globals.bIsLoginPopupShown);
			Assert.False(Shown(LoginScreen + "username_text_field"));
		}

		// A fresh data folder and engine; the server store stays in its own folder across restarts.
		static void Restart()
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_DIR", m_sServer);
			TestGame.NewDataFolder();
			Globals.RG_AsyncConfigureSettings();
			CustomPlayerPref.LoadAllGameData();
			RG_AsyncMultiplayer.Init();
			TestGame.RunUntil(() => false, 3);
		}

		static void NewServer()
		{
			m_sServer = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
			Restart();
		}

		// The game's login flow creates a user on the server, the game's save uploads the
		// prefs, and after a restart with fresh prefs the same login finds and restores them.
		[Fact]
		public void ALoginCreatedOnTheServerFindsItsSavedDataAfterARestart()
		{
			using WebStandIn net = new WebStandIn(null);
			NewServer();
			string loggedIn = null, saved = null;
			Dictionary<string, object> loaded = null;
			RG_AsyncMultiplayer.OnLoginSuccessEvent = (p, tag) => loggedIn = tag;
			RG_AsyncMultiplayer.OnUpdatePlayerSavedDataSuccessEvent = (u, d, tag) => saved = tag;
			RG_AsyncMultiplayer.OnGetUserSavedDataSuccessEvent = (u, d, tag) => loaded = d;
			RG_AsyncMultiplayer.Instance.CreateLogin("ann", RG_AsyncMultiplayer.RG_Login_Type.UserName, new Hashtable { { "firstName", "Ann" } }, null, null, null, new List<string> { "Normal" }, "CREATE_LOGIN");
			Assert.True(TestGame.RunUntil(() => loggedIn != null, 10), "no login");
			Assert.Equal("CREATE_LOGIN", loggedIn);
			CustomPlayerPref.SetInt("USER_COIN", 1234);
			InternetCheker.bInternetAvailable = true;
			Globals.UploadProgressionData();
			Assert.True(TestGame.RunUntil(() => saved != null, 10), "not saved");

			Restart();
			Assert.Equal(0, CustomPlayerPref.GetInt("USER_COIN"));
			loggedIn = null;
			RG_AsyncMultiplayer.Instance.Login("ann", RG_AsyncMultiplayer.RG_Login_Type.UserName, "LOGIN");
			Assert.True(TestGame.RunUntil(() => loggedIn != null, 10), "no login after restart");
			InternetCheker.bInternetAvailable = true;
			Globals.DownloadProgression();
			InternetCheker.bInternetAvailable = false;
			Assert.True(TestGame.RunUntil(() => loaded != null, 10), "no saved data");
			Assert.True(CustomPlayerPref.LoadPlayerPrefFromDictList(loaded));
			Assert.Equal(1234, CustomPlayerPref.GetInt("USER_COIN"));
		}

		// Leaderboards: the game signs in to Play Games at its start and the prize money it adds up is
		// reported to the prize-money board and kept there.
		[Fact]
		public void PrizeMoneyIsReportedToItsLeaderboardAndKept()
		{
			string dir = TestGame.NewDataFolder();
			CustomPlayerPref.LoadAllGameData();
			Leaderboard.Instance.Init();
			Assert.True(TestGame.RunUntil(() => GameCenter.IsUserLoggedIn(), 5), "not signed in");
			int before = Leaderboard.Instance.PrizeMoneyEarned;
			Leaderboard.Instance.UpdateLeaderboard_PrizeMoneyEarned(500);
			Leaderboard.Instance.UpdateLeaderboard_PrizeMoneyEarned(250);
			string kept = File.ReadAllText(Path.Combine(dir, "playgames.json"));
			Assert.Contains("\"LEADERBOARD_ID_PRIZE_MONEY_EARNED\": " + (before + 750), kept);
		}

		// Facebook connect signs in the local player; the game reads the "me" profile, creates its login
		// with the Facebook id, and a later Facebook search (the returning user's check) finds that login.
		[Fact]
		public void AFacebookPlayerCreatesALoginThatTheFacebookSearchFinds()
		{
			Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", "Bob");
			using WebStandIn net = new WebStandIn(null);
			NewServer();
			bool? connected = null;
			IDictionary<string, object> me = null;
			string created = null;
			List<RG_Login> found = null;
			RG_AsyncMultiplayer.OnLoginSuccessEvent = (p, tag) => created = tag;
			RG_AsyncMultiplayer.OnSearchProfilesSuccessEvent = (list, tag) => found = list;
			MyFaceBook.Instance.Login(ok => connected = ok);
			Assert.True(TestGame.RunUntil(() => connected != null, 5) && connected.Value && MyFaceBook.Instance.IsSessionValid);
			Facebook.Unity.FB.API("me?fields=id,first_name,last_name,picture,email", Facebook.Unity.HttpMethod.GET, r => me = r.ResultDictionary);
			Assert.True(TestGame.RunUntil(() => me != null, 5), "no profile");
			Assert.Equal("Bob", me["first_name"]);
			string fbId = me["id"].ToString();

			RG_AsyncMultiplayer.Instance.CreateLogin("bob", RG_AsyncMultiplayer.RG_Login_Type.UserName, new Hashtable { { "firstName", "Bob" }, { "FB_ID", fbId } }, null, null, null, new List<string> { "Normal" }, "CREATE_LOGIN");
			Assert.True(TestGame.RunUntil(() => created != null, 10), "no login");
			RG_AsyncMultiplayer.Instance.SeachProfiles(new Dictionary<string, string> { { "fbid", fbId } }, "SEARCH_FB_PROFILE");
			Assert.True(TestGame.RunUntil(() => found != null, 10), "no search answer");
			Assert.Single(found);
			Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", null);
		}

		// Error paths the login screens rest on: an unknown user's login and a second login under a taken
		// name both come back through the failure events.
		[Fact]
		public void UnknownUsersAndTakenNamesFailThroughTheFailureEvents()
		{
			using WebStandIn net = new WebStandIn(null);
			NewServer();
			string loginFailed = null, createFailed = null, created = null;
			RG_AsyncMultiplayer.OnLoginSuccessEvent = (p, tag) => created = tag;
			RG_AsyncMultiplayer.OnLoginFailureEvent = (code, msg, tag) => loginFailed = tag;
			RG_AsyncMultiplayer.OnCreateLoginFailureEvent = (code, msg, tag) => createFailed = tag;
			RG_AsyncMultiplayer.Instance.Login("nobody", RG_AsyncMultiplayer.RG_Login_Type.UserName, "LOGIN");
			Assert.True(TestGame.RunUntil(() => loginFailed != null, 10), "unknown user not refused");
			Assert.Null(created);

			RG_AsyncMultiplayer.Instance.CreateLogin("cat", RG_AsyncMultiplayer.RG_Login_Type.UserName, new Hashtable { { "firstName", "Cat" } }, null, null, null, null, "CREATE_LOGIN");
			Assert.True(TestGame.RunUntil(() => created != null, 10), "no login");
			RG_AsyncMultiplayer.Instance.CreateLogin("cat", RG_AsyncMultiplayer.RG_Login_Type.UserName, new Hashtable { { "firstName", "Other" } }, null, null, null, null, "CREATE_AGAIN");
			Assert.True(TestGame.RunUntil(() => createFailed != null, 10), "taken name not refused");
			Assert.Equal("CREATE_AGAIN", createFailed);
		}
	}
}
