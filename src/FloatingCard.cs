/*
 * Scales a card, and changes the offset on its child offseters, according to where the card sits
 * relative to the range from minPos to maxPos. Its position is the panel's local position plus its
 * own. A flip sound plays whenever the card crosses into or out of the range.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloatingCard : MonoBehaviour 
{
    public Vector3 minPos;
    public Vector3 maxPos;
    public Vector3 minScale;
    public Vector3 maxScale;
    public int offset;
    public AudioClip flipSound;

    Vector3 lastPos;
    Vector3 centerPos;
    float halfMagnitude;
    Vector3 deltaScale;

    Transform cachedTransform;
    UIPanel panel;
    List<UIWidgetOffseter> offseters;

    float lastDot;

	// Use this for initialization
	void Start () 
    {
        centerPos = (minPos + maxPos) * 0.5f;
        // Half the squared length of the range; for example, minPos (0,0,0) and maxPos (200,0,0)
        // give 20000.
        halfMagnitude = (maxPos - minPos).sqrMagnitude * 0.5f;
        deltaScale = maxScale - minScale;

        cachedTransform = transform;
        panel = NGUITools.FindInParents<UIPanel>(gameObject);

        offseters = new List<UIWidgetOffseter>();
        gameObject.GetComponentsInChildren<UIWidgetOffseter>(true, offseters);

        UpdateDisplay(true);
	}
	
	void Update() 
    {
        UpdateDisplay();
	}

    void UpdateDisplay(bool forceUpdate=false)
    {
        Vector3 pos = panel.cachedTransform.localPosition + cachedTransform.localPosition;

        // Nothing is recomputed while the combined position stays the same.
        if (lastPos != pos)
        {
            Vector3 delta1 = minPos - pos;
            Vector3 delta2 = maxPos - pos;

            // The dot product is negative only for points inside the sphere whose diameter runs
            // from minPos to maxPos. For the example range, a position of (50,0,0) gives -50 × 150
            // = -7500.
            float dot = Vector3.Dot(delta1, delta2);

            // forceUpdate, passed on the first call, applies the inside or outside state even
            // without a sign change from lastDot.
            if (dot >= 0.0f && (lastDot < 0.0f || forceUpdate))
            {
                if (flipSound != null)
                {
                    flipSound.PlayOneShot(false);
                }

                foreach (var offseter in offseters)
                {
                    offseter.offset = 0;
                }

                cachedTransform.localScale = minScale;
            }
            else if (dot < 0.0f && (lastDot >= 0.0f || forceUpdate))
            {
                if (flipSound != null)
                {
                    flipSound.PlayOneShot(false);
                }

                foreach (var offseter in offseters)
                {
                    offseter.offset = offset;
                }                
            }

            if (dot < 0.0f)
            {
                Vector3 delta3 = centerPos - pos;
                // At the center the scale is maxScale. At (50,0,0) the squared distance is 2500,
                // so the scale is minScale + deltaScale × 0.875.
                Vector3 newScale = minScale + deltaScale * (1.0f - delta3.sqrMagnitude / halfMagnitude);
                cachedTransform.localScale = newScale;
            }

            lastDot = dot;
        }
        lastPos = pos;
    }
}
