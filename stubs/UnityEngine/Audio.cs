// Stand-in for the Unity engine's audio: clips holding real samples (and WAV reading), sources that keep their settings and play time, the listener, and a microphone that records from the WAV file named by GAME_MIC_WAV.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
	public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

	public sealed class AudioClip : Object
	{
		public delegate void PCMReaderCallback(float[] data);
		public delegate void PCMSetPositionCallback(int position);

		float[] m_data;

		// A blank clip: one silent second, as a placeholder for a sound that can't be had.
		public AudioClip() : this("", 44100, 1, 44100) { }

		internal AudioClip(string name, int samples, int channels, int frequency)
		{
			this.name = name ?? "";
			this.samples = Math.Max(0, samples);
			this.channels = Math.Max(1, channels);
			this.frequency = Math.Max(1, frequency);
		}

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return (float)samples / frequency; } }
		public bool isReadyToPlay { get { return true; } }
		public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
		public bool LoadAudioData() { return true; }
		public bool UnloadAudioData() { return true; }

		float[] Data { get { return m_data ?? (m_data = new float[samples * channels]); } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return new AudioClip(name, lengthSamples, channels, frequency); }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) { return Create(name, lengthSamples, channels, frequency, stream); }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback) { return Create(name, lengthSamples, channels, frequency, stream); }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream, PCMReaderCallback pcmreadercallback) { return Create(name, lengthSamples, channels, frequency, stream); }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback) { return Create(name, lengthSamples, channels, frequency, stream); }

		// Interleaved samples from offsetSamples (per channel) on; a read past the end wraps, as the engine does.
		public bool GetData(float[] data, int offsetSamples)
		{
			float[] d = Data;
			if (d.Length == 0 || data == null) return false;
			int start = offsetSamples * channels;
			for (int i = 0; i < data.Length; i++) data[i] = d[(start + i) % d.Length];
			return true;
		}

		public bool SetData(float[] data, int offsetSamples)
		{
			float[] d = Data;
			if (d.Length == 0 || data == null) return false;
			int start = offsetSamples * channels;
			for (int i = 0; i < data.Length && i < d.Length; i++) d[(start + i) % d.Length] = data[i];
			return true;
		}

		// Reads a 16-bit (or 8-bit, 32-bit float) PCM WAV; null when the bytes are not one.
		internal static AudioClip FromWav(string name, byte[] b)
		{
			if (b == null || b.Length < 12 || System.Text.Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || System.Text.Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return null;
			int channels = 1, rate = 44100, bits = 16, format = 1;
			for (int p = 12; p + 8 <= b.Length;)
			{
				string id = System.Text.Encoding.ASCII.GetString(b, p, 4);
				int len = BitConverter.ToInt32(b, p + 4);
				if (id == "fmt ")
				{
					format = BitConverter.ToInt16(b, p + 8);
					channels = BitConverter.ToInt16(b, p + 10);
					rate = BitConverter.ToInt32(b, p + 12);
					bits = BitConverter.ToInt16(b, p + 22);
				}
				else if (id == "data")
				{
					len = Math.Min(len, b.Length - p - 8);
					int bytes = bits / 8, count = len / bytes;
					float[] s = new float[count - count % Math.Max(1, channels)];
					for (int i = 0; i < s.Length; i++)
					{
						int o = p + 8 + i * bytes;
						s[i] = bits == 8 ? (b[o] - 128) / 128f : bits == 16 ? BitConverter.ToInt16(b, o) / 32768f : bits == 32 && format == 3 ? BitConverter.ToSingle(b, o) : bits == 32 ? BitConverter.ToInt32(b, o) / 2147483648f : 0f;
					}
					AudioClip clip = new AudioClip(name, s.Length / Math.Max(1, channels), channels, rate);
					clip.m_data = s;
					return clip;
				}
				p += 8 + len + (len & 1);
			}
			return null;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		float m_start, m_pausedAt = -1f;
		bool m_playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public int priority { get; set; } = 128;
		public bool playOnAwake { get; set; } = true;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }
		public float spatialBlend { get; set; }
		public float panStereo { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool bypassEffects { get; set; }

		float Elapsed { get { return ((m_pausedAt >= 0f ? m_pausedAt : Time.unscaledTime) - m_start) * Math.Abs(pitch); } }

		// Playing lasts the clip's length (looping: until stopped); nothing is heard.
		public bool isPlaying
		{
			get { return m_playing && m_pausedAt < 0f && clip != null && (loop || Elapsed < clip.length); }
		}

		public float time
		{
			get { return clip == null || !m_playing ? 0f : loop && clip.length > 0f ? Elapsed % clip.length : Math.Min(Elapsed, clip.length); }
			set { m_start = (m_pausedAt >= 0f ? m_pausedAt : Time.unscaledTime) - value / Math.Max(0.01f, Math.Abs(pitch)); }
		}

		public int timeSamples { get { return clip == null ? 0 : (int)(time * clip.frequency); } set { if (clip != null) time = (float)value / clip.frequency; } }

		public void Play() { PlayDelayed(0f); }
		public void Play(ulong delay) { PlayDelayed(clip != null ? (float)delay / clip.frequency : 0f); }

		public void PlayDelayed(float delay)
		{
			m_playing = true;
			m_pausedAt = -1f;
			m_start = Time.unscaledTime + delay;
		}

		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { m_playing = false; m_pausedAt = -1f; }
		public void Pause() { if (m_playing && m_pausedAt < 0f) m_pausedAt = Time.unscaledTime; }

		public void UnPause()
		{
			if (m_pausedAt < 0f) return;
			m_start += Time.unscaledTime - m_pausedAt;
			m_pausedAt = -1f;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
		public void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
	}

	public enum FFTWindow { Rectangular = 0, Triangle = 1, Hamming = 2, Hanning = 3, Blackman = 4, BlackmanHarris = 5 }

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	// One built-in device; what it "hears" is the WAV file named by GAME_MIC_WAV (silence when unset).
	public sealed class Microphone
	{
		const string Device = "Built-in Microphone";
		static AudioClip s_clip;
		static bool s_loop;
		static float s_start;

		public static string[] devices { get { return new string[] { Device }; } }

		public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq)
		{
			minFreq = 8000;
			maxFreq = 48000;
		}

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			int length = Math.Max(1, lengthSec) * Math.Max(1, frequency);
			float[] input = ReadInput(frequency);
			float[] data = new float[length];
			Array.Copy(input, data, Math.Min(input.Length, length));
			s_clip = AudioClip.Create("Microphone", length, 1, frequency, false);
			s_clip.SetData(data, 0);
			s_loop = loop;
			s_start = Time.unscaledTime;
			return s_clip;
		}

		// Mono samples of the input file at the asked rate (linear resampling).
		static float[] ReadInput(int frequency)
		{
			string path = Environment.GetEnvironmentVariable("GAME_MIC_WAV");
			AudioClip wav = !string.IsNullOrEmpty(path) && File.Exists(path) ? AudioClip.FromWav("mic", File.ReadAllBytes(path)) : null;
			if (wav == null || wav.samples == 0) return new float[0];
			float[] s = new float[wav.samples * wav.channels];
			wav.GetData(s, 0);
			float[] mono = new float[wav.samples];
			for (int i = 0; i < mono.Length; i++)
			{
				for (int c = 0; c < wav.channels; c++) mono[i] += s[i * wav.channels + c] / wav.channels;
			}
			if (wav.frequency == frequency) return mono;
			double step = (double)wav.frequency / frequency;
			float[] r = new float[(int)(mono.Length / step)];
			for (int i = 0; i < r.Length; i++)
			{
				double p = i * step;
				int k = (int)p;
				float f = (float)(p - k);
				r[i] = mono[k] * (1f - f) + (k + 1 < mono.Length ? mono[k + 1] : 0f) * f;
			}
			return r;
		}

		public static bool IsRecording(string deviceName)
		{
			return s_clip != null && (s_loop || Time.unscaledTime - s_start < s_clip.length);
		}

		public static int GetPosition(string deviceName)
		{
			if (s_clip == null) return 0;
			int pos = (int)((Time.unscaledTime - s_start) * s_clip.frequency);
			return s_loop ? pos % Math.Max(1, s_clip.samples) : Math.Min(pos, s_clip.samples);
		}

		public static void End(string deviceName) { s_clip = null; }
	}
}
