/*
 * Dialog that shows a story text and a description from Enter's first two arguments. It clears
 * either label when its argument is missing, so no text from an earlier opening remains.
 */
using System;
using UnityEngine;

public class StoryDialog : BaseMenu
{
    public UILabel storyLabel;
    public UILabel descLabel;

    public override void Enter(Action callback = null, params object[] o)
    {
        if (o != null && o.Length > 0)
        {
            storyLabel.text = (string)o[0];
        }
        else
        {
            storyLabel.text = string.Empty;
        }

        if (o != null && o.Length > 1)
        {
            descLabel.text = (string)o[1];
        }
        else
        {
            descLabel.text = string.Empty;
        }

        Enter(callback);
    }
}
