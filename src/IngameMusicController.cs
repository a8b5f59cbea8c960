/*
 * Plays in-game music from a pool of audio sources, picking each source by casting a music-type
 * enum value to an index. Play either starts a track directly or, when the current track is still
 * playing, queues the new one, starts it at once and fades the current one out. Update drives that
 * fade and then makes the queued track current. AdjustVolume keeps the current source in step with
 * the global music volume on each frame.
 */
using UnityEngine;

public class IngameMusicController : MonoBehaviour 
{
	public AudioSource[] AudioSourcePool;
	
	eIngameMusicType currentAudioSource;
	/// <summary>
	/// NONE means no track is queued. Every other value is cast straight to an index into
	/// AudioSourcePool, so the enum order must match the pool order.
	/// </summary>
	eIngameMusicType nextAudioSource = eIngameMusicType.NONE;
	
	bool FadeIn = false;
	bool FadeOut = false;
	float vol = 0f;
	public float fadeTime = 0.5f;
	bool isStoping = false;
	bool isStopped = false;
	
	
	// Secondary playing Tutorial Varaible
	bool secondaryPlaying = false;
	bool fadeIntoSecondary = false;
	bool fadeIntoPrimary = false;
	
	/// <summary>
	/// Volume change per second, set to vol/fadeTime so a fade lasts about fadeTime. For example,
	/// vol 0.8 and fadeTime 0.5 give 1.6 per second.
	/// </summary>
	float fadeFactor = 0f;

	void Start()
	{
		vol = Globals.gMusicVol;
		
		for(int i = 0;i < AudioSourcePool.Length;i++)
		{
			AudioSourcePool[i].volume = vol;	
		}
	}
	
	void Update()
	{
		if(isStopped)
		{
			return;
		}
		
		AdjustVolume();
		
		if(FadeIn)
		{
			AudioSourcePool[(int)currentAudioSource].volume += fadeFactor * Time.deltaTime;
			if(AudioSourcePool[(int)currentAudioSource].volume >= vol)
			{
				AudioSourcePool[(int)currentAudioSource].volume = vol;
				FadeIn = false;
			}	
		}
		
		if(FadeOut)
		{
			AudioSourcePool[(int)currentAudioSource].volume -= fadeFactor * Time.deltaTime;
			// Once the old track is near silent it stops, and the queued track becomes current, so
			// later fades, Pause and volume changes act on it.
			if(AudioSourcePool[(int)currentAudioSource].volume <= 0.01f)
			{
				if(Debug.isDebugBuild)
					Debug.Log("currentAudioSource == " + currentAudioSource);
				
				AudioSourcePool[(int)currentAudioSource].Stop();
				FadeOut = false;
				
				
				// Play Next Music
				if(nextAudioSource != eIngameMusicType.NONE)
				{
					currentAudioSource =  nextAudioSource;
					nextAudioSource = eIngameMusicType.NONE;
				}
			}	
		}	
	}
	
	public void FadeOutToStop()
	{
		FadeOut = true;
		fadeFactor = vol/fadeTime;
	}
	
	void AdjustVolume()
	{
		// Only the current source follows a changed global volume. A queued track keeps the vol it
		// was started with.
		if(vol != Globals.gMusicVol)
		{
			vol = Globals.gMusicVol;
			AudioSourcePool[(int)currentAudioSource].volume = vol;
		}
	}
	
	public void Stop()
	{
		if(Debug.isDebugBuild)
			Debug.Log("Here in Stop().........!");	
		
		isStoping = true;
	}
	
	public void StopImmediately()
	{
		if(Debug.isDebugBuild)		
			Debug.Log("Here in StopImmediately.........!");
		
		foreach(AudioSource source in AudioSourcePool)
		{
			if(source.isPlaying)	
			{
				source.Stop();
			}
		}
	}
	
	public bool IsPlaying(eIngameMusicType type)
	{
		return AudioSourcePool[(int)type].isPlaying;
	}
	
	public void Play(eIngameMusicType index)
	{
		if((currentAudioSource == index) && IsPlaying(currentAudioSource))
		{	
			return;
		}
		
		isStopped = false;
		isStoping = false;
		
		vol = Globals.gMusicVol;
		
		if(IsPlaying(currentAudioSource))
		{
			// A different track that was queued earlier is stopped, so only the newest queued
			// track plays alongside the fading one.
			if(nextAudioSource != eIngameMusicType.NONE && nextAudioSource != index)
				AudioSourcePool[(int)nextAudioSource].Stop();
			nextAudioSource =  index;
			FadeOut = true;
			fadeFactor = vol/fadeTime;
			
			// The new track starts at full volume straight away while the old one fades out under
			// it.
			AudioSourcePool[(int)nextAudioSource].volume = vol;
			AudioSourcePool[(int)nextAudioSource].Play();
		}
		else
		{
			currentAudioSource = index;
			
			AudioSourcePool[(int)currentAudioSource].volume = vol;
			AudioSourcePool[(int)currentAudioSource].Play();	
			
			if(Debug.isDebugBuild)		
				Debug.Log("%%%%%%%%%%%%% Playing " + currentAudioSource.ToString() + " ..............!");
		}
	}
	
	public void Play(eIngameMusicType index,string musicpath,string name = null)
	{
		// If the clip is missing, nothing plays and the source keeps its previous clip.
		AudioClip Tempclip = (AudioClip)AssetBundles.LoadResource(musicpath, null, typeof(AudioClip));
		
		if(Tempclip == null)
		{
			if(Debug.isDebugBuild)		
				Debug.Log("Clip Not Found....!");
			return;
		}
		
		AudioSourcePool[(int)index].clip = Tempclip;
		
		Play(index);
	}
	
	public void LoadMusic(eIngameMusicType index,string musicpath,string name = null)
	{
		AudioClip Tempclip = (AudioClip)AssetBundles.LoadResource(musicpath, null, typeof(AudioClip));
		
		if(Tempclip == null)
		{
			if(Debug.isDebugBuild)		
				Debug.Log("Clip Not Found....!");
			return;
		}
		
		AudioSourcePool[(int)index].clip = Tempclip;
	}
	
	public float GetMusicLength(eIngameMusicType index)
	{
		if(AudioSourcePool[(int)index].clip != null)
		{
			return AudioSourcePool[(int)index].clip.length;
		}
		// 0 is returned when no clip is assigned to that source.
		return 0f;
	}
	
	public void Pause()
	{
		AudioSourcePool[(int)currentAudioSource].Pause();	
	}
	
	public void Resume()
	{
		AudioSourcePool[(int)currentAudioSource].Play();		
	}	
}
