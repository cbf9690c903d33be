/*
 * Side menu that lights the temple and "all" markers whenever any of eight notifications is
 * pending: spin, upgrades, almanac, new relic, stash, new slot, daily bonus or free chest. It also
 * routes menu buttons to the UI and application controllers. Subscriptions to the UIController
 * availability events last from OnEnable to OnDisable, so the marker is recomputed on enable to
 * catch changes made while disabled.
 */
using UnityEngine;

public class SidePanel : MonoBehaviour
{
    public GameObject templeMarker;
    public GameObject allMarker;

    void OnEnable()
    {
        UpdateMarker();

        UIController.Instance.onSpinAvailable += UpdateBool;
        UIController.Instance.onUpgradesAvailable += UpdateInt;
        UIController.Instance.onAlmanacAvailable += UpdateInt;
        UIController.Instance.onNewRelicAvailable += UpdateBool;
        UIController.Instance.onStashAvailable += UpdateBool;
        UIController.Instance.onNewSlotAvailable += UpdateBool;
        UIController.Instance.onDailyBonusAvailable += UpdateBool;
        UIController.Instance.onFreeChestAvailable += UpdateBool;

    }

    void OnDisable()
    {
        UIController.Instance.onSpinAvailable -= UpdateBool;
        UIController.Instance.onUpgradesAvailable -= UpdateInt;
        UIController.Instance.onAlmanacAvailable -= UpdateInt;
        UIController.Instance.onNewRelicAvailable -= UpdateBool;
        UIController.Instance.onStashAvailable -= UpdateBool;
        UIController.Instance.onNewSlotAvailable -= UpdateBool;
        UIController.Instance.onDailyBonusAvailable -= UpdateBool;
        UIController.Instance.onFreeChestAvailable -= UpdateBool;
    }

    /// <summary>
    /// Event payloads are ignored. Each change rechecks all the flags, because one notification
    /// turning off does not mean the others are clear.
    /// </summary>
    void UpdateBool(bool status)
    {
        UpdateMarker();
    }

    void UpdateInt(int status)
    {
        UpdateMarker();
    }

    void UpdateMarker()
    {
        var mark = UIController.Instance.isSpinAvailable
            || UIController.Instance.availableUpgrades > 0
            || UIController.Instance.availableAlmanac > 0
            || UIController.Instance.isNewRelicAvailable
            || UIController.Instance.isStashAvailable
            || UIController.Instance.isNewSlotAvailable
            || UIController.Instance.isDailyBonusAvailable
            || UIController.Instance.isFreeChestAvailable;

        // Either marker may be unassigned, so each is set only if present.
        if (templeMarker != null) NGUITools.SetActive(templeMarker, mark);
        if (allMarker != null) NGUITools.SetActive(allMarker, mark);
    }

    public void GoToTemple()
    {
        ApplicationController.Instance.GoToMenu("MenuHub");
    }

    public void ViewAchievements()
    {
    }

    public void ViewLeaderboard()
    {
    }

    public void ViewCredits()
    {
        UIController.Instance.ShowCredits();
    }

    public void ViewOption()
    {
        UIController.Instance.ShowOption();
    }

    public void ViewIntro()
    {
        ApplicationController.Instance.Intro();
    }

    public void Quit()
    {
        // Application.Quit is passed as the confirm action, so the app exits only after the user
        // confirms.
        UIController.Instance.ShowConfirmation(Localization.Get("general.label.Quit"), Localization.Get("dialog.message.AreYouSure"), Application.Quit);
    }
}
