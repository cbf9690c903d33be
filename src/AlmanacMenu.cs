/*
 * Almanac menu that shows two notice markers: one for claimable bestiary rewards and one for new
 * relics. When it loads, it reads the current state from UIController and subscribes to its change
 * events so the markers stay current. It unsubscribes on disable. The back button returns to the
 * menu hub.
 */
using System.Collections;
using UnityEngine;

public class AlmanacMenu : BaseMenu
{

    public GameObject bestiaryMarker;
    public GameObject newRelicMarker;

    protected override IEnumerator LoadMenu()
    {
        UpdateBestiaryMarker(UIController.Instance.availableAlmanac);
        UpdateNewRelicMarker(UIController.Instance.isNewRelicAvailable);

        // Subscription happens on every load, so the matching removal in OnDisable is what keeps
        // handlers from piling up across repeated openings.
        UIController.Instance.onAlmanacAvailable += UpdateBestiaryMarker;
        UIController.Instance.onNewRelicAvailable += UpdateNewRelicMarker;

        yield return StartCoroutine(base.LoadMenu());
    }

    protected override void OnDisable()
    {
        UIController.Instance.onAlmanacAvailable -= UpdateBestiaryMarker;
        UIController.Instance.onNewRelicAvailable -= UpdateNewRelicMarker;

        base.OnDisable();
    }
    
    public override void RespondToBackButton()
    {
        ApplicationController.Instance.GoToMenu("MenuHub");
    }

    private void UpdateBestiaryMarker(int availableAlmanac)
    {
        if(bestiaryMarker != null)
        {
            // The marker shows only for a positive count; zero or negative hides it.
            NGUITools.SetActive(bestiaryMarker, availableAlmanac > 0);
        }
    }

    private void UpdateNewRelicMarker(bool isNewRelicAvailable)
    {
        if (newRelicMarker != null)
        {
            NGUITools.SetActive(newRelicMarker, isNewRelicAvailable);
        }
    }
}    
