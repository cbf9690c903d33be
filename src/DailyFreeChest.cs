/*
 * Shows either a claim button for the free chest or a countdown with a progress bar, depending on
 * RewardManager. The remaining time is read once in UpdateInfo and handed to the CountDownLabel,
 * which counts it down on its own. Claim tells RewardManager and then refreshes the display.
 */
using UnityEngine;

public class DailyFreeChest : MonoBehaviour
{
    public GameObject label;
    public CountDownLabel cdLabel;
    public UISlider progressBar;
    public GameObject claimBtn;

    float duration;

    // Use this for initialization
    void Start()
    {
        UpdateInfo();
    }

    // Update is called once per frame
    void Update()
    {
        // Fills the bar over one day; 6 hours remaining (21600 s) gives 0.75. It reads the
        // duration captured in UpdateInfo, so the bar holds that value until UpdateInfo runs
        // again.
        progressBar.value = 1.0f - (duration / 86400f);
    }

    void UpdateInfo()
    {
        if (RewardManager.CanClaimFreeChest())
        {
            NGUITools.SetActive(label, false);
            NGUITools.SetActive(cdLabel.gameObject, false);
            NGUITools.SetActive(progressBar.gameObject, false);
            NGUITools.SetActive(claimBtn, true);
        }
        else
        {
            NGUITools.SetActive(label, true);
            NGUITools.SetActive(cdLabel.gameObject, true);
            NGUITools.SetActive(progressBar.gameObject, true);
            NGUITools.SetActive(claimBtn, false);

            // The same remaining seconds seed both this bar and the countdown label.
            duration = (float)RewardManager.GetFreeChestRemaining().TotalSeconds;
            cdLabel.duration = duration;
        }
    }

    public void Claim()
    {
        RewardManager.ClaimFreeChest();
        UpdateInfo();

        // Lets the UI controller recheck whether a free chest is still available after the claim.
        UIController.Instance.CheckAvailableFreeChest();
    }
}
