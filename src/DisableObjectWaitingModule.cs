/*
 * Shows or hides this object depending on whether the listed tutorial modules are finished, and
 * repositions a parent UIGrid after each change so its siblings close or open the gap. While any
 * module is unfinished the object takes the invert state. Once all modules are done it takes the
 * opposite state and the component removes itself.
 */
using System.Collections;
using UnityEngine;

public class DisableObjectWaitingModule : MonoBehaviour
{
    public TutorialModule[] modulesToWait;
    public bool invert;

    UIGrid grid;
    /// <summary>
    /// Set once, so each component starts at most one WaitForModules coroutine.
    /// </summary>
    bool waiting;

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
                // A hidden object gets no Update, so the shared Coroutiner waits for the modules.
                if (!invert && !waiting)
                {
                    waiting = true;
                    Coroutiner.StartCoroutineDelegate(WaitForModules());
                }
                return;
            }
        }

        NGUITools.SetActive(gameObject, !invert);
        if (grid != null) grid.Reposition();
        Destroy(this);
    }

    IEnumerator WaitForModules()
    {
        bool done = false;
        while (!done)
        {
            yield return null;
            // The coroutine runs on the shared Coroutiner rather than on this component, so it
            // must stop by itself once this component has been destroyed.
            if (this == null) yield break;
            done = true;
            foreach (TutorialModule module in modulesToWait)
                if (!module.IsDone) done = false;
        }
        CheckModules();
    }
}
