using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class InputTests
	{
		// The build tutorial's sparring fight, as a player types it (first-fight.txt: the build taps, then taps on
		// the left punch button): the touches knock the opponent out, and the menu's reward screen pays the win.
		[Fact]
		public void TheFirstFightIsWonWithTypedTaps()
		{
			TestGame.Boot();
			foreach (string line in File.ReadAllLines("first-fight.txt"))
				if (!GameHost.Execute(line))
					break;
			Assert.True(TestGame.SceneLoaded("abandon_factory"));
			Assert.True(RewardStats.Instance.WinFight);
			Assert.True(TestGame.Shows("MainUIController/rewardscreen_update/CM/next_button"), string.Join("\n", TestGame.Output));
		}

		// A quit schedules the reward pushes in the data folder; in the next launch the player opens 901 from the
		// phone (typed `open 901`) once its time has come (before, it has not shown, and a mistyped id opens
		// nothing), and the menu's LocalPushRewardPopUp pays its coins.
		[Fact]
		public void ARelaunchAfterAQuitOpensTheRewardPushAndPaysItsCoins()
		{
			TestGame.BootToMenu(100);
			int iCoins = SecureData.UserData.Instance.Balance.Coins;
			EngineHost.Quit();
			string strFirst = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			string strNext = TestGame.NewDataFolder();
			foreach (string strFile in Directory.GetFiles(strFirst))
				File.Copy(strFile, Path.Combine(strNext, Path.GetFileName(strFile)));
			TestGame.Output.Clear();
			GameHost.Start();

			GameHost.Execute("open 999");
			GameHost.Execute("open 901");
			Assert.Equal(new[] { "no delivered notification 999", "no delivered notification 901" }, TestGame.Output.FindAll(s => s.StartsWith("no ")));
			ZalreLia.PushNotification.RGPushNotification.Scheduled[901].FireTime = DateTime.Now;
			GameHost.Execute("open 901");
			Assert.True(TestGame.RunUntil(() => TestGame.Shows("MainUIController/LocalPushRewardPopUp/CM/ok_button"), 1000), string.Join("\n", TestGame.Output));
			Assert.Equal(iCoins + 500, (int)SecureData.UserData.Instance.Balance.Coins);
			Assert.True(Globals.IsFirstPushRewardRecieved);
			Assert.DoesNotContain("\"901\":", File.ReadAllText(Path.Combine(strNext, "notifications.json")));
		}
	}
}
