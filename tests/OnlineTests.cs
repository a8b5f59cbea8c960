// The game's own server flows (RG_AsyncMultiplayer) against the game-server stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using RG_Async;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class OnlineTests
	{
		static string m_sServer;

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

		// The test: the game's login flow creates a user on the server, the game's save uploads the
		// prefs, and after a restart with fresh prefs the same login finds and restores them.
		[Fact]
		public void ALoginCreatedOnTheServerFindsItsSavedDataAfterARestart()
		{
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
