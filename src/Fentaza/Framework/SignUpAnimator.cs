/*
 * Runs the sign-up view's transitions, which mirror LoginAnimator's. There is a fade-in on open, a
 * fade-out toward login, and a joined fade of two groups toward forgot-password, which alone
 * blocks input through isAnimating.
 */
using UnityEngine;
using DG.Tweening;

namespace Fentaza.Framework
{
public class SignUpAnimator : TTViewAnimator
{
	public CanvasGroup fadeObjectGroup;
	public CanvasGroup closeObjectGroup;

	public void PlayIntroTransition(System.Action OnTransitionComplete)
	{
		if (isAnimating) return;

		// From() fades in from alpha 0. isAnimating stays false, so controls remain interactable.
		fadeObjectGroup.DOFade(0, 0.13f)
			.From()
			.OnComplete (() => {
				if (OnTransitionComplete != null) OnTransitionComplete();
			});
	}
		
	public void PlayGotoLoginTransition(System.Action OnTransitionComplete)
	{
		if (isAnimating) return;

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

		// Join takes mySequence.Duration() after Append, which is 0.13 s, so both groups fade in
		// step.
		mySequence.Append(closeObjectGroup.DOFade(0, 0.13f))
			.Join(fadeObjectGroup.DOFade(0, mySequence.Duration()))
			.OnComplete (() => {
				isAnimating = false;

				if (OnTransitionComplete != null) OnTransitionComplete();

				// Both alphas are restored after the callback so the view appears opaque when
				// shown again.
				this.closeObjectGroup.alpha = 1;
				this.fadeObjectGroup.alpha = 1;
			});

	}
}
}
