/*
 * Pauses an object by disabling its enabled Behaviours, including those on children, and zeroing
 * its rigidbody velocities; Resume turns back on exactly those Behaviours and restores the
 * velocities. Every instance joins a static list in Awake, so PauseObject and ResumeObject act on
 * all of them. It also keeps its own timer, which advances only while not paused and drives
 * WaitForSeconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Common/Pausable")]
public class Pausable : MonoBehaviour {
	
	public bool skipRenderer; 
	public bool skipCollider; //don't disable 2D colliders
	public bool ignoreThis; //if true don't pause or resume this object
	#region Misc
	private float m_timer; 
	private bool m_isPaused;
	
	/// <summary>
	/// Holds only the Behaviours this Pause turned off, so ones that were already disabled stay
	/// disabled on Resume.
	/// </summary>
	private List<Behaviour> m_pausedBehaviors = new List<Behaviour>();

	private Vector2 velocity2d;
	private float angularVelocity2d;
	private Vector3 velocity3d;
	private Vector3 angularVelocity3d;
	#endregion
	
	#region Initialization
	/// <summary>
	/// Each instance keeps its node so OnDestroy can unlink it in constant time.
	/// </summary>
	private static LinkedList<Pausable> pausables = new LinkedList<Pausable>();
	private LinkedListNode<Pausable> node;
	
	public static void PauseObject() {
		foreach(Pausable p in pausables) {
			if (p != null)
			    p.Pause ();
		}
	}
	
	public static void ResumeObject() {
		foreach(Pausable p in pausables) {
			if (p != null)
		        p.Resume ();
		}
	}
	
	private void Awake() {
		this.node = Pausable.pausables.AddLast(this);
	}
	
	private void OnDestroy() {
		if (this.node != null) {
			Pausable.pausables.Remove (this.node);
			this.node = null;
		}
		
		this.StopAllCoroutines ();
	}
	
	/// <summary>
	/// Uses scaled deltaTime, so the timer also stands still at timeScale 0.
	/// </summary>
	private void Update() {
		if (!this.m_isPaused) {
			this.m_timer += Time.deltaTime;
		}
	}
	#endregion

	#region Pause/Resume
	public void Pause() {
		if (this.ignoreThis)
			return;
		
		this.m_isPaused = true;
		
		Behaviour[] behaviours = GetComponentsInChildren<Behaviour> ();
		
		foreach (Behaviour b in behaviours) {
			// Pausable components, including those on children, are skipped so they stay enabled.
			if (b is Pausable)
				continue;
			
			if (this.skipCollider && b is Collider2D)
				continue;
			
			if (!b.enabled)
				continue;
			
			b.enabled = false;
			this.m_pausedBehaviors.Add (b);
		}
		
		// Only rigidbodies on this object, not on children, are frozen; their velocities are saved
		// for Resume.
		Rigidbody2D rb2d = this.GetComponent<Rigidbody2D> ();
		if (rb2d != null) {
			this.velocity2d = rb2d.velocity;
			this.angularVelocity2d = rb2d.angularVelocity;
			rb2d.velocity = Vector2.zero;
			rb2d.angularVelocity = 0f;
		}
		
		Rigidbody rb = this.GetComponent<Rigidbody> ();
		if (rb != null) {
			this.velocity3d = rb.velocity;
			this.angularVelocity3d = rb.angularVelocity;
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
		}
	}

	public void Resume() {
		if (this.ignoreThis)
			return;
		
		this.m_isPaused = false;
		
		for (int i = 0; i < this.m_pausedBehaviors.Count; ++i) {
			Behaviour b = this.m_pausedBehaviors[i];
			// Behaviours destroyed while paused are skipped.
			if (b != null)
				b.enabled = true;
		}

		this.m_pausedBehaviors.Clear ();
		
		Rigidbody2D rb2d = this.GetComponent<Rigidbody2D> ();
		if (rb2d != null) {
			rb2d.velocity = this.velocity2d;
			rb2d.angularVelocity = this.angularVelocity2d;
		}
		
		Rigidbody rb = this.GetComponent<Rigidbody> ();
		if (rb != null) {
			rb.velocity = this.velocity3d;
			rb.angularVelocity = this.angularVelocity3d;
		}
	}
	#endregion
	
	#region Pausable
	public IEnumerator WaitForSeconds(float secs) {
		// Resets the shared timer, so starting a wait restarts any other wait running on this
		// component; a 2 s wait ends after 2 s of unpaused time.
		this.m_timer = 0f;
		float startTime = this.m_timer;
		
		while (true) {
			if (this.m_timer - startTime >= secs)
				yield break;
			
			yield return null;
		}
	}
	#endregion
}
