/*
 * Dialog that offers to speed up the given character with gems or by watching a video; both paths
 * pass Close to CharacterManager as the completion callback.
 */
using System;
using Fentaza.Framework;
using UnityEngine;

public class SpeedUpDialog : BaseMenu
{
    public UILabel price;
    public TutorialModule module;
    PlayerCharacter activeChar;

    private Action closeCallback;

    /// <summary>
    /// Holds a single listener; a later call replaces the earlier one.
    /// </summary>
    public override void AddListener(Action callback)
    {
        closeCallback = callback;
    }

    public override void Enter(Action callback = null, params object[] o)
    {
        activeChar = (PlayerCharacter)o[0];
        UpdateLabel();

        Enter(callback);
    }

    public override void Close()
    {
        if (closeCallback != null)
        {
            closeCallback();
            // Cleared after firing, so the listener runs at most once even if Close is called
            // again.
            closeCallback = null;
        }

        base.Close();
    }

    public void SpeedUpByCoin()
    {
        // True only while the module has started and is not yet finished.
        bool tutorial = module != null && module.isStarted && !module.IsDone;

        CharacterManager.SpeedUpByGem(activeChar, Close, tutorial);
    }

    public void SpeedUpByVideo()
    {
        CharacterManager.SpeedUpByAds(activeChar, Close);
    }

    void UpdateLabel()
    {
        price.text = 10.ToString();
    }
}
