/*
 * Raises OnTrigger once when the content's anchored y reaches or drops below refreshPosition,
 * checking in every LateUpdate.
 */
using UnityEngine;

namespace Fentaza.Framework
{
    public class ScrollPositionRefreshTrigger : MonoBehaviour
    {
        public RectTransform contentTransform;
        public float refreshPosition;

        private bool isEventSent;

        public event System.Action OnTrigger;

        void LateUpdate()
        {
            if (contentTransform.anchoredPosition.y <= refreshPosition)
            {
                if (!isEventSent)
                {
                    if (OnTrigger != null)
                    {
                        OnTrigger();
                    }

                    isEventSent = true;
                }
            }
            else
            {
                // Re-arms only once the content moves back above the threshold, so resting at or
                // below it fires a single event, not one per frame.
                isEventSent = false;
            }
        }
    }
}
