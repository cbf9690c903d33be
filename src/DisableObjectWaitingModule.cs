using UnityEngine;

/// <summary>
/// Same rule as DisableButtonWaitingModule, but it toggles the whole object. The parent UIGrid is
/// repositioned so the layout closes any gap.
/// </summary>
public class DisableObjectWaitingModule : MonoBehaviour
{
    public TutorialModule[] modulesToWait;
    public bool invert;

    UIGrid grid;

    void Start()
    {
        grid = GetComponentInParent<UIGrid>();
    }

    void Update()
    {
        CheckModules();
    }

    void CheckModules()
    {
        foreach (TutorialModule module in modulesToWait)
        {
            if (!module.IsDone)
            {
                NGUITools.SetActive(gameObject, invert);
                if (grid != null) grid.Reposition();
                return;
            }
        }

        NGUITools.SetActive(gameObject, !invert);
        if (grid != null) grid.Reposition();
        // Once all modules are done, the final state is applied a single time and the component
        // removes itself.
        Destroy(this);
    }
}
