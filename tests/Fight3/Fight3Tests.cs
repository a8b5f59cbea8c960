using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
	// Fights of the other modes: a challenge after the tutorial, a ladder fight from the career screen.
	public class Fight3Tests
	{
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
