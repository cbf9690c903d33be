/*
 * Base class for the view animators. It caches this object's Transform, its CanvasGroup, and the
 * parent's CanvasGroup on first access, and ties an isAnimating flag to whether the group accepts
 * input.
 */
using UnityEngine;
using DG.Tweening;

namespace Fentaza.Framework
{
/// <summary>
/// Guarantees the CanvasGroup that the canvasGroup getter looks up is present.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public abstract class TTViewAnimator : MonoBehaviour 
{
	private Transform _myT;
	protected Transform myTransform
	{
		get { 
			if (_myT == null) _myT = transform; 
			return _myT;
		}
		set{ _myT = value; }
	}

	private CanvasGroup _cg;
	protected CanvasGroup canvasGroup
	{
		get { 
			if (_cg == null) _cg = GetComponent<CanvasGroup>();
			return _cg;
		}
		set{ _cg = value; }
	}
		
	private CanvasGroup _parentCG;
	protected CanvasGroup parentCanvasGroup
	{
		get { 
			// Requires the object to have a parent; the parent's CanvasGroup is looked up once and
			// cached.
			if (_parentCG == null) _parentCG = myTransform.parent.GetComponent<CanvasGroup>();
			return _parentCG;
		}
		set{ _parentCG = value; }
	}

	private bool _isAnimating = false;
	public bool isAnimating 
	{ 
		get { return _isAnimating; } 
		protected set { 
			_isAnimating = value;

			// Setting isAnimating to true makes the whole group non-interactable until it is set
			// back to false.
			canvasGroup.interactable = !value;
		}}

}
}
