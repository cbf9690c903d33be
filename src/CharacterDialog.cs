/*
 * Drives the character-and-skin shop menu. On load it builds one toggle button per remotely
 * enabled character, then shows either the saved character and skin or a character index passed in
 * through Enter. Choosing a character fetches that character and its skins asynchronously and
 * picks a skin index. UpdateInfo then redraws the preview, relic slots, skill, stamina and the
 * buy, play or trial controls from activeChar and activeSkin. selectedChar and selectedSkin mirror
 * CharacterManager's saved choice and change only through Select. IAP unlock events and the
 * dialogs opened from here feed back into Select or UpdateInfo.
 */
using Fentaza.Framework;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;

public class CharacterDialog : BaseMenu
{
    /// <summary>
    /// Button prefab spawned once per character under characterSelect. Each copy must carry a
    /// UIToggle and child objects named Level, ExpBar (with a Label child) and SelectMark, because
    /// UpdateCharacterSelection looks these up by name.
    /// </summary>
    public GameObject template;
    public UIGrid characterSelect;

    /// <summary>
    /// Indexed by position in the array from GetAllCharactersAsync, while LoadMenu and
    /// ChangeCharacter also treat that position as the character id, so the two are expected to
    /// line up. Entries stay null for characters whose remoteStatus is false.
    /// </summary>
    UIToggle[] characterBtn;

    public Animator charPreview;
    public UILock previewLock;

    public UILabel lockLabel;
    public UILabel charName;
    public UILabel skinName;

    public UI2DSprite relicIcon1;
    public UI2DSprite relicIcon2;

    /// <summary>
    /// Uniform scale applied after MakePixelPerfect, so each relic icon is its sprite's native size
    /// times this factor.
    /// </summary>
    public float relicScale1;
    public float relicScale2;

    public DiscreteBar star1;
    public DiscreteBar star2;

    public UI2DSprite skillIcon;
    public UILabel skillName;
    public UILabel skillDesc;

    public GameObject staminaBox;
    public UISprite staminaIcon;
    public UILabel staminaLabel;
    public UILabel timerLabel;

    public UIButton prevBtn;
    public UIButton nextBtn;
    public GameObject buyBtn;
    public UILabel buyPrice;

    /// <summary>
    /// Price label colour without and with a promotion; the discounted colour is always shown with
    /// the label's gradient turned off.
    /// </summary>
    public Color normalCol;
    public Color discCol;

    public GameObject discPanel;
    public UILabel discLabel;

    public GameObject playBtn;
    public GameObject trialBtn;

    public UILabel skinEffect;

    public GameObject missionDialog;
    public GameObject upgradeDialog;
    public GameObject speedUpDialog;

    public GameObject upgradeMarker;

    public GameObject relicSelectDialog;

    public GameObject loading;


    /// <summary>
    /// selectedChar and selectedSkin hold the choice saved in CharacterManager. activeChar and
    /// activeSkin hold what is being previewed, which can differ until Select or Play commits it.
    /// </summary>
    PlayerCharacter selectedChar;
    PlayerCharacter activeChar;
    PlayerSkin selectedSkin;
    PlayerSkin _activeSkin;
    /// <summary>
    /// Setting the skin also retargets the preview lock. A skin id above 0 maps to a two-digit key,
    /// e.g. id 7 gives "lock_skin_07", while id 0 or below clears the key.
    /// </summary>
    PlayerSkin activeSkin
    {
        get
        {
            return _activeSkin;
        }
        set
        {
            _activeSkin = value;
            if (activeSkin.id > 0)
            {
                previewLock.lockId = "lock_skin_" + _activeSkin.id.ToString("00");
            }
            else
            {
                previewLock.lockId = string.Empty;
            }
        }
    }

    /// <summary>
    /// Skins of activeChar in the order returned by GetAllSkinAsync. skinIndex points into this
    /// array and is kept inside it by ChangeSkin and the prev/next button states.
    /// </summary>
    PlayerSkin[] skinList;
    int skinIndex;

    /// <summary>
    /// Character index taken from the first Enter argument, or -1 when none was given; LoadMenu
    /// opens on it instead of the saved selection.
    /// </summary>
    int forcedCharacter;

    //Loading
    protected override IEnumerator LoadMenu()
    {
        // The buttons must exist before characterBtn is indexed below, so the selection build is
        // awaited first.
        yield return StartCoroutine(UpdateCharacterSelection());
        selectedChar = CharacterManager.selectedCharacter;
        activeSkin = selectedSkin = CharacterManager.selectedSkin;

        if (forcedCharacter < 0)
        {
            // When the menu reopens with the same character already active, ChangeActiveCharacter
            // skips the fetch and only calls UpdateInfo. In that case skinIndex has to point at
            // the saved skin in the existing list, which this loop sets.
            if (skinList != null)
            {
                for (int i = 0; i < skinList.Length; i++)
                {
                    if (skinList[i].id == activeSkin.id)
                    {
                        skinIndex = i;
                        break;
                    }
                }
            }
            ChangeCharacter(characterBtn[selectedChar.id]);
        }
        else
        {
            ChangeCharacter(characterBtn[forcedCharacter]);
        }

        // The base load runs once the character switch has been started, but
        // ChangeActiveCharacterCo is not awaited and may still be running.
        yield return StartCoroutine(base.LoadMenu());
    }

    public override void RespondToBackButton()
    {
        ApplicationController.Instance.GoToMenu("MenuHub");
    }

    /// <summary>
    /// Creates any missing toggle buttons and refreshes level, exp and the selected mark for every
    /// enabled character, yielding a frame after most steps to spread the work. On later calls from
    /// ForceUpdate, existing buttons are reused and only their contents change.
    /// </summary>
    IEnumerator UpdateCharacterSelection()
    {
        yield return CharacterManager.GetAllCharactersAsync();
        PlayerCharacter[] pc = (PlayerCharacter[])CharacterManager.asyncResult;

        // The array is sized only once, from the first character count.
        if (characterBtn == null)
        {
            characterBtn = new UIToggle[pc.Length];
            yield return null;
        }

        for (int i = 0; i < pc.Length; i++)
        {
            if (pc[i].remoteStatus)
            {
                UIToggle btn = characterBtn[i];
                if (btn == null)
                {
                    GameObject btnObject = template.Spawn(characterSelect.transform.position);
                    btnObject.transform.parent = characterSelect.transform;
                    btnObject.transform.localScale = new Vector3(1, 1, 1);
                    btnObject.name = pc[i].id.ToString("00") + "." + pc[i].name;
                    NGUITools.SetActive(btnObject, true);
                    btn = btnObject.GetComponent<UIToggle>();

                    characterBtn[i] = btn;
                    yield return null;
                }

                // Every UI2DSprite under the button gets the wide icon, not only the first one
                // found.
                foreach (UI2DSprite icon in btn.GetComponentsInChildren<UI2DSprite>())
                {
                    icon.sprite2D = pc[i].wideIcon;
                    yield return null;
                }

                UILabel level = btn.transform.Find("Level").GetComponent<UILabel>();
                // Levels are stored from 0, so 1 is added for display.
                level.text = (CharacterManager.GetLevel(pc[i]) + 1).ToString();

                int exp = CharacterManager.GetExp(pc[i]);
                int reqExp = CharacterManager.GetReqExp(pc[i]);

                Transform expBar = btn.transform.Find("ExpBar");
                // The bar fill is exp divided by required exp. For example, 250 of 1000 gives
                // 0.25, and the label reads "250/1,000".
                expBar.GetComponent<UISlider>().value = (float)exp / (float)reqExp;
                expBar.Find("Label").GetComponent<UILabel>().text = exp.ToString("#,0") + "/" + reqExp.ToString("#,0");

                // The mark follows the saved selection, not the character currently being
                // previewed.
                NGUITools.SetActive(btn.transform.Find("SelectMark").gameObject, pc[i].id == CharacterManager.selectedCharacter.id);

                yield return null;
            }
        }

        // Runs once after all buttons exist so that newly spawned ones are laid out in the grid.
        characterSelect.Reposition();
    }

    /// <summary>
    /// Both unlock events commit the previewed character and skin through BuySuccess. OnDestroy
    /// removes the same handlers.
    /// </summary>
    void Awake()
    {
        ((SoomlaService)FentazaSDK.Instance.iapService).onCharacterUnlocked += BuySuccess;
        ((SoomlaService)FentazaSDK.Instance.iapService).onSkinUnlocked += BuySuccess;
    }

    /// <summary>
    /// For an owned character, stamina is redrawn every frame, and the regeneration timer shows
    /// only while stamina is below max. Time left is truncated to whole seconds and shown as mm:ss,
    /// e.g. 125.7 shows 02:05.
    /// </summary>
    void Update()
    {
        if (activeChar != null && activeChar.boughtStatus)
        {
            int stamina = CharacterManager.GetStamina(activeChar);
            int maxStamina = CharacterManager.GetMaxStamina(activeChar);

            staminaLabel.text = stamina.ToString() + "/" + maxStamina.ToString();

            if (stamina < maxStamina)
            {
                NGUITools.SetActive(timerLabel.gameObject, true);
                TimeSpan time = new TimeSpan(0, 0, (int)CharacterManager.GetTimeLeft(activeChar));
                timerLabel.text = time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
            }
            else
            {
                NGUITools.SetActive(timerLabel.gameObject, false);
            }
        }
    }

    void OnDestroy()
    {
        ((SoomlaService)FentazaSDK.Instance.iapService).onCharacterUnlocked -= BuySuccess;
        ((SoomlaService)FentazaSDK.Instance.iapService).onSkinUnlocked -= BuySuccess;
    }

    /// <summary>
    /// Redraws the whole view from activeChar, activeSkin, skinList and skinIndex, so those must
    /// already be set by ChangeActiveCharacterCo. It also serves as the refresh hook for the relic,
    /// upgrade and speed-up dialogs.
    /// </summary>
    void UpdateInfo()
    {
        charPreview.runtimeAnimatorController = activeSkin.animator;
        // Puts the newly assigned controller into its grounded state.
        charPreview.SetBool("onGround", true);

        charName.text = activeChar.name;
        skinName.text = activeSkin.name;

        // Prev and next follow the list bounds. With three skins, index 0 enables only next and
        // index 2 enables only prev.
        prevBtn.isEnabled = (skinIndex > 0);
        nextBtn.isEnabled = (skinIndex < skinList.Length - 1);

        // Picks the lock message in order. A fully playable pair leaves lockLabel unchanged. An
        // unowned character comes next, with different text depending on whether the skin is
        // owned. Then comes a skin that is not unlocked, and every remaining case gets the stamina
        // message.
        if (activeChar.boughtStatus && CharacterManager.HasStamina(activeChar) && activeSkin.boughtStatus)
        {
            //Normal Playable Character
        }
        else if (!activeChar.boughtStatus)
        {
            if (activeSkin.boughtStatus)
            {
                lockLabel.text = Localization.Get("general.label.BuyFirst");
            }
            else
            {
                lockLabel.text = Localization.Get("general.label.BuyCharFirst");
            }
        }
        else if (!activeSkin.unlockStatus)
        {
            lockLabel.text = activeSkin.missionDesc;
        }
        else
        {
            lockLabel.text = Localization.Get("general.label.NotEnoughStamina");
        }

        // Slots 0 and 1. An empty slot clears its icon and shows zero stars.
        RelicInventorySlot equipped1 = RelicManager.GetEquipped(activeChar, 0);
        relicIcon1.sprite2D = equipped1 != null ? RelicManager.GetRelic(equipped1).icon : null;
        relicIcon1.MakePixelPerfect();
        relicIcon1.cachedTransform.localScale = new Vector3(relicScale1, relicScale1, 1f);
        star1.value = equipped1 != null ? equipped1.star : 0;

        RelicInventorySlot equipped2 = RelicManager.GetEquipped(activeChar, 1);
        relicIcon2.sprite2D = equipped2 != null ? RelicManager.GetRelic(equipped2).icon : null;
        relicIcon2.MakePixelPerfect();
        relicIcon2.cachedTransform.localScale = new Vector3(relicScale2, relicScale2, 1f);
        star2.value = equipped2 != null ? equipped2.star : 0;

        skillIcon.sprite2D = activeChar.skillIcon;
        // Skill texts use localization keys of the form character.<prefabString>.skill.name and
        // .skill.desc.
        skillName.text = Localization.Get("character." + activeChar.prefabString + ".skill.name");
        skillDesc.text = Localization.Get("character." + activeChar.prefabString + ".skill.desc");

        // Controls are laid out for three cases in this order: skin not bought, then character not
        // bought, then both bought.
        if (!activeSkin.boughtStatus)
        {
            NGUITools.SetActive(staminaBox, activeChar.boughtStatus);
            NGUITools.SetActive(playBtn, false);
            NGUITools.SetActive(trialBtn, false);

            // A skin without a positive price gets neither a buy button nor a discount badge.
            if (activeSkin.price > 0)
            {
                NGUITools.SetActive(buyBtn, true);

                Promotion promo = CharacterManager.GetPromotion(activeSkin);
                if (promo == null)
                {
                    buyPrice.text = activeSkin.price.ToString("#,0");
                    buyPrice.color = normalCol;
                    buyPrice.applyGradient = true;

                    NGUITools.SetActive(discPanel, false);
                }
                else
                {
                    // The shown price is price times invValue, and the badge shows value as a
                    // percentage. For example, price 1000 with value 0.2 and invValue 0.8 shows
                    // 800 and "-20%".
                    buyPrice.text = (activeSkin.price * promo.invValue).ToString("#,0");
                    buyPrice.color = discCol;
                    buyPrice.applyGradient = false;

                    NGUITools.SetActive(discPanel, true);
                    discLabel.text = "-" + (promo.value * 100f).ToString() + "%";
                }
            }
            else
            {
                NGUITools.SetActive(buyBtn, false);
                NGUITools.SetActive(discPanel, false);
            }

            NGUITools.SetActive(staminaIcon.gameObject, activeChar.boughtStatus);
            NGUITools.SetActive(staminaLabel.gameObject, activeChar.boughtStatus);
            NGUITools.SetActive(timerLabel.gameObject, false);
        }
        else if (!activeChar.boughtStatus)
        {
            NGUITools.SetActive(staminaBox, false);
            NGUITools.SetActive(buyBtn, true);
            NGUITools.SetActive(playBtn, false);

            // For a character, any promotion turns on the trial button, even one with a zero
            // discount. The price and discount come from CharacterManager rather than from the
            // promotion fields.
            Promotion promo = CharacterManager.GetPromotion(activeChar);
            if (promo == null)
            {
                NGUITools.SetActive(trialBtn, false);
                buyPrice.text = activeChar.price.ToString("#,0");
                buyPrice.color = normalCol;
                buyPrice.applyGradient = true;
                NGUITools.SetActive(discPanel, false);
            }
            else
            {
                NGUITools.SetActive(trialBtn, true);

                float discount = CharacterManager.GetPromoDiscount(activeChar, promo);
                buyPrice.text = CharacterManager.GetPromoPrice(activeChar, promo).ToString("#,0");
                buyPrice.color = discount > 0f ? discCol : normalCol;
                buyPrice.applyGradient = (discount <= 0f);
                NGUITools.SetActive(discPanel, discount > 0f);
                if (discount > 0f)
                {
                    discLabel.text = "-" + (CharacterManager.GetPromoDiscount(activeChar, promo) * 100f).ToString() + "%";
                }
            }

            NGUITools.SetActive(staminaIcon.gameObject, false);
            NGUITools.SetActive(staminaLabel.gameObject, false);
            NGUITools.SetActive(timerLabel.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(staminaBox, true);
            NGUITools.SetActive(buyBtn, false);
            NGUITools.SetActive(playBtn, true);
            NGUITools.SetActive(trialBtn, false);

            NGUITools.SetActive(staminaIcon.gameObject, true);
            NGUITools.SetActive(staminaLabel.gameObject, true);
            NGUITools.SetActive(timerLabel.gameObject, false);
        }

        StringBuilder sb = new StringBuilder();
        // The effect text is the localized score label with the character's multiplier, then a
        // newline and the skin's effect description.
        sb.Append(Localization.Get("general.label.Score")).Append(" X").Append(CharacterManager.GetMultiplier(activeChar)).Append("\n");
        sb.Append(SkinEffectManager.Instance.GetDescription(activeSkin));

        skinEffect.text = sb.ToString();

        // The marker shows when any of the four upgrade ids, 0 to 3, has a positive cost that the
        // coin balance covers. A cost of 0 never lights it.
        NGUITools.SetActive(upgradeMarker, false);
        if (activeChar.boughtStatus)
        {
            for (int id = 0; id < 4; id++)
            {
                int cost = activeChar.upgrade.GetUpgradeCost(id);
                if (cost > 0 && Store.coin >= cost)
                {
                    NGUITools.SetActive(upgradeMarker, true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Shows the loading overlay while the character and then its skins are fetched.
    /// CharacterManager.asyncResult is read right after each await, so it holds that call's result.
    /// </summary>
    IEnumerator ChangeActiveCharacterCo(int id)
    {
        NGUITools.SetActive(loading, true);
        yield return CharacterManager.GetCharacterAsync(id);

        activeChar = (PlayerCharacter)CharacterManager.asyncResult;

        yield return CharacterManager.GetAllSkinAsync(new int[] { id });
        skinList = (PlayerSkin[])CharacterManager.asyncResult;

        // Returning to the saved character restores its saved skin, and any other character opens
        // on its first skin. If the saved skin is not in the list, skinIndex keeps its previous
        // value.
        if (activeChar.id == selectedChar.id)
        {
            //Change to selected skin
            for (int i = 0; i < skinList.Length; i++)
            {
                if (skinList[i].id == selectedSkin.id)
                {
                    skinIndex = i;
                    break;
                }
                // Yields a frame for each skin that did not match.
                yield return null;
            }
        }
        else
        {
            skinIndex = 0;
        }

        activeSkin = skinList[skinIndex];
        UpdateInfo();

        // The loading overlay is hidden one frame after the redraw.
        yield return null;

        NGUITools.SetActive(loading, false);
    }

    /// <summary>
    /// Refetches only when there is no active character, the id changes, or forced is set.
    /// Otherwise the cached skins and skinIndex are kept and only the view is redrawn.
    /// </summary>
    void ChangeActiveCharacter(int id, bool forced = false)
    {
        charPreview.SetBool("onGround", true);
        if (activeChar == null || activeChar.id != id || forced)
        {
            StartCoroutine(ChangeActiveCharacterCo(id));
        }
        else
        {
            UpdateInfo();
        }
    }

    /// <summary>
    /// Refetches the character and its skins and rebuilds the selection buttons, so level, exp and
    /// ownership changes made elsewhere show up.
    /// </summary>
    void ForceUpdate(int id)
    {
        ChangeActiveCharacter(id, true);
        StartCoroutine(UpdateCharacterSelection());
    }

    /// <summary>
    /// Parameterless form that refreshes the currently active character.
    /// </summary>
    void ForceUpdate()
    {
        ForceUpdate(activeChar.id);
    }

    /// <summary>
    /// Both overloads commit the preview as the selection and recheck the upgrade notices; the
    /// store id argument is not used.
    /// </summary>
    void BuySuccess()
    {
        Select();
        UIController.Instance.CheckAvailableUpgrades();
    }

    void BuySuccess(string storeId)
    {
        Select();
        UIController.Instance.CheckAvailableUpgrades();
    }

    //Public
    public override void Enter(Action callback = null, params object[] o)
    {
        // Only the first extra argument is read, and it must be a boxed int or the cast throws.
        if (o != null && o.Length > 0)
        {
            forcedCharacter = (int)o[0];
        }
        else
        {
            forcedCharacter = -1;
        }
        Enter(callback);
    }

    /// <summary>
    /// Turns the sender's toggle on and every other created toggle off, skipping null entries. The
    /// sender's array index is passed on as the character id.
    /// </summary>
    public void ChangeCharacter(UIToggle sender)
    {
        for (int i = 0; i < characterBtn.Length; i++)
        {
            if (characterBtn[i] == sender)
            {
                characterBtn[i].value = true;
                ChangeActiveCharacter(i);
            }
            else if (characterBtn[i] != null)
            {
                characterBtn[i].value = false;
            }
        }
    }

    /// <summary>
    /// Steps one skin back or forward within the list bounds. Any other source simply redraws the
    /// current skin.
    /// </summary>
    public void ChangeSkin(GameObject source)
    {
        if (source == prevBtn.gameObject)
        {
            if (skinIndex > 0)
            {
                skinIndex--;
            }
        }
        else if (source == nextBtn.gameObject)
        {
            if (skinIndex < skinList.Length - 1)
            {
                skinIndex++;
            }
        }

        activeSkin = skinList[skinIndex];
        UpdateInfo();
    }

    public void ViewMission()
    {
        // The quest dialog receives the character id, and its listener triggers a full refetch
        // through ForceUpdate.
        GameObject dialog = UIController.Instance.Show(missionDialog, activeChar.id);
        QuestDialog m = dialog.GetComponent<QuestDialog>();
        m.AddListener(ForceUpdate);
    }

    public void Equip(int activeIndex)
    {
        // Relic slots open only for owned characters. The ObjectNotifier added to the dialog
        // redraws this view when the dialog is destroyed.
        if (activeChar.boughtStatus)
        {
            GameObject dialog = UIController.Instance.Show(relicSelectDialog, activeChar, activeIndex);
            ObjectNotifier n = dialog.AddComponent<ObjectNotifier>();
            n.onDestroyDelegate = UpdateInfo;
        }
    }

    public void ViewUpgrade()
    {
        GameObject dialog = UIController.Instance.Show(upgradeDialog, activeChar);
        ObjectNotifier notifier = dialog.AddComponent<ObjectNotifier>();
        // Redraws this view through the added ObjectNotifier when the upgrade dialog is destroyed.
        notifier.onDestroyDelegate += UpdateInfo;
    }

    public void ViewInfo()
    {
        UIController.Instance.Show(activeChar.tutorial);
    }

    public void Buy()
    {
        // An unowned character is bought before any skin, and a skin is bought only once its
        // character is owned. Success comes back through the unlock events subscribed in Awake.
        if (!activeChar.boughtStatus)
        {
            //Buy Character
            CharacterManager.BuyCharacter(activeChar);
        }
        else if (!activeSkin.boughtStatus)
        {
            //Buy Skin
            CharacterManager.BuySkin(activeSkin);
        }
    }

    public void Select()
    {
        // Saves the preview as the selection, copies back whatever CharacterManager now reports,
        // then refetches and rebuilds the buttons.
        CharacterManager.SelectCharacter(activeChar);
        CharacterManager.SelectSkin(activeSkin);
        selectedChar = CharacterManager.selectedCharacter;
        selectedSkin = CharacterManager.selectedSkin;
        ForceUpdate(selectedChar.id);
    }

    public void Play()
    {
        // Commits the preview only when it differs from the saved character or skin.
        if (selectedChar.id != activeChar.id || selectedSkin.id != activeSkin.id)
        {
            Select();
        }
        UIController.Instance.OpenLevelSelect();
    }

    public void TryNow()
    {
        Promotion promo = CharacterManager.GetPromotion(activeChar);
        if (promo != null)
        {
            // The promotion's value is used here as a stage id, although the price code also
            // treats it as a discount fraction. The stage played from there is the trial run.
            PlayerCharacter trialChar = activeChar;
            PlayerSkin trialSkin = activeSkin;
            // The pair is captured in locals, so the handler applies what was shown when Try Now
            // was pressed, even if the preview changes before Play.
            UIController.Instance.OpenLevelSelect(StageManager.GetStage((int)promo.value)).GetComponent<LevelSelectDialog>().onPlay += delegate
            {
                CharacterManager.trialCharacter = trialChar;
                CharacterManager.trialSkin = trialSkin;
            };
        }
    }

    public void SpeedUp()
    {
        GameObject dialog = UIController.Instance.Show(speedUpDialog, activeChar);
        // The speed-up dialog's listener redraws this view when it fires.
        dialog.GetComponent<SpeedUpDialog>().AddListener(UpdateInfo);
    }
}
