/*
 * Every frame, disables the UIButtons on this object until the first-run tutorial is done and
 * while any of three other tutorial modules has started, and enables them otherwise.
 */
using UnityEngine;

public class PauseButtonDisabler : MonoBehaviour
{
    public TutorialModule firstRunModule;
    public TutorialModule howToModule;
    public TutorialModule touchModule;
    public TutorialModule buttonModule;

    void Update()
    {
        if (!firstRunModule.IsDone)
        {
            SetButtonState(false);
            return;
        }

        if (howToModule.isStarted || touchModule.isStarted || buttonModule.isStarted)
        {
            SetButtonState(false);
            return;
        }

        SetButtonState(true);
    }

    void SetButtonState(bool value)
    {
        var buttons = GetComponents<UIButton>();

        foreach (UIButton button in buttons)
        {
            button.isEnabled = value;
            // Only the disabled state is forced here; enabling only sets isEnabled and does not
            // set a visual state.
            if (!value)
                button.SetState(UIButtonColor.State.Disabled, true);
        }
    }
}
