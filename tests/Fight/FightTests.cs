using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class FightTests
	{
		// Career: the tier's current fight on the career screen opens the prefight screen with the story's
		// prize, and its fight button takes one battery unit and goes through Loading to the story's arena.
		[Fact]
		public void ACareerFightStartsFromTheCareerScreenTakesBatteryAndLoadsItsArena()
		{
			MainController objMain = TestGame.OpenPrefight(eGameModes.TOURNAMENT, "tourna_fight_symbol");
			int iBattery = SecureData.UserData.Instance.RobotBattery.BatteryLevel;
			Assert.Equal(500, (int)FightAnalysisData.Instance.FightPrize);
			Assert.Equal(eGameModes.TOURNAMENT, FightAnalysisData.Instance.FightModePlayed);

			TestGame.RunUntil(() => false, 150);
			Assert.True(EZHostInput.Tap(Utility.FindTransform(objMain.obj_ByorPrefightScreen.transform, "cta_btn").gameObject));
			Assert.Equal(iBattery - 1, SecureData.UserData.Instance.RobotBattery.BatteryLevel);
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("abandon_factory"), 600), string.Join("\n", TestGame.Output));
		}

		// Career: the fight runs to its end in the arena: the intros and the countdown hand over to the AI,
		// which knocks out the idle player; the states go Init -> Fight_With_AI -> Win_Animation -> GameOver,
		// the win screen's lost-fight popup offers retry and continue, and continue goes back to the menu.
		[Fact]
		public void ACareerFightRunsToItsEndAndTheWinScreenGoesBackToTheMenu()
		{
			ACareerFightStartsFromTheCareerScreenTakesBatteryAndLoadsItsArena();
			Assert.Equal(GameState.Init, GameStateMachine.GetState());
			InGameController objIG = GameObject.Find("ingame_menu").GetComponent<InGameController>();
			Assert.True(TestGame.RunUntil(() => GameStateMachine.GetState() == GameState.Fight_With_AI, 600));
			Assert.True(TestGame.RunUntil(() => GameStateMachine.GetState() == GameState.Win_Animation, 9000));
			Assert.Equal(0f, objIG.m_acPlayer.HealthSystemReference.CurrentHealth);
			Assert.Equal(CharacterState.Win, objIG.m_acOpponent.GetState());
			Assert.True(TestGame.RunUntil(() => GameStateMachine.GetState() == GameState.GameOver, 300));

			TestGame.RunUntil(() => false, 60);
			GameObject objContinue = EngineHost.FindExisting("ingame_menu/WinScreen/CB/window_in/continue_button");
			Assert.True(objContinue.activeInHierarchy);
			Assert.True(EngineHost.FindExisting("ingame_menu/WinScreen/CB/window_in/retry_button").activeInHierarchy);
			Assert.True(EZHostInput.Tap(objContinue));
			Assert.True(TestGame.RunUntil(() => TestGame.Output.LastIndexOf("scene: Menu3Dscene") > TestGame.Output.IndexOf("scene: abandon_factory"), 600));
		}

		// Opens the career screen on a mode, taps a fight button there, then the prefight screen's fight button; waits for the arena.
		static MainController StartFight(eGameModes eMode, string strFightButton)
		{
			MainController objMain = TestGame.OpenPrefight(eMode, strFightButton);
			TestGame.RunUntil(() => false, 150);
			Assert.True(EZHostInput.Tap(Utility.FindTransform(objMain.obj_ByorPrefightScreen.transform, "cta_btn").gameObject));
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("abandon_factory"), 600), string.Join("\n", TestGame.Output));
			Assert.True(TestGame.RunUntil(() => GameStateMachine.GetState() == GameState.Fight_With_AI, 600));
			return objMain;
		}

		// Back in the menu after the fight: the reward screen is up and has paid RewardStats' total into the wallet.
		static void AssertRewardScreenPays(int iCoinsBefore)
		{
			Assert.True(TestGame.RunUntil(() => TestGame.Output.LastIndexOf("scene: Menu3Dscene") > TestGame.Output.IndexOf("scene: abandon_factory"), 600));
			MainController objMain = null;
			Assert.True(TestGame.RunUntil(() => (objMain = GameObject.Find("MainUIController")?.GetComponent<MainController>()) != null && objMain.CurrentScreenName == "rewardscreen_update", 300));
			TestGame.RunUntil(() => false, 10);
			Assert.Equal(iCoinsBefore + RewardStats.Instance.Total, (int)SecureData.UserData.Instance.Balance.Coins);
		}

		// Career: the player punches through the left punch button until the opponent falls; the win goes
		// straight to the reward screen, which pays the story's prize with the bonuses RewardData works out, and reports
		// the fight and its prize to the signed-in player's leaderboards.
		[Fact]
		public void AWonCareerFightAddsThePrizeThatRewardDataReportsToTheBalance()
		{
			StartFight(eGameModes.TOURNAMENT, "tourna_fight_symbol");
			InGameController objIG = GameObject.Find("ingame_menu").GetComponent<InGameController>();
			Assert.Equal("LeftPunchButton", EngineHost.FindExisting("ingame_menu").GetComponentsInChildren<ActionButton>(true)[0].name);
			TestGame.PunchUntilTheOpponentFalls();
			Assert.Equal(0f, objIG.m_acOpponent.HealthSystemReference.CurrentHealth);
			int iCoins = SecureData.UserData.Instance.Balance.Coins;

			Assert.True(TestGame.RunUntil(() => RewardStats.Instance.RewardEnbled, 600));
			Assert.True(RewardStats.Instance.WinFight);
			Assert.Equal(500, RewardStats.Instance.FightPrize);
			Assert.Equal(RewardData.Instance.GetPerfectBonus(), RewardStats.Instance.PerfectBouns);
			Assert.True(RewardStats.Instance.PerfectBouns > 0);
			Assert.Equal(RewardData.Instance.GetTimeBonus(), RewardStats.Instance.TimeBonus);
			AssertRewardScreenPays(iCoins);
			string sBoards = TestGame.DataFileText("playgames.json");
			Assert.Contains("\"LEADERBOARD_ID_OVERALL_FIGHTS_PLAYED\": 1", sBoards);
			Assert.Contains("\"LEADERBOARD_ID_PRIZE_MONEY_EARNED\": 500", sBoards);
		}

		// Free sparring: the idle player loses to the rookie opponent; the loss pays the smaller of a quarter
		// of the prize and the easy prize, with no time or perfect bonus, once continue is tapped.
		[Fact]
		public void ALostFightPaysThePrizeOnLoseWithoutTimeOrPerfectBonus()
		{
			StartFight(eGameModes.FREESPARRING, "rookie_btn");
			Assert.Equal(50, (int)FightAnalysisData.Instance.FightPrize);
			Assert.Equal(12, (int)FightAnalysisData.Instance.FightPrizeOnLose);
			Assert.True(TestGame.RunUntil(() => GameStateMachine.GetState() == GameState.GameOver, 9000));
			int iCoins = SecureData.UserData.Instance.Balance.Coins;
			TestGame.RunUntil(() => false, 60);
			Assert.False(RewardStats.Instance.WinFight);
			Assert.Equal(12, RewardStats.Instance.FightPrize);
			Assert.Equal(0, RewardStats.Instance.TimeBonus);
			Assert.Equal(0, RewardStats.Instance.PerfectBouns);

			Assert.True(EZHostInput.Tap(EngineHost.FindExisting("ingame_menu/WinScreen/CB/window_in/continue_button")));
			AssertRewardScreenPays(iCoins);
		}

		// Battery: a save whose last refill tick lies 2000 s back regains two 900 s units and keeps the 200 s
		// spare toward the next one, so the full battery is 700 s away.
		[Fact]
		public void TheBatteryRefillsOneUnitPerIntervalFromTheSavedTick()
		{
			TestGame.NewDataFolder();
			CustomPlayerPref.SetInt("userUSER_DEFAULT_BATTERY", 2, true);
			CustomPlayerPref.SetString("userLastFillingTick", Globals.GetDateTime().AddSeconds(-2000).Ticks.ToString(), true);
			RobotBattery objBattery = new RobotBattery();

			Assert.True(objBattery.UpdateBatteryLevel());
			Assert.Equal(4, objBattery.BatteryLevel);
			Assert.InRange(objBattery.GiveFullBatteryWaitSecs(), 698, 700);
			Assert.Equal(4, new RobotBattery().BatteryLevel);
		}

		// Battery: draining a full battery starts the refill clock; a cost above the level takes nothing.
		[Fact]
		public void ACostAboveTheLevelTakesNothingAndAFullBatteryStartsTheClockWhenDrained()
		{
			TestGame.NewDataFolder();
			CustomPlayerPref.DeleteKey("userLastFillingTick");
			RobotBattery objBattery = new RobotBattery();
			Assert.Equal(5, objBattery.BatteryLevel);
			Assert.Equal(1, objBattery.BatteryRequiredForFight(eGameModes.TOURNAMENT));

			objBattery.ConsumeBatteryLevelByValue(5);
			Assert.Equal(0, objBattery.BatteryLevel);
			long lTick = Convert.ToInt64(CustomPlayerPref.GetString("userLastFillingTick"));
			Assert.InRange((Globals.GetDateTime() - new DateTime(lTick)).TotalSeconds, 0, 5);
			Assert.False(objBattery.UpdateBatteryLevel());

			objBattery.ConsumeBatteryLevelByValue(1);
			Assert.Equal(0, objBattery.BatteryLevel);
			Assert.InRange(objBattery.GiveFullBatteryWaitSecs(), 4495, 4500);
		}
	}
}
