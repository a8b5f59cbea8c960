using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class Fight2Tests
	{
		static GameObject Find(Transform root, string name)
		{
			return Utility.FindTransform(root, name).gameObject;
		}

		// The yes button of the message popup that is up.
		static GameObject YesButton()
		{
			return UnityEngine.Object.FindObjectsOfType<UIButton>().First(b => b.name == "yes_button" && b.gameObject.activeInHierarchy).gameObject;
		}

		// Boost: the prefight screen's buff button opens the boost shop; buying DOUBLE_DAMAGE for cash puts it in
		// slot 0 of the saved boosts; in the fight the boost's indicator gets its tap button beside it.
		[Fact]
		public void ABoostBoughtBeforeTheFightGetsItsTapButtonInTheFight()
		{
			MainController objMain = TestGame.OpenPrefight(eGameModes.TOURNAMENT, "tourna_fight_symbol");
			TestGame.RunUntil(() => false, 150);
			Assert.True(EZHostInput.Tap(Find(objMain.obj_ByorPrefightScreen.transform, "buff_buy_button")));
			TestGame.RunUntil(() => false, 10);
			TappableBuffPopUpScreen objPopup = UnityEngine.Object.FindObjectOfType<TappableBuffPopUpScreen>();
			int iPrice = TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.DOUBLE_DAMAGE).BuffPrice.Cash;
			SecureData.UserData.Instance.Balance.AddCash(iPrice);
			int iCash = SecureData.UserData.Instance.Balance.Cash;
			Assert.True(EZHostInput.Tap(Find(objPopup.transform, "cash_btn_DOUBLE_DAMAGE")));
			TestGame.RunUntil(() => false, 10);
			Assert.True(EZHostInput.Tap(YesButton()));
			Assert.Equal(iCash - iPrice, (int)SecureData.UserData.Instance.Balance.Cash);
			Assert.Equal(eTappableBuff.DOUBLE_DAMAGE, SecureData.UserData.Instance.m_BoostSystem.GetPlayerBoost(0));

			TestGame.RunUntil(() => false, 10);
			Assert.True(EZHostInput.Tap(Find(objMain.obj_ByorPrefightScreen.transform, "cta_btn")));
			Assert.True(TestGame.RunUntil(() => GameStateMachine.GetState() == GameState.Fight_With_AI, 1200));
			TappableBuffButton objBtn = EngineHost.FindExisting("ingame_menu").GetComponentsInChildren<TappableBuffButton>(true).Single();
			Assert.Equal("buff_btn_DOUBLE_DAMAGE", objBtn.name);
			Assert.Equal("buff_indicator_DOUBLE_DAMAGE", objBtn.transform.parent.name);
			Assert.DoesNotContain("TappableBuff", TestGame.DataFileText("log.txt"));
		}
	}
}
