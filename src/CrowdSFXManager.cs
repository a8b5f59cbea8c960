/*
 * Plays crowd sound clips through pooled GameObjects that carry an AudioSource. Awake puts the
 * inspector specs into the order of strSounds by clip name and creates three inactive sources.
 * PlaySoundAtPoint takes a source from the inactive pool or creates one, configures it from the
 * spec and the shared volume, and moves it to the active pool. Stop and StopAll stop the matching
 * sources, then return every finished source to the inactive pool. Volume is static, and Update
 * polls Globals.gCrowdVol each frame, rescaling the active sources and notifying observers when
 * the value changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Crowd_Sound_Specs
{
	public AudioClip soundclip;
	public AudioRolloffMode rolloffMode;
    public int priority;

	public float sound_volume = 1.0f;
	public float minDist = 50;
	public float maxDist = 500;
	public float fadeSeconds = 1.0f;
	/// <summary>
	/// When false, a request made while the same clip is playing returns the existing source
	/// instead of starting a second one.
	/// </summary>
	public bool multiplePlay = true;
    public bool loop = false;
}

public abstract class CrowdSFXManagerObserver : MonoBehaviour
{
    public abstract void CrowdSFXManagerVolumeChanged(float oldVol, float newVol);
}

public class CrowdSFXManager : MonoBehaviour 
{
	/// <summary>
	/// Filled in the inspector in any order, and entries without a clip are ignored.
	/// </summary>
	public Crowd_Sound_Specs[] sounds_specs = new Crowd_Sound_Specs[0];
    /// <summary>
    /// Slot i holds the spec whose clip name matches strSounds[i], or null if none matches. A
    /// CrowdSoundEffect value is cast straight to this index.
    /// </summary>
    Crowd_Sound_Specs[] sounds_specs_Ordered = null;

	/// <summary>
	/// Size of the initial pool only. More sources are created when the inactive pool is empty.
	/// </summary>
	private int PoolSize = 3;
	
	/// <summary>
	/// Shared by all instances and never zero, because SetVolume raises any value at or below zero
	/// to 0.01.
	/// </summary>
	static float Volume = 1.0f;
	
	List<GameObject> activePool = new List<GameObject>();
	List<GameObject> deactivePool = new List<GameObject>();
    private List<CrowdSFXManagerObserver> observers = new List<CrowdSFXManagerObserver>();
    /// <summary>
    /// The last applied global volume. Update compares against it to detect a change.
    /// </summary>
    private float tempVol = 0;

    string[] strSounds = new string[3]{ "wrb_sfx_crowd_intro", "wrb_sfx_crowd_ingame", "wrb_sfx_crowd_atom_chants" };

	void Awake()
	{
		SetVolume(Globals.gCrowdVol);
        tempVol = Globals.gCrowdVol;
		// populate the ordered array
        sounds_specs_Ordered = new Crowd_Sound_Specs[strSounds.Length];
        for (int i = 0; i < strSounds.Length; i++)
        {
            // Both names are lowercased, so the match ignores case. The first matching spec wins.
            string name = strSounds[i].ToLower();
            foreach (Crowd_Sound_Specs snd_spec in sounds_specs)
            {
                if (snd_spec.soundclip == null)
                {
                    continue;
                }
                if ((snd_spec.soundclip.name).ToLower() == name)
                {
                    sounds_specs_Ordered[i] = snd_spec;
                    break;
                }
            }
        }
        // Create initial pool 
        for (int i = 0; i < PoolSize; i++)
        {
            GameObject soundGO = new GameObject();
            soundGO.name = "SoundGO_empty";
            soundGO.AddComponent<AudioSource>();
            soundGO.SetActive(false);
            deactivePool.Add(soundGO);
        }
	}

    void Update()
    {
        if (Globals.gCrowdVol != tempVol)
        {
            SetVolume(Globals.gCrowdVol);
            tempVol = Globals.gCrowdVol;
        }
    }

    public void AddObserver(CrowdSFXManagerObserver o)
    {
        observers.Add(o);
    }
    public void RemoveObserver(CrowdSFXManagerObserver o)
    {
        observers.Remove(o);
    }

    public Crowd_Sound_Specs GetSoundSpecs(CrowdSoundEffect snd)
    {
        // Returns null when no clip matched that slot. An enum value beyond the three names throws
        // IndexOutOfRangeException.
        return sounds_specs_Ordered[(int)snd];
    }

    public bool IsAlreadyPlaying(CrowdSoundEffect snd, out GameObject aSrcGO)
    {
        aSrcGO = null;

        foreach (GameObject sound in activePool)
        {
            if (sound == null)
            {
                continue;
            }
            AudioSource ds = sound.GetComponent<AudioSource>();
            // Sources are matched by clip reference. A source that has finished its clip does not
            // count.
            if (ds.clip == sounds_specs_Ordered[(int)snd].soundclip)
            {
                if (ds.isPlaying)
                {
                    aSrcGO = sound;
                    return true;
                }
            }
        }

        return false;
    }

    public void Stop(CrowdSoundEffect snd)
    {
        foreach (GameObject sound in activePool)
        {
            if (sound == null)
            {
                continue;
            }
            AudioSource ds = sound.GetComponent<AudioSource>();
            if (ds.clip == sounds_specs_Ordered[(int)snd].soundclip)
            {
                if (ds.isPlaying)
                {
                    ds.Stop();
                }
            }
        }
        // This reclaims every finished active source, including sources playing other effects that
        // have already ended.
        MoveToDeactivePool();
    }
    public void StopAll()
    {
        foreach (GameObject sound in activePool)
        {
            if (sound == null)
            {
                continue;
            }
            AudioSource ds = sound.GetComponent<AudioSource>();
             if (ds.isPlaying)
             {
                 ds.Stop();
             }
        }
        MoveToDeactivePool();
    }
    public GameObject PlaySoundAtPoint(CrowdSoundEffect snd, Vector3 pt)
    {
        if (sounds_specs_Ordered[(int)snd] == null)
        {
            return null;
        }
        if (sounds_specs_Ordered[(int)snd].soundclip == null)
        {
            return null;
        }
        GameObject soundGO = null;
        Crowd_Sound_Specs cs = sounds_specs_Ordered[(int)snd];
        // For single-play specs, an already playing source is returned as is. Its position is not
        // moved to pt.
        if (!cs.multiplePlay && IsAlreadyPlaying(snd , out soundGO))
        {
            return soundGO;
        }

        soundGO = GetUnusedGameObject();

        // When the pool is empty, a new source is created here. After it finishes, it joins the
        // inactive pool, so the pool can grow beyond PoolSize.
        if (soundGO == null)
        {
            soundGO = new GameObject();
            soundGO.AddComponent<AudioSource>();
        }
        
        soundGO.SetActive(true);
        soundGO.name = "SoundGO_" + snd;

        soundGO.transform.position = pt;

        AudioSource ds = soundGO.GetComponent<AudioSource>();

        ds.clip = cs.soundclip;
        // The spec volume is scaled by the shared volume: a spec at 0.8 with Volume 0.5 plays at
        // 0.4.
        ds.volume = (cs.sound_volume) * Volume; 
        ds.minDistance = cs.minDist;
        ds.maxDistance = cs.maxDist;

        ds.rolloffMode = cs.rolloffMode;

        ds.priority = cs.priority;
        ds.loop = cs.loop;

        ds.Play();

        activePool.Add(soundGO);

        return soundGO;
    }
    /// <summary>
    /// Takes the first inactive source, or returns null when none is left.
    /// </summary>
    private GameObject GetUnusedGameObject()
    {
        if (deactivePool.Count > 0)
        {
            GameObject gO = deactivePool[0];

            deactivePool.Remove(gO);

            return gO;
        }
        return null;
    }

    /// <summary>
    /// Returns every finished source to the inactive pool; the list is walked backwards so that
    /// removing entries while iterating is safe.
    /// </summary>
    private void MoveToDeactivePool()
    {
        for (int i = activePool.Count - 1; i >= 0; i--)
        {
            GameObject sound = activePool[i];
            AudioSource ds = sound.GetComponent<AudioSource>();
                if (!ds.isPlaying)
                {
                    sound.SetActive(false);
                    deactivePool.Add(sound);
                    activePool.RemoveAt(i); 
                }
        }
    }


    public GameObject PlaySound(CrowdSoundEffect snd)
    {
        return PlaySoundAtPoint(snd, Vector3.zero);
    }
	
	public static float GetVolume()
	{
		return Volume;
	}

	public void SetVolume(float vol)
	{
		// The floor keeps Volume above zero so it can serve as the divisor below: a request of 0
		// becomes 0.01.
		if(vol <= 0.0f)
		{
			vol = 0.01f;
		}

		if(Volume == vol)
		{
			return;
		}


		// Active sources are rescaled by the ratio of the new volume to the old one. Going from
		// 0.5 to 1.0 gives a ratio of 2, so a source at 0.4 becomes 0.8.
		var gap = vol/Volume;
        foreach (CrowdSFXManagerObserver observer in observers)
        {
            // Observers are told before Volume changes, so GetVolume still returns the old value
            // during their callback.
            observer.CrowdSFXManagerVolumeChanged(Volume, vol);
        }
        Volume = vol;
				
		foreach(GameObject sound in activePool)
		{
            if (sound == null)
            {
                continue;
            }
            AudioSource ds = sound.GetComponent<AudioSource>();
			ds.volume *= gap;
		}
	}
}
