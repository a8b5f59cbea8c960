using System.Reflection;
using Xunit;

namespace Tests
{
	// Robot jobs through the game's own classes as its screens call them: build-your-own slots,
	// part upgrades, colour packs.
	public class RobotsTests
	{
		static readonly eBodyPartType[] Parts = { eBodyPartType.HEAD, eBodyPartType.TORSO, eBodyPartType.R_HANDS,
			eBodyPartType.L_HANDS, eBodyPartType.L_LEGS, eBodyPartType.R_LEGS };

		// A fresh data folder, and the slot handler reading the prefs again, as a new launch would.
		static void NewLaunch(bool bNewData)
		{
			if (bNewData)
				TestGame.NewDataFolder();
			typeof(CustomRobotHandler).GetField("m_objInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		// As NewOwnedRobotScreen.CreateNewByorSlot starts it and the parts screen fills it with bought parts.
		static CustomRobotData BuildRobot(int iSlot, string sRobot)
		{
			CustomRobotData objData = new CustomRobotData();
			objData.CustomRobotSlot = iSlot;
			objData.CustomRobotTier = eTier.UW1;
			objData.CustomRobotDisplayName = "PlayerBot";
			for (int i = 0; i < 11; i++)
				objData.CustomRobotAnimInfo[i] = "bluebot";
			APS objTotal = new APS(0, 0, 0);
			foreach (eBodyPartType ePart in Parts)
			{
				int iIndex = COwnedPartsInfo.Instance.AddPartInOwnedList(sRobot, ePart, eLeague.BRONZE);
				COwnedPartsInfo.Instance.EquipPart(sRobot, ePart, iIndex, iSlot);
				objData.CustomRobotPartInfo[(int)ePart] = sRobot;
				objData.CustomRobotPartIndex[(int)ePart] = iIndex;
				objData.CustomRobotPartLeague[(int)ePart] = (int)eLeague.BRONZE;
				objTotal += COwnedPartsInfo.Instance.GetPartAPS(sRobot, ePart, iIndex);
			}
			objData.CustomRobotHPS = objTotal;
			return objData;
		}

		[Fact]
		public void ACustomRobotBuiltFromBoughtPartsIsKeptInItsSlotAcrossALaunch()
		{
			NewLaunch(true);
			int iSlot = CustomRobotHandler.Instance.GiveBYOREmptySlot();
			Assert.Equal(0, iSlot);
			CustomRobotData objBuilt = BuildRobot(iSlot, "pinhead");
			Assert.True(objBuilt.IsRobotCreationComplete());
			CustomRobotHandler.Instance.SaveCustomRobot(objBuilt);
			Assert.Equal(1, CustomRobotHandler.Instance.GiveBYOREmptySlot());

			NewLaunch(false);
			CustomRobotData objLoaded = CustomRobotHandler.Instance.GetCustomRobotInfo(iSlot);
			Assert.NotNull(objLoaded);
			Assert.Equal(objBuilt.CustomRobotPartInfo, objLoaded.CustomRobotPartInfo);
			Assert.Equal(objBuilt.CustomRobotPartIndex, objLoaded.CustomRobotPartIndex);
			Assert.Equal(objBuilt.CustomRobotPartLeague, objLoaded.CustomRobotPartLeague);
			Assert.Equal(objBuilt.CustomRobotAnimInfo, objLoaded.CustomRobotAnimInfo);
			Assert.Equal("PlayerBot", objLoaded.CustomRobotDisplayName);
			Assert.Equal(60f, objLoaded.CustomRobotHPS.Armor);
			Assert.Equal("custom_robot_1_0", objLoaded.CustomRobotName);
			Assert.Equal(eElement.NONE, objLoaded.IsAnyPartElement());
			Assert.False(CustomRobotHandler.Instance.IsBYORRobotExistInSlot(1));
		}

		[Fact]
		public void NoEmptySlotIsGivenWhenEverySlotHoldsARobot()
		{
			NewLaunch(true);
			for (int i = 0; i < Globals.TOTAL_BYOR_SLOTS; i++)
			{
				CustomRobotData objData = new CustomRobotData();
				objData.CustomRobotSlot = i;
				CustomRobotHandler.Instance.SaveCustomRobot(objData);
			}
			Assert.Equal(-1, CustomRobotHandler.Instance.GiveBYOREmptySlot());
			NewLaunch(false);
			Assert.Equal(-1, CustomRobotHandler.Instance.GiveBYOREmptySlot());
		}

		// NewUpgradeScreen.PartSilverUpgradePressed: the next stage's coin price is paid and the part is
		// delivered when its timer runs out; the cash path (PartGoldUpgradePressed) delivers at once.
		[Fact]
		public void AnUpgradeBoughtWithCoinsIsPaidAndRaisesThePartsStageWhenDelivered()
		{
			TestGame.NewDataFolder();
			int iIndex = COwnedPartsInfo.Instance.AddPartInOwnedList("axelrod", eBodyPartType.HEAD, eLeague.BRONZE);
			COwnedPartUpgrade objOwned = COwnedPartsInfo.Instance.GetPartInfo("axelrod", eBodyPartType.HEAD, iIndex).m_lOwnedPartUpgradesInfo[iIndex];
			CPart objPart = CRobotsInfo.Instance.GetPartInfo("axelrod", eBodyPartType.HEAD, objOwned.m_eCurrLeague);
			CUpgrade objNext = objPart.m_dictUpgrades[((eUpgradeStage)(objOwned.m_iUpgradeStage + 1)).ToString().ToLower()];
			Assert.Equal(100, objNext.m_objPrice.Coins);
			Assert.Equal(60, objNext.m_lDeliveryDuration);

			SecureData.UserData.Instance.Balance.SetCoins(130);
			Assert.True((int)SecureData.UserData.Instance.Balance.Coins >= objNext.m_objPrice.Coins);
			COwnedPartsInfo.Instance.UpgradePart("axelrod", eBodyPartType.HEAD, iIndex, objNext.m_lDeliveryDuration);
			SecureData.UserData.Instance.Balance.SubtractCoins(objNext.m_objPrice.Coins);
			Assert.Equal(30, (int)SecureData.UserData.Instance.Balance.Coins);
			Assert.Equal(0, objOwned.m_iUpgradeStage);
			Assert.Equal(eDeliveryStatus.PENDING, objOwned.m_eStatus);
			COwnedPartsInfo.Instance.CheckForExpiedUpgradeTimers();
			Assert.Equal(0, objOwned.m_iUpgradeStage);

			// The delivery time passes.
			COwnedPartsInfo.Instance.UpdatePartDeliveryTime("axelrod", eBodyPartType.HEAD, iIndex, 1);
			Assert.True(COwnedPartsInfo.Instance.CheckForExpiedUpgradeTimers());
			Assert.Equal(1, objOwned.m_iUpgradeStage);
			Assert.Equal(eDeliveryStatus.DELIVERED, objOwned.m_eStatus);
			Assert.Equal(12f, objOwned.m_objCurrAPS.Armor);

			COwnedPartsInfo.Instance.UpgradePart("axelrod", eBodyPartType.HEAD, iIndex, 0);
			Assert.Equal(2, objOwned.m_iUpgradeStage);
			Assert.Equal(14f, COwnedPartsInfo.Instance.GetPartAPS("axelrod", eBodyPartType.HEAD, iIndex).Power);
			Assert.Equal(eDeliveryStatus.DELIVERED, objOwned.m_eStatus);
		}

		// A bought pack applied to the robot is kept across a launch; an unbought one is not saved.
		[Fact]
		public void AnOwnedColourPackAppliedIsKeptAndAnUnboughtOneIsNot()
		{
			TestGame.NewDataFolder();
			RobotColorPackInfo objInfo = new RobotColorPackInfo("custom_robot_1_0");
			objInfo.ReadDataFromPrefs();
			objInfo.GetMainColorProperties().ColorPackId = COLOR_PACK_ID.PREMIUM_COLOR_PACK_1;
			objInfo.GetMainColorProperties().ColorIndex = 3;
			objInfo.GetSecondColorProperties().ColorPackId = COLOR_PACK_ID.COMMON_COLOR_PACK_2;
			objInfo.AddColorPackToOwnedList(COLOR_PACK_ID.PREMIUM_COLOR_PACK_1);
			objInfo.SaveAppliedColorProperties();

			RobotColorPackInfo objLoaded = new RobotColorPackInfo("custom_robot_1_0");
			objLoaded.ReadDataFromPrefs();
			Assert.True(objLoaded.IsColorPackPurchased(COLOR_PACK_ID.PREMIUM_COLOR_PACK_1));
			Assert.Equal(COLOR_PACK_ID.PREMIUM_COLOR_PACK_1, objLoaded.GetMainColorProperties().ColorPackId);
			Assert.Equal(new UnityEngine.Color(200 / 255f, 0, 0), objLoaded.MainColor);
			Assert.Equal(COLOR_PACK_ID.DEFAULT_COLOR, objLoaded.GetSecondColorProperties().ColorPackId);
			Assert.False(objLoaded.IsNonPurchasedColorPackSet());
		}
	}
}
