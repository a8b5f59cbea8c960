/*
 * Turns a clip into mel-frequency cepstral feature rows, one per overlapping frame, each holding
 * energy, NCutOff coefficients, and the first and second time derivatives of both. Filter centres
 * are spaced evenly on the mel scale up to half of SampFreqHz and mapped to FFT bins. Each frame
 * is Hamming-weighted and transformed, then passed through triangular filters whose edges are the
 * neighbouring centres. The filter outputs are normalised by bandwidth, log-compressed and reduced
 * by a cosine transform. Deltas are computed in a second pass over all frames and delta-deltas in
 * a third, since each reads neighbouring frames' results.
 */
using System;
using UnityEngine;

public class MelCepstral
{
    public static double PrecissionValue = 0.00000000000000001;

    public static void GetMelCepstralCoeff(out double[,] FeatureVectors, ref AudioClip MyAudioClip, int FFTWinSize, int WinShiftSamples,
        int NCutOff, double SampFreqHz,int NumFilters)
    {
        // Half-width of the delta regression window: each delta uses three frames on each side, so
        // the first and last three frames get zero deltas.
        int LowerFilterDeltaWin = 3;
        float[] SampleData = new float[MyAudioClip.samples*MyAudioClip.channels];
        MyAudioClip.GetData(SampleData, 0);
        int NumWindows = (int) Math.Floor((double) MyAudioClip.samples/(double) WinShiftSamples) + 1;

        Complex[] AudioSamplesTemp = new Complex[NumWindows*FFTWinSize];
        Complex[] AudioSpectrumTemp = new Complex[AudioSamplesTemp.Length];
        double[,] PowerSpec = new double[NumWindows,NumFilters];
        // Column layout with NCutOff 12 (39 columns): 0 energy, 1-12 coefficients, 13 energy
        // delta, 14-25 coefficient deltas, 26 energy delta-delta, 27-38 coefficient delta-deltas.
        FeatureVectors = new double[NumWindows,3*NCutOff+3];// Add MFCC0 and MFCC0dt and MFCC0dtdt
        double[] FrameEnergy = new double[NumWindows];
        double[] FrameEnergyDt = new double[NumWindows];
        double[] FrameEnergyDtDt = new double[NumWindows];

        double MelFreq;
        double MelFreqMax;
        double MelFreqRes;
        double[] MelFilterFreq = new double[NumFilters];
        int[] MelFilterFreqIndex = new int[NumFilters];
        int[] MelFilterFreqIndexL = new int[NumFilters];
        int[] MelFilterFreqIndexR = new int[NumFilters];

        // At SampFreqHz 44100, the Nyquist frequency of 22050 Hz maps to about 3923 mel, and each
        // bin of a 1024-point frame spans about 43.07 Hz.
        MelFreqMax = 2595*Math.Log(1 + SampFreqHz/2/700, 10);// Maximum Mel Frequency
        MelFreqRes = SampFreqHz/FFTWinSize; //Frequency resolution Hz
        for (int k = 0; k < NumFilters; k++)
        {
            MelFilterFreq[k] = ((k + 1)*MelFreqMax) / (NumFilters + 1); // in Mel frequency
            // Centres split the mel range into NumFilters + 1 equal steps and are converted back
            // to Hz, then to a bin by flooring and adding 1. With 32 filters at 44100 Hz, the
            // first centre is about 119 mel (78 Hz) and lands on bin 2.
            MelFilterFreqIndex[k] = (int)Math.Floor(700*(Math.Pow(10,(MelFilterFreq[k]/(double)2595))-1)/MelFreqRes) + 1; // Index in Hz to compute Filterred Magnitude        
        }

        // Each filter runs from the previous centre to the next; the first starts at bin 0 and the
        // last ends at bin FFTWinSize / 2.
        for (int k = 0; k < NumFilters; k++)
        {
            if (k > 0)
            {
                MelFilterFreqIndexL[k] = MelFilterFreqIndex[k - 1];
            }
            else
            {
                MelFilterFreqIndexL[k] = 0;//Lowest frequency for this Filter
            }
            if (k < (NumFilters - 1))
            {
                MelFilterFreqIndexR[k] = MelFilterFreqIndex[k + 1];
            }
            else
            {
                MelFilterFreqIndexR[k] = FFTWinSize / 2;//Maximum frequency for this filter
            }
        }

        for (int i = 0; i < AudioSamplesTemp.Length; i++)
        {
            AudioSamplesTemp[i] = new Complex(0, 0);
            int Index = 0;
            for (int k = 0; k < MyAudioClip.channels; k++)
            {
                Index = i * MyAudioClip.channels + k;
                // Samples past the clip end stay zero, and channels are averaged to mono.
                if (i < MyAudioClip.samples)
                {
                    AudioSamplesTemp[i].Re += SampleData[Index];
                }
            }
            AudioSamplesTemp[i].Re = AudioSamplesTemp[i].Re / MyAudioClip.channels;
        }
        Complex[] AudioFrame = new Complex[FFTWinSize];
        Complex[] AudioSpectrumFrame = new Complex[FFTWinSize];
        for (int i = 0; i < NumWindows; i++)// i frame Number
        {
            int Index = 0;
            FrameEnergy[i] = 0;
            for (int j = 0; j < FFTWinSize; j++)//j Index in Frame
            {
                // Frame i starts at i * WinShiftSamples; reads stay inside the padded buffer only
                // while WinShiftSamples is at most FFTWinSize.
                Index = i * WinShiftSamples + j;
                AudioFrame[j] = new Complex(AudioSamplesTemp[Index].Re*
                                            HammingCoefficient(j, FFTWinSize), 0);
                // Frame energy skips the first sample of each frame and uses unwindowed samples.
                if(j != 0)
                FrameEnergy[i] += (AudioSamplesTemp[Index].Re) * (AudioSamplesTemp[Index].Re);
            }

            AudioSpectrumFrame = FFT.DITFFT(AudioFrame);
            for (int j = 0; j < FFTWinSize; j++)//j Index in Frame
            {
                Index = i*WinShiftSamples + j;
                AudioSpectrumTemp[Index] = AudioSpectrumFrame[j];                
            }
            //Calculate Mel Cepstral coefficients
            for (int k = 0; k < NumFilters; k++)//k filter bank index
            {
                PowerSpec[i, k] = 0;
                for (int j = 0; j < (FFTWinSize / 2); j++) //j  Index in Frame
                {
                    AudioFrame[j] = new Complex(0, 0);
                    // Triangular weighting rises from 0 just above the left edge to 1 at the
                    // centre, then falls toward 0 at the right edge, and the weighted bin's
                    // squared magnitude adds to the filter's power. A side of zero width contains
                    // no bins, so its division never runs.
                    if (j > MelFilterFreqIndexL[k] && j <= MelFilterFreqIndex[k])
                    {
                        AudioFrame[j] = (j - MelFilterFreqIndexL[k]) * AudioSpectrumFrame[j] /
                                        (double)(MelFilterFreqIndex[k] - MelFilterFreqIndexL[k]);
                        PowerSpec[i, k] += AudioFrame[j].magnitude() * AudioFrame[j].magnitude();
                    }
                    if (j > MelFilterFreqIndex[k] && j < MelFilterFreqIndexR[k])
                    {
                        AudioFrame[j] = (MelFilterFreqIndexR[k] - j) * AudioSpectrumFrame[j] /
                                        (double)(MelFilterFreqIndexR[k] - MelFilterFreqIndex[k]);
                        PowerSpec[i, k] += AudioFrame[j].magnitude() * AudioFrame[j].magnitude();
                    }
                }
            }
            for (int k = 0; k < NumFilters; k++)
            {
                // Each filter's power is scaled by 2 over its width in Hz, (R - L) * MelFreqRes.
                PowerSpec[i,k] = 2*PowerSpec[i,k]/((MelFilterFreqIndexR[k]-MelFilterFreqIndexL[k])*MelFreqRes);
               
            }
            double[] DCTTemp = new double[NumFilters];
            for (int k = 0; k < NumFilters; k++)
            {
                DCTTemp[k] = 0;
                for (int l = 0; l < NumFilters; l++)
                {
                    // DCT-II of the log filter powers; PrecissionValue keeps an empty filter from
                    // producing log(0).
                    DCTTemp[k] += Math.Log(PowerSpec[i, l]+PrecissionValue)*Math.Cos(Math.PI*k*(2*l + 1)/(2*NumFilters));
                }
                // Coefficients are stored as absolute values, coefficient k in column k + 1 for k
                // below NCutOff.
                DCTTemp[k] = Math.Abs(DCTTemp[k]);
                if (k < NCutOff)
                {
                    FeatureVectors[i, k+1] = DCTTemp[k];
                }
            }
        }

        for (int i = 0; i < NumWindows; i++)
        {
            // RC and RCDT have NumFilters slots but are indexed up to NCutOff - 1, so NCutOff must
            // not exceed NumFilters.
            double[] RC = new double[NumFilters];// Melfilterbank Delta computaion
            for (int k = 0; k < NCutOff; k++)
            {
                RC[k] = 0;
                int LF = 0;//Lower Filter for deltaCC computation
                for (int l = 1; l <= LowerFilterDeltaWin; l++)
                {
                    LF += l*l;
                    if (i >= LowerFilterDeltaWin && i < (NumWindows - LowerFilterDeltaWin))
                    {
                        RC[k] += l*(FeatureVectors[i + l, k + 1] - FeatureVectors[i - l, k + 1]);
                    }
                }
                // The regression delta sums l times the difference between the frames l ahead and
                // l behind, then divides by 2 * (1 + 4 + 9) = 28. A coefficient rising by 1 per
                // frame gives 2 + 8 + 18 = 28, a delta of 1.
                RC[k] = RC[k]/(2*LF);
                FeatureVectors[i, NCutOff + k + 2] = RC[k];//deltaCC
            }

            //Save Energy and DeltaEnergy
            int LF1 = 0;//Lower Filter for deltaEnergy computation
            for (int l = 1; l <= LowerFilterDeltaWin; l++)
            {
                LF1 += l*l;
                if (i >= LowerFilterDeltaWin && i < (NumWindows - LowerFilterDeltaWin))
                {
                    // The energy delta uses the same window and divisor as the coefficient deltas,
                    // accumulating into an array that starts at zero.
                    FrameEnergyDt[i] += l * (FrameEnergy[i + l] - FrameEnergy[i - l]);
                }
            }
            FrameEnergyDt[i] = FrameEnergyDt[i] / (2 * LF1);
            FeatureVectors[i, 0] = FrameEnergy[i]; // Save Frame Energy
            FeatureVectors[i, NCutOff + 1] = FrameEnergyDt[i];// Save Frame Energy Delta
        }

        // The delta-deltas run once every frame's deltas are written, as they read the deltas of
        // the neighbouring frames.
        for (int i = 0; i < NumWindows; i++)
        {
            double[] RCDT = new double[NumFilters];
            for (int k = 0; k < NCutOff; k++)
            {
                int LF = 0;
                for (int l = 1; l <= LowerFilterDeltaWin; l++)
                {
                    // LF counts each window weight twice, so the delta-delta divisor is 2*28
                    // instead of 2*14.
                    LF += 2 * l * l;
                    if (i >= LowerFilterDeltaWin && i < (NumWindows - LowerFilterDeltaWin))
                    {
                        RCDT[k] += l*(FeatureVectors[i + l, NCutOff+k+2] - FeatureVectors[i - l, NCutOff+k+2]);
                    }
                }
                // With the doubled divisor, a delta rising by 1 per frame gives a delta-delta of
                // 28 / 56 = 0.5.
                RCDT[k] = RCDT[k]/(2*LF);
                FeatureVectors[i, (2 * NCutOff + 3) + k] = RCDT[k];//DeltaDeltaCC
            }

            //Save DeltaDeltaEnergy
            int LF1 = 0;
            for (int l = 1; l <= LowerFilterDeltaWin; l++)
            {
                LF1 += 2 * l * l;
                if (i >= LowerFilterDeltaWin && i < (NumWindows - LowerFilterDeltaWin))
                {
                    FrameEnergyDtDt[i] += l * (FrameEnergyDt[i + l] - FrameEnergyDt[i - l]);
                }
            }
            FrameEnergyDtDt[i] = FrameEnergyDtDt[i] / (2 * LF1);
            FeatureVectors[i, 2 * NCutOff + 2] = FrameEnergyDtDt[i];// Save Frame Energy DeltaDelta
        }
    }
    /// <summary>
    /// Gives the same Hamming weights as Cepstral.HammingCoefficient: 0.08 at both ends and 1 at
    /// the centre.
    /// </summary>
    public static double HammingCoefficient(int n, int WinSize)
    {
        double ww = 0.54 - 0.46 * Math.Cos(2 * Math.PI * n / (WinSize - 1));
        return ww;
    }
}
