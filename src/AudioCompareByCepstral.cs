/*
 * Records a spoken command from the first microphone and scores it against each reference clip by
 * cepstral distance. Space starts a one-shot recording of maxCommandDuration seconds, and Update
 * ends it once the countdown in ElapsedCommandDuration passes zero. Return then processes whatever
 * TestSoundFile holds. Each clip goes through the same chain: TrimSilence cuts the quiet lead-in
 * and tail, MakeTrimmedClip wraps the kept samples in a new clip, and MelCepstral builds one
 * feature row per frame. InitTestToRefDistanceMatrix and DynTimeWarp then reduce each
 * test/reference pair to one warped distance in MinTesttoRefDistArray, where a lower value means a
 * closer match.
 */
using System;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;
public class AudioCompareByCepstral : MonoBehaviour {
    /// <summary>
    /// Seconds left in the current recording; Start seeds it with maxCommandDuration and Update
    /// subtracts each frame's deltaTime while the microphone records.
    /// </summary>
    private float ElapsedCommandDuration;
    /// <summary>
    /// Set when Space starts a recording; while it stays true, a further Space press prints the
    /// devices but starts no new recording.
    /// </summary>
    private bool bStartRecord;
    private bool bEndRecord;
    /// <summary>
    /// Reference clips, each trimmed and scored on Return; the array's length sets the sizes of
    /// MinTesttoRefDistArray and TrimmedRefSound.
    /// </summary>
    public AudioClip[] RefSoundFiles;
    public AudioClip TestSoundFile;
    AudioClip[] TrimmedRefSound;
    AudioClip TrimmedTestSound;
    /// <summary>
    /// Scratch buffer filled by TrimSilence, reused for the test clip and then for each reference
    /// clip in turn.
    /// </summary>
    float[] TrimmedSampleData;
    double[,] RefSoundCoeffMatrix;
    double[,] TestSoundCoeffMatrix;
    /// <summary>
    /// Rows are test frames and columns reference frames; DynTimeWarp overwrites it in place with
    /// accumulated costs, so it is rebuilt for every reference clip.
    /// </summary>
    double[,] TestToRefDistanceMatrix;
    AudioSource Source;
    string[] MicDevices;
    int MinDevFreq;
    int MaxDevFreq;
    /// <summary>
    /// One warped distance per reference clip, in RefSoundFiles order.
    /// </summary>
    double [] MinTesttoRefDistArray;
    double TestSoundCoeffMatNorm;
    double RefSoundCoeffMatNorm;
    /// <summary>
    /// Number of cepstral coefficients kept per frame; each feature row holds 3 * MelCutOffValue +
    /// 3 values (energy, coefficients, their deltas and delta-deltas), which is 39 with the default
    /// 12.
    /// </summary>
    public int MelCutOffValue = 12;
    public int AudioSamplesPerFrame = 1024;// Samples per Frame
    /// <summary>
    /// With the defaults, consecutive 1024-sample frames overlap by 640 samples.
    /// </summary>
    public int WindowAdvanceinSamples = 384; // Window Advance Value in samples
    /// <summary>
    /// Used as the recording rate, as the trimming rate for the test clip and as the mel filter
    /// rate for every clip, including reference clips at another rate.
    /// </summary>
    public double SamplingFreq = 44100; //Sampling Frequency
    public int NumMelFilters = 32; // Num of Mel Filters
    /// <summary>
    /// Per-channel mean absolute amplitude a chunk must exceed to count as sound in TrimSilence.
    /// </summary>
    public float SilenceThreshold = 0.03f;
    public int maxCommandDuration = 2; //max duration of each speech

	void Start () {
        // Requires a scene object named AudioSourceTest that carries an AudioSource;
        // GameObject.Find returns null when no such object exists, and the GetComponent call would
        // then throw.
        Source = GameObject.Find("AudioSourceTest").GetComponent<AudioSource>();
        ElapsedCommandDuration = maxCommandDuration;
    }
	
	void Update () {
	    // The device list is refreshed every frame, but the recording code always uses entry 0, so
	    // a microphone must be present when Space is pressed.
	    MicDevices = Microphone.devices;
        if (Input.GetKeyDown(KeyCode.Space))
        {
            foreach (string device in MicDevices)
            {
                print("Device Name = " + device);
                // Only prints the supported rate range; the recording itself always uses
                // SamplingFreq.
                Microphone.GetDeviceCaps(device, out MinDevFreq, out MaxDevFreq);
                print("Min Freq = " + MinDevFreq + " Max Freq = " + MaxDevFreq);
            }
            if (bStartRecord == false)
            {
                // Starts a non-looping recording of maxCommandDuration seconds at SamplingFreq
                // into a new clip that replaces TestSoundFile.
                TestSoundFile = Microphone.Start(MicDevices[0],false,maxCommandDuration,(int)SamplingFreq);
                bStartRecord = true;
            }
        }

        if (bStartRecord && Microphone.IsRecording(MicDevices[0]))
        {
            // With maxCommandDuration 2, the microphone is ended on the first frame after more
            // than 2 seconds of deltaTime have accumulated.
            ElapsedCommandDuration -= Time.deltaTime;
            if (ElapsedCommandDuration < 0)
            {
                bEndRecord = true;
                Microphone.End(MicDevices[0]);
            }
        }

	    if (Input.GetKeyDown(KeyCode.Return))
	    {
	        // Assigns the recorded clip to the AudioSource without playing it.
	        Source.clip = TestSoundFile;
	        print(TestSoundFile.channels);
	        print(TestSoundFile.frequency);
	        print(TestSoundFile.samples);
            
            //trimmed test
	        TrimSilence(out TrimmedSampleData, ref TestSoundFile, (float)SamplingFreq,SilenceThreshold);
            // The trimmed clip keeps the source clip's channel count, so the interleaved samples
            // line up.
            MakeTrimmedClip(out TrimmedTestSound, ref TrimmedSampleData, TestSoundFile.name+"_Trimmed",(float)SamplingFreq,TestSoundFile.channels);
	        // trimmed test
            LoadCoefficientsArray(out TestSoundCoeffMatrix,ref TrimmedTestSound,AudioSamplesPerFrame,WindowAdvanceinSamples,MelCutOffValue,NumMelFilters);
	        MinTesttoRefDistArray = new double[RefSoundFiles.Length];
	        // The norm is only printed; the distances below are not scaled by it.
	        TestSoundCoeffMatNorm = GetMatrixNorm(ref TestSoundCoeffMatrix);
	        print("test sound file coeff Matrix norm = " + TestSoundCoeffMatNorm);
	        TrimmedRefSound = new AudioClip[RefSoundFiles.Length];
            int RefFileNo = RefSoundFiles.Length;

	        // Each reference clip repeats the test chain but is trimmed at its own frequency;
	        // RefSoundCoeffMatrix, RefSoundCoeffMatNorm and TestToRefDistanceMatrix are
	        // overwritten on every pass, so only MinTesttoRefDistArray keeps per-clip results.
	        for (int i = 0; i < RefFileNo; i++)
	        {
                TrimSilence(out TrimmedSampleData, ref RefSoundFiles[i], (float)RefSoundFiles[i].frequency, SilenceThreshold);
                MakeTrimmedClip(out TrimmedRefSound[i], ref TrimmedSampleData, RefSoundFiles[i].name+"_Trimmed", (float)RefSoundFiles[i].frequency, RefSoundFiles[i].channels);
	            LoadCoefficientsArray(out RefSoundCoeffMatrix, ref TrimmedRefSound[i], AudioSamplesPerFrame, WindowAdvanceinSamples, MelCutOffValue,NumMelFilters);
	            RefSoundCoeffMatNorm = GetMatrixNorm(ref RefSoundCoeffMatrix);
	            // The width 3*MelCutOffValue+3 must equal the column count MelCepstral writes; a
	            // larger width would index past the end of the feature rows.
	            InitTestToRefDistanceMatrix(out TestToRefDistanceMatrix,ref TestSoundCoeffMatrix,ref RefSoundCoeffMatrix,3*MelCutOffValue+3);
	            // DynTimeWarp consumes the distance matrix in place and returns the cost of the
	            // cheapest alignment path.
	            MinTesttoRefDistArray[i] = DynTimeWarp(ref TestToRefDistanceMatrix);
	            print("Ref File No = " + i + " Distance = " + MinTesttoRefDistArray[i]);
	        }
	    }
	    
	}
    //load Mel Cepstrum Coefficient Matrix
	private void LoadCoefficientsArray(out double[,] CoeffMatrix, ref AudioClip WavFile, int SamplesPerFrame, int WinAdvSamples, int MelCutOff,int NumFilt)
    {
        // Always passes the SamplingFreq field as the rate for the mel filter bank, whatever the
        // clip's own frequency is.
        MelCepstral.GetMelCepstralCoeff(out CoeffMatrix,ref WavFile,SamplesPerFrame,WinAdvSamples,MelCutOff,SamplingFreq,NumFilt);
    }

    /// <summary>
    /// Returns the root mean square difference of the first CoeffPerFrame entries. For (1, 2)
    /// against (3, 2) with CoeffPerFrame 2, the squared sum is 4, dividing by 2 gives 2, and the
    /// result is about 1.414. Both arrays must hold at least CoeffPerFrame values.
    /// </summary>
    private double CalcDistance(ref double[] coeff_array1, ref double[] coeff_array2, int CoeffPerFrame)
    {
        double Distance = 0;
        for (int i = 0; i < CoeffPerFrame; i++)
        {
            Distance += (coeff_array1[i] - coeff_array2[i])*(coeff_array1[i] - coeff_array2[i]);
        }
        Distance = Math.Sqrt(Distance/CoeffPerFrame);
        return Distance;
    }

    /// <summary>
    /// Builds one row per test frame and one column per reference frame, each cell holding
    /// CalcDistance between the two feature rows. Both matrices need at least CoeffPerFrame
    /// columns, and the work grows as test frames times reference frames times CoeffPerFrame.
    /// </summary>
    private void InitTestToRefDistanceMatrix(out double[,] DistMatrix,ref double[,] TestMatrix, ref double[,] RefMatrix, int CoeffPerFrame)
    {
        int NumFramesRef = RefMatrix.GetLength(0);
        int NumFramesTest = TestMatrix.GetLength(0);
        DistMatrix = new double[NumFramesTest,NumFramesRef];
        // These two buffers are reused for every pair; each pair refills all CoeffPerFrame slots
        // before CalcDistance reads them.
        double[] TestCoeffArray = new double[CoeffPerFrame];
        double[] RefCoeffArray = new double[CoeffPerFrame];
        for (int i = 0; i < NumFramesTest; i++)
        {
            for (int j = 0; j < NumFramesRef; j++)
            {
                for (int k = 0; k < CoeffPerFrame; k++)
                {
                    TestCoeffArray[k] = TestMatrix[i, k];
                    RefCoeffArray[k] = RefMatrix[j, k];
                }
                DistMatrix[i, j] = CalcDistance(ref TestCoeffArray, ref RefCoeffArray,CoeffPerFrame);
            }
        }
    }

    /// <summary>
    /// Turns the distance matrix into accumulated costs in place, with each cell adding the
    /// smallest of its upper, left and upper-left neighbours. The bottom-right cell is then the
    /// cost of the cheapest monotone path from the first frame pair to the last. For [[1, 2], [3,
    /// 1]], the first row becomes 1, 3, the first column becomes 1, 4, and the last cell becomes 1
    /// + min(3, 4, 1) = 2, which is returned.
    /// </summary>
    double DynTimeWarp(ref double[,] DistanceMatrix)
    {
        double Min;
        int WarpWindow = Math.Max(10, Math.Abs(DistanceMatrix.GetLength(1) - DistanceMatrix.GetLength(0)));
        // Columns (reference frames) form the outer loop and rows the inner one, so every
        // predecessor cell is already final when it is read.
        for (int i = 0; i < DistanceMatrix.GetLength(1); i++)
        {
            for (int j = 0; j < DistanceMatrix.GetLength(0); j++)
            {
                // The first cell keeps its own distance.
                if (j == 0 && i == 0)
                {
                    DistanceMatrix[j, i] = DistanceMatrix[j, i];
                }
                else if (j == 0 && i > 0)
                {
                    DistanceMatrix[j, i] += DistanceMatrix[j, i - 1];
                }
                else if (i == 0 && j > 0)
                {
                    DistanceMatrix[j, i] += DistanceMatrix[j - 1, i];
                }
                else
                {
                    Min = Math.Min(DistanceMatrix[j - 1, i], DistanceMatrix[j, i - 1]);
                    Min = Math.Min(Min, DistanceMatrix[j - 1, i - 1]);
                    if (Min == DistanceMatrix[j - 1, i - 1])
                    {
                        DistanceMatrix[j, i] += Min;
                    }
                    else
                    {
                        DistanceMatrix[j, i] += Min;
                    }                    
                }
            }
        }
        // Indexing the last cell requires at least one test frame and one reference frame.
        return DistanceMatrix[DistanceMatrix.GetLength(0)-1,DistanceMatrix.GetLength(1)-1];
    }

    /// <summary>
    /// Returns the square root of the sum of squared entries (the Frobenius norm); an empty matrix
    /// gives 0.
    /// </summary>
    double GetMatrixNorm(ref double[,] Matrix)
    {
        double Norm = 0;
        for (int i = 0; i < Matrix.GetLength(0); i++)
        {
            for (int j = 0; j < Matrix.GetLength(1); j++)
            {
                Norm += Matrix[i, j] * Matrix[i, j];
            }
        }
        Norm = Math.Sqrt(Norm);
        return Norm;
    }

    /// <summary>
    /// Finds where sound starts and ends by averaging absolute amplitude over overlapping chunks,
    /// then copies the interleaved samples between those points with up to two chunk advances of
    /// margin. At 44100 Hz, chunks are 2500 samples long and advance by 1000; both scale in
    /// proportion to SampFreq, giving 1250 and 500 at 22050 Hz. The sum over all channels, divided
    /// by ChunkWindow, is compared with SilThresh times the channel count. This equals comparing
    /// the per-channel mean with SilThresh.
    /// </summary>
    void TrimSilence(out float[] TrimmedSamples, ref AudioClip MyAudioClip, float SampFreq, float SilThresh)
    {
        float[] SampleData = new float[MyAudioClip.samples*MyAudioClip.channels];
        MyAudioClip.GetData(SampleData, 0);
        int ChunkWindow = (int)(2500.0f * SampFreq / 44100.0f);
        int ChunkWindowAdvance = (int)(1000.0f * SampFreq / 44100.0f);
        // One chunk more than full advances fit: 88200 samples with an advance of 1000 give 89
        // chunks.
        int NumChunks = (int) Math.Floor((double) MyAudioClip.samples/(double) ChunkWindowAdvance)+1;
        float ChunkAmpAverage = 0;
        int StartIndex = 0;
        int EndIndex = 0;
        for (int i = 0; i < NumChunks; i++)
        {
            int Start = i*ChunkWindowAdvance;
            ChunkAmpAverage = 0;
            // Frames past the clip end add nothing, but the average still divides by the full
            // ChunkWindow, so partial tail chunks read quieter.
            for (int j = Start; j < Start + ChunkWindow; j++)
            {
                for (int k = 0; k < MyAudioClip.channels; k++)
                {
                    if (j < MyAudioClip.samples)
                    {
                        ChunkAmpAverage += Mathf.Abs(SampleData[j*MyAudioClip.channels + k]);
                    }
                    else
                    {
                        ChunkAmpAverage = ChunkAmpAverage;
                    }
                      

                }
            }
            ChunkAmpAverage = ChunkAmpAverage/ChunkWindow;
            if (ChunkAmpAverage > SilThresh*MyAudioClip.channels)
            {
                // The first loud chunk moves the start back two advances to keep the onset; chunks
                // 1 and 2 keep their own start, and if no chunk is loud, StartIndex stays 0.
                if (i > 2)
                {
                    StartIndex = (i - 2) * ChunkWindowAdvance;
                }
                else
                {
                    StartIndex = i * ChunkWindowAdvance;
                }
                break;
            }
        }

        // Scans backward from past the clip end for the last loud chunk; if none is found, the
        // whole clip is kept.
        for (int i = NumChunks; i >0 ; i--)
        {
            int End = i * ChunkWindowAdvance;
            ChunkAmpAverage = 0;
            for (int j = End; j > End-ChunkWindow; j--)
            {
                for (int k = 0; k < MyAudioClip.channels; k++)
                {
                    // Frame 0 is left out of this sum, along with frames past the end.
                    if (j < MyAudioClip.samples && j>0)
                    {
                        ChunkAmpAverage += Mathf.Abs(SampleData[j*MyAudioClip.channels + k]);
                    }
                    else
                    {
                        ChunkAmpAverage = ChunkAmpAverage;
                    } 
                }
            }
            ChunkAmpAverage = ChunkAmpAverage / ChunkWindow;
            if (ChunkAmpAverage > SilThresh*MyAudioClip.channels)
            {
                // The end moves two advances past the loud chunk when that stays below the chunk
                // count. Otherwise it stays at i * ChunkWindowAdvance, which for the final chunk
                // can lie past the clip end.
                if (i + 2 < NumChunks)
                {
                    EndIndex = (i + 2) * ChunkWindowAdvance;
                }
                else
                {
                    EndIndex = i * ChunkWindowAdvance;
                }
                break;
            }
        }

        // Covers both an empty backward scan (EndIndex 0) and a start at or past the end, keeping
        // every frame in each case.
        if (EndIndex <= StartIndex)
        {
            StartIndex = 0;
            EndIndex = MyAudioClip.samples;
        }
        int TrimmedLength = (EndIndex - StartIndex)*MyAudioClip.channels;
        TrimmedSamples = new float[TrimmedLength];
        int TrimmedIndex = 0;
        for (int i = StartIndex; i < EndIndex; i++)
        {
            for (int j = 0; j < MyAudioClip.channels; j++)
            {
                // EndIndex can exceed the clip length. With 88200 frames and chunk 89 as the end,
                // EndIndex is 89000, and the last 800 frames are written as zeros.
                if (i < MyAudioClip.samples)
                {
                    // Samples are written interleaved by channel, matching the layout of
                    // SampleData.
                    TrimmedSamples[TrimmedIndex * MyAudioClip.channels + j] = SampleData[i * MyAudioClip.channels + j];
                }
                else
                {
                    TrimmedSamples[TrimmedIndex * MyAudioClip.channels + j] = 0;
                } 
            }
            TrimmedIndex++;
        }

    }

    /// <summary>
    /// Passed as the reader callback when trimmed clips are created; it writes nothing into data,
    /// and the clip's samples come from SetData instead.
    /// </summary>
    void OnAudioRead(float[] data)
    {
        
    }

    /// <summary>
    /// Creates a non-streamed clip with the given name, rate and channel count, then copies
    /// TrimmedData into it starting at the first frame.
    /// </summary>
    void MakeTrimmedClip(out AudioClip TrimmedAudioClip, ref float[] TrimmedData, string ClipName, float SampFreq, int Channels)
    {
        // Length per channel is TrimmedData.Length divided by the channel count.
        TrimmedAudioClip = AudioClip.Create(ClipName,TrimmedData.Length/Channels,Channels, (int)SampFreq,false,false,OnAudioRead);
        TrimmedAudioClip.SetData(TrimmedData,0);

    }


}
