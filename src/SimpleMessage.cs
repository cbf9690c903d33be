/*
 * Message dialog whose label shows the string passed as Enter's first argument.
 */
using System;
using UnityEngine;

public class SimpleMessage : BaseMenu
{
   public UILabel label;

    public override void Enter(Action callback = null, params object[] o)
    {
        label.text = (string)o[0];

        Enter(callback);
    }
}
