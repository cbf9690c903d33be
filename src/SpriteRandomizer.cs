/*
 * Assigns a uniformly random sprite from sprites to a SpriteRenderer on Start, using this object's
 * own renderer when none is set.
 */
using UnityEngine;

public class SpriteRandomizer : MonoBehaviour 
{
	public SpriteRenderer spriteRenderer;
	public Sprite[] sprites;

	void Start () {
		if (spriteRenderer == null) {
			spriteRenderer = GetComponent<SpriteRenderer> ();
		}
		int max = 10 * sprites.Length;
		int rndInt = UnityEngine.Random.Range (0, max) % sprites.Length;
		spriteRenderer.sprite = sprites [rndInt];
	}
}
