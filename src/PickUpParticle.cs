/*
 * Play calls OnPickUp with the current game's player count times, spaced 1/emissionRate seconds
 * apart (a tenth of a second by default); a rate below one is treated as one per second.
 */
using System.Collections;
using UnityEngine;

public class PickUpParticle : MonoBehaviour
{
	public int emissionRate = 10;
	public Transform[] planeRefs;

	protected virtual void Awake() { }

	protected virtual void OnDestroy() { }

	protected virtual void OnPickUp(GameObject o) { }

	public void Play(int count)
	{
		StartCoroutine(Emit(count));
	}

	private IEnumerator Emit(int count)
	{
		for (int i = 0; i < count; i++)
		{
			yield return new WaitForSeconds(1f / Mathf.Max(1, emissionRate));
			OnPickUp(GameController.Instance.player);
		}
	}
}
