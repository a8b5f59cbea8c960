/*
 * Provides a mutable reference-type complex number and an iterative radix-2 decimation-in-time FFT
 * over arrays of it. DITFFT zero-pads the input to the next power of two and reorders it into
 * bit-reversed order by repeated even/odd splitting. It then runs log2(size) butterfly stages with
 * precomputed twiddle factors. The result is the unnormalized forward DFT with a negative
 * exponent; the cepstral code gets the inverse from it by conjugating and dividing by the size.
 */
using System;
/// <summary>
/// Reference type with public mutable fields: the operators return new instances, but callers may
/// change Re in place, as the cepstral code does when summing channels.
/// </summary>
public class Complex
{
    public double Re;
    public double Im;

    public Complex(double re, double im)
    {
        Re = re;
        Im = im;
    }

    public Complex Conjugate()
    {
        return new Complex(Re,-Im);
    } 

    public static Complex operator +(Complex z1, Complex z2)
    {
        
        return new Complex((z1.Re + z2.Re),(z1.Im + z2.Im));
    }

    public static Complex operator -(Complex z)
    {

        return new Complex(-(z.Re), -(z.Im));
    }

    public static Complex operator -(Complex z1, Complex z2)
    {

        return new Complex((z1.Re - z2.Re), (z1.Im - z2.Im));
    }

    public static Complex operator *(Complex z1, Complex z2)
    {

        return new Complex((z1.Re*z2.Re - z1.Im*z2.Im), (z1.Re*z2.Im + z1.Im*z2.Re));
    }

    /// <summary>
    /// Only scaling with the double on the left is defined, so scalar products are written as r *
    /// z.
    /// </summary>
    public static Complex operator *(double r, Complex z)
    {
        return new Complex((r * z.Re), (r * z.Im));
    }

    public static Complex operator /(Complex z, double r)
    {

        return new Complex((z.Re/r), (z.Im/r));
    }

    public double magnitude()
    {
        return Math.Sqrt(Re*Re + Im*Im);
    }
}

public class FFT
{
    /// <summary>
    /// Returns an array of the padded size, which can be longer than the input. Input elements are
    /// copied by reference but not changed, because the butterflies store new Complex values.
    /// </summary>
    public static Complex[] DITFFT(Complex[] SamplePoints)
    {
        int FFTSize = 1;
        int NumStages = 0;
        // Finds the smallest power of two not below the input length and counts the doublings in
        // NumStages; 1000 points give 1024 and 10 stages.
        while (FFTSize<SamplePoints.Length)
        {
            if (FFTSize == SamplePoints.Length)
                break;
            FFTSize *= 2;
            NumStages++;
        }

        Complex[] AudioSamplesT = new Complex[FFTSize];
        Complex[] AudioSpec = new Complex[FFTSize];
        //---------------Initialize Input Complex Sample Array for FFT
        for (int i = 0; i < FFTSize; i++)
        {
            if (i < SamplePoints.Length)
            {
                AudioSamplesT[i] = SamplePoints[i];
            }
            else
            {
                AudioSamplesT[i] = new Complex(0, 0);
            }
        }

        //----------------------Far Loop----
        int NumGroups = FFTSize;
        // In this pass, NumGroups holds the length of each block and GroupSize the number of
        // blocks. Each pass moves every block's even-indexed entries to its first half and its odd
        // ones to its second half. For 8 points, 0..7 becomes 0 2 4 6 1 3 5 7, then 0 4 2 6 1 5 3
        // 7 (bit-reversed order), and the loop stops at block length 2.
        int GroupSize = 1;
        int GroupIndex = 0;
        int NegWinIndex = 0;
        int DitWinIndex = 0;
        int AIndex = 0;
        int BIndex = 0;
        while (NumGroups > 2)
        {
            //-------------------FFT SIze Loop
            for (int i = 0; i < GroupSize; i++)
            {
                for (int j = 0; j < NumGroups; j += 2)
                {
                    GroupIndex = (i*NumGroups + j);
                    AIndex = (i*NumGroups + j + 1);
                    DitWinIndex = (i*NumGroups + j/2);
                    BIndex = DitWinIndex + NumGroups/2;
                    AudioSpec[DitWinIndex] = AudioSamplesT[GroupIndex];
                    AudioSpec[BIndex] = AudioSamplesT[AIndex];
                }
            }

            GroupSize = GroupSize*2;
            NumGroups = NumGroups/2;
            for (int j = 0; j < FFTSize; j++)
            {
                AudioSamplesT[j] = AudioSpec[j];
            }
        }
        //--------------End of Far Loop------------------------------------
        //--------------DFT Precompute-----------------------------
        Complex[] DFTPrecompute = new Complex[FFTSize/2];
        // Twiddle factors e^(-2*pi*i*k/FFTSize) for k below FFTSize/2.
        for (int i = 0; i < DFTPrecompute.Length; i++)
        {
            DFTPrecompute[i] = new Complex(Math.Cos(2*Math.PI*i/FFTSize), Math.Sin(-2*Math.PI*i/FFTSize));
        }
        // Here NumGroups is the butterfly span and GroupSize the number of spans. The span doubles
        // each stage, and the index k*GroupSize steps through the twiddle table at stride
        // FFTSize/span. For 8 points, the stages use index 0, then 0 and 2, then 0 to 3.
        NumGroups = 2;
        GroupSize = (FFTSize/NumGroups);
        DitWinIndex = 0;
        BIndex = 0;
        Complex A = new Complex(0,0);
        Complex B = new Complex(0,0);
        for (int i = 0; i < NumStages; i++)
        {
            for (int j = 0; j < GroupSize; j++)
            {
                for (int k = 0; k < NumGroups/2; k++)
                {
                    DitWinIndex = j*NumGroups + k;
                    BIndex = DitWinIndex + NumGroups/2;
                    A = AudioSpec[DitWinIndex];
                    B = AudioSpec[BIndex]*DFTPrecompute[k*GroupSize];
                    AudioSpec[DitWinIndex] = A + B;
                    AudioSpec[BIndex] = A - B;
                }
            }
            NumGroups = NumGroups*2;
            GroupSize = GroupSize/2;
        }
        return AudioSpec;
    } 
}
