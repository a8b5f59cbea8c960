// Stand-in for the SavWav script: writes an AudioClip's samples as a 16-bit PCM WAV file under the persistent-data folder.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Save returns false for a null clip. Otherwise it writes a 44-byte header and then each sample,
/// clamped to -1..1 and scaled by 32767. FileExist checks the same path.
/// </summary>
public static class SavWav
{
	public static bool Save(string filename, AudioClip clip)
	{
		if (clip == null)
		{
			return false;
		}
		float[] samples = new float[clip.samples * clip.channels];
		clip.GetData(samples, 0);
		string path = GetPath(filename);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			int dataBytes = samples.Length * 2;
			w.Write("RIFF".ToCharArray());
			w.Write(36 + dataBytes);
			w.Write("WAVEfmt ".ToCharArray());
			w.Write(16);
			w.Write((short)1);
			w.Write((short)clip.channels);
			w.Write(clip.frequency);
			w.Write(clip.frequency * clip.channels * 2);
			w.Write((short)(clip.channels * 2));
			w.Write((short)16);
			w.Write("data".ToCharArray());
			w.Write(dataBytes);
			foreach (float s in samples)
			{
				w.Write((short)(Mathf.Clamp(s, -1f, 1f) * short.MaxValue));
			}
		}
		return true;
	}

	public static bool FileExist(string filename)
	{
		return File.Exists(GetPath(filename));
	}

	private static string GetPath(string filename)
	{
		if (!filename.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
		{
			filename += ".wav";
		}
		return Path.Combine(Application.persistentDataPath, filename);
	}
}
