/*
 * Plays one music track at a time from a pool of AudioSources indexed by eMusicType. A new track
 * fades in, and requesting a different track cross-fades: the playing source fades out and stops,
 * then the queued one starts at zero and fades in. Update drives the fades and follows changes to
 * Globals.gMusicVol.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {
    public AudioSource[] AudioSourcePool;
    private eMusicType currentAudioSource;
    private eMusicType nextAudioSource = eMusicType.NONE;
    public float fadeTime = 0.5f;
    private bool FadeIn = false;
    private bool FadeOut = false;
    private float vol;
    bool isStoping = false;
    bool isStopped;

    bool secondaryPlaying = false;
    bool fadeIntoSecondary = false;
    bool fadeIntoPrimary = false;
    /// <summary>
    /// Volume change per second during fades, vol / fadeTime: volume 1 and fadeTime 0.5 give 2 per
    /// second, a full fade in half a second.
    /// </summary>
    float fadeFactor;
    void Start()
    {
        vol = Globals.gMusicVol;
        for (int i=0; i<AudioSourcePool.Length; i++)
        {
            AudioSourcePool[i].volume = vol;
        }
    }

    void Update()
    {
        if (isStopped)
            return;
        AdjustVolume();
        if (FadeIn)
        {
            AudioSourcePool[(int)currentAudioSource].volume += fadeFactor * Time.deltaTime;
            if (AudioSourcePool[(int)currentAudioSource].volume >= vol)
            {
                AudioSourcePool[(int)currentAudioSource].volume = vol;
                FadeIn = false;
            }

        }
        // At 0.01 the source is treated as silent and stopped; a queued track then starts from
        // zero volume.
        if (FadeOut)
        {
            AudioSourcePool[(int)currentAudioSource].volume -= fadeFactor * Time.deltaTime;
            if (AudioSourcePool[(int)currentAudioSource].volume <= 0.01f)
            {
                AudioSourcePool[(int)currentAudioSource].Stop();
                FadeOut = false;

                if (nextAudioSource != eMusicType.NONE)//Change source and Playback when previous source is stopped
                {
                    currentAudioSource = nextAudioSource;
                    nextAudioSource = eMusicType.NONE;
                    AudioSourcePool[(int)currentAudioSource].volume = 0.0f;
                    AudioSourcePool[(int)currentAudioSource].Play();
                    FadeIn = true;
                }
            }
        }
    }

    /// <summary>
    /// Reuses fadeFactor from the last Play. With no queued track, the current source just fades
    /// out and stops.
    /// </summary>
    public void FadeOutToStop()
    {

        FadeOut = true;
    }
    /// <summary>
    /// Only the current source takes the new volume, and it is set at once, even in the middle of a
    /// fade.
    /// </summary>
    void AdjustVolume()
    {
        if (vol != Globals.gMusicVol)
        {
            vol = Globals.gMusicVol;
            AudioSourcePool[(int)currentAudioSource].volume = vol;
        }
    }

    public void Stop()
    {
        isStoping = true;
    }

    public void StopImmediately()
    {
        foreach (AudioSource aSource in AudioSourcePool)
        {
            if (aSource.isPlaying)
                aSource.Stop();
        }
    }
    public bool IsPlaying(eMusicType type)
    {
        return AudioSourcePool[(int)type].isPlaying;
    }
    /// <summary>
    /// Requesting the track already playing does nothing. If another track is playing, the request
    /// is queued and the current one fades out, cancelling any fade-in. Otherwise the requested
    /// source starts silent and fades in.
    /// </summary>
    public void Play(eMusicType index)
    {
        if (currentAudioSource == index && IsPlaying(currentAudioSource))
            return;
        isStopped = false;
        isStoping = false;
        vol = Globals.gMusicVol;
        if (IsPlaying(currentAudioSource))
        {
            nextAudioSource = index;
            FadeOut = true;
            fadeFactor = vol / fadeTime;
            if (FadeIn)
                FadeIn = false;
        }
        else
        {
            currentAudioSource = index;
            FadeIn = true;
            fadeFactor = vol / fadeTime;
            AudioSourcePool[(int)currentAudioSource].volume = 0.0f;
            AudioSourcePool[(int)currentAudioSource].Play();
        }
    }

    /// <summary>
    /// Loads the clip into the pool slot before playing; if loading yields null it logs in debug
    /// builds and returns without touching playback.
    /// </summary>
    public void Play(eMusicType index, string musicpath, string name = null)
    {
        AudioClip aClip = (AudioClip)AssetBundles.LoadResource(musicpath, null, typeof(AudioClip));
        if (aClip == null)
        {
            if (Debug.isDebugBuild)
                Debug.Log("Clip Not Found....!");
            return;
        }
        AudioSourcePool[(int)index].clip = aClip;
        Play(index);
    }

    /// <summary>
    /// Same load as Play but leaves playback unchanged.
    /// </summary>
    public void LoadMusic(eMusicType index, string musicpath, string name = null)
    {
        AudioClip aClip = AssetBundles.LoadResource(musicpath, null, typeof(AudioClip)) as AudioClip;
        if (aClip == null)
        {
            if (Debug.isDebugBuild)
                Debug.Log("Clip Not Found....!");
            return;
        }
        AudioSourcePool[(int)index].clip = aClip;
    }

    public float GetMusicLength(eMusicType index)
    {
        if (AudioSourcePool[(int)index].clip != null)
            return AudioSourcePool[(int)index].clip.length;
        else
            return 0.0f;
    }

    /// <summary>
    /// Pause and Resume act only on the current source.
    /// </summary>
    public void Pause()
    {
        AudioSourcePool[(int)currentAudioSource].Pause();
    }

    public void Resume()
    {
        AudioSourcePool[(int)currentAudioSource].Play();
    }

}
