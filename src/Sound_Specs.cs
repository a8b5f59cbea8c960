using UnityEngine;
using System;
/// <summary>
/// Container for sound_clip and rolloffMode, priority, etc. Useful for looping music.
/// </summary>
[System.Serializable]
public class Sound_Specs
{
	/// <summary>
	/// Serializable playback settings for one clip, such as volume, 3D distances, rolloff,
	/// priority, looping and fade-out time.
	/// </summary>
	public AudioClip soundclip; //The clip itself.
	public float sound_volume=1f; //Volume on play.
	public float minDist = 50f; //Minimum distance for 3d sound.
	public float maxDist = 500f; //Max distance for 3d sound.
	public AudioRolloffMode rolloffMode; //How the sound will decrease in volume over distance
	public int priority; //128 = Default, 0 = most important, 256 = least important
	public bool loop; //Loop use for music and subsequent sound calls to continually play that sound.
	public bool multiplePlay = true; //If the sound can be played multiple times simultaneously. Set to false for explosions for example.
	public float fadeSeconds = 1f; //Time when you should fade out this sound
}
