/*
 * Coroutines that change a CanvasGroup's alpha once per frame. They must be started with
 * StartCoroutine.
 */
using UnityEngine;
using System.Collections;

namespace Fentaza.Framework
{
public static class UIAnimation 
{
	public static IEnumerator FadeOut(CanvasGroup canvasGroup, float time)
	{
		float elapsedTime = 0.0f;
		canvasGroup.alpha = 0;
		float t = 0.0f;
		// Runs past t = 1 until t exceeds 1.1. Lerp clamps t, so alpha rests at its final value
		// for the extra frames; with time = 1 s the loop ends once about 1.1 s have elapsed.
		while (t <= 1.1f)
		{
			t = (elapsedTime)/time;
			canvasGroup.alpha = Mathf.Lerp(1f, 0f, t);
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}

	public static IEnumerator FadeIn(CanvasGroup canvasGroup, float time)
	{
		float elapsedTime = 0.0f;
		canvasGroup.alpha = 1;
		float t = 0.0f;
		while (t <= 1.1f)
		{
			t = (elapsedTime)/time;
			canvasGroup.alpha = Mathf.Lerp(0f, 1f, t);
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}
}
}
