using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class FightTests
	{
		static void BootToMenu()
		{
			TestGame.Boot();
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Video_Logo"), 300));
			TestGame.RunUntil(() => false, 30);
			Host.GameHost.Execute("tap legal_info_popup/main_section/accept_button");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Menu3Dscene"), 300));
			TestGame.RunUntil(() => false, 100);
		}

		// The player's built robot as the parts screen leaves it: six owned bronze parts in slot 0, selected.
		static void SelectBuiltRobot()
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
			string[] arrMoves = { "leftpunch", "rightpunch", "leftuppercut", "righthook", "lowerlefthook", "rightlowercut",
				"doubleuppercut", "aggressiverightpunch", "powerfulrighthook", "powerfulturbo", "leftpunch" };
			for (int i = 0; i < 11; i++)
				objRobot.CustomRobotAnimInfo[i] = arrMoves[i];
			CustomRobotHandler.Instance.SaveCustomRobot(objRobot);
			SecureData.UserData.Instance.PlayerRobotName = objRobot.CustomRobotName;
		}

		// Career: the tier's current fight on the career screen opens the prefight screen with the story's
		// prize, and its fight button takes one battery unit and goes through Loading to the story's arena.
		[Fact]
		public void ACareerFightStartsFromTheCareerScreenTakesBatteryAndLoadsItsArena()
		{
			BootToMenu();
			SelectBuiltRobot();
			MainController objMain = GameObject.Find("MainUIController").GetComponent<MainController>();
			int iBattery = SecureData.UserData.Instance.RobotBattery.BatteryLevel;

			objMain.ShowScreen("CareerScreen");
			CareerScreen objCareer = UnityEngine.Object.FindObjectOfType<CareerScreen>();
			objCareer.SelectedMode = eGameModes.TOURNAMENT;
			objCareer.SelectedTier = 0;
			objMain.ShowScreen("CareerScreen");
			TestGame.RunUntil(() => false, 30);
			Assert.True(EZHostInput.Tap(Utility.FindTransform(objCareer.transform, "tourna_fight_symbol").gameObject));
			Assert.Equal("ByorPrefightScreen", objMain.CurrentScreenName);
			Assert.Equal(500, (int)FightAnalysisData.Instance.FightPrize);
			Assert.Equal(eGameModes.TOURNAMENT, FightAnalysisData.Instance.FightModePlayed);

			TestGame.RunUntil(() => false, 150);
			Assert.True(EZHostInput.Tap(Utility.FindTransform(objMain.obj_ByorPrefightScreen.transform, "cta_btn").gameObject));
			Assert.Equal(iBattery - 1, SecureData.UserData.Instance.RobotBattery.BatteryLevel);
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("abandon_factory"), 600), string.Join("\n", TestGame.Output));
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
