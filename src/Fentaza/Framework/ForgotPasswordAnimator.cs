/*
 * Fades the forgot-password view's CanvasGroup in on open and out on cancel, with DOTween. The
 * inherited isAnimating flag turns away new calls while the cancel fade runs.
 */
using UnityEngine;
using DG.Tweening;

namespace Fentaza.Framework
{
public class ForgotPasswordAnimator : TTViewAnimator
{
	public CanvasGroup fadeObjectGroup;

	public void PlayIntroTransition(System.Action OnTransitionComplete)
	{
		if (isAnimating) return;

		// From() runs the tween from alpha 0 to the current alpha, so this is a fade-in. Input is
		// not blocked while it runs.
		fadeObjectGroup.DOFade(0, 0.13f)
			.From()
			.OnComplete(()=> {
				if (OnTransitionComplete != null) OnTransitionComplete();
			});
	}

	public void PlayCancelTransition(System.Action OnTransitionComplete)
	{
		if (isAnimating) return;
			
		isAnimating = true;

		fadeObjectGroup.DOFade(0, 0.13f)
			.OnComplete (() => {
				isAnimating = false;

				if (OnTransitionComplete != null) OnTransitionComplete();

				// Resets alpha after the callback so the view is opaque the next time it opens.
				this.fadeObjectGroup.alpha = 1;
			});
	}





}
}
