using System.IO;
using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
	// The career after a fight: the reward screen's XP, ladder and tutorial steps; the pause menu's quit; the level-up popup.
	public class CareerTests
	{
		// A new player builds the robot and wins the sparring fight; the reward screen gives its XP and leads to the robot screen's
		// info, the info to the map's story, three story wins to the upgrade tutorial, that to every mode open.
		[Fact]
		public void ANewPlayerIsLedFromTheSparringFightThroughTheTutorial()
		{
			ToTheFirstSparringFight();
			int iXp = UserLevel.Instance.OverallXP;
			FightAndWin();
			Assert.Equal(iXp + 100, UserLevel.Instance.OverallXP);
			Assert.Equal(eTutorialStates.PARTSEL_PERSONALIZE_ROBOT, Globals.CurrTutorialState);

			Press(Next);
			Assert.Equal("new_owned_robot_screen", Menu.CurrentScreenName);
			Assert.Equal(eTutorialStates.NEWOWN_INFO_INTRO, Globals.CurrTutorialState);
			Press(Main + "new_owned_robot_screen/RB/Info_button_off");
			Press(Main + "new_owned_robot_screen/RB/Info_button_on");
			Assert.Equal(eTutorialStates.NEWOWN_FIRST_CHAMP_FIGHT, Globals.CurrTutorialState);
			Press(Main + "new_owned_robot_screen/RM/Map_btn");
			Assert.Equal(eTutorialStates.MODESEL_TOURNAMENTINTRO_COMPLETE, Globals.CurrTutorialState);
			// Three story fights won, the reward screen leads on to the upgrade tutorial.
			for (int i = 0; i < 3; i++)
			{
				iXp = UserLevel.Instance.OverallXP;
				WinTheStoryFight(i);
				Assert.Equal(iXp + 150, UserLevel.Instance.OverallXP);
				if (i < 2)
				{
					Assert.Equal("title_screen", Menu.CurrentScreenName);
					Press(Main + "title_screen/CM/career_button");
					Press(Main + "new_owned_robot_screen/RM/Map_btn");
				}
			}
			Assert.Equal("upgrade_internal_parts_new", Menu.CurrentScreenName);
			TheUpgradeTutorial();
			Assert.Equal(eTutorialStates.UPGRADE_FTUE_END, Globals.CurrTutorialState);

			// The map opens every mode: challenges unlocked, the career's ladder ends the tutorial; a won ladder fight moves the ladder.
			Press(Main + "new_owned_robot_screen/RM/Map_btn");
			Assert.Equal(eTutorialStates.MODESEL_ALLMODES_UNLOCK, Globals.CurrTutorialState);
			Assert.True(Shows(Main + "mode_selection_screen/CM/challenges_mode"));
			Assert.False(Shows(Main + "mode_selection_screen/CM/challenges_lock_mode"));
			Press(Ok);
			Press(Main + "mode_selection_screen/CM/career_mode/career_selection");
			Press(Main + "CareerScreen/CT/earn_sel");
			Assert.False(Globals.BYORTutorialModeActive);
			Press(Main + "CareerScreen/CM/earn_section/fights_scroll/mover/fight_0/earn_fight_symbol");
			iXp = UserLevel.Instance.OverallXP;
			FightAndWin();
			Assert.Equal(iXp + 150, UserLevel.Instance.OverallXP);
			Assert.True(Ladder.IsLadderCompleted(0));

			// The edit screen now takes every part.
			foreach (string path in new[] { Next, Main + "title_screen/CM/career_button", Main + "new_owned_robot_screen/LM/Edit_Robot_btn",
				Parts + "/CB/part_type_section/right_hand_btn", Parts + "/CB/part_type_section/left_leg_btn" })
				Press(path);
		}

		// The career as a player types it (career-path.txt): the robot built and the sparring fight won, the tutorial
		// to every mode, tier 1's five story fights through its boss (the battery's five fights), the victory scene, the
		// tier reward's ok; two parts and the legend robot bought with the coins won bring level 2, whose popup shows
		// and closes. (The ladder's win is the tutorial path's above: a sixth fight waits for the battery.)
		[Fact]
		public void TheCareerIsPlayedWithTypedInputAlone()
		{
			FirstLaunch();
			bool bLevelUpShown = false;
			foreach (string line in File.ReadAllLines("career-path.txt"))
			{
				if (line.StartsWith("wait "))
					RunUntil(() =>
					{
						bLevelUpShown |= Menu != null && Menu.IsLevelUpPopupActive();
						return false;
					}, int.Parse(line.Substring(5)));
				else
					GameHost.Execute(line);
			}
			// Every tap but the fight's (before its start and after its end) reached an enabled control.
			Assert.DoesNotContain(Output, l => l.StartsWith("no ") && !l.EndsWith("ingame_menu/controls/LeftPunchButton"));
			Assert.Equal(eTutorialStates.MODESEL_ALLMODES_UNLOCK, Globals.CurrTutorialState);
			Assert.True(SceneLoaded("abandon_factory_victory"));
			Assert.Equal(1, Tournament.Instance.CurrentProgressedTier);
			Assert.False(Tournament.Instance.IsTierClearRewardPopupDisplay);
			Assert.True(COwnedRobotsInfo.Instance.IsRobotOwned("noisyboy"));
			Assert.Equal(2, UserLevel.Instance.CurrentLevel);
			Assert.True(bLevelUpShown);
			Assert.False(Menu.IsLevelUpPopupActive());
			Assert.DoesNotContain("Exception:", DataFileText("log.txt"));
		}

		// A lost ladder fight gives the ladder's lose XP and leaves the ladder where it is; a won one gives its win XP and moves it.
		[Fact]
		public void OnlyAWonLadderFightMovesTheLadder()
		{
			BootToMenu(100);
			SelectBuiltRobot();
			ToTheLadderFight();
			int iXp = UserLevel.Instance.OverallXP;
			StartTheFight();
			Assert.True(RunUntil(() => GameStateMachine.GetState() == GameState.GameOver, 3000));
			RunUntil(() => false, 60);
			Press("ingame_menu/WinScreen/CB/window_in/continue_button");
			BackToTheRewardScreen(1);
			Assert.Equal(iXp + 40, UserLevel.Instance.OverallXP);
			Assert.False(Ladder.IsLadderCompleted(0));

			Press(Next);
			ToTheLadderFight();
			FightAndWin();
			Assert.Equal(iXp + 40 + 150, UserLevel.Instance.OverallXP);
			Assert.True(Ladder.IsLadderCompleted(0));
		}

		// Quitting a fight from the pause menu leaves the built robot its stats in the menu.
		[Fact]
		public void QuittingAFightFromThePauseMenuKeepsTheBuiltRobotsStats()
		{
			BootToMenu(100);
			SelectBuiltRobot();
			ToTheLadderFight();
			int iRank = SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank;
			StartTheFight();
			Assert.True(RunUntil(() => Shows("ingame_menu/HUD/CT/PauseButton"), 600));
			Press("ingame_menu/HUD/CT/PauseButton");
			Press("ingame_menu/PauseMenuScreen/CM/pausemenuoptions/quit_button");
			Assert.True(RunUntil(() => Output.FindAll(l => l == "scene: Menu3Dscene").Count == 2 && Menu != null, 900));
			RunUntil(() => false, 60);
			Assert.Equal(iRank, SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank);
			Assert.Equal("CareerScreen", Menu.CurrentScreenName);
		}
	}
}
