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
	}
}
