/*
 * Wraps a clip array so other code can play one clip by index or draw on the whole array, either
 * normally or as one-shots. Each method returns the audio sources the extension calls produce.
 */
using UnityEngine;

public class PlaySoundFromList : MonoBehaviour {
	public AudioClip[] soundList;
	public bool stopSoundOnDisable, stopSoundOnDestroy;

	/// <summary>
	/// Stopping every clip is opt-in, set separately for disable and for destroy.
	/// </summary>
	void OnDisable() {
		if(stopSoundOnDisable)
			for(int i = 0; i < soundList.Length; i++) soundList[i].Stop();
	}

	void OnDestroy() {
		if(stopSoundOnDestroy)
			for(int i = 0; i < soundList.Length; i++) soundList[i].Stop();
	}

	public AudioSource Play(int i) {
		return soundList[i].Play();
	}

	public AudioSource PlayOneShot(int i) {
		return soundList[i].PlayOneShot();
	}

	public AudioSource PlayRandom() {
		return soundList.Play();
	}

	public AudioSource PlayOneShotRandom() {
		return soundList.PlayOneShot();
	}

	public AudioSource[] PlayAll() {
		return soundList.PlayAll();
	}

	public AudioSource[] PlayAllOneShot() {
		return soundList.PlayAllOneShot();
	}
}
