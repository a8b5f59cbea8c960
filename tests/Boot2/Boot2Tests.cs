using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
	// The first-time tutorial that builds the player's robot, the profile scene, the challenges.
	public class Boot2Tests
	{
		// The first fight after the build: the robot screen's map, the career's rookie sparring, the prefight's
		// fight button; the player wins by touching the punch button and comes back to the menu's reward screen,
		// which pays the fight's reward.
		[Fact]
		public void TheFirstFightIsWonWithPunchesAndPaysItsReward()
		{
			BuildTheFirstRobot();
			Tap("MainUIController/new_owned_robot_screen/RM/Map_btn");
			Assert.Equal(eTutorialStates.MODESEL_FORCE_INTRO, Globals.CurrTutorialState);
			Tap("MainUIController/mode_selection_screen/CM/career_mode/career_selection");
			Tap("MainUIController/CareerScreen/CM/freesparring_section/rookie_btn");
			TestGame.RunUntil(() => false, 150);
			Tap("MainUIController/ByorPrefightScreen/RB/cta_btn");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("abandon_factory"), 600));
			TestGame.PunchUntilTheOpponentFalls();
			InGameController objIG = GameObject.Find("ingame_menu").GetComponent<InGameController>();
			Assert.Equal(0f, objIG.m_acOpponent.HealthSystemReference.CurrentHealth);
			Assert.True(objIG.m_acPlayer.HealthSystemReference.CurrentHealth > 0f);
			int iCoins = SecureData.UserData.Instance.Balance.Coins;

			Assert.True(TestGame.RunUntil(() => TestGame.Output.LastIndexOf("scene: Menu3Dscene") > TestGame.Output.IndexOf("scene: abandon_factory"), 600));
			TestGame.RunUntil(() => false, 100);
			Assert.True(RewardStats.Instance.WinFight);
			Assert.True(Shows("MainUIController/rewardscreen_update/CM/next_button"));
			Assert.Equal(iCoins + RewardStats.Instance.Total, (int)SecureData.UserData.Instance.Balance.Coins);
		}

		// A fresh save has no robot; the tutorial gives the build coins once, the two parts bought are paid
		// and equipped on the tutorial's slot-0 robot, which becomes the selected robot, and the tutorial
		// moves on to the first fight on the robot screen.
		[Fact]
		public void TheBuildTutorialGivesTheFirstRobot()
		{
			FirstLaunchToTitle();
			Assert.Null(SecureData.UserData.Instance.SelectedRobot);
			int coins = SecureData.UserData.Instance.Balance.Coins;
			BuildTheFirstRobot();

			PlayerRobotInfo robot = SecureData.UserData.Instance.SelectedRobot;
			Assert.NotNull(robot);
			Assert.True(robot.IsCustomRobot);
			Assert.True(robot.CustomRobotData.IsRobotCreationComplete());
			Assert.Equal("axelrod", robot.CustomRobotData.CustomRobotPartInfo[(int)eBodyPartType.HEAD]);
			Assert.Equal("pinhead", robot.CustomRobotData.CustomRobotPartInfo[(int)eBodyPartType.TORSO]);
			int price = CRobotsInfo.Instance.GetPartInfo("axelrod", eBodyPartType.HEAD, eLeague.BRONZE).m_objCost.Coins
				+ CRobotsInfo.Instance.GetPartInfo("pinhead", eBodyPartType.TORSO, eLeague.BRONZE).m_objCost.Coins;
			Assert.Equal(coins + Globals.BUILD_FTUE_COINS - price, (int)SecureData.UserData.Instance.Balance.Coins);
			Assert.Equal(eTutorialStates.NEWOWN_FIRST_FIGHT, Globals.CurrTutorialState);
			Assert.True(Shows("MainUIController/new_owned_robot_screen/RM/Map_btn"));
		}

		// Leaving the build screen before the robot is complete keeps the tutorial there: the back button
		// saves nothing, and the head step does not pay the build coins a second time.
		[Fact]
		public void TheBuildTutorialCannotBeLeftHalfwayAndPaysItsCoinsOnce()
		{
			FirstLaunchToTitle();
			Tap("MainUIController/title_screen/CM/career_button");
			Tap(Parts + "/CM/tutorial_section/tutorial_bg");
			int coins = SecureData.UserData.Instance.Balance.Coins;
			Tap(Parts + "/CM/tutorial_section/tutorial_bg");
			Assert.Equal(eTutorialStates.PARTSEL_SELECT_HEAD, Globals.CurrTutorialState);
			Assert.True(Globals.bIsBuildFTUECashGiven);
			Tap(Back);
			Assert.Null(SecureData.UserData.Instance.SelectedRobot);
			Assert.True(Shows(Parts + "/CB/part_type_section/head_btn"));
			Assert.Equal(coins, (int)SecureData.UserData.Instance.Balance.Coins);
		}

		// With a robot the title's achievement button opens the profile scene through the loading scene;
		// its back button returns to the menu's title screen.
		[Fact]
		public void TheProfileOpensAndReturnsToTheMenu()
		{
			ToTheTitleWithARobot();
			TestGame.Output.Clear();
			Tap("MainUIController/title_screen/CM/achievement_button");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("ProfileScene"), 200));
			TestGame.RunUntil(() => false, 30);
			Assert.True(Shows("ProfileScreenController/profilescreen/CM/achlist"));
			Tap("ProfileScreenController/popup_message_screen/CM/popup_section/ok_button");
			Assert.Equal(1, CustomPlayerPref.GetInt("Achievement_Intro_Popup"));
			TestGame.Output.Clear();
			Tap("ProfileScreenController/userdata/LT/backbutton");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Menu3Dscene"), 200));
			TestGame.RunUntil(() => false, 60);
			Assert.True(Shows("MainUIController/title_screen/CM/career_button"));
		}

		// The challenges open from the title with the first challenge selected; going on shows its fight
		// against the data's custom robot, with the fixed rank and the fight's reward.
		[Fact]
		public void AChallengeOpensOnItsFightScreen()
		{
			ToTheTitleWithARobot();
			Tap("MainUIController/title_screen/CM/challenge_menu_button");
			Assert.True(Shows("MainUIController/challenge_screen_new/CB/challenge_scroll/mover/RC1_CH1/challenge_btn"));
			Tap("MainUIController/challenge_screen_new/CT/cta_btn");
			const string Fight = "MainUIController/challenge_fights_screen/CM/";
			Assert.Equal("RIVAL", EngineHost.FindExisting(Fight + "opponent_robot/custom_robot_1_0/ovelay/txt_robot_name").GetComponent<SpriteText>().Text);
			Assert.Equal("*" + new APS(500, 50, 10).Rank, EngineHost.FindExisting(Fight + "opponent_robot/custom_robot_1_0/Label/myrobot_rank_value").GetComponent<SpriteText>().Text);
			Assert.Equal("100", EngineHost.FindExisting(Fight + "rewardvalue_txt").GetComponent<SpriteText>().Text);
		}

		// Time-based challenge ids name their slot by group: a paying player's id and a non-paying one's are
		// told apart, and an id in neither list has no slot.
		[Fact]
		public void TimeBasedChallengeIdsFindTheirSlot()
		{
			Assert.Equal(2, TimeBasedChallenges.Instance.GetChallengeIndex("TB_TIME_NPU_3"));
			Assert.Equal(4, TimeBasedChallenges.Instance.GetChallengeIndex("TB_TIME_PU_5"));
			Assert.Equal(-1, TimeBasedChallenges.Instance.GetChallengeIndex("TB_OTHER_1"));
		}
	}
}
