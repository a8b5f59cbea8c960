using System.Linq;
using System.Reflection;
using SecureData;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class OffersTests
	{
		const string Offer = "InAppUIController/ContextualOfferPoup";

		static void Tap(string path)
		{
			Assert.True(EZHostInput.Tap(EngineHost.FindExisting(path)), path);
			TestGame.RunUntil(() => false, 3);
		}

		static string Screen()
		{
			return string.Join("\n", EngineHost.RootObjects().Select(EZHostInput.Describe));
		}

		static bool Shown(string path)
		{
			GameObject go = EngineHost.FindExisting(path);
			return go != null && go.activeInHierarchy;
		}

		// The offer handler, the wallet and the owned parts are read once a process; each test starts them afresh as a new
		// process would.
		static void OpenStoreAndLeave(int cash)
		{
			foreach (System.Type type in new[] { typeof(ContextualOffersHandler), typeof(COwnedPartsInfo), typeof(UserData) })
				type.GetField("m_objInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			TestGame.BootToMenu(10);
			UserData.Instance.Balance.SubtractCash(UserData.Instance.Balance.Cash);
			UserData.Instance.Balance.AddCash(cash);
			Tap("MainUIController/userdata/RT/cashcoin_addbutton");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("InappScene") && EngineHost.FindExisting("InAppUIController/userdata/LT/backbutton") != null, 100));
			Tap("InAppUIController/userdata/LT/backbutton");
		}

		// Leaving the store raises the limited-time parts offer (2 bronze parts, 10 cash, 20% off); "get now" charges 8
		// cash, grants the parts and ends the offer.
		[Fact]
		public void TheStoreOffersADiscountedPartsPackOnLeaving()
		{
			OpenStoreAndLeave(10);
			Assert.True(Shown(Offer + "/CM/get_now_btn"), Screen());
			Assert.Equal("8$", EngineHost.FindExisting(Offer + "/CM/offer_section/offer_cost").GetComponent<SpriteText>().Text);
			Assert.StartsWith("00H:29M:", EngineHost.FindExisting(Offer + "/CM/deal_timer").GetComponent<SpriteText>().Text);

			Tap(Offer + "/CM/get_now_btn");
			Assert.Equal(2, (int)UserData.Instance.Balance.Cash);
			Assert.True(COwnedPartsInfo.Instance.IsPartOwned("axelrod", eBodyPartType.HEAD, eLeague.BRONZE, eElement.NONE));
			Assert.True(COwnedPartsInfo.Instance.IsPartOwned("axelrod", eBodyPartType.TORSO, eLeague.BRONZE, eElement.NONE));
			// Saved: the owned parts read afresh, as after a relaunch, still hold them.
			typeof(COwnedPartsInfo).GetField("m_objInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			Assert.True(COwnedPartsInfo.Instance.IsPartOwned("axelrod", eBodyPartType.TORSO, eLeague.BRONZE, eElement.NONE));
			Assert.False(Shown(Offer + "/CM"));
			Assert.Null(ContextualOffersHandler.Instance.m_objCurrCInfo);
			Assert.Null(ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.IAP_SECTION));
		}

		// Short of cash, "get now" grants and charges nothing; the offer closes but keeps running, so no second offer comes.
		[Fact]
		public void AnUnaffordableOfferGrantsNothingAndKeepsRunning()
		{
			OpenStoreAndLeave(5);
			Tap(Offer + "/CM/get_now_btn");

			Assert.Equal(5, (int)UserData.Instance.Balance.Cash);
			Assert.False(COwnedPartsInfo.Instance.IsPartOwned("axelrod", eBodyPartType.HEAD, eLeague.BRONZE, eElement.NONE));
			Assert.False(Shown(Offer + "/CM"));
			Assert.Equal(eOfferStatus.PENDING, ContextualOffersHandler.Instance.m_objCurrCInfo.m_eStatus);
			Assert.Null(ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.IAP_SECTION, eConditionType.WALLET_BALANCE));
		}

		// A limited-time offer whose time runs out closes itself and is over; it is not offered again.
		[Fact]
		public void AnExpiredOfferClosesAndIsNotOfferedAgain()
		{
			OpenStoreAndLeave(0);
			ContextualOfferInfo offer = ContextualOffersHandler.Instance.m_objCurrCInfo;
			Assert.Equal(eOfferStatus.PENDING, offer.m_eStatus);

			offer.m_lTime = Globals.GetDateTime().Ticks - System.TimeSpan.TicksPerSecond;
			TestGame.RunUntil(() => false, 2);

			Assert.False(Shown(Offer + "/CM"));
			Assert.Equal(eOfferStatus.OVER, offer.m_eStatus);
			Assert.Null(ContextualOffersHandler.Instance.m_objCurrCInfo);
			Assert.Null(ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.IAP_SECTION, eConditionType.WALLET_BALANCE));
		}
	
		const string Ministore = "MainUIController/ContextualMinistorePopupScreen/CM";

		// A first launch whose build tutorial gives the player a robot, through the tutorial's own taps.
		static void BootWithARobot()
		{
			const string Parts = "MainUIController/NewPartsSelectionScreen", Store = Parts + "/CB/parts_section/scroll_section/store_parts_scroll/mover/";
			const string Buy = Parts + "/RM/part_info_bg/pricing_section/silver_button", Ok = "MainUIController/popup_message_screen/CM/popup_section/ok_button";
			Globals.LastScreenInfo.CurrentScreen = null;
			MainController.m_objCustomRobotData = null;
			typeof(CustomRobotHandler).GetField("m_objInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			TestGame.BootToMenu(10);
			UserData.Instance.Init();
			TestGame.RunUntil(() => false, 50);
			foreach (string path in new[] { "MainUIController/title_screen/CM/career_button", Parts + "/CM/tutorial_section/tutorial_bg",
				Parts + "/CM/tutorial_section/tutorial_bg", Parts + "/CB/part_type_section/head_btn", Store + "axelrod-HEAD-BRONZE-NONE/container_bg", Buy, Ok,
				Parts + "/CB/part_type_section/torso_btn", Store + "pinhead-TORSO-BRONZE-NONE/container_bg", Buy, Ok, "MainUIController/userdata/LT/backbutton" })
			{
				Assert.True(Host.GameHost.Execute("tap " + path), path);
				TestGame.RunUntil(() => false, 10);
			}
			Assert.NotNull(UserData.Instance.SelectedRobot);
		}

		// The menu's free button lists the free rewards; the video row plays a rewarded video, and one watched to the
		// end grants its cash.
		[Fact]
		public void TheFreeButtonsVideoGrantsItsReward()
		{
			// A network (the game asks for one), with no game services on it.
			using WebStandIn web = new WebStandIn(null, false);
			TestGame.BootToMenu(10);
			int cash = UserData.Instance.Balance.Cash;
			Tap("MainUIController/userdata/CT/ud_panel_bg/free_btn");
			GameObject video = Object.FindObjectsOfType<UIButton>().Select(b => b.gameObject).Single(g => g.name == "2" && g.activeInHierarchy);
			Assert.Equal("+1", video.transform.Find("like_button_text1").GetComponent<SpriteText>().Text);

			Assert.True(EZHostInput.Tap(video));
			TestGame.RunUntil(() => false, 3);
			Assert.Equal(cash + 1, (int)UserData.Instance.Balance.Cash);
			Assert.False(Shown("MainUIController/free_coins_popup/CM"));
		}

		// The upgrade screen short of cash (NewUpgradeScreen.ShowInsufficientPopup) opens the ministore with the cash pack
		// that covers the gap; its purchase through billing answers unpaid and grants nothing. A shortfall outside every
		// configured range gets no ministore.
		[Fact]
		public void AShortfallOpensTheMinistoreWhosePackBillingLeavesUnpaid()
		{
			BootWithARobot();
			UserData.Instance.Balance.SubtractCash(UserData.Instance.Balance.Cash);
			Assert.False(CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, 0));
			Assert.False(CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, 100001));
			Assert.True(CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, 50));
			MainController menu = Object.FindObjectOfType<MainController>();
			menu.SetMinistoreData(eStoreType.CASH, 50, "UpgradeScreen", "upgrade");
			menu.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
			TestGame.RunUntil(() => false, 3);
			Assert.True(Shown(Ministore + "/pack1/input1"), Screen());
			Assert.Equal("60", EngineHost.FindExisting(Ministore + "/pack1/txt_quantity").GetComponent<SpriteText>().Text);

			Tap(Ministore + "/pack1/input1");
			Assert.Equal(0, (int)UserData.Instance.Balance.Cash);
			Assert.False(Shown(Ministore));
		}
	
		// XP earned on the menu that completes a level raises the level-up popup, which claims the new level's reward box
		// into the wallet once (level 2: 1000 coins).
		[Fact]
		public void ALevelUpOnTheMenuPaysItsRewardBoxIntoTheWallet()
		{
			TestGame.BootToMenu(10);
			Assert.Equal(1, UserLevel.Instance.CurrentLevel);
			int coins = UserData.Instance.Balance.Coins, cash = UserData.Instance.Balance.Cash;
			MainController menu = Object.FindObjectOfType<MainController>();
			while (UserLevel.Instance.CurrentLevel == 1)
				menu.UpdateXp(UserLevel.eXPCategory.BUY_ROBOT);
			Assert.True(TestGame.RunUntil(() => Shown("MainUIController/level_up_popup_screen/CM"), 100), Screen());
			Assert.Equal(2, UserLevel.Instance.CurrentLevel);
			Assert.Equal(coins + 1000, (int)UserData.Instance.Balance.Coins);
			Assert.Equal(cash, (int)UserData.Instance.Balance.Cash);

			TestGame.RunUntil(() => false, 30);
			Assert.Equal(coins + 1000, (int)UserData.Instance.Balance.Coins);
		}

		// A tier's starter pack is offered until it expires (Tournament expires it once the tier is passed); an expired one
		// stays expired on the next launch and moves to the store's list.
		[Fact]
		public void AStarterPackIsOfferedUntilItExpires()
		{
			FieldInfo instance = typeof(StarterPackData).GetField("m_objInstance", BindingFlags.Static | BindingFlags.NonPublic);
			instance.SetValue(null, null);
			TestGame.BootToMenu(10);
			Assert.False(StarterPackData.Instance.IsStarterPackExpired(eTier.UW1));
			Assert.NotEmpty(StarterPackData.Instance.GetStarterPacksForTier(eTier.UW1));
			Assert.Empty(StarterPackData.Instance.GetStarterPacksForStore(eTier.UW1));

			StarterPackData.Instance.SetStarterPackExpired(eTier.UW1);
			instance.SetValue(null, null);
			Assert.True(StarterPackData.Instance.IsStarterPackExpired(eTier.UW1));
			Assert.Equal(StarterPackData.Instance.GetStarterPacksForTier(eTier.UW1), StarterPackData.Instance.GetStarterPacksForStore(eTier.UW1));
		}
}
}
