/*
 * Holds a UIWidget's depth at baseDepth plus offset, and reapplies it in LateUpdate if anything
 * else changes it. Apply walks a hierarchy and adds one offseter to each widget it finds,
 * returning them all so a caller can set offset on each.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWidgetOffseter : MonoBehaviour
{
    public UIWidget target;
    public int baseDepth;
    public int offset { get; set; }

    void Start()
    {
        if (target == null)
        {
            target = GetComponent<UIWidget>();
            // baseDepth is read here only when the target was found here; an inspector-set target
            // keeps its serialized baseDepth.
            baseDepth = target.depth;
        }
    }

    void LateUpdate()
    {
        if (target.depth != baseDepth + offset)
        {
            target.depth = baseDepth + offset;
        }
    }

    /// <summary>
    /// Depth-first, parent before children; objects without a UIWidget add nothing, but their
    /// children are still visited.
    /// </summary>
    public static List<UIWidgetOffseter> Apply(GameObject o)
    {
        List<UIWidgetOffseter> newOffseters = new List<UIWidgetOffseter>();

        var widget = o.GetComponent<UIWidget>();
        if (widget != null)
        {
            var offseter = o.AddComponent<UIWidgetOffseter>();
            offseter.target = widget;
            offseter.baseDepth = widget.depth;
            newOffseters.Add(offseter);
        }

        var tr = o.transform;
        for (int i = 0; i < tr.childCount; i++)
        {
            var child = tr.GetChild(i);
            foreach(var offseter in Apply(child.gameObject))
            {
                newOffseters.Add(offseter);
            }
        }

        return newOffseters;
    }
}
