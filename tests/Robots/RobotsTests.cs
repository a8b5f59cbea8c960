using System.Reflection;
using Host;
using UnityEngine;
using Xunit;
using static Tests.TestGame;

namespace Tests
{
	// Robot jobs through the game's own classes as its screens call them: build-your-own slots,
	// part upgrades, colour packs; and through the robot screen's own buttons, reached as the career leads a new
	// player past the tutorial: upgrade, crafting, legends, moves, the voice-over.
	public class RobotsTests
	{
		const string Ministore = "MainUIController/ContextualMinistorePopupScreen/CM/popup_close_btn";

		static int Coins
		{
			get { return SecureData.UserData.Instance.Balance.Coins; }
		}

		// Past the tutorial, the robot screen's upgrade opens on the robot's head: the next stage is paid with the coins
		// earned and its delivery starts; skipping the delivery is refused for too little cash through the mini store.
		[Fact]
		public void AnUpgradeIsPaidWithEarnedCoinsAndItsSkipRefusedForTooLittleCash()
		{
			ToTheRobotScreenPastTheTutorial();
			Press("MainUIController/new_owned_robot_screen/LM/Upgrade_btn");
			const string Panel = "MainUIController/upgrade_internal_parts_new/RM/part_panel/";
			Assert.Equal("AXELROD", EngineHost.FindExisting(Panel + "robot_name").GetComponent<SpriteText>().Text);
			int iIndex = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[(int)eBodyPartType.HEAD];
			COwnedPartUpgrade objOwned = COwnedPartsInfo.Instance.GetPartInfo("axelrod", eBodyPartType.HEAD, iIndex).m_lOwnedPartUpgradesInfo[iIndex];
			CPart objPart = CRobotsInfo.Instance.GetPartInfo("axelrod", eBodyPartType.HEAD, objOwned.m_eCurrLeague);
			int iPrice = objPart.m_dictUpgrades[((eUpgradeStage)(objOwned.m_iUpgradeStage + 1)).ToString().ToLower()].m_objPrice.Coins;
			int iCoins = Coins;

			Press(Panel + "upgrade_pricing/silver_button");
			Assert.Equal(iCoins - iPrice, Coins);
			Assert.Equal(eDeliveryStatus.PENDING, objOwned.m_eStatus);
			Assert.Equal(0, (int)SecureData.UserData.Instance.Balance.Cash);
			Press(Panel + "skip_pricing/gold_button");
			Assert.True(Shows(Ministore));
			Assert.Equal(eDeliveryStatus.PENDING, objOwned.m_eStatus);
			Assert.Equal(iCoins - iPrice, Coins);
		}

		// The first tier cleared through its boss opens crafting, and coins spent reach level 2, whose reward box pays pinhead
		// cores and steel;
		// crafting lists the cores, pays a part's cores and steel for a new owned part, kept after a relaunch, and refuses
		// when they run short.
		[Fact]
		public void CraftingPaysEarnedCoresAndSteelForAPartAndRefusesWhenTheyRunShort()
		{
			ToTheRobotScreenPastTheTutorial();
			Assert.True(Shows("MainUIController/new_owned_robot_screen/LM/crafting_section/crafting_lock"));
			Press("MainUIController/new_owned_robot_screen/RM/Map_btn");
			WinTheStoryFight(3);
			foreach (string path in new[] { "MainUIController/title_screen/CM/career_button", "MainUIController/new_owned_robot_screen/RM/Map_btn",
				"MainUIController/mode_selection_screen/CM/career_mode/career_selection", "MainUIController/CareerScreen/CT/tournament_sel",
				"MainUIController/CareerScreen/CM/tournament_section/fight_4" })
				Press(path);
			int iMenus = Output.FindAll(l => l == "scene: Menu3Dscene").Count;
			StartTheFight();
			PunchUntilTheOpponentFalls();
			Assert.True(RunUntil(() => Shows("victory_menu/victory_gui_screen/next_button"), 900));
			Press("victory_menu/victory_gui_screen/next_button");
			BackToTheRewardScreen(iMenus);
			Press("MainUIController/tierrewardpopUp/CM/ok_button");
			Press("MainUIController/rewardscreen_update/CM/next_button");
			Press("MainUIController/title_screen/CM/career_button");
			Assert.False(Shows("MainUIController/new_owned_robot_screen/LM/crafting_section/crafting_lock"));
			Assert.Equal(1, UserLevel.Instance.CurrentLevel);
			Assert.Equal(0, SecureData.UserData.Instance.Balance.GetRobotCores("pinhead"));

			// The fights have used the battery; coins spent on a premium colour pack give the XP to level 2.
			Press("MainUIController/new_owned_robot_screen/LM/Edit_Robot_btn");
			Press(TestGame.Parts + "/LM/nav_sections/paint_btn");
			Press("MainUIController/paint_shop_screen/CB/color_packs_scroll/mover/PREMIUM_COLOR_PACK_1/silver_button");
			Assert.Equal(2, UserLevel.Instance.CurrentLevel);
			Assert.Equal(15, SecureData.UserData.Instance.Balance.GetRobotCores("pinhead"));
			Assert.Equal(30, (int)SecureData.UserData.Instance.Balance.Steel);
			RunUntil(() => false, 300);
			Press("MainUIController/userdata/LT/backbutton");
			Press("MainUIController/userdata/LT/backbutton");
			Press("MainUIController/new_owned_robot_screen/LM/crafting_section/crafting_btn");
			const string Cores = "MainUIController/CraftingScreen/CB/RobotCore/container/robot_core_scrollist/mover/";
			Assert.Equal("15", EngineHost.FindExisting(Cores + "pinhead/selection/cores_bg").GetComponent<UIButton>().Text);
			Assert.True(EngineHost.FindExisting(Cores + "pinhead/selection").GetComponent<UIRadioBtn>().Value);

			Press("MainUIController/CraftingScreen/CM/buy_btn");
			Assert.Equal(5, SecureData.UserData.Instance.Balance.GetRobotCores("pinhead"));
			Assert.Equal(10, (int)SecureData.UserData.Instance.Balance.Steel);
			Assert.Single(COwnedPartsInfo.Instance.GetPartInfo("pinhead", eBodyPartType.HEAD, 0).m_lOwnedPartUpgradesInfo);
			Assert.False(Shows(Ok));

			Press("MainUIController/CraftingScreen/CM/buy_btn");
			Assert.True(Shows(Ok));
			Assert.Equal(5, SecureData.UserData.Instance.Balance.GetRobotCores("pinhead"));
			Assert.Equal(10, (int)SecureData.UserData.Instance.Balance.Steel);
			Assert.Single(COwnedPartsInfo.Instance.GetPartInfo("pinhead", eBodyPartType.HEAD, 0).m_lOwnedPartUpgradesInfo);
			TestGame.Relaunch();
			Assert.Single(COwnedPartsInfo.Instance.GetPartInfo("pinhead", eBodyPartType.HEAD, 0).m_lOwnedPartUpgradesInfo);
		}

		// The legend screen shows the store's legend robot; its cash price is refused for too little cash through the mini
		// store, its coin price is paid from the coins earned and makes it the player's robot, which the robot screen then
		// shows; its stage upgrade is paid, and it fights a sparring fight to a result with no exception logged.
		[Fact]
		public void ALegendRobotIsRefusedForTooLittleCashThenBoughtSelectedUpgradedAndFights()
		{
			ToTheRobotScreenPastTheTutorial();
			Press("MainUIController/new_owned_robot_screen/CB/Legend_Robot_btn");
			const string Pricing = "MainUIController/LegendRobotSelectionScreen/RM/robot_info_bg/pricing_section/";
			Assert.True(Shows("MainUIController/LegendRobotSelectionScreen/CB/legend_robots_scroll/mover/noisyboy/container_bg"));
			CRobot objInfo = CRobotsInfo.Instance.GetRobotInfo("noisyboy", eLeague.BRONZE);
			Assert.Equal(Globals.SILVER_SYMBOL + objInfo.m_objCost.Coins, EngineHost.FindExisting(Pricing + "silver_button").GetComponent<UIButton>().Text);
			Assert.Equal("$" + objInfo.m_objCost.Cash, EngineHost.FindExisting(Pricing + "gold_button").GetComponent<UIButton>().Text);
			int iCoins = Coins;

			Press(Pricing + "gold_button");
			Assert.True(Shows(Ministore));
			Assert.Equal(0, (int)SecureData.UserData.Instance.Balance.Cash);
			Assert.False(COwnedRobotsInfo.Instance.IsRobotOwned("noisyboy"));

			Press(Ministore);
			Press(Pricing + "silver_button");
			Assert.Equal(iCoins - objInfo.m_objCost.Coins, Coins);
			Assert.True(COwnedRobotsInfo.Instance.IsRobotOwned("noisyboy"));
			Assert.Equal("noisyboy", SecureData.UserData.Instance.PlayerRobotName);
			Press(Ok);
			Press("MainUIController/userdata/LT/backbutton");
			Assert.False(SecureData.UserData.Instance.SelectedRobot.IsCustomRobot);
			Assert.Equal("NOISYBOY", EngineHost.FindExisting("MainUIController/new_owned_robot_screen/LM/RobotInfo/robot_name_txt").GetComponent<SpriteText>().Text);
			// A legend robot's edit button opens the paint shop; back returns to the robot screen.
			Press("MainUIController/new_owned_robot_screen/LM/Edit_Robot_btn");
			Assert.True(Shows("MainUIController/paint_shop_screen"));
			Press("MainUIController/userdata/LT/backbutton");
			Assert.False(Shows("MainUIController/paint_shop_screen"));
			Assert.True(Shows("MainUIController/new_owned_robot_screen/LM/Edit_Robot_btn"));

			iCoins = Coins;
			Press("MainUIController/new_owned_robot_screen/LM/Upgrade_btn");
			Press("MainUIController/upgrade_internal_parts_new/RM/legend_panel/upgrade_pricing/silver_button");
			Assert.Equal(iCoins - 100, Coins);
			Assert.Equal(eDeliveryStatus.PENDING, COwnedRobotsInfo.Instance.GetOwnedRobotInfo("noisyboy").m_eStatus);
			Press("MainUIController/userdata/LT/backbutton");
			Press("MainUIController/new_owned_robot_screen/RM/Map_btn");
			Press("MainUIController/mode_selection_screen/CM/career_mode/career_selection");
			Press("MainUIController/CareerScreen/CT/freesparring_sel");
			Press("MainUIController/CareerScreen/CM/freesparring_section/rookie_btn");
			StartTheFight();
			Assert.True(TestGame.RunUntil(() => GameStateMachine.GetState() == GameState.GameOver, 9000));
			Assert.Equal(CharacterState.Win, GameObject.Find("ingame_menu").GetComponent<InGameController>().m_acOpponent.GetState());
			Assert.DoesNotContain("Exception:", DataFileText("log.txt"));
		}

		// The moves store of the player's robot (next launch, parts screen's moves button): a store move's cash price is
		// refused for too little cash and changes nothing; its coin price is paid from the coins earned, the move owned,
		// equipped in the robot's intro slot and saved with the robot.
		[Fact]
		public void AStoreMoveIsRefusedForTooLittleCashThenBoughtAndEquipped()
		{
			ToTheRobotScreenPastTheTutorial();
			TestGame.Relaunch();
			int iCoins = Coins;
			Press("MainUIController/title_screen/CM/career_button");
			Press("MainUIController/new_owned_robot_screen/LM/Edit_Robot_btn");
			Press(TestGame.Parts + "/LM/nav_sections/moves_btn");
			const string Store = "MainUIController/AnimationsSelectionScreen/RM/";
			const string Move = Store + "store_anims_scroll/mover/Container_1/0_noisyboy";
			Assert.Equal("£ 500", EngineHost.FindExisting(Move + "/coins_txt").GetComponent<SpriteText>().Text);
			Press(Move);
			Press(Move + "/pricing_area/buy_btn");
			Press(Store + "pricing_section/cash_btn");
			Assert.True(Shows("MainUIController/popup_message_screen/CM/popup_section/no_button"));
			Assert.Equal(0, (int)SecureData.UserData.Instance.Balance.Cash);
			Assert.Null(OwnedAnims.Instance.GetOwnedAnim("noisyboy", eCustomRobotAnimTypes.INTRO));
			Assert.Equal("bluebot", MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.INTRO]);

			Press("MainUIController/popup_message_screen/CM/popup_section/no_button");
			Press(Store + "pricing_section/coins_btn");
			Assert.Equal(iCoins - 500, Coins);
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
			ToTheRobotScreenPastTheTutorial();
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
			Assert.Equal(1200f, objLoaded.CustomRobotHPS.Armor);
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

		// A part upgrade bought with coins (NewUpgradeScreen.PartSilverUpgradePressed's call) is delivered when its
		// timer runs out; the cash path (PartGoldUpgradePressed) delivers at once.
		[Fact]
		public void AnUpgradeBoughtWithCoinsRaisesThePartsStageWhenDelivered()
		{
			TestGame.NewDataFolder();
			int iIndex = COwnedPartsInfo.Instance.AddPartInOwnedList("axelrod", eBodyPartType.HEAD, eLeague.BRONZE);
			COwnedPartUpgrade objOwned = COwnedPartsInfo.Instance.GetPartInfo("axelrod", eBodyPartType.HEAD, iIndex).m_lOwnedPartUpgradesInfo[iIndex];
			CPart objPart = CRobotsInfo.Instance.GetPartInfo("axelrod", eBodyPartType.HEAD, objOwned.m_eCurrLeague);
			CUpgrade objNext = objPart.m_dictUpgrades[((eUpgradeStage)(objOwned.m_iUpgradeStage + 1)).ToString().ToLower()];
			Assert.Equal(100, objNext.m_objPrice.Coins);
			Assert.Equal(60, objNext.m_lDeliveryDuration);

			COwnedPartsInfo.Instance.UpgradePart("axelrod", eBodyPartType.HEAD, iIndex, objNext.m_lDeliveryDuration);
			Assert.Equal(0, objOwned.m_iUpgradeStage);
			Assert.Equal(eDeliveryStatus.PENDING, objOwned.m_eStatus);
			COwnedPartsInfo.Instance.CheckForExpiedUpgradeTimers();
			Assert.Equal(0, objOwned.m_iUpgradeStage);

			// The delivery time passes.
			COwnedPartsInfo.Instance.UpdatePartDeliveryTime("axelrod", eBodyPartType.HEAD, iIndex, 1);
			Assert.True(COwnedPartsInfo.Instance.CheckForExpiedUpgradeTimers());
			Assert.Equal(1, objOwned.m_iUpgradeStage);
			Assert.Equal(eDeliveryStatus.DELIVERED, objOwned.m_eStatus);
			Assert.Equal(220f, objOwned.m_objCurrAPS.Armor);

			COwnedPartsInfo.Instance.UpgradePart("axelrod", eBodyPartType.HEAD, iIndex, 0);
			Assert.Equal(2, objOwned.m_iUpgradeStage);
			Assert.Equal(20f, COwnedPartsInfo.Instance.GetPartAPS("axelrod", eBodyPartType.HEAD, iIndex).Power);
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
