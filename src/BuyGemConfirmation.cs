/*
 * Confirmation dialog for gem purchases. It fills the title, message, coin and gem labels from the
 * first four arguments, takes optional yes and no callbacks from the fifth and sixth, then opens
 * the dialog. At least four string arguments are required.
 */
using System;
using UnityEngine;

public class BuyGemConfirmation : ConfirmationDialog
{
    public UILabel coin;
    public UILabel gem;

    public override void Enter(Action callback = null, params object[] o)
    {
        title.text = (string)o[0];
        message.text = (string)o[1];
        coin.text = (string)o[2];
        gem.text = (string)o[3];
        if (o.Length > 4) yesCallback = (Action)o[4];
        if (o.Length > 5) noCallback = (Action)o[5];

        Enter(callback);
    }
}
