using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
	// Tag team, the challenges and the daily challenge, from the menu's modes.
	public class TagChallengeTests
	{
		const string Roster = "TagUIController/TagRosterScreen/";
		const string Modes = "MainUIController/challenge_mode_selection/CM/";
		const string Challenges = "MainUIController/challenge_screen_new/CB/challenge_scroll/mover/";

		static int Loads(string scene)
		{
			return Output.Count(l => l == "scene: " + scene);
		}

		// The menu's modes (career, then the map) with the player's built robots, the first tier cleared if asked.
		static void OpenModes(bool firstTier, params string[] robots)
		{
			BootToMenu(100);
			for (int i = 0; i < robots.Length; i++)
				SelectBuiltRobot(i, robots[i]);
			if (firstTier)
			{
				ClearTheFirstTier();
				Tap("MainUIController/tierrewardpopUp/CM/ok_button");
				Tap("MainUIController/rewardscreen_update/CM/next_button");
			}
			Tap("MainUIController/title_screen/CM/career_button");
			Tap("MainUIController/new_owned_robot_screen/RM/Map_btn");
		}

		// Tag: past the first tier the mode selection's tag button opens the tag scene; the roster's new robot
		// goes to the builder and back, where next asks for a team and auto assign takes both robots; the first fight of the first ladder
		// is won with punches (the opponents tag each other in and out), and the result screen pays its reward.
		[Fact]
		public void ATagFightWithTwoRobotsIsWonAndPaid()
		{
			OpenModes(true, "axelrod", "pinhead");
			Tap("MainUIController/mode_selection_screen/CM/tag_mode/tag_selection");
			Assert.True(RunUntil(() => SceneLoaded("TagTeamScene"), 300));
			RunUntil(() => false, 30);
			Tap("TagUIController/TagLadderSelectionScreen/m_scrollList/mover/TagLadderContainer0(Clone)/TAG_LADDER_0");
			int menus = Loads("Menu3Dscene");
			Tap(Roster + "m_scrollList/mover/2legend/legend_robo_container0/add_img");
			Tap("TagUIController/popup_message_screen/CM/popup_section/no_button");
			Assert.True(RunUntil(() => Loads("Menu3Dscene") == menus + 1, 600));
			RunUntil(() => false, 30);
			Tap("MainUIController/userdata/LT/backbutton");
			Assert.True(RunUntil(() => Loads("TagTeamScene") == 2, 600));
			RunUntil(() => false, 30);
			// Next with no team yet asks for one.
			Tap("next_btn");
			Assert.True(Shows("TagUIController/popup_message_screen/CM/popup_section/ok_button"));
			Tap("TagUIController/popup_message_screen/CM/popup_section/ok_button");
			Tap("auto_assign_btn");
			Tap("next_btn");
			Assert.True(Shows("TagUIController/TagMapScreen"));
			Tap("TagUIController/TagMapScreen/MapNodes/MapScroller/0");
			int coins = (int)SecureData.UserData.Instance.Balance.Coins;
			Tap("TagUIController/TagPrefightScreen/RB/fight_btn");
			Assert.True(RunUntil(() => GameStateMachine.GetState() == GameState.Fight_With_AI, 1500));
			TagTeamController tag = TagTeamController.GetInstance();
			ActionButton punch = EngineHost.FindExisting("ingame_menu").GetComponentsInChildren<ActionButton>(true)[0];
			Camera gui = GameObject.Find("GUICamera").GetComponent<Camera>();
			int frame = 0;
			// A player stops punching while the fallen opponent leaves and the next tags in.
			Assert.True(RunUntil(() =>
			{
				if (frame++ % 10 == 0 && GameStateMachine.GetState() == GameState.Fight_With_AI && tag.GetCurrentOpponent().m_acRobot.HealthSystemReference.CurrentHealth > 0)
					EngineHost.Touch(gui.WorldToScreenPoint(punch.transform.position));
				return GameStateMachine.GetState() == GameState.Win_Animation;
			}, 6000));
			// Both opponents fell, the second after the first tagged out.
			Assert.Equal(1, tag.GetCurrentOpponentIndex());
			Assert.True(tag.AreAllDead(RobotType.OPPONENT));
			Assert.True(RunUntil(() => Loads("TagTeamScene") == 3, 1500));
			RunUntil(() => false, 30);
			Assert.True(Shows("TagUIController/TagResultScreen/RB/cta_btn"));
			Assert.Equal(coins + 100, (int)SecureData.UserData.Instance.Balance.Coins);
			// A keyboard's Space in the tag scene leaves the saved data alone.
			GameHost.Execute("key Space");
			Assert.Equal(coins + 100, CustomPlayerPref.GetInt("USER_COIN"));
		}

		// A challenge's current fight from its fights screen, won with punches, back to the reward screen; the
		// opponent's armor-power-speed it was fought against.
		static APS WinTheChallengeFight(int fight)
		{
			Assert.Equal(fight, ChStaticData.m_CHFtSelected);
			// The fights screen's intro takes input when it ends.
			RunUntil(() => false, 120);
			Tap("MainUIController/challenge_fights_screen/RB/cta_btn");
			APS opponent = Globals.opponentRobot.MyAPS;
			int loads = Loads("Menu3Dscene");
			PunchUntilTheOpponentFalls();
			Assert.True(RunUntil(() => Loads("Menu3Dscene") > loads && Menu.CurrentScreenName == "challenge_reward_screen", 900));
			// The rewards fly into the wallet.
			RunUntil(() => false, 300);
			return opponent;
		}

		// Challenges: the category card in the challenge modes' list opens its challenges; both fights of the
		// first are won, each against its own opponent (the first's fixed, the second's worked out from the
		// player's robot and kept), and each pays its reward and its three reward slots.
		[Fact]
		public void BothFightsOfAChallengeAreWonAgainstTheirOwnOpponentsAndPaid()
		{
			OpenModes(false, "axelrod");
			Tap("MainUIController/mode_selection_screen/CM/challenges_mode/challenges_selection");
			Tap(Modes + "mode_scroll/mode_group/mode_container_0/selectionStrip_0");
			Assert.Equal("challenge_screen_new", Menu.CurrentScreenName);
			Tap(Challenges + "RC1_CH1/challenge_btn");
			Tap("MainUIController/challenge_screen_new/CT/cta_btn");
			int coins = (int)SecureData.UserData.Instance.Balance.Coins;
			APS first = WinTheChallengeFight(0);
			Assert.Equal(new[] { 500f, 50f, 10f }, new[] { first.Armor, first.Power, first.Speed });
			Assert.Equal(coins + 100 + 50 + 20 + 30, (int)SecureData.UserData.Instance.Balance.Coins);
			Tap("MainUIController/challenge_reward_screen/RB/next_btn");
			APS second = WinTheChallengeFight(1);
			Assert.Equal(ChDynamicAPSPref.Instance.GetChallengeOppAps("RC1_CH1", 1).Rank, second.Rank);
			Assert.NotEqual(first.Rank, second.Rank);
			// With the second win the daily challenge's score passes its first milestone, whose reward comes too.
			Assert.Equal(coins + 2 * (50 + 20 + 30) + 100 + 150 + 500, (int)SecureData.UserData.Instance.Balance.Coins);
			Assert.True(ChPrefs.IsChComplete("RC1_CH1"));
		}

		// The daily challenge: each challenge fight won within the day's time objective scores 75 (50 for the
		// objective, 25 for a built robot); the first challenge's two fights pass the first milestone (100), the
		// second challenge's two the second (250), and each milestone pays its reward (500 coins, then 10 cash).
		[Fact]
		public void TheDailyChallengeReachesBothMilestonesAndPaysThem()
		{
			OpenModes(false, "axelrod");
			Tap("MainUIController/mode_selection_screen/CM/challenges_mode/challenges_selection");
			Tap(Modes + "mode_scroll/mode_group/mode_container_0/selectionStrip_0");
			Tap(Challenges + "RC1_CH1/challenge_btn");
			Tap("MainUIController/challenge_screen_new/CT/cta_btn");
			int cash = (int)SecureData.UserData.Instance.Balance.Cash;
			WinTheChallengeFight(0);
			Tap("MainUIController/challenge_reward_screen/RB/next_btn");
			WinTheChallengeFight(1);
			Assert.Equal(new[] { 150, 1, 1 }, new[] { DailyChallenge.Instance.m_iObjectiveTotalScore, DailyChallenge.Instance.m_iCurrMilestone, CustomPlayerPref.GetInt("DC_Claimed") });
			Assert.True(Shows("MainUIController/DailyChallenge_RewardsPopup/CM/ok_btn"));
			Tap("MainUIController/DailyChallenge_RewardsPopup/CM/ok_btn");
			Tap("MainUIController/challenge_reward_screen/RB/next_btn");
			RunUntil(() => false, 120);
			Tap("MainUIController/userdata/LT/backbutton");
			RunUntil(() => false, 120);
			Tap(Challenges + "RC1_CH2/challenge_btn");
			Tap("MainUIController/challenge_screen_new/CT/cta_btn");
			WinTheChallengeFight(0);
			Tap("MainUIController/challenge_reward_screen/RB/next_btn");
			WinTheChallengeFight(1);
			Assert.Equal(new[] { 300, 2, 2 }, new[] { DailyChallenge.Instance.m_iObjectiveTotalScore, DailyChallenge.Instance.m_iCurrMilestone, CustomPlayerPref.GetInt("DC_Claimed") });
			Assert.Equal(cash + 10, (int)SecureData.UserData.Instance.Balance.Cash);
		}

		// Time-based challenges: the first challenge fight won ends the challenges' tutorial, and the menu it returns to
		// schedules the first time-based slot three days ahead (data/timeBasedChallenges.txt); when that time comes
		// (here the stored schedule is moved back, as waiting would bring it) the category lists the slot's challenge
		// first, and its fight won pays its reward.
		[Fact]
		public void ATimeBasedChallengeIsListedWhenItsTimeComesAndPaid()
		{
			OpenModes(false, "axelrod");
			Tap("MainUIController/mode_selection_screen/CM/challenges_mode/challenges_selection");
			Tap(Modes + "mode_scroll/mode_group/mode_container_0/selectionStrip_0");
			Tap(Challenges + "RC1_CH1/challenge_btn");
			Tap("MainUIController/challenge_screen_new/CT/cta_btn");
			WinTheChallengeFight(0);
			long start = TimeBasedChallenges.Instance.GetChallengeStartTimeTicks(0);
			System.DateTime launch = System.DateTime.Today.AddDays(3).AddHours(7);
			Assert.Equal(launch.Ticks, start);
			Tap("MainUIController/challenge_reward_screen/RB/next_btn");
			RunUntil(() => false, 120);
			Tap("MainUIController/userdata/LT/backbutton");
			RunUntil(() => false, 120);
			Assert.True(Shows(Challenges + "RC1_CH1/challenge_btn"), Menu.CurrentScreenName + string.Join("\n", EngineHost.RootObjects().Select(EZHostInput.Describe).Where(l => l.Contains("challenge"))));
			Assert.False(Shows(Challenges + "TB_TIME_NPU_1/challenge_btn"));
			long early = start - System.DateTime.Now.AddHours(-1).Ticks;
			for (int i = 0; i < 5; i++)
				foreach (string key in new[] { "TimebasedChallengeStartTime", "TimebasedChallengeEndTime" })
					CustomPlayerPref.SetString(key + i, (long.Parse(CustomPlayerPref.GetString(key + i)) - early).ToString(), true);
			Tap("MainUIController/userdata/LT/backbutton");
			RunUntil(() => false, 120);
			Tap(Modes + "mode_scroll/mode_group/mode_container_0/selectionStrip_0");
			Assert.True(Shows(Challenges + "TB_TIME_NPU_1/challenge_btn"));
			Tap(Challenges + "TB_TIME_NPU_1/challenge_btn");
			Tap("MainUIController/challenge_screen_new/CT/cta_btn");
			int coins = (int)SecureData.UserData.Instance.Balance.Coins;
			WinTheChallengeFight(0);
			// Its one fight completes it (300), and the daily challenge passes its first milestone (500).
			Assert.Equal(coins + 150 + 50 + 20 + 30 + 300 + 500, (int)SecureData.UserData.Instance.Balance.Coins);
			Assert.True(ChPrefs.IsChComplete("TB_TIME_NPU_1"));
		}
	}
}
