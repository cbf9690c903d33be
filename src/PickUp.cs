/*
 * The pickup is collected once when a collider tagged Player, or a child collider whose parent is
 * tagged Player, enters its trigger. It then raises PickUpEvent and recycles itself, and OnEnable
 * resets it for reuse.
 */
using System;
using UnityEngine;

public class PickUp : MonoBehaviour
{
	public event Action PickUpEvent;

	private bool picked;

	protected virtual void OnEnable()
	{
		picked = false;
	}

	protected virtual void OnPickUp(GameObject o) { }

	private void OnTriggerEnter2D(Collider2D col)
	{
		GameObject o = col.gameObject;
		if (!o.CompareTag("Player") && col.transform.parent != null)
			o = col.transform.parent.gameObject;
		if (picked || !o.CompareTag("Player"))
			return;
		picked = true;
		OnPickUp(o);
		if (PickUpEvent != null)
			PickUpEvent();
		gameObject.Recycle();
	}
}
