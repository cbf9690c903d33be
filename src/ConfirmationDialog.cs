/*
 * A yes/no dialog whose title, message and optional callbacks come from the Enter arguments. The
 * dialog closes through Exit before the chosen callback runs. The back button counts as No.
 */
using System;
using UnityEngine;

public class ConfirmationDialog : BaseMenu
{
    public UILabel title;
    public UILabel message;

    protected System.Action yesCallback;
    protected System.Action noCallback;

    public override void RespondToBackButton()
    {
        No();
    }

    public override void Enter(System.Action callback = null, params object[] o)
    {
        // Expects o[0] as the title and o[1] as the message; o[2] and o[3], when present, are the
        // Yes and No actions.
        title.text = (string)o[0];
        message.text = (string)o[1];        
        if (o.Length >= 3)
        {
            yesCallback = (System.Action)o[2];
        }
        if (o.Length >= 4)
        {
            noCallback = (System.Action)o[3];
        }        
        base.Enter(callback);
    }

    public void Yes()
    {
        // Exits first so a callback that opens another menu runs after this one has closed.
        base.Exit();

        if (yesCallback != null)
            yesCallback();
    }

    public void No()
    {
        base.Exit();

        if (noCallback != null)
            noCallback();
    }
}
