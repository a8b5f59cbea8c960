/*
 * Computes a real cepstrum for each non-overlapping FFTWinSize frame of a clip, keeping the first
 * NCutOff coefficients per frame and replacing column 0 with frame energy. Channels are averaged
 * to mono in a buffer zero-padded to whole frames. Each frame is Hamming-weighted and transformed,
 * its log magnitude is taken, and the result is transformed again.
 */
using System;
using UnityEngine;

public class Cepstral
{
    /// <summary>
    /// Added before the logarithm so a zero-magnitude bin gives a large negative value instead of
    /// negative infinity.
    /// </summary>
    public static double PrecissionValue = 0.00000000000000001;
    public static double [,] GetCepstralCoeff(ref AudioClip MyAudioClip,int FFTWinSize,int NCutOff)
    {
        float[] SampleData = new float[MyAudioClip.samples * MyAudioClip.channels];
        MyAudioClip.GetData(SampleData, 0);
        // One frame more than full frames fit: 1000 samples with 256-sample frames give 4 frames,
        // the last holding 232 real samples and 24 zeros.
        int NumWindows = (int) Math.Floor((double) MyAudioClip.samples/(double) FFTWinSize)+1;

        Complex[] AudioSamplesTemp = new Complex[NumWindows*FFTWinSize];
        Complex[] AudioSpectrumTemp = new Complex[AudioSamplesTemp.Length];
        double[,] FeatureMatrix = new double[NumWindows, NCutOff];
        double[] EnergyComp = new double[NumWindows];

        for (int i = 0; i < AudioSamplesTemp.Length; i++)
	    {
            AudioSamplesTemp[i] = new Complex(0,0);
	        int Index = 0;
	        for (int k = 0; k < MyAudioClip.channels; k++)
	        {
	            Index = i*MyAudioClip.channels + k;
	            // Sample data is interleaved; every channel is summed and then divided by
	            // the channel count.
	            if (i < MyAudioClip.samples)
	            {
	                AudioSamplesTemp[i].Re += SampleData[Index];
	            }
	        }
            AudioSamplesTemp[i].Re = AudioSamplesTemp[i].Re / MyAudioClip.channels;
	    }
        Complex[] AudioFrame = new Complex[FFTWinSize];
        Complex[] AudioSpec = new Complex[FFTWinSize];
        for (int i = 0; i < NumWindows; i++)// i frame Number
        {
            int Index = 0;
            EnergyComp[i] = 0;
            for (int j = 0; j < FFTWinSize; j++)//j Index in Frame
            {
                Index = i*FFTWinSize + j;
                AudioFrame[j] = new Complex(AudioSamplesTemp[Index].Re * HammingCoefficient(j,FFTWinSize),0);
                // Energy is the sum of squared unwindowed samples, padding zeros included.
                EnergyComp[i] += (AudioSamplesTemp[Index].Re) * (AudioSamplesTemp[Index].Re);
            }

            // DITFFT pads to a power of two, so the bins match the frame's DFT only when
            // FFTWinSize is a power of two; only the first FFTWinSize bins are read.
            AudioSpec = FFT.DITFFT(AudioFrame);
            for (int j = 0; j < FFTWinSize; j++)//j Index in Frame
            {
                Index = i * FFTWinSize + j;
                AudioSpectrumTemp[Index] = AudioSpec[j];
                AudioFrame[j] = new Complex(Math.Log(AudioSpec[j].magnitude() + PrecissionValue),0);                
            }


            // For real input, a forward FFT followed by conjugation and division by FFTWinSize
            // equals the inverse DFT, so the next loop yields the real cepstrum.
            AudioSpec = FFT.DITFFT(AudioFrame);
            for (int j = 0; j < FFTWinSize; j++)//j  Index in Frame
            {
                AudioSpec[j] = AudioSpec[j].Conjugate()/FFTWinSize;
                if (j < NCutOff)
                {
                    FeatureMatrix[i, j] = AudioSpec[j].Re;
                }
                if (j == 0)
                {
                    // Column 0 first receives the cepstral term at j 0 and is then overwritten
                    // with the frame energy.
                    FeatureMatrix[i, j] = EnergyComp[i];
                }
            }
        }
        return FeatureMatrix;
    }

    /// <summary>
    /// Hamming weight for position n: 0.08 at both ends (n 0 and WinSize - 1) and 1 at the centre.
    /// </summary>
    public static double HammingCoefficient(int n,int WinSize)
    {
        double ww = 0.54 - 0.46*Math.Cos(2*Math.PI*n/(WinSize-1));
        return ww;
    }
}
