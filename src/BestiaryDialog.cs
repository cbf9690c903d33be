/*
 * Bestiary screen that lists every zombie skin as a toggle button and shows details for the
 * selected one. Loading fetches the sorted almanac rewards and all skins asynchronously from
 * ZombieManager. It then creates or reuses one button per skin and picks the first enabled button
 * if nothing is selected yet. Selecting a skin fills the info panel with its animation,
 * description and kill progress or claim button. Claiming a reward rebuilds both panels in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DaikonForge.Tween;

public class BestiaryDialog : BaseMenu
{
    public UIGrid grid;
    public GameObject template;

    public Transform zombieDisplay;
    public UILabel zombieName;

    public Transform zombieTransform;
    public Animator zombieAnimator;
    public SpriteRenderer zombieExt;
    public SpriteRenderer[] additionalSprites;

    public UIGrid displayGrid;
    public GameObject descBtn;

    public UISlider killBar;
    public UILabel killCount;

    public GameObject claimBtn;
    public UILabel claimAmount;

    public Transform zombieDetail;
    public UILabel desc;

    public float switchDuration;

    public GameObject loading;

    private Transform gridTransform;

    /// <summary>
    /// Buttons keyed by skin id; they are kept across refreshes so each skin gets exactly one
    /// button.
    /// </summary>
    private Dictionary<int, UIToggle> btnMap;
    /// <summary>
    /// Reverse lookup from a button to its skin, used by Select.
    /// </summary>
    private Dictionary<UIToggle, ZombieSkin> skinMap;
    /// <summary>
    /// Almanac rewards keyed by skin id, replaced on each selection-panel refresh.
    /// </summary>
    private Dictionary<int, AlmanacReward> rewards;

    /// <summary>
    /// Stays null until a button is selected; the info panel then shows a blank state.
    /// </summary>
    ZombieSkin selectedSkin;

    private void Awake()
    {
        gridTransform = grid.transform;
        btnMap = new Dictionary<int, UIToggle>();
        skinMap = new Dictionary<UIToggle, ZombieSkin>();
    }

    protected override IEnumerator LoadMenu()
    {
        UpdateSelectionPanel();

        yield return StartCoroutine(base.LoadMenu());
    }

    public override void RespondToBackButton()
    {
        ApplicationController.Instance.GoToMenu("Almanac");
    }

    /// <summary>
    /// Reuses the existing button for a known skin id, or spawns one from the template under the
    /// grid and records it in both maps.
    /// </summary>
    private IEnumerator CreateSelectButton(ZombieSkin skin)
    {
        UIToggle btn;
        Transform btnTransform;

        if (btnMap.ContainsKey(skin.id))
        {
            btn = btnMap[skin.id];
            btnTransform = btn.transform;
        }
        else
        {
            var go = template.Spawn(gridTransform.position);
            btn = go.GetComponent<UIToggle>();

            btnTransform = btn.transform;
            btnTransform.parent = gridTransform;
            btnTransform.localScale = new Vector3(1f, 1f, 1f);
            // The button is named by its id padded to five digits, so id 42 becomes "00042".
            btn.name = skin.id.ToString("00000");
            NGUITools.SetActive(btn.gameObject, true);

            btnMap.Add(skin.id, btn);
            skinMap.Add(btn, skin);
        }

        grid.Reposition();

        // Waits a frame after repositioning, then sets the button's look from the skin's unlock
        // state.
        yield return null;

        if (PlayerDataManager.Instance.IsZombieUnlocked(skin.id))
        {
            var sprites = btnTransform.GetComponentsInChildren<UI2DSprite>();
            foreach (var s in sprites)
            {
                s.sprite2D = skin.icon;
            }
            NGUITools.SetActive(btnTransform.Find("Mystery").gameObject, false);

            // The marker shows only when this skin has a reward entry with unlockStatus set.
            if (rewards.ContainsKey(skin.id))
            {
                var ar = rewards[skin.id];
                if (ar.unlockStatus)
                {
                    NGUITools.SetActive(btnTransform.Find("Marker").gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(btnTransform.Find("Marker").gameObject, false);
                }
            }
            else
            {
                NGUITools.SetActive(btnTransform.Find("Marker").gameObject, false);
            }

            btnTransform.GetComponent<UIToggle>().enabled = true;
            btnTransform.GetComponent<UIButton>().enabled = true;
        }
        else
        {
            var sprites = btnTransform.GetComponentsInChildren<UI2DSprite>();
            foreach (var s in sprites)
            {
                s.sprite2D = null;
            }
            NGUITools.SetActive(btnTransform.Find("Mystery").gameObject, true);
            NGUITools.SetActive(btnTransform.Find("Marker").gameObject, false);

            // Locked skins get their toggle and button disabled, so they cannot be picked; the
            // default selection below also skips them, because it checks enabled.
            btnTransform.GetComponent<UIToggle>().enabled = false;
            btnTransform.GetComponent<UIButton>().enabled = false;
        }
    }

    private IEnumerator UpdateSelectionPanelCo()
    {
        NGUITools.SetActive(loading, true);

        yield return ZombieManager.GetSortedAlmanacRewardsAsync();
        rewards = (Dictionary<int, AlmanacReward>)ZombieManager.asyncResult;

        // Autosave is off while the buttons are built, and a single save is made once every skin
        // has been processed.
        PlayerDataManager.Instance.autoSave = false;

        yield return ZombieManager.GetAllSkinAsync();
        var skinsMap = (Dictionary<int, List<ZombieSkin>>)ZombieManager.asyncResult;

        foreach (var skins in skinsMap.Values)
        {
            foreach (var skin in skins)
            {
                // Buttons are built one at a time, each taking at least one frame, so the loading
                // indicator stays up until the whole list is done.
                yield return StartCoroutine(CreateSelectButton(skin));
            }
        }
        PlayerDataManager.Instance.autoSave = true;
        PlayerDataManager.Instance.SavePlayerData();

        yield return null;

        NGUITools.SetActive(loading, false);

        // Only the first refresh selects a button by default; later refreshes keep the current
        // selection.
        if (selectedSkin == null)
        {
            foreach (var btn in btnMap.Values)
            {
                if (btn.enabled)
                {
                    Select(btn);
                    break;
                }
            }
        }
    }

    private void UpdateSelectionPanel()
    {
        StartCoroutine(UpdateSelectionPanelCo());
    }

    /// <summary>
    /// Rebuilds the info panel for selectedSkin after a one-frame wait, then switches back to the
    /// display view.
    /// </summary>
    private IEnumerator UpdateInfoPanelCo()
    {
        NGUITools.SetActive(loading, true);

        yield return null;

        AlmanacReward reward = null;

        if (selectedSkin == null)
        {
            zombieName.text = null;

            zombieAnimator.runtimeAnimatorController = null;
            zombieExt.sprite = null;
            for (int i = 0; i < additionalSprites.Length; i++)
            {
                additionalSprites[i].sprite = null;
            }

            NGUITools.SetActive(descBtn, false);

            NGUITools.SetActive(killBar.gameObject, false);
            NGUITools.SetActive(claimBtn, false);

            desc.text = null;
        }
        else
        {
            zombieName.text = selectedSkin.name;

            // Animation
            zombieTransform.localPosition = selectedSkin.position;
            zombieTransform.localScale = new Vector3(selectedSkin.scale, selectedSkin.scale, 1f);
            zombieAnimator.runtimeAnimatorController = null;
            zombieAnimator.runtimeAnimatorController = selectedSkin.animator;
            zombieExt.sprite = null;
            for (int i = 0; i < additionalSprites.Length; i++)
            {
                additionalSprites[i].sprite = null;
            }


            NGUITools.SetActive(descBtn, true);

            // Progress & Reward
            rewards.TryGetValue(selectedSkin.id, out reward);
            if (reward == null)
            {
                NGUITools.SetActive(killBar.gameObject, false);
                NGUITools.SetActive(claimBtn, false);
            }
            else if (reward.unlockStatus)
            {
                NGUITools.SetActive(killBar.gameObject, false);
                NGUITools.SetActive(claimBtn, true);

                claimAmount.text = reward.reward.ToString("#,0");
            }
            else
            {
                NGUITools.SetActive(killBar.gameObject, true);
                NGUITools.SetActive(claimBtn, false);

                killBar.value = reward.progress / reward.goal;
                // For a progress of 30 and a goal of 100, the label reads "30/100".
                killCount.text = reward.progress.ToString("#,0") + "/" + reward.goal.ToString("#,0");
            }

            desc.text = selectedSkin.desc;
        }

        displayGrid.Reposition();
        displayGrid.repositionNow = true;

        // A new selection always ends on the display view, even if the description view was open.
        ChangeToView();

        NGUITools.SetActive(loading, false);
    }

    private void UpdateInfoPanel()
    {
        StartCoroutine(UpdateInfoPanelCo());
    }

    /// <summary>
    /// Runs the panels in sequence, so the info panel reads the rewards dictionary the selection
    /// refresh just reloaded.
    /// </summary>
    private IEnumerator UpdateAllCo()
    {
        yield return StartCoroutine(UpdateSelectionPanelCo());
        yield return StartCoroutine(UpdateInfoPanelCo());
    }

    private void UpdateAll()
    {
        StartCoroutine(UpdateAllCo());
    }

    /// <summary>
    /// Flips between two views by squashing the from view's x scale to 0 and expanding the to
    /// view's from 0. Each half takes half of switchDuration, so 0.4 gives 0.2 s apiece. The from
    /// view is deactivated when its tween completes, and the to view is activated when its tween
    /// starts.
    /// </summary>
    private void Switch(Transform from, Transform to)
    {
        TweenGroup.Obtain()
            .AppendTween(
                from.TweenScale()
                    .SetStartValue(Vector3.one)
                    .SetEndValue(new Vector3(0, 1, 1))
                    .SetDuration(switchDuration * 0.5f)
                    .SetEasing(TweenEasingFunctions.EaseInQuad)
                    .SetAutoCleanup(true)
                    .OnCompleted((sender) => 
                    {
                        NGUITools.SetActive(from.gameObject, false);
                    })
            )
            .AppendTween(
                to.TweenScale()
                    .SetStartValue(new Vector3(0, 1, 1))
                    .SetEndValue(Vector3.one)
                    .SetDuration(switchDuration * 0.5f)
                    .SetEasing(TweenEasingFunctions.EaseOutQuad)
                    .SetAutoCleanup(true)
                    .OnStarted((sender) =>
                    {
                        NGUITools.SetActive(to.gameObject, true);
                    })
            )
            .SetAutoCleanup(true).Play();
    }

    public void ChangeToView()
    {
        // The check skips the flip when the display view is already active, so the tween is not
        // replayed.
        if (!NGUITools.GetActive(zombieDisplay.gameObject))
        {
            Switch(zombieDetail, zombieDisplay);
        }
    }

    public void ChangeToDetail()
    {
        if (!NGUITools.GetActive(zombieDetail.gameObject))
        {
            Switch(zombieDisplay, zombieDetail);
        }
    }

    public void Select(UIToggle sender)
    {
        // Every other button's value is set to false, so only the sender stays on.
        foreach (var btn in btnMap.Values)
        {
            btn.value = (btn == (UIToggle)sender);
        }

        // If the sender is not in skinMap, selectedSkin becomes null and the panel shows its blank
        // state.
        skinMap.TryGetValue(sender, out selectedSkin);

        UpdateInfoPanel();
    }

    /// <summary>
    /// selectedSkin must be non-null here, because its id is read before any check.
    /// </summary>
    public void Claim()
    {
        AlmanacReward reward;
        rewards.TryGetValue(selectedSkin.id, out reward);

        if (reward != null && ZombieManager.ClaimReward(reward))
        {
            // Only a successful claim refreshes the panels and rechecks almanac availability,
            // which updates the markers that listen for it.
            UpdateAll();

            UIController.Instance.CheckAvailableAlmanac();
        }
    }

}
