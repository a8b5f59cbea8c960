using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
	// The title screen's buttons, its news feed, and an achievement won by play and claimed in the profile.
	public class MenusTests
	{
		const string Title = "MainUIController/title_screen/CM/";

		// Multiplayer below tier 1 shows the PvP lock popup, as the mode selection does; stats opens the profile scene
		// on its statistics, each row with its own value.
		[Fact]
		public void TheTitleButtonsDoWhatTheyName()
		{
			BootToMenu(60);
			Tap(Title + "multiplayer_button");
			Assert.True(Shows("MainUIController/TagModeUnlockPopup/CM/popup_header_part/popup_close_btn"));
			Assert.Equal(eModeUnlockType.PVP_LOCK, TagModeUnlockPopUp.m_ePopupType);
			Tap("MainUIController/TagModeUnlockPopup/CM/popup_header_part/popup_close_btn");
			Output.Clear();
			Tap(Title + "stats_button");
			Assert.True(RunUntil(() => SceneLoaded("ProfileScene"), 200));
			RunUntil(() => false, 30);
			const string Robots = "ProfileScreenController/profilescreen/CM/statisticslist/mover/statcontainer_9/value_right";
			Assert.True(Shows(Robots));
			Assert.Equal(StatsData.Instance.TotalRobotBought.ToString(), EngineHost.FindExisting(Robots).GetComponent<SpriteText>().Text);
		}

		// The title's banner opens the news feed with the pricing tool's news; once read, the banner goes.
		[Fact]
		public void TheNewsFeedShowsItsNews()
		{
			BootToMenu(60);
			Tap(Title + "news_feed_banner");
			Assert.StartsWith("Tag team is open", EngineHost.FindExisting("MainUIController/news_feed_screen/CM/news_text").GetComponent<SpriteText>().Text);
			Tap("MainUIController/news_feed_screen/CM/close_button");
			Assert.False(Shows("MainUIController/news_feed_screen/CM"));
			Assert.False(Shows(Title + "news_feed_banner"));
		}

		// Opening the options' command list wins "Thirst for knowledge"; the profile lists it with its reward, which is
		// paid on the first collect and cannot be collected again.
		[Fact]
		public void AnAchievementWonByPlayIsClaimedOnce()
		{
			const string Row = "ProfileScreenController/profilescreen/CM/achlist/mover/achicontainer62/collect_reward";
			BootToMenu(60);
			Tap(Title + "settings_button");
			Tap("MainUIController/options_screen/CB/optionsScroll/mover/Button_Config/child0");
			Tap("MainUIController/options_screen/CB/optionsScroll/mover/Command_List/child0");
			Tap("MainUIController/userdata/LT/backbutton");
			Tap(Title + "achievement_button");
			Assert.True(RunUntil(() => SceneLoaded("ProfileScene"), 200));
			RunUntil(() => false, 30);
			Tap("ProfileScreenController/popup_message_screen/CM/popup_section/ok_button");
			int coins = SecureData.UserData.Instance.Balance.Coins;
			Tap(Row);
			Assert.Equal(coins + 100, (int)SecureData.UserData.Instance.Balance.Coins);
			Tap(Row);
			Assert.Equal(coins + 100, (int)SecureData.UserData.Instance.Balance.Coins);
			Assert.True(Achievement.Instance.m_dAchievementData[eAchievement.Achievement62].reward_collected);
		}
	}
}
