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

		static void BootToMenu()
		{
			TestGame.Boot();
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Video_Logo"), 300));
			TestGame.RunUntil(() => false, 30);
			Host.GameHost.Execute("tap legal_info_popup/main_section/accept_button");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Menu3Dscene"), 300), string.Join("\n", TestGame.Output));
			TestGame.RunUntil(() => false, 10);
		}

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
			BootToMenu();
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
	}
}
