using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
	// The career's story tiers: won fights move the tier on, its boss ends in the victory scene, a cleared tier pays.
	public class StoryTests
	{
		const string TierReward = "MainUIController/tierrewardpopUp/CM/";

		// Tier 1's five fights are won in turn; the boss's win plays the victory scene, whose next button brings the
		// reward screen with the tier's reward popup; its ok pays tiercomplitionrewardvalues.txt's coins once, and tier 2
		// is open at its first fight.
		[Fact]
		public void ATierIsClearedThroughItsBossAndItsRewardIsPaid()
		{
			BootToMenu(100);
			SelectBuiltRobot();
			ClearTheFirstTier();
			Assert.Equal(0, Tournament.Instance.PlayerProgressionFightIndex);
			Assert.Equal(Globals.SILVER_SYMBOL + " 1250", EngineHost.FindExisting(TierReward + "coins_text").GetComponent<SpriteText>().Text);
			int iCoins = SecureData.UserData.Instance.Balance.Coins;
			Tap(TierReward + "ok_button");
			Assert.Equal(iCoins + 1250, (int)SecureData.UserData.Instance.Balance.Coins);
			Assert.False(Shows(TierReward + "ok_button"));
			Assert.False(Tournament.Instance.IsTierClearRewardPopupDisplay);

			Tap("MainUIController/rewardscreen_update/CM/next_button");
			Tap("MainUIController/title_screen/CM/career_button");
			Tap("MainUIController/new_owned_robot_screen/RM/Map_btn");
			Tap("MainUIController/mode_selection_screen/CM/career_mode/career_selection");
			Tap("MainUIController/CareerScreen/CB/tier2_btn");
			Tap("MainUIController/CareerScreen/CT/tournament_sel");
			Assert.True(Shows("MainUIController/CareerScreen/CM/tournament_section/fight_0/tourna_fight_symbol"));
			Assert.Equal(iCoins + 1250, (int)SecureData.UserData.Instance.Balance.Coins);
		}

		// A story fight lost (the idle player is knocked out) and left through continue pays the reward screen but
		// leaves the tier at its first fight.
		[Fact]
		public void ALostStoryFightDoesNotMoveTheTierOn()
		{
			BootToMenu(100);
			SelectBuiltRobot();
			int iFrom = StartStoryFight(0);
			Assert.True(RunUntil(() => GameStateMachine.GetState() == GameState.GameOver, 9000));
			RunUntil(() => false, 60);
			Tap("ingame_menu/WinScreen/CB/window_in/continue_button");
			UntilTheRewardScreen(iFrom);
			Assert.False(RewardStats.Instance.WinFight);
			Assert.Equal(0, Tournament.Instance.PlayerProgressionFightIndex);
			Assert.Equal(0, Tournament.Instance.CurrentProgressedTier);
			Assert.False(Shows(TierReward + "ok_button"));
		}
	}
}
