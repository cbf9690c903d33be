/*
 * _sync starts a coroutine that waits in fixed-update steps while m_isPaused is set, then waits
 * for the end of the frame.
 */
using UnityEngine;
using System.Collections;

public class PausableRoutine : MonoBehaviour {

	private bool m_isPaused;
		
	public Coroutine _sync() {
		return StartCoroutine(PauseRoutine());
	}
	
	public IEnumerator PauseRoutine() {
		while (this.m_isPaused) {
			yield return new WaitForFixedUpdate();
		}
		
		yield return new WaitForEndOfFrame();
	}
}
