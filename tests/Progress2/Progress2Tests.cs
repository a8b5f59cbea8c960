using System;
using System.Linq;
using System.Threading;
using SecureData;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The reward calendar with the server's date, the gacha card it gives, live events and the daily challenge.
	public class Progress2Tests
	{
		const string Calendar = "MainUIController/CalendarScreen/CM/";
		const string Inventory = "MainUIController/gacha_inventory_screen/";

		static bool RunOnline(Func<bool> done, int maxFrames)
		{
			return TestGame.RunUntil(() => { Thread.Sleep(1); return done(); }, maxFrames);
		}

		static bool Shown(string path)
		{
			GameObject go = EngineHost.FindExisting(path);
			return go != null && go.activeInHierarchy;
		}

		static string Screen()
		{
			return string.Join("\n", EngineHost.RootObjects().Select(EZHostInput.Describe));
		}

		static void Tap(string path)
		{
			Assert.True(EZHostInput.Tap(EngineHost.FindExisting(path)), path + "\n" + Screen());
			TestGame.RunUntil(() => false, 3);
		}

		// Online, the login screen comes first: skipped.
		static void BootToMenu(bool online = true)
		{
			TestGame.Boot();
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Video_Logo"), 300));
			TestGame.RunUntil(() => false, 30);
			Host.GameHost.Execute("tap legal_info_popup/main_section/accept_button");
			Assert.True(RunOnline(() => TestGame.SceneLoaded("Menu3Dscene"), 300));
			const string Skip = "MainUIController/pvp_login_screen/CM/Login/login_input_part/skip_button";
			if (online)
			{
				Assert.True(RunOnline(() => Shown(Skip), 300), Screen());
				Tap(Skip);
			}
		}

		static int Cards(eCardType type)
		{
			GachaInventoryData.Instance.InitGachaList();
			GachaCard card = GachaInventoryData.Instance.GetGachaCardInfo(type);
			return card == null ? 0 : (int)card.Qty;
		}

		// J16: the menu's first screen is the reward calendar; with the time server's date it gives the running
		// calendar's first day (an energy core card, then the title screen on "continue").
		[Fact]
		public void TheCalendarGivesTheFirstDaysRewardOnTheServersDate()
		{
			using (new WebStandIn("2026-12-13T12:00:00Z"))
			{
				BootToMenu();
				Assert.True(RunOnline(() => Shown(Calendar + "reward_section"), 300), Screen());
				Assert.Equal(2, Cards(eCardType.EnergyCore));
				Assert.Equal("2026-12-13", CustomPlayerPref.GetString("PrimaryCalCollectDate"));
				Tap(Calendar + "reward_section/continue_btn");
				Assert.True(TestGame.RunUntil(() => !Shown(Calendar + "reward_section"), 100));
				Tap(Calendar + "calendar_bg/close_btn");
				Assert.Equal("title_screen", TestGame.Menu.CurrentScreenName);
			}
		}

		// One reward a server day: the same day again gives nothing, the next day the second day's reward; a date
		// set back gives nothing, whatever this machine's clock says.
		[Fact]
		public void TheCalendarGivesOneRewardAServerDay()
		{
			using (WebStandIn server = new WebStandIn("2026-12-13T12:00:00Z"))
			{
				BootToMenu();
				Assert.True(RunOnline(() => Shown(Calendar + "reward_section"), 300), Screen());
				int coins = (int)UserData.Instance.Balance.Coins;
				foreach (string date in new[] { "2026-12-13", "2026-12-12" })
				{
					server.Clock = date + "T12:00:00Z";
					Assert.False(ShowCalendar(), date);
					Assert.Equal(2, Cards(eCardType.EnergyCore));
					Assert.Equal(coins, (int)UserData.Instance.Balance.Coins);
				}
				server.Clock = "2026-12-14T12:00:00Z";
				Assert.True(ShowCalendar());
				Assert.Equal(coins + 500, (int)UserData.Instance.Balance.Coins);
				Assert.Equal(1, CustomPlayerPref.GetInt("PrimaryCalCurrDay"));
			}
		}

		// A server date outside every calendar (before the running one starts) gives no reward.
		[Fact]
		public void NoCalendarRunsBeforeItsStartDate()
		{
			using (new WebStandIn("2026-11-30T12:00:00Z"))
			{
				BootToMenu();
				Assert.True(RunOnline(() => TestGame.Menu.CurrentScreenName == "title_screen", 300), TestGame.Menu.CurrentScreenName);
				Assert.Equal(0, Cards(eCardType.EnergyCore));
				Assert.Equal("", CustomPlayerPref.GetString("PrimaryCalCollectDate"));
			}
		}

		// A first launch on the server's date: the calendar's first day taken (an energy core card), the calendar closed.
		static void TakeTheCalendarsFirstReward()
		{
			using (new WebStandIn("2026-12-13T12:00:00Z"))
			{
				BootToMenu();
				Assert.True(RunOnline(() => Shown(Calendar + "reward_section"), 300), Screen());
			}
			Tap(Calendar + "reward_section/continue_btn");
			Tap(Calendar + "calendar_bg/close_btn");
		}

		// J27: the energy core card the calendar gave is used from the inventory (the top bar's button): it refills the
		// battery by its two units and leaves the inventory.
		[Fact]
		public void TheCalendarsEnergyCoreCardRefillsTheBattery()
		{
			TakeTheCalendarsFirstReward();
			RobotBattery battery = UserData.Instance.RobotBattery;
			battery.ConsumeBatteryLevelByValue(3);
			int level = battery.BatteryLevel;
			Tap("MainUIController/userdata/LT/gacha_inventory_button");
			Tap(Inventory + "CM/inventory_scrolllist/mover/container_0/0/card_bg");
			Tap(Inventory + "CB/use_button");
			Assert.Equal(level + 2, battery.BatteryLevel);
			Assert.Equal(0, Cards(eCardType.EnergyCore));
			Assert.Empty(GachaInventoryData.Instance.GetGachaInventoryDataList());
		}

		// With the battery full the card is kept: nothing is used.
		[Fact]
		public void AFullBatteryUsesNoEnergyCore()
		{
			TakeTheCalendarsFirstReward();
			Tap("MainUIController/userdata/LT/gacha_inventory_button");
			Tap(Inventory + "CM/inventory_scrolllist/mover/container_0/0/card_bg");
			Tap(Inventory + "CB/use_button");
			Assert.Equal(UserData.Instance.RobotBattery.MaxBatteryLevel, UserData.Instance.RobotBattery.BatteryLevel);
			Assert.Equal(2, Cards(eCardType.EnergyCore));
		}

		// The menu's modes (career, then the map) with a built robot selected.
		static void OpenModes(Action downloaded = null)
		{
			BootToMenu(false);
			downloaded?.Invoke();
			TestGame.RunUntil(() => false, 100);
			TestGame.SelectBuiltRobot();
			Tap("MainUIController/title_screen/CM/career_button");
			Tap("MainUIController/new_owned_robot_screen/RM/Map_btn");
			Assert.Equal("mode_selection_screen", TestGame.Menu.CurrentScreenName);
		}

		// J25 as far as it goes: the challenge modes' daily challenge strip opens its popup with today's objectives
		// and the milestones still to reach; the popup's close button ends it.
		[Fact]
		public void TheDailyChallengePopupShowsTodaysObjectivesAndMilestones()
		{
			const string Popup = "MainUIController/DailyChallengeMilestonePopup/CM/";
			OpenModes();
			Tap("MainUIController/mode_selection_screen/CM/challenges_mode/challenges_selection");
			Assert.Equal("challenge_mode_selection", TestGame.Menu.CurrentScreenName);
			Tap("MainUIController/challenge_mode_selection/CM/daily_challenge_mode/selectionStrip");
			Assert.True(Shown(Popup + "milestones_scrollist"), Screen());
			Assert.Equal(3, EngineHost.FindExisting(Popup + "objective_scrollist").GetComponent<UIScrollList>().Count);
			Assert.Equal(DailyChallenge.Instance.m_objDailyChallengeSO.m_listMilestone.Count, EngineHost.FindExisting(Popup + "milestones_scrollist").GetComponent<UIScrollList>().Count);
			Tap(Popup + "popup_close_btn");
			Assert.False(Shown(Popup + "milestones_scrollist"));
		}

		// J26: with the network up and the timer service's date inside the listed event, the live events button loads
		// the event scene; the event's newbie difficulty opens its prefight screen with the player's robot at full health
		// and the difficulty's 30 points; find opponent brings the custom rival, fight loads an arena, the player punches
		// it down and the event's result screen records the 30 points and a win streak of one, and the log holds no exception.
		// With the event's downloaded file setting milestones at 20 and 30 points, the one win passes both and pays both.
		[Fact]
		public void ALiveEventFightIsWonFromItsPrefightScreenAndScoresItsPoints()
		{
			const string Events = "LiveEventsUIController/EventSelectionScreen/CM/events_scroll/mover/";
			const string Prefight = "LiveEventsUIController/EventPrefightScreen/";
			using (WebStandIn server = new WebStandIn("2026-12-13T12:00:00Z", false))
			{
				OpenModes(() =>
				{
					string[] lines = Resources.Load<TextAsset>("SeldeTroData/game_variable_api_files/cdn_files/live_events/roborumble").text.Split('\n');
					lines[25] = "20,30";
					lines[26] = "Currency;coin;500,Currency;cash;10";
					lines[28] = lines[29] = "10,10";
					string cdn = System.IO.Path.Combine(Application.persistentDataPath, ZalreLia.PluginsManager.CDN_FOLDER, "live_events");
					System.IO.Directory.CreateDirectory(cdn);
					System.IO.File.WriteAllText(System.IO.Path.Combine(cdn, "roborumble.txt"), string.Join("\n", lines));
				});
				server.Start();
				Assert.True(RunOnline(() => InternetCheker.bInternetAvailable, 600));
				Tournament.Instance.PlayerProgressionFightIndex = 4;
				Tap("MainUIController/mode_selection_screen/CM/live_events/selection");
				Assert.True(RunOnline(() => TestGame.SceneLoaded("LiveEventsScene"), 300));
				TestGame.RunUntil(() => false, 30);
				Tap(Events + "roborumble_0/event_btn");
				Tap(Events + "difficulty_section(Clone)/difficulties_scroll/mover/difficulty_container(Clone)/DIFF_0/difficulty_info/buttons/enter_btn");
				Assert.Equal("roborumble", LiveEventsController.Instance.selectedEvent.eventName);
				Assert.Equal("MINE", EngineHost.FindExisting(Prefight + "CM/player/name_bg/robot_name").GetComponent<SpriteText>().Text);
				Assert.Equal("100", EngineHost.FindExisting(Prefight + "CM/player/health_bg/health_txt").GetComponent<SpriteText>().Text);
				Assert.Equal("30", EngineHost.FindExisting(Prefight + "CM/vs_section/rewad_bg/fight_points_text/fight_points").GetComponent<SpriteText>().Text);
				Tap(Prefight + "CM/opponent/find_opp_btn");
				Assert.Equal("RIVAL", EngineHost.FindExisting(Prefight + "CM/opponent/robot_info/name_bg/robot_name").GetComponent<SpriteText>().Text);
				int cash = (int)UserData.Instance.Balance.Cash;
				Tap(Prefight + "RB/fight/fight_btn");
				Assert.True(RunOnline(() => GameStateMachine.GetState() == GameState.Fight_With_AI, 1500), string.Join("\n", TestGame.Output));
				TestGame.PunchUntilTheOpponentFalls();
				Assert.Equal(0f, GameObject.Find("ingame_menu").GetComponent<InGameController>().m_acOpponent.HealthSystemReference.CurrentHealth);
				Assert.True(RunOnline(() => TestGame.Output.Count(line => line == "scene: LiveEventsScene") == 2, 1500), Screen());
				TestGame.RunUntil(() => false, 30);
				Assert.Equal(30, LiveEventsController.Instance.selectedEvent.GetScorePoints());
				Assert.Equal(1, LiveEventsController.Instance.selectedEvent.GetWinSteak());
				Assert.Equal("30", EngineHost.FindExisting("LiveEventsUIController/EventResultScreen/CM/event_info/score_value").GetComponent<SpriteText>().Text);
				Assert.Equal(cash + 10, (int)UserData.Instance.Balance.Cash);
				Assert.DoesNotContain("Exception:", TestGame.DataFileText("log.txt"));
			}
		}

		// Live events need the network, then the fourth career fight of the first tier: until then the button only
		// shows a message and the menu stays.
		[Fact]
		public void LiveEventsNeedTheNetworkAndTheFourthCareerFight()
		{
			using (WebStandIn server = new WebStandIn("2026-12-13T12:00:00Z", false))
			{
				OpenModes();
				Tap("MainUIController/mode_selection_screen/CM/live_events/selection");
				Assert.True(Shown("MainUIController/popup_message_screen/CM/popup_section/ok_button"));
				Tap("MainUIController/popup_message_screen/CM/popup_section/ok_button");
				server.Start();
				Assert.True(RunOnline(() => InternetCheker.bInternetAvailable, 600));
				Tap("MainUIController/mode_selection_screen/CM/live_events/selection");
				Assert.True(Shown("MainUIController/popup_message_screen/CM/popup_section/ok_button"));
				TestGame.RunUntil(() => false, 30);
				Assert.False(TestGame.SceneLoaded("LiveEventsScene"));
				Assert.Equal("mode_selection_screen", TestGame.Menu.CurrentScreenName);
			}
		}

		// The calendar shown again (as the menu shows it); true if it gave a reward, false if it went on to the title.
		static bool ShowCalendar()
		{
			TestGame.Menu.ShowScreen("CalendarScreen");
			Assert.True(RunOnline(() => Shown(Calendar + "reward_section") || TestGame.Menu.CurrentScreenName == "title_screen", 300));
			bool given = Shown(Calendar + "reward_section");
			if (given)
				Tap(Calendar + "reward_section/continue_btn");
			return given;
		}
	}
}
