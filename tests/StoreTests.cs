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
		const string Coins1 = "com.seldetro.rschampions.grind1";

		static void BootToMenu()
		{
			TestGame.Boot();
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Video_Logo"), 300));
			TestGame.RunUntil(() => false, 30);
			Host.GameHost.Execute("tap legal_info_popup/main_section/accept_button");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Menu3Dscene"), 300), string.Join("\n", TestGame.Output));
			TestGame.RunUntil(() => false, 10);
		}

		// The billing plugin as its prefab holds it: the event listener with its child purchase listener,
		// beside the menu's InappPurchase.
		static Unibill_IAP_EventListener BillingPlugin()
		{
			// The billing library is process-wide: a previous test's listeners leave it, as a fresh process would.
			foreach (EventInfo e in typeof(Unibiller).GetEvents())
				typeof(Unibiller).GetField(e.Name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			GameObject plugin = new GameObject("unibill_inapp");
			Unibill_IAP_EventListener events = plugin.AddComponent<Unibill_IAP_EventListener>();
			new GameObject("inapp_purchase_listener").transform.parent = plugin.transform;
			plugin.transform.Find("inapp_purchase_listener").gameObject.AddComponent<InappPurchaseListener>();
			TestGame.RunUntil(() => false, 3);
			return events;
		}

		static string Screen()
		{
			return string.Join("\n", EngineHost.RootObjects().Select(EZHostInput.Describe));
		}

		// The purchase path as the game joins it: billing answers unpaid, so nothing is granted; when the
		// test itself makes billing pay, the receipt passes verification and the product's coins arrive.
		[Fact]
		public void APurchaseGrantsItsCoinsOnlyWhenBillingPays()
		{
			BootToMenu();
			BillingPlugin();
			InappPurchase purchase = GameObject.Find("inapp_purchase").GetComponent<InappPurchase>();
			Assert.True(Globals.IsBillingAvailable);
			Assert.Equal("$0.99", InAppData.Instance.getPrice(Coins1));
			int coins = UserData.Instance.Balance.Coins;

			purchase.BuyProduct(Coins1, 1);
			TestGame.RunUntil(() => false, 3);
			Assert.Equal(coins, (int)UserData.Instance.Balance.Coins);

			Unibiller.PayNextPurchaseForTest(Coins1);
			purchase.BuyProduct(Coins1, 1);
			TestGame.RunUntil(() => false, 3);
			Assert.Equal(coins + 5000, (int)UserData.Instance.Balance.Coins);
			Assert.Equal(5000, InAppData.Instance.getCoin(Coins1));
		}

		// A receipt the billing stand-in never issued fails verification: nothing is granted and the
		// game's piracy popup shows.
		[Fact]
		public void AForgedReceiptGrantsNothingAndRaisesThePiracyPopup()
		{
			BootToMenu();
			Unibill_IAP_EventListener events = BillingPlugin();
			int coins = UserData.Instance.Balance.Coins;
			string receipt = "{\"json\":\"{\\\"orderId\\\":\\\"1\\\",\\\"productId\\\":\\\"" + Coins1 + "\\\",\\\"purchaseToken\\\":\\\"forged\\\"}\"}";
			PurchaseEvent forged = new PurchaseEvent(Unibiller.GetPurchasableItemById(Coins1), true, receipt, "1");

			typeof(Unibill_IAP_EventListener).GetMethod("onPurchased", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(events, new object[] { forged });
			TestGame.RunUntil(() => false, 2);

			Assert.Equal(coins, (int)UserData.Instance.Balance.Coins);
			Assert.Contains("Illegal software detected. Purchase Cancelled.", Screen());
		}

		// A rewarded video watched to the end grants the free gold placement's reward.
		[Fact]
		public void AWatchedRewardedVideoGrantsItsReward()
		{
			BootToMenu();
			int cash = UserData.Instance.Balance.Cash;
			Assert.True(RGAdSupportManager.IsVideoAvailable(RGAdSupportManager.PLACEMENT_FREE_GOLD_VIDEO));

			RGAdSupportManager.ShowVideoRewardAd(RGAdSupportManager.PLACEMENT_FREE_GOLD_VIDEO);
			TestGame.RunUntil(() => false, 3);

			Assert.Equal(cash + 1, (int)UserData.Instance.Balance.Cash);
		}

		// InAppData sorts the pricing-tool items by product id: cash, coins, non-consumables, packs.
		[Fact]
		public void InAppDataLooksUpProductsFromThePricingItems()
		{
			BootToMenu();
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
	}
}
