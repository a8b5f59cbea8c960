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
	}
}
