/*
 * Plays the social-login view's entrance. The transform scales from 1.5x down to its own scale
 * while the whole CanvasGroup fades in from 0, and input is blocked through isAnimating until both
 * finish after 0.2 s.
 */
using UnityEngine;
using DG.Tweening;

namespace Fentaza.Framework
{
public class LoginSocialAnimator : TTViewAnimator
{
	public void PlayIntroTransition(System.Action OnTransitionComplete)
	{
		if (isAnimating) return;
			
		isAnimating = true;

		Sequence mySequence = DOTween.Sequence();

		mySequence.Append(myTransform.DOScale(Vector3.one * 1.5f, 0.2f).From())
			.Join(canvasGroup.DOFade(0, mySequence.Duration()).From())
			.OnComplete (() => {
				isAnimating = false;

				if (OnTransitionComplete != null) OnTransitionComplete();
			});
	}

}
}
