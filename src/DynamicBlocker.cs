using UnityEngine;

/// <summary>
/// A generic NGUI window that can block user's inputs
/// </summary>
public class DynamicBlocker : BaseMenu
{
    /// <summary>
    /// Dim overlay used for tutorials. It leaves a hole around one target, forwards input to it,
    /// and places a hint panel, with an optional portrait and pointer, beside the hole.
    /// </summary>
    public UIWidget mask;
    public UIForwardEvents eventForwarder;

    /// <summary>
    /// The label component. This is optional, if not supplied 'Enter' can not show any text description to the user.
    /// </summary>
    public UILabel label;

    public UISprite panel;

    /// <summary>
    /// The horizontal margin from the screen edges that the UI details stick to.
    /// </summary>
    public float horizontalLimit;

    /// <summary>
    /// The vertical margin from the screen edges that the UI details stick to.
    /// </summary>
    public float verticalLimit;

    /// <summary>
    /// positiveOffset is the gap used on the preferred side of the hole, and negativeOffset the gap
    /// after flipping to the other side.
    /// </summary>
    public float positiveOffset;
    public float negativeOffset;

    /// <summary>
    /// Align UI details (label, sprites etc) which move along with mask to the left or right of mask otherwise below the mask.
    /// </summary>
    public bool alignHorizontal = false;

    public UI2DSprite portrait;
    public Vector2 portraitOffset;

    public Transform pointer;

    Rect hole;
    /// <summary>
    /// Once anchored to the target's widgets, the mask follows the anchors and hole is no longer
    /// applied.
    /// </summary>
    bool isAnchored = false;

    // Use this for initialization
    void Start()
    {
        UpdateHole();
    }

    void Update()
    {
        UpdateHole();
    }

    /// <summary>
    /// Runs every frame so the hole, label and pointer track a moving target.
    /// </summary>
    void UpdateHole()
    {
        // adjust our UIWidget, so that it can block external inputs
        if (!isAnchored && mask != null)
        {
            var holeCenter = (Vector3)hole.center;
            var holeZ = mask.transform.localPosition;
            // Keeps the mask's own depth and takes only X and Y from the hole.
            holeCenter.z = holeZ.z;
            mask.transform.localPosition = holeCenter;
            mask.width = (int)hole.width;
            mask.height = (int)hole.height;
        }

        // adjust our label so that all details are visible to the user
        UpdateLabelPosition();

        // adjust our pointer to keep it out of the mask's way
        if (pointer != null && mask != null)
        {
            var target = mask.cachedTransform.localPosition;
            target.z = pointer.localPosition.z;
            pointer.localPosition = target;
        }
    }

    void UpdateLabelPosition()
    {
        if (alignHorizontal)
        {
            UpdateLabelPositionHorizontal();
        }
        else
        {
            UpdateLabelPositionVertical();
        }
    }

    // called to set label positions so that label are visible to the user
    void UpdateLabelPositionVertical()
    {
        if (label != null && label.cachedGameObject.activeSelf && panel != null && mask != null)
        {
            // Half the screen in UI units, so plus or minus screen is the visible edge around the
            // origin. Requires at least one UIRoot.
            var screen = new Vector2(Screen.width * 0.5f * UIRoot.list[0].pixelSizeAdjustment, Screen.height * 0.5f * UIRoot.list[0].pixelSizeAdjustment);

            var labelPos = label.cachedTransform.localPosition;
            var maskPos = mask.cachedTransform.localPosition;

            // refresh label position
            labelPos.x = maskPos.x;
            // The panel sits above the hole by default, with its bottom offset from the hole's top
            // edge.
            labelPos.y = maskPos.y + mask.height * 0.5f + positiveOffset + panel.height * 0.5f;

            // compute portrait's pos
            if (portrait != null)
            {
                var portraitPos = portrait.cachedTransform.localPosition;
                // The portrait is placed at the panel's left edge, relative to the label.
                portraitPos.x = portraitOffset.x - panel.width * 0.5f;
                portraitPos.y = portraitOffset.y;
                portrait.cachedTransform.localPosition = portraitPos;
            }

            // keep panel inside screen
            float dL = horizontalLimit - screen.x - (labelPos.x - panel.width * 0.5f);
            float dR = screen.x - horizontalLimit - (labelPos.x + panel.width * 0.5f);
            if (portrait != null)
            {
                var portraitLocalPosition = portrait.cachedTransform.localPosition;
                // With a portrait, the left overflow is measured from the portrait's left edge,
                // since it sticks out past the panel.
                dL = horizontalLimit - screen.x - (labelPos.x + portraitLocalPosition.x - portrait.width * 0.5f);
            }
            // A left push wins. A panel wider than the screen is kept on the left.
            if (dL > 0.0f)
            {
                labelPos.x += dL;
            }
            else if (dR < 0.0f)
            {
                labelPos.x += dR;
            }

            // move label up if it goes out of screen (bottom)
            float dB = screen.y - verticalLimit - (labelPos.y + panel.height * 0.5f);
            if (dB < 0.0f)
            {
                labelPos.y = maskPos.y - mask.height * 0.5f - negativeOffset - panel.height * 0.5f;
            }

            if (portrait)
            {
                var portraitLocalPosition = portrait.cachedTransform.localPosition;
                // The portrait is clamped vertically on its own, after the panel's final position
                // is known.
                float dPB = screen.y - verticalLimit - (labelPos.y + portraitLocalPosition.y + portrait.height * 0.5f);
                float dPT = verticalLimit - screen.y - (labelPos.y + portraitLocalPosition.y - portrait.height * 0.5f);
                if (dPB < 0.0f)
                {
                    portraitLocalPosition.y += dPB;
                }
                else if (dPT > 0.0f)
                {
                    portraitLocalPosition.y += dPT;
                }
                portrait.cachedTransform.localPosition = portraitLocalPosition;
            }

            label.cachedTransform.localPosition = labelPos;
        }
    }

    // called to set label positions so that label are visible to the user
    void UpdateLabelPositionHorizontal()
    {
        if (label != null && label.cachedGameObject.activeSelf && panel != null && mask != null)
        {
            var screen = new Vector2(Screen.width * 0.5f * UIRoot.list[0].pixelSizeAdjustment, Screen.height * 0.5f * UIRoot.list[0].pixelSizeAdjustment);

            var labelPos = label.cachedTransform.localPosition;
            var maskPos = mask.cachedTransform.localPosition;
            // refresh label position
            labelPos.x = maskPos.x + mask.width * 0.5f + positiveOffset + panel.width * 0.5f;
            labelPos.y = maskPos.y;

            // compute portrait's pos
            if (portrait != null)
            {
                var portraitPos = portrait.cachedTransform.localPosition;
                portraitPos.x = portraitOffset.x;
                portraitPos.y = portraitOffset.y;
                portrait.cachedTransform.localPosition = portraitPos;
            }

            // keep panel inside screen
            float dR = screen.x - horizontalLimit - (labelPos.x + panel.width * 0.5f);
            // if it's beyond right side of the screen, move it left side
            if (dR < 0.0f)
            {
                // if there's no portrait, move panel to the other side of the mask
                if (portrait == null)
                {
                    labelPos.x = maskPos.x - mask.width * 0.5f - negativeOffset - panel.width * 0.5f;
                }
                else
                {
                    var portraitPos = portrait.cachedTransform.localPosition;
                    // With a portrait, the panel shifts left by the portrait offset and width so
                    // the portrait also clears the hole.
                    labelPos.x = maskPos.x - mask.width * 0.5f - positiveOffset + portraitPos.x - portrait.width * 0.5f;
                }
            }

            float dT = screen.y - verticalLimit - (labelPos.y + panel.height * 0.5f);
            float dB = verticalLimit - screen.y - (labelPos.y - panel.height * 0.5f);
            // The top takes precedence if the panel is taller than the usable height.
            if (dT < 0.0f)
            {
                labelPos.y += dT;
            }
            else if (dB > 0.0f)
            {
                labelPos.y += dB;
            }

            // keep portrait inside screen as well
            if (portrait)
            {
                var portraitLocalPosition = portrait.cachedTransform.localPosition;
                float dPB = screen.y - verticalLimit - (labelPos.y + portraitLocalPosition.y + portrait.height * 0.5f);
                float dPT = verticalLimit - screen.y - (labelPos.y + portraitLocalPosition.y - portrait.height * 0.5f);
                if (dPB < 0.0f)
                {
                    portraitLocalPosition.y += dPB;
                }
                else if (dPT > 0.0f)
                {
                    portraitLocalPosition.y += dPT;
                }
                portrait.cachedTransform.localPosition = portraitLocalPosition;
            }

            label.cachedTransform.localPosition = labelPos;
        }
    }

    /// <summary>
    /// Returns the bottom-left and top-right corners of the scaled bounds around center, converted
    /// to UI coordinates.
    /// </summary>
    Vector3[] GetCorner(Vector3 center, Bounds bounds, Vector3 scale)
    {
        Vector3[] corners = new Vector3[2];
        Vector3 corner1 = center;
        corner1.x += scale.x * bounds.min.x;
        corner1.y += scale.y * bounds.min.y;
        Vector3 corner2 = center;
        corner2.x += scale.x * bounds.max.x;
        corner2.y += scale.y * bounds.max.y;
        corners[0] = UIController.Instance.Normalize(null, corner1, false);
        corners[1] = UIController.Instance.Normalize(null, corner2, false);
        return corners;
    }

    /// <summary>
    /// Opens the mask around the given target so that only the target receives inputs.
    /// </summary>
    /// <remarks>
    /// A target with widgets is followed through anchors; otherwise the bounds of its "sprite" child are used.
    /// </remarks>
    public void SetHole(GameObject target)
    {
        if (eventForwarder != null)
        {
            eventForwarder.target = target;
        }

        if (mask != null)
        {
            var targetTransform = target.transform;

            // Inactive children are included, so hidden widgets also widen the hole.
            UIWidget[] widgets = target.GetComponentsInChildren<UIWidget>(true);
            if (widgets != null && widgets.Length > 0)
            {
                // update 4 sides
                mask.leftAnchor.relative = 0.0f;
                mask.leftAnchor.absolute = 0;
                mask.rightAnchor.relative = 1.0f;
                mask.rightAnchor.absolute = 0;
                mask.bottomAnchor.relative = 0.0f;
                mask.bottomAnchor.absolute = 0;
                mask.topAnchor.relative = 1.0f;
                mask.topAnchor.absolute = 0;

                // get extreme of widgets
                Vector3[] extremes = new Vector3[4] { widgets[0].cachedTransform.position, 
                                                      widgets[0].cachedTransform.position, 
                                                      widgets[0].cachedTransform.position, 
                                                      widgets[0].cachedTransform.position };
                foreach (var widget in widgets)
                {
                    // GetSides returns left, top, right, bottom in that order, which is why index
                    // 1 is top and index 3 is bottom.
                    var sides = widget.GetSides(null);
                    // left
                    if (sides[0].x <= extremes[0].x)
                    {
                        mask.leftAnchor.target = widget.cachedTransform;
                        extremes[0].x = sides[0].x;
                    }
                    // right
                    if (sides[2].x >= extremes[2].x)
                    {
                        mask.rightAnchor.target = widget.cachedTransform;
                        extremes[2].x = sides[2].x;
                    }
                    // bottom
                    if (sides[3].y <= extremes[3].y)
                    {
                        mask.bottomAnchor.target = widget.cachedTransform;
                        extremes[3].y = sides[3].y;
                    }
                    // top
                    if (sides[1].y >= extremes[1].y)
                    {
                        mask.topAnchor.target = widget.cachedTransform;
                        extremes[1].y = sides[1].y;
                    }
                }
                // Re-anchored every frame, so the hole follows a moving or resizing target.
                mask.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
                mask.ResetAndUpdateAnchors();
                isAnchored = true;
            }
            else
            {
                isAnchored = false;
                mask.leftAnchor.target = null;
                mask.rightAnchor.target = null;
                mask.bottomAnchor.target = null;
                mask.topAnchor.target = null;

                // compute new top-left position & scale of our mask
                Vector3 targetCenter = targetTransform.position;
                Vector3 targetScale = targetTransform.localScale;
                // Requires a child named "sprite". Without it, holder is null and this throws.
                Transform holder = targetTransform.Find("sprite");

                SpriteRenderer targetSprite = holder.GetComponentInChildren<SpriteRenderer>();
                if (targetSprite != null)
                {
                    Vector3[] corners = GetCorner(targetCenter, targetSprite.sprite.bounds, targetScale);
                    hole = new Rect();
                    // A negative scale mirrors the sprite and swaps the corners, so the smaller
                    // coordinate is taken to keep width positive.
                    if (targetScale.x < 0.0f)
                    {
                        hole.x = corners[1].x;
                        hole.width = corners[0].x - corners[1].x;
                    }
                    else
                    {
                        hole.x = corners[0].x;
                        hole.width = corners[1].x - corners[0].x;
                    }
                    if (targetScale.y < 0.0f)
                    {
                        hole.y = corners[1].y;
                        hole.height = corners[0].y - corners[1].y;
                    }
                    else
                    {
                        hole.y = corners[0].y;
                        hole.height = corners[1].y - corners[0].y;
                    }
                }
            }
        }
    }

    // Shows the label with the given text, or hides it when the text is empty.
    public void SetText(string text)
    {
        // Null and "" both hide the label.
        if (text != null && !text.Equals(string.Empty))
        {
            NGUITools.SetActive(label.cachedGameObject, true);
            UpdateLabelPosition();   // update label position as soon as the label is shown
        }
        else
        {
            NGUITools.SetActive(label.cachedGameObject, false);
        }
        label.text = text;
    }

    /// <summary>
    /// Arguments are an optional target GameObject and optional hint text. The text is ignored when
    /// there is no label.
    /// </summary>
    public override void Enter(System.Action callback = null, params object[] o)
    {
        if (o != null && o.Length > 0)
        {
            SetHole((GameObject)o[0]);
        }

        if (o != null && o.Length > 1 && label != null)
        {
            SetText((string)o[1]);
        }
        base.Enter(callback);
    }

}
