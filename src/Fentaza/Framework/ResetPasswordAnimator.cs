/*
 * Fades the reset-password view out on cancel. It blocks input through isAnimating while fading,
 * then restores alpha to 1 after the callback.
 */
using UnityEngine;
using DG.Tweening;

namespace Fentaza.Framework
{
public class ResetPasswordAnimator : TTViewAnimator
{
	public CanvasGroup fadeObjectGroup;

	public void PlayCancelTransition(System.Action OnTransitionComplete)
	{
		if (isAnimating) return;

		isAnimating = true;

		fadeObjectGroup.DOFade(0, 0.13f)
			.OnComplete (() => {
				isAnimating = false;

				if (OnTransitionComplete != null) OnTransitionComplete();

				this.fadeObjectGroup.alpha = 1;
			});
	}
}
}
