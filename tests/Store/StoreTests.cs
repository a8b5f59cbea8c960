using System.Linq;
using System.Reflection;
using SecureData;
using Unibill;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StoreTests
	{
		const string Coins1 = "com.seldetro.rschampions.grind1", Cash1 = "com.seldetro.rschampions.premium1";
		const string CashBuy = "InAppUIController/inapp_screen/CM/InAppPosterScrollList/mover/cashbase_posterbg(Clone) 0/iap_bg/CashBuyButton 0";

		// The billing library is process-wide: a previous boot's listeners leave it, as a fresh process would.
		static void FreshBilling()
		{
			foreach (EventInfo e in typeof(Unibiller).GetEvents())
				typeof(Unibiller).GetField(e.Name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}

		static void Tap(string path)
		{
			// The menu takes input once its screens have settled.
			bool tapped = false;
			TestGame.RunUntil(() => tapped || (tapped = EngineHost.FindExisting(path) != null && EZHostInput.Tap(EngineHost.FindExisting(path))), 300);
			Assert.True(tapped, path);
			TestGame.RunUntil(() => false, 3);
		}

		static string Screen()
		{
			return string.Join("\n", EngineHost.RootObjects().Select(EZHostInput.Describe));
		}

		// The store as a player opens it from the menu's cash button: billing answers unpaid, so nothing is
		// granted; when the test itself makes billing pay, the receipt passes verification and the pack's cash arrives.
		[Fact]
		public void TheStoreOpenedFromTheMenuGrantsAPackOnlyWhenBillingPays()
		{
			// A network (the game asks for one), with no game services on it.
			using WebStandIn web = new WebStandIn(null, false);
			FreshBilling();
			TestGame.BootToMenu(10);
			Tap("MainUIController/userdata/RT/cashcoin_addbutton");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("InappScene") && EngineHost.FindExisting(CashBuy) != null, 100), Screen());
			Assert.True(Globals.IsBillingAvailable);
			Assert.Equal("$1.99", EngineHost.FindExisting(CashBuy).GetComponent<SpriteText>().Text);
			int cash = UserData.Instance.Balance.Cash;

			Tap(CashBuy);
			Assert.Equal(cash, (int)UserData.Instance.Balance.Cash);
			Tap("InAppUIController/popup_message_screen/CM/popup_section/ok_button");

			Unibiller.PayNextPurchaseForTest(Cash1);
			Tap(CashBuy);
			Assert.Equal(cash + 100, (int)UserData.Instance.Balance.Cash);
		}

		// Space on a keyboard in the store, in a release build, leaves the saved game alone.
		[Fact]
		public void SpaceInTheStoreKeepsTheSavedGame()
		{
			using WebStandIn web = new WebStandIn(null, false);
			FreshBilling();
			TestGame.BootToMenu(10);
			Tap("MainUIController/userdata/RT/cashcoin_addbutton");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("InappScene") && EngineHost.FindExisting(CashBuy) != null, 100), Screen());
			var saved = CustomPlayerPref.GetPlayerPrefDictList();
			Assert.NotEmpty(saved);

			EngineHost.PressKey(KeyCode.Space);
			TestGame.RunUntil(() => false, 2);
			Assert.Empty(saved.Keys.Except(CustomPlayerPref.GetPlayerPrefDictList().Keys));
		}

		// A receipt the billing stand-in never issued fails verification: nothing is granted and the
		// game's piracy popup shows.
		[Fact]
		public void AForgedReceiptGrantsNothingAndRaisesThePiracyPopup()
		{
			FreshBilling();
			TestGame.BootToMenu(10);
			Unibill_IAP_EventListener events = Object.FindObjectOfType<Unibill_IAP_EventListener>();
			int coins = UserData.Instance.Balance.Coins;
			string receipt = "{\"json\":\"{\\\"orderId\\\":\\\"1\\\",\\\"productId\\\":\\\"" + Coins1 + "\\\",\\\"purchaseToken\\\":\\\"forged\\\"}\"}";
			PurchaseEvent forged = new PurchaseEvent(Unibiller.GetPurchasableItemById(Coins1), true, receipt, "1");

			typeof(Unibill_IAP_EventListener).GetMethod("onPurchased", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(events, new object[] { forged });
			TestGame.RunUntil(() => false, 2);

			Assert.Equal(coins, (int)UserData.Instance.Balance.Coins);
			Assert.Contains("Illegal software detected. Purchase Cancelled.", Screen());
		}

		// InAppData sorts the pricing-tool items by product id: cash, coins, non-consumables, packs.
		[Fact]
		public void InAppDataLooksUpProductsFromThePricingItems()
		{
			TestGame.BootToMenu(10);
			InAppData data = InAppData.Instance;
			Assert.Equal(100, data.getCash("com.seldetro.rschampions.premium1"));
			Assert.Equal(0, data.getCash(Coins1));
			Assert.Equal(12000, data.getCoin("com.seldetro.rschampions.grind2"));
			Assert.Equal(2, data.getNonConsumableQnty("com.seldetro.rschampions.coindoubler"));
			Assert.Equal(eInAppConsumableTypes.NON_CONSUMABLE, data.getConsumableType("com.seldetro.rschampions.coindoubler"));
			Assert.Equal(eInAppConsumableTypes.CONSUMABLE, data.getConsumableType(Coins1));
			Assert.Equal(new[] { "boost_dd-2", "boost_fh-2" }, data.getExtraBoostPackList("com.seldetro.rschampions.boost1"));
			Assert.Contains("com.seldetro.rschampions.starterpack1", data.m_ProductIds);
			Assert.DoesNotContain("max_videoads", data.m_ProductIds);
		}

		// A level's reward box claimed as the level-up popup claims it: its coins and cash reach the wallet.
		[Fact]
		public void ClaimingALevelRewardBoxFillsTheWallet()
		{
			TestGame.BootToMenu(10);
			int coins = UserData.Instance.Balance.Coins, cash = UserData.Instance.Balance.Cash;

			RewardSystem.Instance.Claim(UserLevel.Instance.GetRewardBoxForLevel(3));

			Assert.Equal(coins + 1500, (int)UserData.Instance.Balance.Coins);
			Assert.Equal(cash + 5, (int)UserData.Instance.Balance.Cash);
		}

		// Claim rules: a box from the reward table is the player's own copy; an item of no positive quantity or
		// of an unknown currency grants nothing; an unknown box id gives no box.
		[Fact]
		public void RewardClaimRules()
		{
			TestGame.BootToMenu(10);
			RewardSystem rewards = RewardSystem.Instance;
			int coins = UserData.Instance.Balance.Coins, cash = UserData.Instance.Balance.Cash;
			RewardBox box = rewards.GetRewardBox("tag_box_1");
			box.m_rewardItems[0].m_quantity = 0;
			Assert.Equal(500, rewards.GetRewardBox("tag_box_1").m_rewardItems[0].m_quantity);
			Assert.Null(rewards.GetRewardBox("no_such_box"));

			box.m_rewardItems.Add(new RewardItem("Currency", "cash", -5));
			box.m_rewardItems.Add(new RewardItem("Currency", "gems", 5));
			rewards.Claim(box);
			Assert.Equal(coins, (int)UserData.Instance.Balance.Coins);
			Assert.Equal(cash, (int)UserData.Instance.Balance.Cash);
		}
	}
}
