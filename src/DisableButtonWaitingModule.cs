/*
 * Each frame, keeps every UIButton on this object disabled (or enabled, when invert is set) while
 * any listed tutorial module is unfinished, then applies the opposite state once all are done.
 */
using UnityEngine;

public class DisableButtonWaitingModule : MonoBehaviour
{
    public TutorialModule[] modulesToWait;
    public bool invert;

    void Update()
    {
        CheckModules();
    }

    void SetButtonState(bool value)
    {
        var buttons = GetComponents<UIButton>();

        foreach (var button in buttons)
        {
            button.isEnabled = value;
            if(value)
                button.SetState(UIButtonColor.State.Normal, true);
            else
                button.SetState(UIButtonColor.State.Disabled, true);
        }
    }

    void CheckModules()
    {
        foreach (TutorialModule module in modulesToWait)
        {
            if (!module.IsDone)
            {
                SetButtonState(invert);
                return;
            }
        }

        SetButtonState(!invert);
        // Removing the component stops Update, so the final state is applied once and never
        // revisited.
        Destroy(this);
    }
}
