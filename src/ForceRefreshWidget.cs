/*
 * Marks the required UIWidget as changed every frame, in edit mode as well as in play, so NGUI
 * redraws it.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(UIWidget))]
public class ForceRefreshWidget : MonoBehaviour
{
    UIWidget _widget;

    // Use this for initialization
    void Start()
    {
        _widget = GetComponent<UIWidget>();
    }

    void Update()
    {
        _widget.MarkAsChanged();
    }
}
