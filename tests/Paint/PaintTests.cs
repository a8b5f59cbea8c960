/*
 * Plays the paint shop through its screens by tapping object paths with the shared TestGame
 * helpers. It checks the pack prices, a refused cash purchase, coin purchases and the apply step.
 * It then relaunches and reads the saved colour pack state back.
 */
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
	public class PaintTests
	{
		/// <summary>
		/// Pack buttons are found by appending the pack id and the button name to this prefix.
		/// </summary>
		const string Packs = "MainUIController/paint_shop_screen/CB/color_packs_scroll/mover/";
		const string No = "MainUIController/popup_message_screen/CM/popup_section/no_button";

		// The parts screen's paint button opens the robot's packs with their prices; a pack is refused
		// for too little cash, two are bought with coins and the first applied again, which a relaunch keeps.
		[Fact]
		public void PacksAreBoughtWithTheBalanceAppliedToTheRobotAndKeptAfterARelaunch()
		{
			ToTheRobotScreenPastTheTutorial();
			Relaunch();
			int iCoins = SecureData.UserData.Instance.Balance.Coins;
			Tap("MainUIController/title_screen/CM/career_button");
			Tap("MainUIController/new_owned_robot_screen/LM/Edit_Robot_btn");
			Tap("MainUIController/NewPartsSelectionScreen/LM/nav_sections/paint_btn");
			Assert.Equal("£500", EngineHost.FindExisting(Packs + "COMMON_COLOR_PACK_1/silver_button").GetComponent<UIButton>().Text);
			Assert.Equal("$20", EngineHost.FindExisting(Packs + "PREMIUM_COLOR_PACK_1/gold_button").GetComponent<UIButton>().Text);

			// With the cash balance at zero, the gold price opens the popup whose no button
			// dismisses it, and the pack stays on offer.
			Tap(Packs + "PREMIUM_COLOR_PACK_1/gold_button");
			Assert.True(Shows(No));
			Tap(No);
			Assert.Equal(0, (int)SecureData.UserData.Instance.Balance.Cash);
			Assert.True(Shows(Packs + "PREMIUM_COLOR_PACK_1/gold_button"));

			Tap(Packs + "COMMON_COLOR_PACK_1/silver_button");
			Tap(Packs + "PREMIUM_COLOR_PACK_1/silver_button");
			// 2500 is the common pack's £500 plus 2000, so the premium pack's coin price comes out
			// at 2000.
			Assert.Equal(iCoins - 2500, (int)SecureData.UserData.Instance.Balance.Coins);
			Assert.False(Shows(Packs + "PREMIUM_COLOR_PACK_1/apply_button"));
			Tap(Packs + "COMMON_COLOR_PACK_1/apply_button");

			Relaunch();
			RobotColorPackInfo objColors = SecureData.UserData.Instance.SelectedRobot.GetRobotColorPackInfo();
			Assert.True(objColors.IsColorPackPurchased(COLOR_PACK_ID.PREMIUM_COLOR_PACK_1));
			Assert.Equal(COLOR_PACK_ID.COMMON_COLOR_PACK_1, objColors.GetThirdColorProperties().ColorPackId);
			// Colour components are written as 0–255 values divided by 255 to match Unity's 0–1
			// range.
			Assert.Equal(new Color(200 / 255f, 30 / 255f, 30 / 255f), objColors.MainColor);
			Assert.Equal(new Color(240 / 255f, 240 / 255f, 240 / 255f), objColors.ThirdColor);
		}
	}
}
