using System.Reflection;
using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
	// Robot jobs through the game's own classes as its screens call them: build-your-own slots,
	// part upgrades, colour packs; and through the robot screen's own buttons: upgrade, crafting, legends.
	public class RobotsTests
	{
		const string PartsScreen = "MainUIController/NewPartsSelectionScreen";
		const string Popup = "MainUIController/popup_message_screen/CM/popup_section/ok_button";
		const string Ministore = "MainUIController/ContextualMinistorePopupScreen/CM/popup_close_btn";

		static int Coins
		{
			get { return SecureData.UserData.Instance.Balance.Coins; }
		}

		// The upgrade screen opens on the robot's head; too few coins for the next stage refuse it through
		// the mini store and change nothing; with enough, the stage's price is paid and its delivery starts.
		[Fact]
		public void TheUpgradeScreenRefusesTooFewCoinsAndBuysTheNextStage()
		{
			ToTheRobotScreen(50);
			Tap("MainUIController/new_owned_robot_screen/LM/Upgrade_btn");
			const string Pricing = "MainUIController/upgrade_internal_parts_new/RM/part_panel/upgrade_pricing/silver_button";
			Assert.Equal("AXELROD", EngineHost.FindExisting("MainUIController/upgrade_internal_parts_new/RM/part_panel/robot_name").GetComponent<SpriteText>().Text);
			int iIndex = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[(int)eBodyPartType.HEAD];
			COwnedPartUpgrade objOwned = COwnedPartsInfo.Instance.GetPartInfo("axelrod", eBodyPartType.HEAD, iIndex).m_lOwnedPartUpgradesInfo[iIndex];

			Tap(Pricing);
			Assert.True(Shows(Ministore));
			Assert.Equal(50, Coins);
			Assert.Equal(eDeliveryStatus.DELIVERED, objOwned.m_eStatus);

			Tap(Ministore);
			Assert.False(Shows(Ministore));
			SecureData.UserData.Instance.Balance.SetCoins(500);
			Tap(Pricing);
			Assert.Equal(400, Coins);
			Assert.Equal(eDeliveryStatus.PENDING, objOwned.m_eStatus);
			Assert.True(Shows("MainUIController/upgrade_internal_parts_new/RM/part_panel/skip_pricing/gold_button"));
		}

		// Crafting lists the robots' cores, the one held most first; its buy button pays the part's cores and
		// steel for a new owned part, and refuses with a message when the cores run short.
		[Fact]
		public void CraftingPaysCoresAndSteelForAPartAndRefusesWhenTheyRunShort()
		{
			ToTheRobotScreen(0);
			SecureData.UserData.Instance.Balance.SetRobotCores("pinhead", 15);
			SecureData.UserData.Instance.Balance.SetSteel(100);
			Tap("MainUIController/new_owned_robot_screen/LM/crafting_section/crafting_btn");
			const string Cores = "MainUIController/CraftingScreen/CB/RobotCore/container/robot_core_scrollist/mover/";
			Assert.Equal("15", EngineHost.FindExisting(Cores + "pinhead/selection/cores_bg").GetComponent<UIButton>().Text);
			Assert.True(EngineHost.FindExisting(Cores + "pinhead/selection").GetComponent<UIRadioBtn>().Value);

			Tap("MainUIController/CraftingScreen/CM/buy_btn");
			Assert.Equal(5, SecureData.UserData.Instance.Balance.GetRobotCores("pinhead"));
			Assert.Equal(80, (int)SecureData.UserData.Instance.Balance.Steel);
			Assert.Single(COwnedPartsInfo.Instance.GetPartInfo("pinhead", eBodyPartType.HEAD, 0).m_lOwnedPartUpgradesInfo);
			Assert.False(Shows(Popup));

			Tap("MainUIController/CraftingScreen/CM/buy_btn");
			Assert.True(Shows(Popup));
			Assert.Equal(5, SecureData.UserData.Instance.Balance.GetRobotCores("pinhead"));
			Assert.Equal(80, (int)SecureData.UserData.Instance.Balance.Steel);
			Assert.Single(COwnedPartsInfo.Instance.GetPartInfo("pinhead", eBodyPartType.HEAD, 0).m_lOwnedPartUpgradesInfo);
		}

		// The legend screen shows the store's legend robot; too few coins refuse it through the mini store,
		// enough buy it at its bronze price and make it the player's robot, which the robot screen then shows;
		// its stage upgrade is paid, and it fights a sparring fight to a result with no exception logged.
		[Fact]
		public void ALegendRobotIsRefusedForTooFewCoinsThenBoughtSelectedUpgradedAndFights()
		{
			ToTheRobotScreen(500);
			Tap("MainUIController/new_owned_robot_screen/CB/Legend_Robot_btn");
			const string Buy = "MainUIController/LegendRobotSelectionScreen/RM/robot_info_bg/pricing_section/silver_button";
			Assert.True(Shows("MainUIController/LegendRobotSelectionScreen/CB/legend_robots_scroll/mover/noisyboy/container_bg"));
			int iPrice = CRobotsInfo.Instance.GetRobotInfo("noisyboy", eLeague.BRONZE).m_objCost.Coins;
			Assert.Equal(Globals.SILVER_SYMBOL + iPrice, EngineHost.FindExisting(Buy).GetComponent<UIButton>().Text);

			Tap(Buy);
			Assert.True(Shows(Ministore));
			Assert.Equal(500, Coins);
			Assert.False(COwnedRobotsInfo.Instance.IsRobotOwned("noisyboy"));

			Tap(Ministore);
			SecureData.UserData.Instance.Balance.SetCoins(1500);
			Tap(Buy);
			Assert.Equal(1500 - iPrice, Coins);
			Assert.True(COwnedRobotsInfo.Instance.IsRobotOwned("noisyboy"));
			Assert.Equal("noisyboy", SecureData.UserData.Instance.PlayerRobotName);
			Tap(Popup);
			Tap("MainUIController/userdata/LT/backbutton");
			Assert.False(SecureData.UserData.Instance.SelectedRobot.IsCustomRobot);
			Assert.Equal("NOISYBOY", EngineHost.FindExisting("MainUIController/new_owned_robot_screen/LM/RobotInfo/robot_name_txt").GetComponent<SpriteText>().Text);
			// A legend robot's edit button opens the paint shop; back returns to the robot screen.
			Tap("MainUIController/new_owned_robot_screen/LM/Edit_Robot_btn");
			Assert.True(Shows("MainUIController/paint_shop_screen"));
			Tap("MainUIController/userdata/LT/backbutton");
			Assert.False(Shows("MainUIController/paint_shop_screen"));
			Assert.True(Shows("MainUIController/new_owned_robot_screen/LM/Edit_Robot_btn"));

			Tap("MainUIController/new_owned_robot_screen/LM/Upgrade_btn");
			Tap("MainUIController/upgrade_internal_parts_new/RM/legend_panel/upgrade_pricing/silver_button");
			Assert.Equal(1500 - iPrice - 100, Coins);
			Assert.Equal(eDeliveryStatus.PENDING, COwnedRobotsInfo.Instance.GetOwnedRobotInfo("noisyboy").m_eStatus);
			Tap("MainUIController/userdata/LT/backbutton");
			Tap("MainUIController/new_owned_robot_screen/RM/Map_btn");
			Tap("MainUIController/mode_selection_screen/CM/career_mode/career_selection");
			Tap("MainUIController/CareerScreen/CM/freesparring_section/rookie_btn");
			TestGame.RunUntil(() => false, 150);
			Tap("MainUIController/ByorPrefightScreen/RB/cta_btn");
			Assert.True(TestGame.RunUntil(() => GameStateMachine.GetState() == GameState.GameOver, 3000));
			Assert.Equal(CharacterState.Win, GameObject.Find("ingame_menu").GetComponent<InGameController>().m_acOpponent.GetState());
			Assert.DoesNotContain("Exception:", System.IO.File.ReadAllText(System.Environment.GetEnvironmentVariable("GAME_DATA_DIR") + "/log.txt"));
		}

		// The moves store of the player's robot (next launch, parts screen's moves button): a store move
		// costing more coins than held is refused and changes nothing; with enough it is paid, owned,
		// equipped in the robot's intro slot and saved with the robot.
		[Fact]
		public void AStoreMoveIsRefusedForTooFewCoinsThenBoughtAndEquipped()
		{
			ToTheRobotScreen(0);
			TestGame.Relaunch();
			SecureData.UserData.Instance.Balance.SetCoins(400);
			Tap("MainUIController/title_screen/CM/career_button");
			Tap("MainUIController/new_owned_robot_screen/LM/Edit_Robot_btn");
			Tap(PartsScreen + "/LM/nav_sections/moves_btn");
			const string Store = "MainUIController/AnimationsSelectionScreen/RM/";
			const string Move = Store + "store_anims_scroll/mover/Container_1/0_noisyboy";
			Assert.Equal("£ 500", EngineHost.FindExisting(Move + "/coins_txt").GetComponent<SpriteText>().Text);
			Tap(Move);
			Tap(Move + "/pricing_area/buy_btn");
			Tap(Store + "pricing_section/coins_btn");
			Assert.True(Shows("MainUIController/popup_message_screen/CM/popup_section/no_button"));
			Assert.Equal(400, Coins);
			Assert.Null(OwnedAnims.Instance.GetOwnedAnim("noisyboy", eCustomRobotAnimTypes.INTRO));
			Assert.Equal("bluebot", MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.INTRO]);

			Tap("MainUIController/popup_message_screen/CM/popup_section/no_button");
			SecureData.UserData.Instance.Balance.SetCoins(600);
			Tap(Store + "pricing_section/coins_btn");
			Assert.Equal(100, Coins);
			Assert.NotNull(OwnedAnims.Instance.GetOwnedAnim("noisyboy", eCustomRobotAnimTypes.INTRO));
			NewLaunch(false);
			Assert.Equal("noisyboy", CustomRobotHandler.Instance.GetCustomRobotInfo(0).CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.INTRO]);
		}

		// The robot's voice-over and name popup: an OK with no recording and an all-symbol name keeps no
		// sound and names the robot PLAYER BOT; a recording from the microphone, saved with OK, is written
		// as the slot's WAV (the microphone's sound, 3 s at 44.1 kHz), and the typed name loses its symbols.
		[Fact]
		public void TheRobotsVoiceOverIsRecordedToItsSlotsWavAndItsNameIsCleaned()
		{
			string sMic = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "robots-mic-" + System.Guid.NewGuid().ToString("N") + ".wav");
			using (System.IO.BinaryWriter w = new System.IO.BinaryWriter(System.IO.File.Create(sMic)))
			{
				const int n = 8000;
				w.Write("RIFF".ToCharArray()); w.Write(36 + n * 2); w.Write("WAVEfmt ".ToCharArray()); w.Write(16);
				w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
				w.Write("data".ToCharArray()); w.Write(n * 2);
				for (int i = 0; i < n; i++)
					w.Write((short)10000);
			}
			System.Environment.SetEnvironmentVariable("GAME_MIC_WAV", sMic);
			ToTheRobotScreen(0);
			const string Vo = "MainUIController/RecordRobotVOScreen/CM/popup_bg/";
			string sWav = System.IO.Path.Combine(Application.persistentDataPath, "Robot_IntroVO_0.wav");

			Tap("MainUIController/new_owned_robot_screen/LM/Record_Name_btn");
			Assert.True(GameHost.Execute("type " + Vo + "name_input_section/name_input_btn $*£"));
			Tap(Vo + "ok_button");
			Assert.False(System.IO.File.Exists(sWav));
			Assert.Equal("PLAYER BOT", SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotDisplayName);

			Tap("MainUIController/new_owned_robot_screen/LM/Record_Name_btn");
			Tap(Vo + "record_vo_section/record_button");
			TestGame.RunUntil(() => false, 110);
			Assert.True(GameHost.Execute("type " + Vo + "name_input_section/name_input_btn Iron*Fist"));
			Tap(Vo + "ok_button");
			System.Environment.SetEnvironmentVariable("GAME_MIC_WAV", null);
			Assert.False(Shows(Vo + "ok_button"));
			Assert.Equal("IronFist", SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotDisplayName);
			byte[] wav = System.IO.File.ReadAllBytes(sWav);
			Assert.Equal(44 + 3 * 44100 * 2, wav.Length);
			Assert.Equal(44100, System.BitConverter.ToInt32(wav, 24));
			Assert.InRange(System.BitConverter.ToInt16(wav, 44 + 2 * 100), (short)9990, (short)10000);
			Assert.Equal(0, System.BitConverter.ToInt16(wav, 44 + 2 * 88200));
		}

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
