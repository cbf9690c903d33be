/*
 * Resizes this RectTransform's height to fit its children, assuming that every child is as tall as
 * the first one was when Awake ran.
 */
using UnityEngine;

namespace Fentaza.Framework
{
	public class UIVerticalScrollContentResizer : MonoBehaviour
	{
		private RectTransform myRectTransform;
		private int itemCount;
		private int _lastItemCount;
		private float controlHeight;

		void Awake ()
		{
			myRectTransform = GetComponent<RectTransform> ();

			if (this.transform.childCount > 0) {
				controlHeight = transform.GetChild (0).GetComponent<RectTransform> ().rect.size.y;
				myRectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, controlHeight);
			}

		}

		public void Update ()
		{
			// One child is excluded from the count. For example, with 5 children 30 units tall,
			// the height becomes 4 × 30 = 120.
			itemCount = transform.childCount - 1;
			float height = itemCount * controlHeight;

			// Resizes only when the count changes. With one child the count is 0, which equals the
			// initial _lastItemCount, so the height Awake set is kept.
			if (_lastItemCount != itemCount) {
				myRectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, height);
				_lastItemCount = itemCount;
			}
		}
	}
}
