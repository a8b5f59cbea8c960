/*
 * Records microphone audio into clips and writes clips and coefficient matrices as text files
 * under the app's persistent data folder. It also reads back the clip file layout and measures the
 * distance between coefficient frames. SaveAudioClip and ReadAudioClip share one layout: a
 * "#Header" line, then key;value lines for samples, channels, frequency and length, then a "#Data"
 * line, one sample per line, and a closing "#EOF" line. Coefficient files hold one matrix row per
 * line and end with an "EOF" line.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class AudioCommandProcessor {

	public static List<AudioClip> RefSoundFileList;
	public static AudioClip TestSoundFile;
	
	public static List<TextAsset> RefSoundsCoeffFileList;
	public static TextAsset TestSoundCoeffFile;
	
	private static double[,] RefSoundCoeffMatrix;
	private static double[,] TestSoundCoeffMatrix;
	private static double[,] TestToRefDistanceMatrix;
	private static double[] MinTesttoRefDistArray;
	
	private static double TestSoundCoeffMatNorm;	//Norm of TestSoundCoeffMatrix
	private static double RefSoundCoeffMatNorm;	//Norm of RefSoundCoeffMatrix
	
	public static int CoefficientsPerSoundFrame = 16;	
	public static int AudioSamplesPerFrame = (int)Mathf.Pow(2,10);	//sampling rate is 44.1KHz - making @23ms FrameLength
	
	private static string AppDir = Application.persistentDataPath;
	private static string AudioFilesDir = AppDir + "/StoredAudioFiles/" ;
	private static string AudioCoeffDir = AppDir + "/StoredCoeffFiles/" ;
	
	private static AudioClip RecordNewSound(){
		
		// An empty device name selects the default microphone. Recording stops after 5 seconds at
		// 44100 Hz instead of looping, and the returned clip keeps filling while recording runs.
		AudioClip CurrentSound = Microphone.Start(string.Empty, false, 5, 44100);
        
		return CurrentSound;
	}
	
	private static void SaveAudioClip(AudioClip MyAudioClip, string AudioClipFileName)
	{
		int clip_samples = MyAudioClip.samples;
		int clip_channels = MyAudioClip.channels;
		int clip_frequency = MyAudioClip.frequency;
		float clip_length = MyAudioClip.length;
		
		// GetData returns the samples of all channels interleaved, so the buffer needs samples ×
		// channels entries; a 2-channel clip of 1000 samples needs 2000.
		float[] samples_data = new float[clip_samples*clip_channels];		
		MyAudioClip.GetData(samples_data, 0);
		
		string path = AudioFilesDir + AudioClipFileName;			
		StreamWriter stream_writer = File.CreateText(path);
		
		stream_writer.WriteLine("#Header");
		stream_writer.Write("samples"); stream_writer.Write(";");stream_writer.WriteLine(Convert.ToString(clip_samples));
		stream_writer.Write("channels"); stream_writer.Write(";");stream_writer.WriteLine(Convert.ToString(clip_channels));
		stream_writer.Write("frequency"); stream_writer.Write(";");stream_writer.WriteLine(Convert.ToString(clip_frequency));
		stream_writer.Write("length"); stream_writer.Write(";");stream_writer.WriteLine(Convert.ToString(clip_length));
		
		stream_writer.WriteLine("#Data");
		foreach (float samp in samples_data)
		{
			stream_writer.WriteLine(samp);
		}
		stream_writer.WriteLine("#EOF");
		stream_writer.Close();
		
	  }
	
	private static void SaveAudioCoeffFile (ref double[,] CoeffArray, string AudioCoeffFileName)
	{		
		string path = AudioCoeffDir + AudioCoeffFileName;
		StreamWriter stream_writer = File.CreateText(path);
		
		// A 2×3 matrix becomes two lines of the form a;b;c, with no separator after the last
		// column, followed by the EOF line.
		for (int i = 0; i<CoeffArray.GetLength(0); i++)
		{
			for (int j = 0; j<CoeffArray.GetLength(1); j++)
			{
				stream_writer.Write(CoeffArray[i,j]);
				if(j<CoeffArray.GetLength(1)-1)
				{
					stream_writer.Write(";");
				}
			}
			stream_writer.WriteLine();
		}		
		stream_writer.WriteLine("EOF");
		stream_writer.Close();
		
	}
	
	private static void ReadAudioClip(string AudioClipFileName)
	{
		string path = AudioFilesDir + AudioClipFileName;
		StreamReader stream_reader = File.OpenText(path);

		int clip_samples, clip_channels, clip_frequency;
		float clip_length;
		
		string this_line = stream_reader.ReadLine();
		String[] split_this_line;
		bool ReadingHeader = false;
		bool ReadingData = false;
		
		// The "#Header" and "#Data" markers switch the mode. In header mode each pass reads the
		// next line and splits it as key;value. Every other line, data lines included, is read and
		// passed over until "#EOF" or the end of the file.
		while(this_line != null && this_line != "#EOF")
		{
			if(this_line == "#Header"){ReadingHeader = true; ReadingData = false;}
			if(this_line == "#Data"){ReadingHeader = false; ReadingData = true;}
			
			if(ReadingHeader == true && ReadingData == false)
			{
				this_line = stream_reader.ReadLine();
				if(this_line == null) break;
				split_this_line = this_line.Split(';');
				
				switch(split_this_line[0])
				{
				case "samples": clip_samples = Convert.ToInt32(split_this_line[1]);break;
				case "channels": clip_channels = Convert.ToInt32(split_this_line[1]);break;
				case "frequency": clip_frequency = Convert.ToInt32(split_this_line[1]); break;
				case "length": clip_length = (float)Convert.ToDouble(split_this_line[1]); break;
				default: break;
				}
			}
			else
			{
				this_line = stream_reader.ReadLine();
			}
		}
		stream_reader.Close();
		
	}
	
	private static void LoadCoefficientsFile(ref double[,] CoeffArray, string AudioCoeffFileName)
	{
	}
	
	/// <summary>
	/// Returns the root mean square difference over the first CoeffPerFrame entries, so both arrays
	/// need at least that many. For [1,2] and [3,2] with 2 coefficients the squared sum is 4, 4
	/// divided by 2 is 2, and the result is about 1.414.
	/// </summary>
	private static double CalcDistance(double[] coeff_array1, double[] coeff_array2, int CoeffPerFrame)
	{
		double distance = 0;
		for(int i = 0; i < CoeffPerFrame; i++)
		{distance = distance + ((coeff_array1[i]-coeff_array2[i])*(coeff_array1[i]-coeff_array2[i]));}
		distance = Math.Sqrt(distance/CoeffPerFrame);
		return distance;
	}
}
