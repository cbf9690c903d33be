/*
 * Fills the daily reward row with item icons and amounts, then asks the backend which day it is
 * and whether that day is claimed. The backend's answer, passed to UpdateStatus, sets each day's
 * button, glow and check mark. Claim confirms with the backend first. GiveRewards then grants that
 * day's reward, records analytics and refreshes the row.
 */
using UnityEngine;
using Soomla.Highway;

public class DailyBonus : MonoBehaviour
{
    public UISprite[] sprites;
    public UI2DSprite[] sprites2d;
    public UILabel[] labels;
    public UIButton[] buttons;
    public GameObject[] glows;
    public GameObject[] rewardChecks;

    IBackendService _backend;

    int currentDay;
    bool isClaimed;

    // Use this for initialization
    void Start()
    {
        _backend = ApplicationController.Instance.GetBackendService();

        UpdateContent();
    }

    void UpdateContent()
    {
        var rewards = RewardManager.DailyRewards.Rewards;
        
        // With no rewards configured, the row is left untouched and the backend is never queried.
        if (rewards == null || rewards.Count == 0)
            return;

        for (int i = 0; i < sprites.Length; i++)
        {
            // Each slot i shows reward i, which is cast to a virtual item reward to find the store
            // item it grants.
            var reward = (Soomla.VirtualItemReward)rewards[i];
            var item = Store.Get(reward.AssociatedItemId);
            var icon = item.GetIcon();

            // assume only one at a time
            if (icon.iconSprite == null)
            {
                NGUITools.SetActive(sprites[i].gameObject, true);
                sprites[i].spriteName = icon.iconString;
            }
            else
            {
                NGUITools.SetActive(sprites2d[i].gameObject, true);
                sprites2d[i].sprite2D = icon.iconSprite;
            }

            NGUITools.SetActive(glows[i], false);
            NGUITools.SetActive(rewardChecks[i], false);

            labels[i].text = reward.Amount.ToString();
        }

        // The loading indicator stays up until the backend calls UpdateStatus back, which hides
        // it.
        UIController.Instance.ShowLoadingSimple();
        _backend.CheckDailyRewards(UpdateStatus);
    }

    void UpdateStatus(int currentDay, bool isClaimed)
    {
        // update buttons
        for (int i = 0; i < sprites.Length; i++)
        {
            // currentDay is 1-based. For example, day 3 unclaimed checks slots 0 and 1, enables
            // and lights slot 2, and disables the later slots.
            if (i < currentDay - 1)
            {
                buttons[i].isEnabled = false;
                NGUITools.SetActive(glows[i], false);
                NGUITools.SetActive(rewardChecks[i], true);
            }
            else if (i == currentDay - 1)
            {
                buttons[i].isEnabled = !isClaimed;
                NGUITools.SetActive(glows[i], !isClaimed);
                NGUITools.SetActive(rewardChecks[i], isClaimed);
            }
            else
            {
                buttons[i].isEnabled = false;
                NGUITools.SetActive(glows[i], false);
                NGUITools.SetActive(rewardChecks[i], false);
            }
        }

        this.currentDay = currentDay;
        this.isClaimed = isClaimed;
        UIController.Instance.HideLoadingSimple();
    }

    void GiveRewards()
    {
        // grant reward
        var reward = RewardManager.DailyRewards;
        // Forces the reward for today's slot so Give grants that day's item and not whatever comes
        // next in the reward sequence.
        reward.ForceNextRewardToGive(reward.Rewards[currentDay - 1]);
        reward.Give();

        // analytics
        WelleFen.RecordCustom(
            AnalyticsEvent.reward_daily,
            new AnalyticsParam[] {
                AnalyticsParam.reward_daily_day
            },
            new object[] {
                currentDay
            }
        );

        UIController.Instance.HideLoadingSimple();

        // Marks today as claimed locally so the button disables and the check mark shows.
        UpdateStatus(currentDay, true);

        UIController.Instance.CheckAvailableDailyBonus();
    }

    public void Claim()
    {
        // Already-claimed days do nothing, which prevents a second confirm request.
        if (!isClaimed)
        {
            UIController.Instance.ShowLoadingSimple();
            _backend.ConfirmDailyRewards(GiveRewards);
        }
    }
}
