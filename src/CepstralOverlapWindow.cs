/*
 * Produces the same real-cepstrum features as Cepstral, but frames start every WinShiftSamples and
 * so overlap when the shift is smaller than FFTWinSize. The mono buffer holds NumWindows times
 * FFTWinSize samples. That covers the last frame only when WinShiftSamples does not exceed
 * FFTWinSize.
 */
using System;
using UnityEngine;

public class CepstralOverlapWindow
{
    public static double PrecissionValue = 0.00000000000000001;
    public static double[,] GetCepstralCoeff(ref AudioClip MyAudioClip, int FFTWinSize,int WinShiftSamples, int NCutOff)
    {
        float[] SampleData = new float[MyAudioClip.samples * MyAudioClip.channels];
        MyAudioClip.GetData(SampleData, 0);
        // Counts frame starts, one more than whole shifts fit: 1000 samples with a shift of 128
        // give 8 frames, starting at 0 through 896.
        int NumWindows = (int)Math.Floor((double)MyAudioClip.samples / (double)WinShiftSamples) + 1;

        Complex[] AudioSamplesTemp = new Complex[NumWindows * FFTWinSize];
        Complex[] AudioSpectrumTemp = new Complex[AudioSamplesTemp.Length];
        double[,] FeatureMatrix = new double[NumWindows, NCutOff];
        double[] EnergyComp = new double[NumWindows];

        for (int i = 0; i < AudioSamplesTemp.Length; i++)
        {
            AudioSamplesTemp[i] = new Complex(0, 0);
            int Index = 0;
            for (int k = 0; k < MyAudioClip.channels; k++)
            {
                Index = i * MyAudioClip.channels + k;
                // Checking the interleaved index is equivalent to i < samples, since every channel
                // of a frame lies below samples times channels.
                if (Index < SampleData.Length)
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
                Index = i * WinShiftSamples + j;
                AudioFrame[j] = new Complex(AudioSamplesTemp[Index].Re * Cepstral.HammingCoefficient(j, FFTWinSize), 0);
                EnergyComp[i] += (AudioSamplesTemp[Index].Re) * (AudioSamplesTemp[Index].Re);
            }

            AudioSpec = FFT.DITFFT(AudioFrame);
            for (int j = 0; j < FFTWinSize; j++)//j Index in Frame
            {
                Index = i * WinShiftSamples + j;
                // Where frames overlap, a later frame overwrites the stored spectrum bins of an
                // earlier one.
                AudioSpectrumTemp[Index] = AudioSpec[j];
                AudioFrame[j] = new Complex(Math.Log(AudioSpec[j].magnitude() + PrecissionValue), 0);
            }


            AudioSpec = FFT.DITFFT(AudioFrame);
            for (int j = 0; j < FFTWinSize; j++)//j  Index in Frame
            {
                AudioSpec[j] = AudioSpec[j].Conjugate() / FFTWinSize;
                if (j < NCutOff)
                {
                    FeatureMatrix[i, j] = AudioSpec[j].Re;
                }
                if (j == 0)
                {
                    // As in Cepstral, frame energy replaces the zeroth cepstral term in column 0.
                    FeatureMatrix[i, j] = EnergyComp[i];
                }
            }
        }
        return FeatureMatrix;
    }
}
