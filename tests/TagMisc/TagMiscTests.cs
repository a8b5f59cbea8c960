using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TagMiscTests
	{
		const int Rate = 44100;

		// One second of a tone between half a second of silence on each side.
		static float[] Tone(float hz)
		{
			float[] s = new float[2 * Rate];
			for (int i = Rate / 2; i < Rate * 3 / 2; i++)
				s[i] = 0.5f * (float)Math.Sin(2 * Math.PI * hz * i / Rate);
			return s;
		}

		static void WriteWav(string path, float[] s)
		{
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				w.Write("RIFF".ToCharArray()); w.Write(36 + s.Length * 2); w.Write("WAVEfmt ".ToCharArray());
				w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(Rate); w.Write(Rate * 2); w.Write((short)2); w.Write((short)16);
				w.Write("data".ToCharArray()); w.Write(s.Length * 2);
				foreach (float f in s)
					w.Write((short)(f * 32767));
			}
		}

		static AudioClip Clip(string name, float[] s)
		{
			AudioClip clip = AudioClip.Create(name, s.Length, 1, Rate, false);
			clip.SetData(s, 0);
			return clip;
		}

		// The voice-command prototype: Space records two seconds from the microphone (a WAV the test writes),
		// Return compares the recording with each reference clip and prints the warped distance to each.
		static double[] Distances(float[] mic, params AudioClip[] refs)
		{
			string dir = TestGame.NewDataFolder();
			string wav = Path.Combine(dir, "mic.wav");
			WriteWav(wav, mic);
			Environment.SetEnvironmentVariable("GAME_MIC_WAV", wav);
			try
			{
				new GameObject("AudioSourceTest").AddComponent<AudioSource>();
				AudioCompareByCepstral voice = new GameObject("VoiceCommand").AddComponent<AudioCompareByCepstral>();
				voice.RefSoundFiles = refs;
				EngineHost.Frame();
				EngineHost.PressKey(KeyCode.Space);
				for (int i = 0; i < 70; i++)
					EngineHost.Frame();
				EngineHost.PressKey(KeyCode.Return);
				EngineHost.Frame();
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_MIC_WAV", null);
			}
			return Regex.Matches(File.ReadAllText(Path.Combine(dir, "log.txt")), @"Ref File No = (\d) Distance = ([-0-9.E+]+)")
				.Select(m => double.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		}

		[Fact]
		public void AVoiceCommandMatchesTheSameToneBetterThanAnother()
		{
			double[] dist = Distances(Tone(440), Clip("other", Tone(1800)), Clip("same", Tone(440)));
			Assert.Equal(2, dist.Length);
			Assert.True(dist[1] < dist[0] / 2, "same " + dist[1] + ", other " + dist[0]);
		}

		// A stereo reference clip (its samples interleaved by channel) is matched by its sound.
		[Fact]
		public void AStereoReferenceMatchesTheSameTone()
		{
			double[] dist = Distances(Tone(880), Stereo("other", Tone(440)), Stereo("same", Tone(880)));
			Assert.Equal(2, dist.Length);
			Assert.True(dist[1] < dist[0] / 2, "same " + dist[1] + ", other " + dist[0]);
		}

		static AudioClip Stereo(string name, float[] s)
		{
			float[] lr = new float[2 * s.Length];
			for (int i = 0; i < s.Length; i++)
				lr[2 * i] = lr[2 * i + 1] = s[i];
			AudioClip clip = AudioClip.Create(name, s.Length, 2, Rate, false);
			clip.SetData(lr, 0);
			return clip;
		}

		// A build without asset bundles: the download manager reports the bundle step complete at once.
		[Fact]
		public void WithoutAssetBundlesTheDownloadStepCompletesAtOnce()
		{
			TestGame.NewDataFolder();
			GameObject go = new GameObject("ABDownloadManager");
			LoadAssetBundles loader = go.AddComponent<LoadAssetBundles>();
			ABDownloadManager manager = go.AddComponent<ABDownloadManager>();
			int completed = 0;
			Action done = () => completed++;
			LoadAssetBundles.OnDownloadCompleted += done;
			try
			{
				manager.Initialize();
			}
			finally
			{
				LoadAssetBundles.OnDownloadCompleted -= done;
			}
			Assert.Equal(1, completed);
			Assert.Equal(LOADABSTATE.COMPLETED, loader.GetCurrentState());
		}

		// The saved bundle list: type names in any case, an unknown type falls back to the first value, only
		// "YES" marks a bundle essential, and a missing node reads as NULL.
		[Fact]
		public void TheSavedBundleListIsReadFromItsXml()
		{
			TestGame.NewDataFolder();
			string dir = Path.Combine(Application.persistentDataPath, "AssetsVersions");
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "AssetsVersions.xml"), "<Root><Asset_Bundles>"
				+ "<B1><Name>menu</Name><Type>ab_menuprefabs</Type><Essential>YES</Essential><Version>3</Version><SceneList>Menu3Dscene</SceneList></B1>"
				+ "<B2><Name>odd</Name><Type>AB_UNKNOWN</Type><Essential>yes</Essential><Version>1</Version></B2>"
				+ "</Asset_Bundles></Root>");
			System.Collections.Generic.List<AssetsBundleInfo> list = new System.Collections.Generic.List<AssetsBundleInfo>();
			new AssetBundleXmlReader("AssetsVersions/AssetsVersions", ABXMLReaderBase.eParserType.LOCAL_DATA, false).FillAllABData(ref list);
			Assert.Equal(2, list.Count);
			Assert.Equal(new object[] { "menu", eAssetBundleType.AB_MENUPREFABS, true, 3, "Menu3Dscene" },
				new object[] { list[0].BundleName, list[0].BundleType, list[0].IsEssential, list[0].BundleVersion, list[0].SceneList });
			Assert.Equal(new object[] { "odd", eAssetBundleType.NONE, false, 1, ABXMLReaderBase.NULL },
				new object[] { list[1].BundleName, list[1].BundleType, list[1].IsEssential, list[1].BundleVersion, list[1].SceneList });
		}

		// A robot the player has built from six bronze parts and the moves of one robot (the outcome of the BYOR job).
		static void BuildRobot(int slot, string parts)
		{
			CustomRobotData robot = new CustomRobotData();
			robot.CustomRobotSlot = slot;
			robot.CustomRobotDisplayName = parts.ToUpper();
			for (int p = 0; p < 6; p++)
			{
				robot.CustomRobotPartIndex[p] = COwnedPartsInfo.Instance.AddPartInOwnedList(parts, (eBodyPartType)p, eLeague.BRONZE);
				robot.CustomRobotPartInfo[p] = parts;
				robot.CustomRobotPartLeague[p] = (int)eLeague.BRONZE;
			}
			for (int m = 0; m < robot.CustomRobotAnimInfo.Length; m++)
				robot.CustomRobotAnimInfo[m] = parts;
			CustomRobotHandler.Instance.SaveCustomRobot(robot);
			SecureData.UserData.Instance.PlayerRobotName = robot.CustomRobotName;
		}

		// Boots to the menu, lets the player build the given robots, and enters tag mode as the mode
		// selection's tag button does.
		static void EnterTagMode(params string[] robots)
		{
			TestGame.Boot();
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Video_Logo"), 300));
			TestGame.RunUntil(() => false, 30);
			Host.GameHost.Execute("tap legal_info_popup/main_section/accept_button");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("Menu3Dscene"), 300));
			TestGame.RunUntil(() => false, 10);
			for (int i = 0; i < robots.Length; i++)
				BuildRobot(i, robots[i]);
			FightAnalysisData.Instance.FightModePlayed = eGameModes.TAG_MODE;
			Globals.isTagMode = true;
			Globals.LastScreenInfo.CurrentScreen = "TagLadderSelectionScreen";
			Globals.LastScreenInfo.Contoller = 5;
			Globals.eCurrLoadingType = eLoadingType.LOADING6;
			Globals.NextLeveltoLoad = "TagTeamScene";
			Application.LoadLevel("Loading");
			Assert.True(TestGame.RunUntil(() => TestGame.SceneLoaded("TagTeamScene"), 300));
			TestGame.RunUntil(() => false, 10);
		}

		static void Tap(string path)
		{
			Assert.True(EZHostInput.Tap(EngineHost.FindExisting(path)), path);
			TestGame.RunUntil(() => false, 10);
		}

		static string Text(string path)
		{
			return EngineHost.FindExisting(path).GetComponent<SpriteText>().Text;
		}

		const string Ladder0 = "TagUIController/TagLadderSelectionScreen/m_scrollList/mover/TagLadderContainer0(Clone)/TAG_LADDER_0";

		// Tag mode as a player with two built robots takes it: the ladder list shows four ladders at 0%, the
		// first ladder's roster takes the best robots, its map shows the fights up to the checkpoint with its
		// reward box, and the first fight's prefight screen sets two opponents against the two robots.
		[Fact]
		public void TagModeLeadsFromTheLadderListThroughRosterAndMapToTheFirstFight()
		{
			try
			{
				EnterTagMode("axelrod", "pinhead");
				Assert.Equal("0%", Text("TagUIController/TagLadderSelectionScreen/m_scrollList/mover/TagLadderContainer3(Clone)/progress_text"));
				Tap(Ladder0);
				Assert.True(EngineHost.FindExisting("TagUIController/TagRosterScreen").activeSelf);
				Tap("auto_assign_btn");
				Tap("next_btn");
				Assert.True(EngineHost.FindExisting("TagUIController/TagMapScreen").activeSelf);
				foreach (string node in new[] { "0", "1", "2", "3", "3_reward" })
					Assert.NotNull(EngineHost.FindExisting("TagUIController/TagMapScreen/MapNodes/MapScroller/" + node));
				Tap("TagUIController/TagMapScreen/MapNodes/MapScroller/0");
				const string cards = "TagUIController/TagPrefightScreen/CM/";
				Assert.Equal("AXELROD", Text(cards + "player_section/card_section/robotcard_0/AXELROD_0/robot_name"));
				Assert.Equal("PINHEAD", Text(cards + "player_section/card_section/robotcard_1/PINHEAD_1/robot_name"));
				for (int i = 0; i < 2; i++)
				{
					Assert.Equal("RIVAL", Text(cards + "opponent_section/card_section/robotcard_" + i + "/robot_name"));
					// Difficulty 0: each opponent is rated as the player's robot it faces.
					Assert.Equal(Text(cards + "player_section/card_section/robotcard_" + i + "/" + (i == 0 ? "AXELROD_0" : "PINHEAD_1") + "/robot_rank"),
						Text(cards + "opponent_section/card_section/robotcard_" + i + "/robot_rank"));
				}
				Assert.EndsWith(" 100", Text(cards + "reward_quantity"));
			}
			finally
			{
				// Leaving tag mode as the game does when it goes back to the menu.
				Globals.isTagMode = false;
				Globals.LastScreenInfo.Contoller = 0;
			}
		}

		// A tag fight with a full health boost: the player taps it and at once tags the second robot in; once the boost
		// is spent, the player's boost system acts on the robot in the ring, not on the one tagged out.
		[Fact]
		public void BoostsActOnTheRobotTaggedInWhileAFullHealthBoostRuns()
		{
			try
			{
				EnterTagMode("axelrod", "pinhead");
				// The two robots with the default moves, whose camera animations the fight loads.
				TestGame.SelectBuiltRobot(0, "axelrod");
				TestGame.SelectBuiltRobot(1, "pinhead");
				SecureData.UserData.Instance.m_BoostSystem.SavePlayerBoost(0, eTappableBuff.FULL_HEALTH);
				Tap(Ladder0);
				Tap("auto_assign_btn");
				Tap("next_btn");
				Tap("TagUIController/TagMapScreen/MapNodes/MapScroller/0");
				Tap("TagUIController/TagPrefightScreen/RB/fight_btn");
				Assert.True(TestGame.RunUntil(() => GameStateMachine.GetState() == GameState.Fight_With_AI, 1500));
				GameObject menu = EngineHost.FindExisting("ingame_menu");
				TagTeamController tag = TagTeamController.GetInstance();
				GameObject boost = menu.GetComponentsInChildren<TappableBuffButton>(true).Single(b => b.name == "buff_btn_FULL_HEALTH").gameObject;
				Assert.True(TestGame.RunUntil(() => boost.activeInHierarchy, 600));
				Assert.True(EZHostInput.Tap(boost));
				// The swap that a tap on the second robot's HUD frame asks for (the stand-in's HUD keeps that frame hidden).
				tag.SwapRobot(RobotType.PLAYER, 1);
				Assert.Equal(1, tag.GetCurrentPlayerIndex());
				InGameController game = menu.GetComponent<InGameController>();
				Assert.True(TestGame.RunUntil(() => game.m_objTappableBuffSysPlayer.m_ActiveTappableBuff == null, 300));
				Assert.Same(tag.GetCurrentPlayer().m_acRobot, game.m_objTappableBuffSysPlayer.MyAnimController);
				Assert.Same(tag.GetCurrentPlayer().m_acRobot.HealthSystemReference, game.m_objTappableBuffSysPlayer.MyHealthSystem);
			}
			finally
			{
				Globals.isTagMode = false;
				Globals.LastScreenInfo.Contoller = 0;
			}
		}

		// The ladder's map rules on its data: a fight's stretch runs from the previous checkpoint (or the
		// start) to the next one, and the checkpoint fight carries its reward box.
		[Fact]
		public void TheLadderMapRunsToTheCheckpointThatCarriesTheRewardBox()
		{
			TestGame.NewDataFolder();
			TagLadderInfo.Instance.LoadLadder(eTagLadderType.TAG_LADDER_0);
			Assert.Equal(new[] { 0, 1, 2, 3 }, TagLadderInfo.Instance.GetLadderInfo(1).Select(f => f.m_iFightNo).ToArray());
			Assert.Equal(3, TagLadderInfo.Instance.GetNextCheckpoint(1));
			Assert.Equal(0, TagLadderInfo.Instance.GetPreviousCheckpoint(2));
			Assert.Equal(1, TagLadderInfo.Instance.GetCompletedCheckpoints(3));
			Assert.Equal(new[] { 2, 2, 3, 3 }, Enumerable.Range(0, 4).Select(i => TagLadderInfo.Instance.GetLadderFightInfo(i).m_lstOppRobots.Count).ToArray());
			Assert.Null(TagLadderInfo.Instance.isThisRewadFight(2));
			RewardBox box = TagLadderInfo.Instance.isThisRewadFight(3);
			Assert.Equal("tag_box_1", box.m_boxID);
			Assert.Equal(new object[] { eRewardType.Currency, "coin", 500 }, new object[] { box.m_rewardItems[0].m_type, box.m_rewardItems[0].m_name, box.m_rewardItems[0].m_quantity });
		}
	}
}
