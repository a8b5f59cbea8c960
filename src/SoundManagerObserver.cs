/*
 * Base component for objects notified of old and new volume.
 */
using UnityEngine;

public abstract class SoundManagerObserver : MonoBehaviour {
	 public abstract void SoundManagerVolumeChanged(float oldVol, float newVol);
}
