/*
 * Plays a one-shot from the sounds array whenever a 2D collision begins.
 */
using UnityEngine;

public class PlaySoundOnCollide : MonoBehaviour {
	public AudioClip[] sounds;

	void OnCollisionEnter2D(Collision2D col) {
		sounds.PlayOneShot();
	}
}
