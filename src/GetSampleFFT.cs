/*
 * Runs one FFT over an entire clip for inspection. Start copies every interleaved sample, with all
 * channels in one sequence, into Complex values. Holding Space computes the spectrum once and logs
 * its first Size bins when Debug.isDebugBuild is true; after that, each frame prints its frame
 * time.
 */
using UnityEngine;

public class GetSampleFFT : MonoBehaviour
{
    public AudioClip AudioSample;
    private int Size;
    private float[] AudioSamplesPointsTemp;
    private Complex[] AudioSamplePoints;
    private Complex[] AudioSpectrumPoints;
    private bool FFTComputed = false;
    private float TimeRequired;
    
    void Start()
    {
        Size = AudioSample.samples*AudioSample.channels;
        AudioSamplesPointsTemp = new float[Size];
        AudioSamplePoints = new Complex[Size];
        AudioSpectrumPoints = new Complex[Size];
        AudioSample.GetData(AudioSamplesPointsTemp, 0);
        InitSample();
    }

    void InitSample()
    {
        for (int i = 0; i < Size; i++)
        {
            AudioSamplePoints[i] = new Complex(AudioSamplesPointsTemp[i],0);
        }
    }

    void CalculateFFT()
    {
        AudioSpectrumPoints = FFT.DITFFT(AudioSamplePoints);
        for (int i = 0; i < Size; i++)
        {
            if (Debug.isDebugBuild)
                Debug.Log(AudioSpectrumPoints[i].Re + " + FrameNo * " + AudioSpectrumPoints[i].Im);
        }
        FFTComputed = true;
        print("FFT is computed");
    }
    void Update()
    {

        // GetKey is true on every frame the key is held, so FFTComputed is what limits the
        // transform to a single run.
        if (!FFTComputed && Input.GetKey(KeyCode.Space))
        {
            print("SpaceBar pressed ----------------------------------------------");
            CalculateFFT();
            
        }
        
        
	    if (FFTComputed)
	    {
	        print(Time.deltaTime);
	    }
    }

}
