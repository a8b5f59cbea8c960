using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
	// Fights of the other modes: a challenge after the tutorial, a ladder fight from the career screen.
	public class Fight3Tests
	{
		const string Parts = "MainUIController/NewPartsSelectionScreen";
		const string Store = Parts + "/CB/parts_section/scroll_section/store_parts_scroll/mover/";
		const string Buy = Parts + "/RM/part_info_bg/pricing_section/silver_button";
		const string Back = "MainUIController/userdata/LT/backbutton";
		const string Ok = "MainUIController/popup_message_screen/CM/popup_section/ok_button";

		// A first launch through the build tutorial (as in Boot2Tests), back to the title with the built robot.
		static void ToTheTitleWithARobot()
		{
			Globals.LastScreenInfo.CurrentScreen = null;
			MainController.m_objCustomRobotData = null;
			TestGame.Boot();
			typeof(CustomRobotHandler).GetField("m_objInstance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
			SecureData.UserData.Instance.Init();
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Video_Logo"), 300));
			TestGame.RunUntil(() => false, 30);
			GameHost.Execute("tap legal_info_popup/main_section/accept_button");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Menu3Dscene"), 300));
			TestGame.RunUntil(() => false, 60);
			Tap("MainUIController/title_screen/CM/career_button");
			Tap(Parts + "/CM/tutorial_section/tutorial_bg");
			Tap(Parts + "/CM/tutorial_section/tutorial_bg");
			Tap(Parts + "/CB/part_type_section/head_btn");
			Tap(Store + "axelrod-HEAD-BRONZE-NONE/container_bg");
			Tap(Buy);
			Tap(Ok);
			Tap(Parts + "/CB/part_type_section/torso_btn");
			Tap(Store + "pinhead-TORSO-BRONZE-NONE/container_bg");
			Tap(Buy);
			Tap(Ok);
			Tap(Back);
			Tap("MainUIController/new_owned_robot_screen/RM/Map_btn");
			Tap(Back);
			Tap(Back);
		}

		// Challenge: the first challenge's fight button takes its energy, paints the opponent from its colour
		// pack, reads its critical-damage file and loads its arena; the player wins.
		[Fact]
		public void AChallengeFightIsWonAndPaysItsReward()
		{
			ToTheTitleWithARobot();
			Tap("MainUIController/title_screen/CM/challenge_menu_button");
			Tap("MainUIController/challenge_screen_new/CT/cta_btn");
			int iBattery = SecureData.UserData.Instance.RobotBattery.BatteryLevel;
			Tap("MainUIController/challenge_fights_screen/RB/cta_btn");
			Assert.Equal(iBattery - 1, SecureData.UserData.Instance.RobotBattery.BatteryLevel);
			Assert.Equal(eGameModes.CHALLENGE, FightAnalysisData.Instance.FightModePlayed);
			Assert.Equal("critical_damage/critical_damage_0F0.txt", FightAnalysisData.Instance.CriticalDamageFileName);
			Assert.Equal(COLOR_PACK_ID.COMMON_COLOR_PACK_2, Globals.opponentRobot.GetRobotColorPackInfo().GetSecondColorProperties().ColorPackId);
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("roof_top"), 600), string.Join("\n", TestGame.Output));
			TestGame.PunchUntilTheOpponentFalls();
			int iCoins = SecureData.UserData.Instance.Balance.Coins;

			// Back in the menu the reward screen pays the fight's reward and the three slots the fight met
			// (win, no special used, win) and records all three; the challenge's second fight is now the one to
			// win, with its opponent's stats saved for it.
			MainController objMain = null;
			Assert.True(TestGame.RunUntil(() => (objMain = GameObject.Find("MainUIController")?.GetComponent<MainController>()) != null && objMain.CurrentScreenName == "challenge_reward_screen", 900));
			Assert.True(TestGame.RunUntil(() => SecureData.UserData.Instance.Balance.Coins == iCoins + 100 + 50 + 20 + 30, 300), SecureData.UserData.Instance.Balance.Coins - iCoins + "");
			Assert.True(ChPrefs.HaveWonAllRewardsFor("RC1_CH1", 0));
			Assert.Equal(1, ChPrefs.FightIndexNeedToWin("RC1_CH1"));
			Assert.False(ChPrefs.IsChComplete("RC1_CH1"));
			Assert.NotNull(ChDynamicAPSPref.Instance.GetChallengeOppAps("RC1_CH1", 1));
		}
	}
}
