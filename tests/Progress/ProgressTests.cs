using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZalreLia.PushNotification;

namespace Tests
{
	// The player's progress: level and XP, achievements, the gacha card inventory, the inbox and the reward pushes.
	public class ProgressTests
	{
		static int Coins()
		{
			return SecureData.UserData.Instance.Balance.Coins;
		}

		// A fresh save: the singletons that cache saved values read them again.
		static void FreshSave()
		{
			TestGame.NewDataFolder();
			UserLevel.Instance.Init();
			Achievement.Instance.Init();
			GachaInventoryData.Instance.InitGachaList();
		}

		// One level per call: the surplus carries over, the next target is 20% higher, and both survive a restart;
		// spending scales by the amount, truncated after multiplying.
		[Fact]
		public void LevelUpCarriesTheSurplusAndRaisesTheTargetAcrossARestart()
		{
			FreshSave();
			for (int i = 0; i < 3; i++)
				UserLevel.Instance.UpdateXP(UserLevel.eXPCategory.TIER_UNLOCK);
			Assert.True(UserLevel.Instance.UpdateXP(UserLevel.eXPCategory.STORYMODE_FIGHT_WON));
			UserLevel.Instance.Init();
			Assert.Equal(2, UserLevel.Instance.CurrentLevel);
			Assert.Equal(50, UserLevel.Instance.CurrentXp);
			Assert.Equal(1200, UserLevel.Instance.NextTargetedXP);
			Assert.Equal(1050, UserLevel.Instance.OverallXP);

			UserLevel.Instance.UpdateXP(UserLevel.eXPCategory.SILVER_SPENT, 25);
			Assert.Equal(52, UserLevel.Instance.CurrentXp);
			// Beyond the last listed level the last reward box is given.
			Assert.Same(UserLevel.Instance.GetRewardBoxForLevel(5), UserLevel.Instance.GetRewardBoxForLevel(40));
		}

		// Level 5 unlocks the level achievement once; it is saved and its reward waits to be collected.
		[Fact]
		public void ReachingLevelFiveUnlocksTheLevelAchievementOnce()
		{
			FreshSave();
			int calls = 0;
			Achievement.Instance.SubmitPlayerLevelsAchievements(() => calls++);
			Assert.Equal(0, calls);
			while (UserLevel.Instance.CurrentLevel < 5)
				UserLevel.Instance.UpdateXP(UserLevel.eXPCategory.TIER_UNLOCK);
			Achievement.Instance.SubmitPlayerLevelsAchievements(() => calls++);
			Achievement.Instance.SubmitPlayerLevelsAchievements(() => calls++);
			Assert.Equal(1, calls);

			Achievement.Instance.Init();
			Assert.True(Achievement.Instance.isAchieved(eAchievement.Achievement33));
			Assert.False(Achievement.Instance.isAchieved(eAchievement.Achievement34));
			Assert.Equal(1, Achievement.Instance.NoOfUncollectedReward());
		}

		// Cards won add up under their "Type_Item_SubItem" key, survive a reload, and a deleted card leaves the
		// others in order.
		[Fact]
		public void GachaCardsAddUpAndSurviveAReload()
		{
			FreshSave();
			GachaInventoryData inventory = GachaInventoryData.Instance;
			inventory.AddGachaCard(new GachaCard { CardType = eCardType.EnergyCore, Item = "energycore", Qty = 2 });
			inventory.AddGachaCard(new GachaCard { CardType = eCardType.Booster, Item = "fullhealth", Qty = 1 });
			inventory.AddGachaCard(new GachaCard { CardType = eCardType.EnergyCore, Item = "energycore", Qty = 3 });
			inventory.AddGachaCard(new GachaCard { CardType = eCardType.Decal, Item = "stripe", Qty = 1 });

			inventory.InitGachaList();
			List<GachaCard> cards = inventory.GetGachaInventoryDataList();
			Assert.Equal(2, cards.Count);
			Assert.Equal(5, (int)cards[0].Qty);
			Assert.Equal("fullhealth", cards[1].Item);

			inventory.DeleteCardData(0);
			inventory.InitGachaList();
			Assert.Equal(new[] { "Booster_fullhealth" }, inventory.m_InventoryKeysStringList.ToArray());
		}

		// A reward pushed to the inbox is collected from the menu (communication, inbox, collect all) once;
		// collected, it leaves the list.
		[Fact]
		public void TheInboxRewardIsGrantedOnce()
		{
			// A network (the game asks for one), with no game services on it.
			using WebStandIn web = new WebStandIn(null, false);
			TestGame.Boot();
			Globals.PushRewardToInBox(eRewardType.Currency, "coin", 300, "gift", "a gift");
			TestGame.RunUntil(() => TestGame.SceneLoaded("Video_Logo"), 300);
			TestGame.RunUntil(() => false, 30);
			Host.GameHost.Execute("tap legal_info_popup/main_section/accept_button");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Menu3Dscene"), 300));
			TestGame.RunUntil(() => false, 100);

			int coins = Coins();
			Host.GameHost.Execute("tap MainUIController/userdata/LT/communication_button");
			TestGame.RunUntil(() => false, 30);
			Host.GameHost.Execute("tap MainUIController/CommunicationDropDownPopup/LT/popup_bg/inbox_button");
			TestGame.RunUntil(() => false, 30);
			Assert.True(EZHostInput.Tap(EngineHost.FindExisting("MainUIController/inboxscreen/CM/CollectAll_btn")));
			Assert.Equal(coins + 300, Coins());
			EZHostInput.Tap(EngineHost.FindExisting("MainUIController/inboxscreen/CM/CollectAll_btn"));
			Assert.Equal(coins + 300, Coins());
		}

		// The reward push is scheduled when the app goes to the background; the player taps it, and the menu
		// grants its coins and marks the first push received, so the next pause schedules the second instead,
		// which, opened (typed `open 902`) once its time has come, pays while the menu runs.
		[Fact]
		public void ARewardPushScheduledOnPauseAndOpenedGrantsItsReward()
		{
			RGPushNotification.Scheduled.Clear();
			RGPushNotification.Pending.Clear();
			TestGame.Boot();
			Globals.IsFirstPushRewardRecieved = false;
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Video_Logo"), 300));
			TestGame.RunUntil(() => false, 10);

			EngineHost.Pause(true);
			Assert.True(RGPushNotification.Scheduled.ContainsKey(901));
			Assert.Equal("1|Currency|coins|||500", RGPushNotification.Scheduled[901].Data.DataForDeveloper);
			Assert.True(RGPushNotification.OpenNotification(901));
			EngineHost.Pause(false);

			int coins = Coins();
			Host.GameHost.Execute("tap legal_info_popup/main_section/accept_button");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Menu3Dscene"), 300));
			Assert.True(TestGame.RunUntil(() => Globals.IsFirstPushRewardRecieved, 60));
			Assert.Equal(coins + 500, Coins());
			Assert.True(TestGame.Shows("MainUIController/LocalPushRewardPopUp"));
			TestGame.Tap("MainUIController/LocalPushRewardPopUp/CM/ok_button");

			EngineHost.Pause(true);
			Assert.False(RGPushNotification.Scheduled.ContainsKey(901));
			int cash = (int)SecureData.UserData.Instance.Balance.Cash;
			RGPushNotification.Scheduled[902].FireTime = System.DateTime.Now;
			Host.GameHost.Execute("open 902");
			Assert.True(TestGame.RunUntil(() => Globals.IsSecondPushRewardRecieved, 30));
			Assert.Equal(cash + 5, (int)SecureData.UserData.Instance.Balance.Cash);
			Assert.True(TestGame.Shows("MainUIController/LocalPushRewardPopUp"));
		}
		// Once the challenge tutorial is over, the next launch sets the time-based challenges and schedules each of the
		// five slots' reminders for its start, with the payload that an opened reminder hands back to the challenges.
		[Fact]
		public void TheTimeBasedChallengesScheduleAReminderForEachSlot()
		{
			TestGame.BootToMenu(30);
			CustomPlayerPref.SetInt("key_chf_tut_status", 1);
			TestGame.Relaunch();
			for (int i = 0; i < 5; i++)
			{
				RGPushNotification.ScheduledNotification notification = RGPushNotification.Scheduled[9890 + i];
				Assert.Equal("TimBasedChallenge", notification.Data.DataForDeveloper);
				Assert.InRange((notification.FireTime - new System.DateTime(TimeBasedChallenges.Instance.GetChallengeStartTimeTicks(i))).TotalMinutes, -1, 1);
			}
		}

			// A won legend fight adds the daily objective's and the legend's score; the second reaches the first
		// milestone, whose claim is kept, and the day's reward set comes from the challenge asset.
		[Fact]
		public void DailyChallengeScoreReachesAMilestoneThatStaysClaimed()
		{
			FreshSave();
			Globals.playerRobot = null;
			DailyChallenge.Instance.CheckAndUpdateTheChallenge();
			Assert.False(DailyChallenge.Instance.UpdateScore());
			Assert.True(DailyChallenge.Instance.UpdateScore());
			Assert.Equal(120, DailyChallenge.Instance.m_iObjectiveTotalScore);
			DailyChallenge.Instance.UpdateMilestonesInPrefs();

			DailyChallenge.Instance.CheckAndUpdateTheChallenge();
			Assert.True(DailyChallenge.Instance.IsMilestonesAchieved(0));
			Assert.False(DailyChallenge.Instance.IsMilestonesAchieved(1));
			Assert.False(DailyChallenge.Instance.AllMilestonesAchieved());
			RewardItem first = DailyChallenge.Instance.GetRewardSet().m_listRewadItem[0].m_listRewadItem[0];
			Assert.Equal(eRewardType.Currency, first.m_type);
			Assert.Equal(500, first.m_quantity);
		}

		// A live-event robot heals at the rate of the first rank threshold above its rank (event_variables.txt),
		// the last rate past the last threshold. (The listed event is checked against the server timer's clock.)
		[Fact]
		public void LiveEventHealingTimeFollowsTheRankThresholds()
		{
			TestGame.NewDataFolder();
			ServerTimer.Init();
			LiveEventsController.ClearInstance();
			Assert.Equal(600, LiveEventsController.Instance.GetTimeRemaining(199, 40).TotalSeconds, 3);
			Assert.Equal(480, LiveEventsController.Instance.GetTimeRemaining(200, 40).TotalSeconds, 3);
			Assert.Equal(300, LiveEventsController.Instance.GetTimeRemaining(9000, 40).TotalSeconds, 3);
			Assert.Equal(0, LiveEventsController.Instance.GetTimeRemaining(9000, 130).TotalSeconds, 3);
		}
	}
}
