using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
	// The career's story tiers: won fights move the tier on, its boss ends in the victory scene, a cleared tier pays.
	public class StoryTests
	{
		const string Tier = "MainUIController/CareerScreen/CM/tournament_section/fight_";
		const string TierReward = "MainUIController/tierrewardpopUp/CM/";

		// From the title, through the robot screen and the map, to the story's current fight (the boss's marker is its
		// own button) and its prefight's fight button; returns once the arena's fight has begun.
		static int StartStoryFight(int iFight)
		{
			int iFrom = Output.Count;
			Tap("MainUIController/title_screen/CM/career_button");
			Tap("MainUIController/new_owned_robot_screen/RM/Map_btn");
			Tap("MainUIController/mode_selection_screen/CM/career_mode/career_selection");
			Tap("MainUIController/CareerScreen/CT/tournament_sel");
			Tap(Tier + iFight + (iFight < 4 ? "/tourna_fight_symbol" : ""));
			RunUntil(() => false, 150);
			Tap("MainUIController/ByorPrefightScreen/RB/cta_btn");
			Assert.True(RunUntil(() => Output.IndexOf("scene: abandon_factory", iFrom) >= 0, 600));
			Assert.True(RunUntil(() => GameStateMachine.GetState() == GameState.Fight_With_AI, 600));
			return iFrom;
		}

		// Touches the left punch button every tenth frame until the opponent falls.
		static void PunchUntilTheOpponentFalls()
		{
			ActionButton objPunch = EngineHost.FindExisting("ingame_menu").GetComponentsInChildren<ActionButton>(true)[0];
			Camera camGUI = GameObject.Find("GUICamera").GetComponent<Camera>();
			int iFrame = 0;
			Assert.True(RunUntil(() =>
			{
				if (iFrame++ % 10 == 0)
					EngineHost.Touch(camGUI.WorldToScreenPoint(objPunch.transform.position));
				return GameStateMachine.GetState() == GameState.Win_Animation;
			}, 3000));
		}

		// Back in the menu (loaded after iFrom) on the reward screen.
		static void UntilTheRewardScreen(int iFrom)
		{
			Assert.True(RunUntil(() => Output.IndexOf("scene: Menu3Dscene", iFrom) >= 0
				&& GameObject.Find("MainUIController")?.GetComponent<MainController>().CurrentScreenName == "rewardscreen_update", 900));
			RunUntil(() => false, 30);
		}

		// Tier 1's five fights are won in turn; the boss's win plays the victory scene, whose next button brings the
		// reward screen with the tier's reward popup; its ok pays tiercomplitionrewardvalues.txt's coins once, and tier 2
		// is open at its first fight.
		[Fact]
		public void ATierIsClearedThroughItsBossAndItsRewardIsPaid()
		{
			BootToMenu(100);
			SelectBuiltRobot();
			for (int i = 0; i < 5; i++)
			{
				Assert.Equal(i, Tournament.Instance.PlayerProgressionFightIndex);
				Assert.False(Shows(TierReward + "ok_button"));
				int iFrom = StartStoryFight(i);
				PunchUntilTheOpponentFalls();
				if (i == 4)
				{
					Assert.True(RunUntil(() => Shows("victory_menu/victory_gui_screen/next_button"), 900));
					Assert.True(SceneLoaded("abandon_factory_victory"));
					Tap("victory_menu/victory_gui_screen/next_button");
				}
				UntilTheRewardScreen(iFrom);
				if (i < 4)
					Tap("MainUIController/rewardscreen_update/CM/next_button");
			}
			Assert.Equal(1, Tournament.Instance.CurrentProgressedTier);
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
			Assert.True(Shows(Tier + "0/tourna_fight_symbol"));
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
			Assert.True(RunUntil(() => GameStateMachine.GetState() == GameState.GameOver, 3000));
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
