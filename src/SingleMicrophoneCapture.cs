using UnityEngine;
using System.Collections;
/// <summary>
/// Guarantees that GetComponent&lt;AudioSource&gt; in Start finds a source.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SingleMicrophoneCapture : MonoBehaviour
{
	private bool micConnected = false;
	private int minFreq;
	private int maxFreq;
	private AudioSource goAudioSource;
	/// <summary>
	/// This is both the recording buffer length and the wait time for recording and playback, in
	/// seconds.
	/// </summary>
	public int maxSecRecording = 3;
	public AudioSource menuAudio;
	private float menuVolume;
	//look for connected microphone
	void Start()
	{
		goAudioSource = GetComponent<AudioSource>();  //Get the "speak" audio source on your gameObject
		if (Microphone.devices.Length > 0)
		{
			micConnected = true;
			// A null device means the default microphone. If both caps are 0, any rate is
			// accepted, so 44100 is used.
			Microphone.GetDeviceCaps(null, out minFreq, out maxFreq);
			if (minFreq == 0 && maxFreq == 0)
			{
				maxFreq = 44100;
			}
		}
	}
	public AudioClip RecordedClip {
		get {
			return goAudioSource.clip;
		}
	}
	/// <summary>
	/// Mutes menuAudio while recording and restores its previous volume afterwards. Without a
	/// microphone it does nothing.
	/// </summary>
	public IEnumerator StartRecording(string name)
	{
		if (Microphone.devices.Length > 0) {
			if (menuAudio != null) {
				menuVolume = menuAudio.volume;
				menuAudio.volume = 0f;
			}
			//Start recording audio clip
			goAudioSource.clip = Microphone.Start(null, true, maxSecRecording, maxFreq);

			//Wait while recording after max record time automatic call
			yield return new WaitForSeconds(maxSecRecording);
			//stop recording
			Microphone.End(null);
			if (goAudioSource.clip != null) {
				goAudioSource.clip.name = name;
			}
			if (menuAudio != null) {
				menuAudio.volume = menuVolume;
			}
		}
		yield return null;
	}
	public void StopRecording()
	{
		// This stops only a coroutine that was started by the name "StartRecording".
		StopCoroutine ("StartRecording");
		if (Microphone.IsRecording(null)) {
			Microphone.End(null);
			if (menuAudio != null) {
				menuAudio.volume = menuVolume;
			}
		}

	}
	public IEnumerator PlayCurrentSound()
	{
		if (menuAudio != null) {
			menuVolume = menuAudio.volume;
			menuAudio.volume = 0f;
		}
		// Playback is at full volume, independent of the effects volume.
		goAudioSource.volume = 1f;
		//to stop playing menu sound and play back recorded sound
		goAudioSource.Play();

		//Wait while audio playback
		yield return new WaitForSeconds(maxSecRecording);
		if (menuAudio != null) {
			menuAudio.volume = menuVolume;
		}
		yield return null;
	}
	//For assigning clip to the audio source
	public void AssignCurrentSound(AudioClip clip)
	{
		goAudioSource.Stop ();
		if (clip == null) {
			Debug.LogError ("clip is null");
			return;
		}
		goAudioSource.clip = clip;
	}
	//Play and stop current Audio Source Clip.
	public void PlayStopCurrentSound()
	{
		if (goAudioSource.clip != null) {
			goAudioSource.Play ();
			goAudioSource.Stop ();
		}
	}
	public void ResetSound()
	{
		if (goAudioSource != null) {
			goAudioSource.Stop();
			goAudioSource.clip = null;
		}
	}
	public void StopSound()
	{
		goAudioSource.Stop();
	}

	/// <summary>
	/// Gets the current playing audio clip.
	/// </summary>
	/// <returns>The current clip.</returns>
	public AudioClip GetCurrentClip()
	{
		return goAudioSource.clip;
	}
	//To save audio file
	public bool SaveFile(string name)
	{
		// Returns the result of SavWav.Save for the current clip.
		return SavWav.Save(name, goAudioSource.clip);
	}

	/// <summary>
	/// Saves to file.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="clip">Clip.</param>
	public void SaveFile(string name, AudioClip clip)
	{
		if (clip == null) {
			Debug.LogError ("clip is null");
			return;
		}
		SavWav.Save(name, clip);
	}

	public float GetMaxRecordTime()
	{
		return maxSecRecording;
	}

	public bool isSoundLoaded()
	{
		return goAudioSource.clip != null;
	}

	public bool IsFileExist(string name)
	{
		return SavWav.FileExist (name);
	}
}
