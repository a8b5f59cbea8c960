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
			RG_AsyncMultiplayer.Init();
			TestGame.RunUntil(() => false, 3);
		}

		static void NewServer()
		{
			m_sServer = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
			Restart();
		}

		[Fact]
		public void ALoginCreatedOnTheServerFindsItsSavedDataAfterARestart()
		{
			NewServer();
			string loggedIn = null, failed = null;
			Dictionary<string, object> loaded = null;
			RG_AsyncMultiplayer.OnLoginSuccessEvent = (p, tag) => loggedIn = tag;
			RG_AsyncMultiplayer.OnGetUserSavedDataSuccessEvent = (u, d, tag) => loaded = d;
			RG_AsyncMultiplayer.Instance.CreateLogin("ann", RG_AsyncMultiplayer.RG_Login_Type.UserName, new Hashtable { { "firstName", "Ann" } }, null, null, null, new List<string> { "Normal" }, "CREATE_LOGIN");
			Assert.True(TestGame.RunUntil(() => loggedIn != null, 10), "no login");
			Assert.Equal("CREATE_LOGIN", loggedIn);
			RG_AsyncMultiplayer.Instance.UpdatePlayerSavedData(new Dictionary<string, string> { { "USER_COIN", "1234" } }, "SAVE");
			TestGame.RunUntil(() => false, 6);

			Restart();
			loggedIn = null;
			RG_AsyncMultiplayer.Instance.Login("ann", RG_AsyncMultiplayer.RG_Login_Type.UserName, "LOGIN");
			Assert.True(TestGame.RunUntil(() => loggedIn != null, 10), "no login after restart");
			RG_AsyncMultiplayer.Instance.GetUserSavedData(null, "LOAD");
			Assert.True(TestGame.RunUntil(() => loaded != null, 10), "no saved data");
			Assert.Equal("1234", loaded["USER_COIN"]);
		}
	}
}
