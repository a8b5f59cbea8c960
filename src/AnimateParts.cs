/*
 * Animates a character's body parts being swapped. For each old part, a temporary copy flies in
 * from outside the body and settles onto the matching new part. When it lands, the new part's
 * meshes are shown and the old and temporary ones are hidden. StartAnimation hands off to
 * CheckAnimation, which waits for a given frame of the clip, retimes Time.timeScale and launches
 * one staggered AnimatedSwap per part; the last swap to finish restores the time scale.
 * SkipAnimation instead finishes every swap at once and frees the loaded sounds and effects. The
 * part lists are index-aligned, with tempParts shifted by one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AnimateParts : MonoBehaviour {

	public List<GameObject> oldParts = new List<GameObject>();
	public List<GameObject> newParts = new List<GameObject>();
	/// <summary>
	/// Read at index i+1 for part i, so it needs at least one more element than oldParts; element 0
	/// is never used by the swaps here.
	/// </summary>
	public List<GameObject> tempParts = new List<GameObject>();
	/// <summary>
	/// Number of swaps still running: set to oldParts.Count before they start and decremented as
	/// each ends, so reaching zero means the last one has landed.
	/// </summary>
	private int partsLeft;
	private bool animationStarted;
	/// <summary>
	/// When true, Update stops driving the intro sound's pitch, and AnimatedSwap ends its flight
	/// early and plays no sound or spark.
	/// </summary>
	private bool isSkipped;
	/// <summary>
	/// Gap, in unscaled seconds, between the start of one part's flight and the next.
	/// </summary>
	public float animationDelay  = 0.2f;
	public float animationDuration  = 0.5f;
	public float timeScale = 0.05f;
    string[] transitionSounds = new string[] { "Sound/PartsSFX/rsc_sfx_suitup_transition"};
    string[] attachLowSound = new string[] { "Sound/PartsSFX/rsc_sfx_suitup_attach1", "Sound/PartsSFX/rsc_sfx_suitup_attach2", "Sound/PartsSFX/rsc_sfx_suitup_attach3", "Sound/PartsSFX/rsc_sfx_suitup_attach4"};
    string[] attachHeavySound = new string[] { "Sound/PartsSFX/rsc_sfx_suitup_torso", "Sound/PartsSFX/rsc_sfx_suitup_bang"};
    string[] attachLockSound = new string[] { "Sound/PartsSFX/rsc_sfx_suitup_lock"};
    string[] partsVFX = new string[] { "effects/impacts/Attach_Spark" };
    private AudioClip[] transitionSoundsClips;
    private AudioClip[] attachLowSoundClips;
    private AudioClip[] attachHeavySoundClips;
    private AudioClip[] attachLockSoundClips;
	/// <summary>
	/// Time scale to put back in AnimationDone; it is captured in StartAnimation and captured again
	/// just before CheckAnimation changes it.
	/// </summary>
	private float oldtimeScale = 0.2f;
	private Animation charAnimation;
	private string animationName;
	public List<GameObject> particleEffectPool = new List<GameObject>();
    AudioSource introSFXgo;

	/// <summary>
	/// The Animation must contain a state named animName, and IntroPartAnimationData must have
	/// frame data for that name, because CheckAnimation indexes both without checking.
	/// </summary>
	public void StartAnimation (Animation anim, string animName) {
		charAnimation = anim;
		animationName = animName;
		oldtimeScale = Time.timeScale;
		StartCoroutine(CheckAnimation());
	}
	IEnumerator CheckAnimation () {
        LoadSounds();
		AnimationState animState = charAnimation [animationName];
        IntroPartAnimationData.FrameData frameData = IntroPartAnimationData.Instance.GetFrameData(animationName);
        int startAnimationFrame = frameData.startFrame;
        int endAnimationFrame = frameData.endFrame;
		// Frames become clip seconds by dividing by the frame rate. For example, frames 30 to 90
		// at 30 fps give 1 s to 3 s, a 2 s window. With 4 parts, a 0.2 delay and a 0.5 duration,
		// totalTime is 1.3 s, so the time scale becomes about 1.54 and the clip window plays out
		// in the same real time as the swaps.
		float animationTimeStart =  (float)startAnimationFrame / animState.clip.frameRate;
		float animationTimeEnd = (float)endAnimationFrame / animState.clip.frameRate;
		float scaledTime = animationTimeEnd - animationTimeStart;
		float totalTime = ((oldParts.Count) * animationDelay) + animationDuration;
		float time = scaledTime / totalTime;
	
		// New parts stay invisible until their own swap lands.
		for (int i = 0; i < newParts.Count; i++) {
			MeshRenderer[] r = newParts[i].GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer rr in r) {
				rr.enabled = false;
			}
		}
		// Polled once per frame until the clip is playing and has reached the start frame's time.
		while (!charAnimation.IsPlaying(animationName) || animState.time < animationTimeStart) {
			yield return null;
		}
		
		for (int i = 0; i < oldParts.Count; i++) {
			// Each flying copy starts 10 units out from its new part, along the old part's side
			// relative to this object, plus up to 0.5 units of random offset.
			tempParts[i+1].transform.position = newParts[i].transform.position + BodyPartDirection(oldParts[i].name, this.transform) * 10f + UnityEngine.Random.insideUnitSphere * 0.5f;
			tempParts[i+1].transform.rotation = newParts[i].transform.rotation;
		}

		partsLeft = oldParts.Count;

		oldtimeScale = Time.timeScale;
		// Only scaled time changes; the swaps count in unscaled time, so their own timing is
		// unaffected by this value.
		Time.timeScale = time;

		for (int i = 0; i < oldParts.Count; i++) {
			// Part i begins its flight after i * animationDelay unscaled seconds.
			StartCoroutine(AnimatedSwap(tempParts[i+1].transform, newParts[i].transform, oldParts[i].transform, i * animationDelay));
		}
	}
    public void SetIntroSFXSource(AudioSource source)
    {
        introSFXgo = source;
    }

    private void Update()
    {
        if(!isSkipped && introSFXgo != null)
        {
            // Keeps the intro sound's pitch in step with the scene's time scale.
            introSFXgo.pitch = Time.timeScale;
        }
    }

	/// <summary>
	/// Names starting with 'L' map to left, names starting with 'R' map to right, "Neck" or "Head"
	/// map to up, and anything else maps to forward. When a transform is given, its own axes are
	/// used instead of world axes. The name must be non-empty because its first character is read.
	/// </summary>
	static Vector3 BodyPartDirection(string boneName, Transform trans = null) {
		if(boneName[0] == 'L') {
			if(trans != null)
			{
				return -trans.right;
			}
			return Vector3.left;
		}
		if(boneName[0] == 'R') {
			if(trans != null)
			{
				return trans.right;
			}
			return Vector3.right;
		}
		if(boneName == "Neck" || boneName == "Head") {
			if(trans != null)
			{
				return trans.up;
			}
			return Vector3.up;
		}
		if(trans != null)
		{
			return trans.forward;
		}
		return Vector3.forward;
	}

	IEnumerator AnimatedSwap (Transform tempTrans, Transform source, Transform objectToDestroy, float delay) {
		MeshRenderer[] r = source.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer rr in r) {
			rr.enabled = false;
		}
		tempTrans.gameObject.SetActive(true);
		// Counting down unscaled time keeps the stagger fixed in real seconds whatever the time
		// scale is.
		while (delay >= 0) {
			delay -= Time.unscaledDeltaTime;
			yield return null;
		}
        Vector3 startPosition = tempTrans.position;
		Quaternion startRotation = tempTrans.rotation;
		float time = 0f;
		
		while (time <= animationDuration) {
			time += Time.unscaledDeltaTime;
			// Position is eased with QuadOut (fast at first, slowing near the end), while rotation
			// moves linearly. Because time can pass animationDuration on the last frame, the final
			// fraction may be slightly above 1.
			tempTrans.position = Vector3.Slerp(startPosition, source.position, QuadOut(time / animationDuration, 0f, 1f, 1f));
			tempTrans.rotation = Quaternion.Slerp(startRotation, source.rotation, (time / animationDuration));
            if (isSkipped)
            {
                break;
            }
			yield return null;
		}
        if (!isSkipped)
        {
            PlaySoundForPart(tempTrans);
            PlayParticleEffect(tempTrans);
        }
        tempTrans.gameObject.SetActive(true);
		DynamicVFX elementEffect = source.GetComponent<DynamicVFX>();
		if(elementEffect != null) {
			elementEffect.StartEmitting();
		}
		r = source.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer rr in r) {
			rr.enabled = true;
		}
		r = tempTrans.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer rr in r) {
			rr.enabled = false;
		}
		r = objectToDestroy.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer rr in r) {
			rr.enabled = false;
		}
		// Whichever swap finishes last restores the time scale.
		partsLeft--;
		if (partsLeft <= 0) //All animations finished playing
		{
			AnimationDone();
		}
	}

    /// <summary>
    /// Reuses the first inactive spark in the pool; only when none is free does it load,
    /// instantiate and add a new one.
    /// </summary>
    void PlayParticleEffect(Transform trans)
    {
        GameObject particleEffect = null;
		
        for (int i = 0; i < particleEffectPool.Count; ++i)
        {
            if (particleEffectPool[i].activeSelf == false)
            {
                particleEffect = particleEffectPool[i];
                break;
            }
        }

        if (particleEffect == null)
        {
            particleEffect = Instantiate(AssetBundles.LoadResource(partsVFX[0], null, typeof(GameObject)) as GameObject);
			particleEffect.AddComponent<ParticleAnimator> ();
            particleEffectPool.Add(particleEffect);
        }

        particleEffect.SetActive(true);
		particleEffect.GetComponent<ParticleAnimator> ().Simulate ();
		particleEffect.transform.position = trans.position;
    }
    void PlaySoundForPart(Transform trans)
    {
        AudioClip clip = null;
        // Removing "(Clone)" lets instantiated copies match the bone names below. Names not listed
        // get no clip and stay silent. Random.Range with ints excludes its maximum, so every index
        // is valid, and a clip that failed to load leaves a null entry that skips playback.
        string bodyPart = trans.name.Replace("(Clone)", string.Empty);
        switch (bodyPart)
        {
            case "Head":
            case "UpperSpine":
            case "R_UpperArm":
            case "L_UpperArm":
            case "R_Thigh":
            case "L_Thigh":
                {
                    clip = attachHeavySoundClips[UnityEngine.Random.Range(0, attachHeavySoundClips.Length)];
                    break;
                }
            case "MidSpine":
            case "LowerSpine":
            case "R_Forearm":
            case "L_Forearm":
            case "R_Foot":
            case "L_Foot":
                {
                    clip = attachLowSoundClips[UnityEngine.Random.Range(0, attachLowSoundClips.Length)];
                    break;
                }
            case "Neck":
            case "Pelvis":
            case "R_Hand":
            case "L_Hand":
            case "R_Toe":
            case "L_Toe":
            case "L_Clavicle":
            case "R_Clavicle":
                {
                    clip = attachLockSoundClips[UnityEngine.Random.Range(0, attachLockSoundClips.Length)];
                    break;
                }
        }
        if (clip != null)
        {
            AudioSource source = trans.gameObject.GetComponent<AudioSource>();
            if (source == null)
            {
                source = trans.gameObject.AddComponent<AudioSource>();
            }
            source.clip = clip;
            // In Unity, 0 is the highest audio priority, so these sounds are the last to be
            // dropped when voices run out.
            source.priority = 0;
            source.volume = Globals.gSFXVol;
            source.Play();
        }
    }

    /// <summary>
    /// Each clip array is sized to its list of paths. A clip that fails to load is logged and left
    /// null rather than stopping the loading. Transition clips are loaded but not played in this
    /// class.
    /// </summary>
    void LoadSounds()
    {
        
        transitionSoundsClips = new AudioClip[transitionSounds.Length];
        attachLowSoundClips = new AudioClip[attachLowSound.Length];
        attachHeavySoundClips = new AudioClip[attachHeavySound.Length];
        attachLockSoundClips = new AudioClip[attachLockSound.Length];
        for (int i = 0; i < transitionSounds.Length; i++)
		{
			AudioClip c = AssetBundles.LoadResource(transitionSounds[i], null, typeof(AudioClip)) as AudioClip;
            if (c == null)
            {
                Debug.LogError ("Cannot load audio clip " + transitionSounds [i]);
            }
            else
            {
                transitionSoundsClips[i] = c;
                
            }
        }
        for (int i = 0; i < attachHeavySound.Length; i++)
        {
            AudioClip c = AssetBundles.LoadResource(attachHeavySound[i], null, typeof(AudioClip)) as AudioClip;
            if (c == null)
            {
                Debug.LogError("Cannot load audio clip " + attachHeavySound[i]);
            }
            else
            {
                attachHeavySoundClips[i] = c;

            }
        }
        for (int i = 0; i < attachLowSound.Length; i++)
		{
			AudioClip c = AssetBundles.LoadResource (attachLowSound [i], null, typeof(AudioClip)) as AudioClip;
			if (c == null) {
				Debug.LogError ("Cannot load audio clip " + attachLowSound [i]);
			} else {
				attachLowSoundClips [i] = c;

			}
		}
        for (int i = 0; i < attachLockSound.Length; i++)
        {
            AudioClip c = AssetBundles.LoadResource(attachLockSound[i], null, typeof(AudioClip)) as AudioClip;
            if (c == null)
            {
                Debug.LogError("Cannot load audio clip " + attachLockSound[i]);
            }
            else
            {
                attachLockSoundClips[i] = c;

            }
        }
    }

    /// <summary>
    /// Reads the clip arrays' lengths, so it must run only after LoadSounds has filled them. The
    /// arrays are nulled afterwards.
    /// </summary>
    void UnloadSounds()
    {
        for (int i = 0; i < transitionSoundsClips.Length; i++)
        {
            Resources.UnloadAsset(transitionSoundsClips[i]);
        }
        for (int i = 0; i < attachHeavySoundClips.Length; i++)
        {
            Resources.UnloadAsset(attachHeavySoundClips[i]);
        }
        for (int i = 0; i < attachLowSoundClips.Length; i++)
        {
            Resources.UnloadAsset(attachLowSoundClips[i]);
        }
        for (int i = 0; i < attachLockSoundClips.Length; i++)
        {
            Resources.UnloadAsset(attachLockSoundClips[i]);
        }
        transitionSoundsClips = null;
        attachLowSoundClips = null;
        attachHeavySoundClips = null;
        attachLockSoundClips = null;

    }

    void UnloadEffects()
    {
        for (int i = 0; i < particleEffectPool.Count; ++i)
        {
            Destroy(particleEffectPool[i]);
        }
        particleEffectPool.Clear();
    }

	/// <summary>
	/// Ease-out curve from b to b + c over duration d. For example, with t = 0.5, b = 0, c = 1 and
	/// d = 1, the result is -1 * 0.5 * (0.5 - 2) = 0.75, so three quarters of the distance is
	/// covered at half the time.
	/// </summary>
	float QuadOut (float t, float b, float c, float d) {
		t /= d;
		return -c * t*(t-2) + b;
	}

	void AnimationDone () {
		Time.timeScale = oldtimeScale;
		// The intro sound object is found by name, and its pitch is matched to the restored time
		// scale.
		GameObject obj = GameObject.Find("SoundGO_Robot_Intro_sfx");
		if(obj != null)
		{
			obj.GetComponent<AudioSource>().pitch = Time.timeScale;
		}
	}

	/// <summary>
	/// Stopping all coroutines also cancels swaps that have not started yet, and each pair is then
	/// finished by NonAnimatedSwap. The loop runs over newParts.Count but indexes oldParts[i] and
	/// tempParts[i+1], so those lists must be long enough.
	/// </summary>
	public void SkipAnimation() {
		StopAllCoroutines();
		for (int i = 0; i < newParts.Count; i++) {
			NonAnimatedSwap(tempParts[i+1].transform, newParts[i].transform, oldParts[i].transform);
		}
		AnimationDone();
        oldParts = null;
        newParts = null;
        tempParts = null;
        UnloadSounds();
        UnloadEffects();
    }

	void NonAnimatedSwap(Transform tempTrans, Transform source, Transform objectToDestroy) {
		source.gameObject.SetActive(true);
		DynamicVFX elementEffect = source.GetComponent<DynamicVFX>();
		if(elementEffect != null) {
			elementEffect.StartEmitting();
		}
		MeshRenderer[] r = source.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer rr in r) {
			rr.enabled = true;
		}
		// Unparenting takes both objects out of the hierarchy at once, because Destroy only takes
		// effect at the end of the frame.
		if(objectToDestroy != null && objectToDestroy.transform != null)
		{
			objectToDestroy.parent = null;
		}
		if(tempTrans != null && tempTrans.transform != null)
		{
			tempTrans.parent = null;
		}
		if(objectToDestroy != null && objectToDestroy.gameObject != null)
		{
			Destroy(objectToDestroy.gameObject);
		}
		if(tempTrans != null && tempTrans.gameObject != null)
		{
			Destroy(tempTrans.gameObject);
		}	}
}
