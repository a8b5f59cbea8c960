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
		[Fact]
		public void AVoiceCommandMatchesTheSameToneBetterThanAnother()
		{
			string dir = TestGame.NewDataFolder();
			string wav = Path.Combine(dir, "mic.wav");
			WriteWav(wav, Tone(440));
			Environment.SetEnvironmentVariable("GAME_MIC_WAV", wav);
			try
			{
				new GameObject("AudioSourceTest").AddComponent<AudioSource>();
				AudioCompareByCepstral voice = new GameObject("VoiceCommand").AddComponent<AudioCompareByCepstral>();
				voice.RefSoundFiles = new[] { Clip("other", Tone(1800)), Clip("same", Tone(440)) };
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
			double[] dist = Regex.Matches(File.ReadAllText(Path.Combine(dir, "log.txt")), @"Ref File No = (\d) Distance = ([-0-9.E+]+)")
				.Select(m => double.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			Assert.Equal(2, dist.Length);
			Assert.True(dist[1] < dist[0] / 2, "same " + dist[1] + ", other " + dist[0]);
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
	}
}
