/*
 * Runs the end-of-game result screen. Awake fills the character panel with the level and
 * experience from before the award. ShowResult builds the tweens and plays them as a chain: score
 * and kills, then experience, then coins and gems, then each collected item in turn. Each stage's
 * OnStopped handler calls the next Show method, and a stage whose tween was not built is passed
 * over at once, so the chain moves on to FinishResult. FinishResult submits the record, redraws
 * the labels from the submitted values and may offer the double-reward button, while SkipResult
 * fast-forwards whichever tweens are running.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Soomla.Store;

using DaikonForge.Tween;

/// <summary>
/// Game over result dialog behavior class.
/// </summary>
public class GameOverDialog : BaseMenu
{
    public UI2DSprite portrait;
    /// <summary>
    /// One icon per equip slot; Awake sets slot i from the relic equipped there and leaves slots
    /// with nothing equipped unchanged.
    /// </summary>
    public UI2DSprite[] relicIcon;
    /// <summary>
    /// Uniform x/y scale applied after MakePixelPerfect resets the icon to its native size.
    /// </summary>
    public float iconScale;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public GameObject levelUpEffect;
    public GameObject gemRewardLabel;
    public ParticleSystem levelGlow;
    public UISlider expSlider;
    public UILabel expLabel;
    public Animator expGlow;
    public UILabel scoreLabel;
    public UILabel coinLabel;
    public UILabel gemLabel;
    public UILabel killLabel;
    public GameObject coinEffect;
    public GameObject gemEffect;
    /// <summary>
    /// The coin effect turns on only when more coins than this were collected; gemEffectThreshold
    /// works the same way for gems.
    /// </summary>
    public int coinEffectThreshold;
    public int gemEffectThreshold;
    public GameObject highScoreLabel;
    public GameObject doubleRewardButton;
    public UILabel doubleRewardLabel;
    /// <summary>
    /// Each speed is units counted per second, and each max duration caps its stage. With the
    /// default -1, any positive amount gives a negative duration, so that stage builds no tween. A
    /// cap of zero or less also disables the stage. Example: 5000 points at 1000 per second would
    /// take 5 s, but a cap of 3 makes it 3 s.
    /// </summary>
    public float scoreSpeed = -1;
    public float maxScoreDuration = -1;
    public float levelSpeed = -1;
    public float maxLevelDuration = -1;
    public float currencySpeed = -1;
    public float maxCurrencyDuration = -1;
    /// <summary>
    /// A value below zero turns off the item reveal, leaving itemTweens empty so ShowItem goes
    /// straight to FinishResult.
    /// </summary>
    public float showItemDuration = -1;
    public Transform grid;
    public GameObject template;
    public GameObject sprite2dTemplate;
    public DiscreteBar starTemplate;
    public GameObject chestEffect;
    public GameObject modal;
    public AudioClip showSound;
    public AudioClip countingSound;
    public AudioClip currencySound;
    public AudioClip highScoreSound;
    public AudioClip levelUpSound;
    public AudioClip chestOpenSound;
    /// <summary>
    /// While this module is not done, chest opening passes true as the third argument of
    /// RelicManager.Open. characterModule must be null or done before the double-reward button can
    /// appear.
    /// </summary>
    public TutorialModule module;
    public TutorialModule characterModule;

    private PlayerCharacter lastGamePC;
    /// <summary>
    /// These start at the values from before the award. The level tween advances them as it levels
    /// up, and FinishResult reloads them after submission.
    /// </summary>
    private int charXp;
    private int charLevel;
    private int reqXp;
    private int gemReward;

    /// <summary>
    /// Experience still left to count; the level tween reduces it to the remainder at each
    /// level-up.
    /// </summary>
    private int xpReward;
    private int totalScore;
    private int coinCollected;
    private int gemCollected;
    private int killCount;

    private List<GameObject> itemList;
    /// <summary>
    /// Maps a grid slot index to the id of the chest placed in that slot.
    /// </summary>
    private Dictionary<int, int> chestType;

    /// <summary>
    /// Position in itemTweens and itemList of the item being revealed; the tween handlers advance
    /// it.
    /// </summary>
    private int itemIndex;

    private TweenBase scoreTween;
    private TweenBase levelTween;
    private TweenBase currencyTween;
    private List<TweenBase> itemTweens;
    private System.Action afterResult;

    new private void Awake()
    {
        UIController.Instance.CheckAll();

        // The dialog describes the character recorded for the last game.
        lastGamePC = CharacterManager.GetCharacter(RecordMonitor.record.charId);

        // Get stats before awarding exp.
        charXp = CharacterManager.GetExp(lastGamePC);
        charLevel = CharacterManager.GetLevel(lastGamePC);
        reqXp = CharacterManager.GetReqExp(lastGamePC);
        gemReward = CharacterManager.GetBonusGem(lastGamePC);

        // Update UI.
        portrait.sprite2D = lastGamePC.icon;

        for (int i = 0; i < relicIcon.Length; ++i)
        {
            var slot = RelicManager.GetEquipped(lastGamePC, i);
            if (slot != null)
            {
                var relicData = ((slot != null) ? RelicManager.GetRelic(slot) : null);
                relicIcon[i].sprite2D = relicData.icon;
                relicIcon[i].MakePixelPerfect();
                relicIcon[i].cachedTransform.localScale = new Vector3(iconScale, iconScale, 1.0f);
            }
        }

        nameLabel.text = lastGamePC.name;
        // Levels are stored from 0 and shown from 1, so a stored 4 reads as 5.
        levelLabel.text = (charLevel + 1).ToString();
        // The slider takes a fraction, so 40 of 100 experience gives 0.4.
        expSlider.value = (float)charXp / (float)reqXp;
        expLabel.text = charXp.ToString("#,0") + "/" + reqXp.ToString("#,0");

        // The counters start at zero so the tweens can count them up.
        if (coinLabel != null)
            coinLabel.text = "0";
        if (killLabel != null)
            killLabel.text = "0";
        if (gemLabel != null)
            gemLabel.text = "0";
        if (scoreLabel != null)
            scoreLabel.text = "0";
    }

    private void Start()
    {
        if (showSound)
            showSound.PlayOneShot();
    }

	/// <summary>
	/// Any scene load clears the UI states and closes this dialog.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		UIController.Instance.ClearStates();

		Close();
	}

    protected override IEnumerator LoadMenu()
    {
        // Clears the shared title and closes the top panel before the base load; OnDisable brings
        // the panel back with Enter.
        TopPanel.title = string.Empty;

        if (TopPanel.Instance != null)
            TopPanel.Instance.Close();

        yield return StartCoroutine(base.LoadMenu());
    }

    public override void RespondToBackButton()
    {
        // While a modal is assigned, the back button does nothing.
        if (modal == null)
            GoToMain();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (TopPanel.Instance != null)
            TopPanel.Instance.Enter();
    }

    /// <summary>
    /// Plays the tween at itemIndex and steps over null entries. When modal is null, the tween is
    /// stopped right after Play, and its stop handler carries the chain on. Once the list runs out,
    /// the result is finished.
    /// </summary>
    void ShowItem()
    {
        if (itemIndex < itemTweens.Count)
        {
            if (itemTweens[itemIndex] == null)
            {
                ++itemIndex;
                ShowItem();
            }
            else
            {
                itemTweens[itemIndex].Play();
                if (modal == null)
                    itemTweens[itemIndex].Stop();
            }
        }
        else
        {
            FinishResult();
        }
    }

    void ShowCurrency()
    {
        if (currencyTween != null)
        {
            currencyTween.Play();

            if (modal == null)
                currencyTween.Stop();
        }
        else
        {
            ShowItem();
        }
    }

    /// <summary>
    /// Same pattern as ShowScore for the experience stage: play, stop at once when there is no
    /// modal, or fall through to ShowCurrency when no tween exists.
    /// </summary>
    void ShowLevel()
    {
        if (levelTween != null)
        {
            levelTween.Play();

            if (modal == null)
                levelTween.Stop();
        }
        else
        {
            ShowCurrency();
        }
    }

    /// <summary>
    /// First link of the chain; with no score tween it moves straight to the level stage.
    /// </summary>
    void ShowScore()
    {
        if (scoreTween != null)
        {
            scoreTween.Play();

            if (modal == null)
                scoreTween.Stop();
        }
        else
        {
            ShowLevel();
        }
    }

    void PrepareScoreTween()
    {
        // The totals are stored even when no tween is built, because the tween's handler
        // multiplies them by the progress value.
        totalScore = RecordMonitor.score;
        killCount = RecordMonitor.record.totalZombiesKilled;
        float duration = totalScore / scoreSpeed;
        if (duration <= 0 || maxScoreDuration <= 0)
            return;

        // Tweens a 0 to 1 fraction independent of Time.timeScale. Each update scales the totals,
        // so at 0.5 a score of 5000 shows 2,500.
        scoreTween = Tween<float>.Obtain()
            .SetStartValue(0)
            .SetEndValue(1)
            .SetDuration(Mathf.Min(duration, maxScoreDuration))
            .SetUpdateType(TweenUpdateType.TimeScaleIndependent)
            .SetAutoCleanup(true)
            .OnExecute((value) => {
                float scoreValue = value * totalScore;
                float killValue = value * killCount;
                // The score is only counted on a win; the kill count is always counted.
                if (scoreLabel != null && GameController.Instance.isWin)
                    scoreLabel.text = scoreValue.ToString("#,0");

                if (killLabel != null)
                    killLabel.text = killValue.ToString("#,0");

                if (countingSound != null)
                    countingSound.PlayOneShot();
            })
            .OnStopped((sender) => {
                // The high score label appears only after counting ends, and then the experience
                // stage starts.
                if (RecordMonitor.isHighScore)
                {
                    if (highScoreSound)
                        highScoreSound.PlayOneShot();

                    NGUITools.SetActive(highScoreLabel, true);
                }

                ShowLevel();
            });
    }

    void PrepareLevelTween()
    {
        xpReward = RecordMonitor.expGained;
        float duration = xpReward / levelSpeed;
        if (duration <= 0 || maxLevelDuration <= 0)
            return;

        levelTween = Tween<float>.Obtain()
            .SetStartValue(0)
            .SetEndValue(1)
            .SetDuration(Mathf.Min(duration, maxLevelDuration))
            .SetUpdateType(TweenUpdateType.TimeScaleIndependent)
            .SetAutoCleanup(true)
            .OnExecute((value) => {
                // Example: charXp 80, reqXp 100, xpReward 50. At value 0.4, exp reaches 100, so
                // xpReward becomes 30, charXp becomes 0 and exp becomes 0, and the level rises. At
                // value 1, exp is 30.
                float exp = charXp + value * xpReward;
                if (exp >= reqXp)
                {
                    xpReward = charXp + xpReward - reqXp;
                    charXp = 0;
                    exp -= reqXp;
                    // The level is capped at the last entry of levelData, so further level-ups
                    // keep the top level.
                    charLevel = Mathf.Min(charLevel + 1, CharacterManager.levelData.Count - 1);
                    reqXp = CharacterManager.GetReqExp(charLevel);

                    // Update HUD.
                    expGlow.SetTrigger("play");
                    NGUITools.SetActive(levelUpEffect, true);
                    levelGlow.Play();
                    NGUITools.SetActive(gemRewardLabel, true);
                    // Shows the bonus gem amount read in Awake and restarts every tweener under
                    // the label so it plays again on each level-up.
                    gemRewardLabel.GetComponentInChildren<UILabel>().text = "+" + gemReward.ToString();
                    foreach (var tweener in gemRewardLabel.GetComponentsInChildren<UITweener>())
                    {
                        tweener.ResetToBeginning();
                        tweener.PlayForward();
                    }

                    if (levelUpSound)
                        levelUpSound.PlayOneShot();
                }

                expSlider.value = exp / reqXp;
                expLabel.text = ((int)exp).ToString("#,0") + "/" + reqXp.ToString("#,0");
                levelLabel.text = (charLevel + 1).ToString();

                if (countingSound != null)
                    countingSound.PlayOneShot();
            })
            .OnStopped((sender) => {
                // Adds the remainder left after any level-ups, so the example above ends at charXp
                // 30.
                charXp += xpReward;
                ShowCurrency();
            });
    }

    void PrepareCurrencyTween()
    {
        coinCollected = RecordMonitor.coinCollected;
        // Only the coin count sets this stage's duration; the gem count is read afterwards and
        // tweened over the same time.
        float duration = coinCollected / currencySpeed;
        if (duration <= 0 || maxCurrencyDuration <= 0)
            return;

        SecureInt tmp = 0;
        RecordMonitor.record.collectedItems.TryGetValue("currency_gem", out tmp);
        gemCollected = (int)tmp;

        currencyTween = Tween<float>.Obtain()
            .SetStartValue(0)
            .SetEndValue(1)
            .SetDuration(Mathf.Min(duration, maxCurrencyDuration))
            .SetUpdateType(TweenUpdateType.TimeScaleIndependent)
            .SetAutoCleanup(true)
            .OnExecute((value) => {
                float coinValue = value * coinCollected;
                float gemValue = value * gemCollected;
                if (coinLabel != null)
                    coinLabel.text = coinValue.ToString("#,0");

                if (gemLabel != null)
                    gemLabel.text = gemValue.ToString("#,0");

                if (currencySound != null)
                    currencySound.PlayOneShot();
            })
            .OnStarted((sender) => {
                // The effects turn on once, when counting starts, if the totals exceed their
                // thresholds.
                if (coinCollected > coinEffectThreshold && coinEffect != null)
                    NGUITools.SetActive(coinEffect, true);

                if (gemCollected > gemEffectThreshold && gemEffect != null)
                    NGUITools.SetActive(gemEffect, true);
            })
            .OnStopped((sender) => {
                ShowItem();
            });
    }

    GameObject CreateIcon(int index, string storeId)
    {
        // Grid slots are children named with two-digit indexes, so index 3 looks for "03". It
        // returns null when that slot does not exist.
        var item = Store.Get(storeId);
        var parent = grid.Find(index.ToString("00"));
        if (parent == null)
            return null;

        return UIUtil.GenerateIcon(item, parent, template, sprite2dTemplate);
    }

    void PrepareItemTween()
    {
        int i = 0;

        // Fresh lists and index on each call, so ShowItem and FinishResult work on this run's
        // items only.
        itemTweens = new List<TweenBase>();
        itemList = new List<GameObject>();
        chestType = new Dictionary<int, int>();
        itemIndex = 0;

        if (showItemDuration < 0)
            return;

        foreach (var kvp in RecordMonitor.record.collectedItems)
        {
            // The key matches one of the first three chest store ids.
            if (kvp.Key.Equals(RelicManager.chests[0].storeId) ||
                kvp.Key.Equals(RelicManager.chests[1].storeId) ||
                kvp.Key.Equals(RelicManager.chests[2].storeId))
            {
                // Each chest unit gets its own slot and its own tween.
                for (int j = 0; j < kvp.Value; ++j)
                {
                    var go = CreateIcon(i, kvp.Key);
                    if (go == null)
                    {
                        // With no slot left, the chest is given to the store directly and is not
                        // shown.
                        Store.Give(kvp.Key, 1);
                        continue;
                    }

                    NGUITools.SetActive(go, true);
                    // Hides the first child on chest icons; for other items that child's label
                    // shows the count.
                    NGUITools.SetActive(go.transform.GetChild(0).gameObject, false);

                    itemList.Add(go);

                    var chestData = RelicManager.GetChestByStoreId(kvp.Key);
                    chestType.Add(i, chestData.id);

                    // Copy of i for the closure, so the handler refers to this slot and not to the
                    // final value of i.
                    var indexCache = i;
                    // A float tween with no update handler works as a showItemDuration timer; the
                    // reveal itself happens in OnStarted.
                    itemTweens.Add(Tween<float>.Obtain()
                        .SetStartValue(0)
                        .SetEndValue(1)
                        .SetDuration(showItemDuration)
                        .SetUpdateType(TweenUpdateType.TimeScaleIndependent)
                        .SetEasing(TweenEasingFunctions.EaseOutBack)
                        .SetAutoCleanup(true)
                        .OnStarted((sender) => {
                            var chestCache = RelicManager.chests[chestType[itemIndex]];
                            // Gives the chest to the store, then opens it only when the relic
                            // inventory has room; otherwise the chest icon stays.
                            Store.Give(chestCache.storeId, 1);

                            if (!RelicManager.isInventoryFull)
                            {
                                if (chestOpenSound)
                                    chestOpenSound.PlayOneShot();

                                var relicResult = RelicManager.Open(chestCache, false, module != null && !module.IsDone);

                                var relicData = RelicManager.GetRelic(relicResult);

                                var oldItem = itemList[itemIndex];
                                var go2 = CreateIcon(indexCache, relicData.storeId);

                                itemList[itemIndex].transform.localScale = Vector3.one;
                                NGUITools.SetActive(go2, true);
                                NGUITools.SetActive(go2.transform.GetChild(0).gameObject, false);

                                // The relic icon replaces the chest in itemList, so later lookups
                                // by index find the relic.
                                itemList[itemIndex] = go2;

                                var star = starTemplate.Spawn(go2.transform.position);
                                star.transform.parent = go2.transform;
                                star.transform.localScale = Vector3.one;
                                star.value = relicResult.star;

                                NGUITools.SetActive(star.gameObject, true);

                                // The open effect takes the old chest's position, parent and scale
                                // before that chest icon is destroyed.
                                var chestEffect = this.chestEffect.Spawn(oldItem.transform.position);
                                chestEffect.transform.parent = oldItem.transform.parent;
                                chestEffect.transform.localScale = oldItem.transform.localScale;

                                Object.Destroy(oldItem);
                            }

                            // The index advances when the tween starts, so the stop handler's
                            // ShowItem moves to the next item.
                            ++itemIndex;
                        })
                        .OnStopped((sender) => {
                            ShowItem();
                        }));
                    ++i;
                }
            }
            else if (kvp.Key.Equals("currency_gem"))
            {
                // Skip this and added to gem animation.
            }
            else
            {
                var go = CreateIcon(i, kvp.Key);
                if (go != null)
                {
                    go.transform.GetChild(0).GetComponent<UILabel>().text = kvp.Value.ToString();

                    NGUITools.SetActive(go, true);

                    itemList.Add(go);

                    // Scales the icon from zero to full size; EaseOutBack overshoots past one
                    // before settling.
                    itemTweens.Add(Tween.Scale(go.transform)
                        .SetStartValue(Vector3.zero)
                        .SetEndValue(Vector3.one)
                        .SetDuration(showItemDuration)
                        .SetUpdateType(TweenUpdateType.TimeScaleIndependent)
                        .SetEasing(TweenEasingFunctions.EaseOutBack)
                        .SetAutoCleanup(true)
                        .OnStopped((sender) => {
                            // Sets the final scale exactly to one, then advances to the next item.
                            itemList[itemIndex].transform.localScale = Vector3.one;
                            ++itemIndex;

                            ShowItem();
                        }));
                    // The slot index advances only when an icon was placed.
                    ++i;
                }
            }
        }
    }

    void PrepareTweening()
    {
        // All four stages must be built before ShowScore starts the chain.
        PrepareScoreTween();
        PrepareLevelTween();
        PrepareCurrencyTween();
        PrepareItemTween();
    }

    void SkipTween(TweenBase tween)
    {
        if (tween != null)
        {
            // Only tweens that have started and not yet finished are fast-forwarded; null tweens
            // and idle tweens are left alone.
            if (tween.State == TweenState.Started || tween.State == TweenState.Playing)
                tween.FastForward();
        }
    }

    void FinishResult()
    {
        // Submitting applies the awards, so the character stats are read again to show the values
        // after the award.
        RecordMonitor.Instance.SubmitRecord();

        charLevel = CharacterManager.GetLevel(lastGamePC);
        charXp = CharacterManager.GetExp(lastGamePC);
        reqXp = CharacterManager.GetReqExp(lastGamePC);

        levelLabel.text = (charLevel + 1).ToString();
        expSlider.value = (float)charXp / (float)reqXp;
        expLabel.text = charXp.ToString("#,0") + "/" + reqXp.ToString("#,0");

        if (scoreLabel != null && GameController.Instance.isWin)
            scoreLabel.text = RecordMonitor.score.ToString("#,0");

        if (coinLabel != null)
            coinLabel.text = RecordMonitor.coinCollected.ToString("#,0");

        if (gemLabel != null)
            gemLabel.text = gemCollected.ToString("#,0");

        if (killLabel != null)
            killLabel.text = RecordMonitor.record.totalZombiesKilled.ToString("#,0");

        // Drops the tween references so a later skip finds nothing to fast-forward.
        scoreTween = null;
        levelTween = null;
        currencyTween = null;
        itemTweens.Clear();

        // The offer appears only when coins were collected and the character tutorial is finished.
        // Its label depends on whether a video or an interstitial ad is available.
        if (doubleRewardButton != null && RecordMonitor.coinCollected > 0)
        {
            if (characterModule == null || characterModule.IsDone)
            {
                if (Ads.HasVideo())
                {
                    doubleRewardLabel.text = Localization.Get("general.label.WatchVideo");
                    NGUITools.SetActive(doubleRewardButton, true);
                }
                else if (Ads.HasInterstitials())
                {
                    doubleRewardLabel.text = Localization.Get("general.label.ClickAds");
                    NGUITools.SetActive(doubleRewardButton, true);
                }
            }
        }

        if (modal != null)
            modal.Recycle();

        if (afterResult != null)
            afterResult();
    }

    public void ShowResult(System.Action afterResult)
    {
        // Runs only while the record is unsubmitted; FinishResult submits it, so a second call
        // does nothing.
        if (!RecordMonitor.Instance.isSubmitted)
        {
            this.afterResult = afterResult;

            PrepareTweening();
            ShowScore();
        }
    }

    public void SkipResult()
    {
        if (modal != null)
        {
            // Recycles the modal, then jumps every running stage to its end.
            modal.Recycle();

            SkipTween(scoreTween);
            SkipTween(levelTween);
            SkipTween(currencyTween);

            // Iterates over a copy, because skipping can lead into FinishResult, which clears
            // itemTweens.
            foreach (var tween in itemTweens.ToArray())
                SkipTween(tween);
        }
    }

    public void GoToMain()
    {
        ApplicationController.Instance.MainMenu();
        Close();
    }

    public void ViewLeaderboard()
    {

    }

    public void GoToMenu()
    {
        // Goes to the menu hub and clears the UI states before this dialog closes.
        ApplicationController.Instance.GoToMenu("MenuHub");

        UIController.Instance.ClearStates();

        Close();
    }

    public void Retry()
    {
        // Opens level select on the stage just played; this dialog closes only when that screen
        // fires onPlay. Next does the same with the latest stage.
        var go = UIController.Instance.OpenLevelSelect(StageManager.playedStage);
        var levelSelect = go.GetComponent<LevelSelectDialog>();
        levelSelect.onPlay += Close;
    }

    public void Next()
    {
        var go = UIController.Instance.OpenLevelSelect(StageManager.latestStage);
        var levelSelect = go.GetComponent<LevelSelectDialog>();
        levelSelect.onPlay += Close;
    }

    public void PlayEndless()
    {
        ApplicationController.Instance.StartGame();

        Close();
    }

    public void DoubleReward()
    {
        // The callback that grants the reward adds the collected coins once more, so 250 collected
        // becomes 500 in all and the label shows 500. The other callback only hides the loading
        // indicator.
        Ads.ShowIncentivizedAds(null, () => {
            UIController.Instance.HideLoadingSimple();
        }, () => {
            WelleFen.RecordVideoAds("ads_source_double");

            Store.AddCoin(RecordMonitor.coinCollected);

            NGUITools.SetActive(doubleRewardButton, false);

            if (coinLabel != null)
                coinLabel.text = (RecordMonitor.coinCollected * 2).ToString("#,0");

            UIController.Instance.ShowMessage(string.Empty, Localization.Get("dialog.message.RewardsDoubled"));
            UIController.Instance.HideLoadingSimple();
        }, false);

        UIController.Instance.ShowLoadingSimple();
    }
}
