/*
 * Runs the login view's DOTween transitions: a fade-in on open, a fade-out toward sign-up, and a
 * combined fade toward forgot-password. Only the forgot-password transition sets isAnimating,
 * which blocks input and later calls until it ends.
 */
using UnityEngine;
using DG.Tweening;

namespace Fentaza.Framework
{
public class LoginAnimator : TTViewAnimator
{
	public CanvasGroup fadeObjectGroup;
	public CanvasGroup closeObjectGroup;

	public void PlayIntroTransition(System.Action OnTransitionComplete)
	{
		if (isAnimating) return;

		fadeObjectGroup.DOFade(0, 0.13f)
			.From()
			.OnComplete (() => {
				if (OnTransitionComplete != null) OnTransitionComplete();
			});
	}
		
	public void PlayGotoSignUpTransition(System.Action OnTransitionComplete)
	{
		if (isAnimating) return;

		// Does not set isAnimating, so input stays enabled during this fade and a second call is
		// not refused.
		fadeObjectGroup.DOFade(0, 0.13f)
			.OnComplete (() => {
				if (OnTransitionComplete != null) OnTransitionComplete();

				this.fadeObjectGroup.alpha = 1;
			});

	}

	public void PlayGotoForgotPasswordTransition(System.Action OnTransitionComplete)
	{
		if (isAnimating) return;
		
		isAnimating = true;

		Sequence mySequence = DOTween.Sequence();

		mySequence.Append(closeObjectGroup.DOFade(0, 0.13f))
			.Join(fadeObjectGroup.DOFade(0, mySequence.Duration()))
			.OnComplete (() => {
				isAnimating = false;

				if (OnTransitionComplete != null) OnTransitionComplete();

				this.closeObjectGroup.alpha = 1;
				this.fadeObjectGroup.alpha = 1;
			});

	}
}
}
