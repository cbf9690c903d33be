/*
 * Upgrade screen for one character. LoadMenu picks the character, selects the first upgrade slot,
 * draws everything through UpdateUpgrade and subscribes to coin and gem balance events, which
 * OnDestroy removes. The slot toggles call ChangeUpgrade. The buy button calls BuyUpgrade, which
 * passes UpgradeSuccess as the callback; that method plays effects, redraws and sets hasUpgraded,
 * so Close then asks UIController to recheck available upgrades.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fentaza.Framework;

public class UpgradeDialog : BaseMenu
{
    public UI2DSprite characterIcon;
    public UILabel characterLevel;
    public UILabel characterName;
    public UISlider expSlider;
    public UILabel expNumber;
    public UILabel coinLabel;
    public UILabel gemLabel;

    public UIToggle[] upgradeBtn;
    public UISprite[] upgradeBG;
    public UISprite[] upgradeIcon;
    public GameObject[] upgradeMarkers;

    public UISprite statBG;
    public GameObject infoOrnament;
    public UISprite infoIcon;
    public UILabel infoName;
    public UILabel infoDesc;
    public UILabel current;
    public GameObject arrow;
    public UILabel next;
    public UILabel infoBonus;
    public GameObject nbLabel;
    public UISlider nextBonus;
    public UISprite sliderSprite;
    public GameObject buyUpgradeBtn;
    public UILabel upgradePrice;

    public GameObject upgradeEffect;
    public GameObject bonusEffect;
    public UILock infoLock;

    public AudioClip upgradeSound;
    public AudioClip bonusSound;

    public string[] btnSprites;
    public string[] panelSprites;
    public string normalSlider;
    public string maxSlider;

    PlayerCharacter activeChar;
    int activeUpgrade;
    /// <summary>
    /// The active slot's bonus tier from the last redraw; UpgradeSuccess compares it with the new
    /// tier to detect a tier rise.
    /// </summary>
    int activeTier;
    bool hasUpgraded;

    protected override IEnumerator LoadMenu()
    {
        // A character passed in through Enter is kept; otherwise the globally selected one is
        // used.
        if (activeChar == null)
        {
            activeChar = CharacterManager.selectedCharacter;
        }

        activeUpgrade = 0;
        hasUpgraded = false;
        upgradeBtn[activeUpgrade].value = true;
        UpdateUpgrade();

        coinLabel.text = Store.coin.ToString("#,0");
        gemLabel.text = Store.gem.ToString("#,0");

        ((SoomlaService)(object)FentazaSDK.Instance.iapService).onCoinChanged += OnCoinChanged;
        ((SoomlaService)(object)FentazaSDK.Instance.iapService).onGemChanged += OnGemChanged;

        yield return StartCoroutine(base.LoadMenu());
    }

    void OnDestroy()
    {
        ((SoomlaService)(object)FentazaSDK.Instance.iapService).onCoinChanged -= OnCoinChanged;
        ((SoomlaService)(object)FentazaSDK.Instance.iapService).onGemChanged -= OnGemChanged;
    }

    void OnCoinChanged(int balance, int diff)
    {
        coinLabel.text = Store.coin.ToString("#,0");
    }

    void OnGemChanged(int balance, int diff)
    {
        gemLabel.text = Store.gem.ToString("#,0");
    }

    void UpdateUpgrade()
    {
        characterIcon.sprite2D = activeChar.icon;
        // The stored level is shown one-based, so level 0 displays as "1".
        characterLevel.text = (CharacterManager.GetLevel(activeChar) + 1).ToString();
        characterName.text = activeChar.name;
        int exp = CharacterManager.GetExp(activeChar);
        int reqExp = CharacterManager.GetReqExp(activeChar);
        // Progress within the current level, e.g. 150 of 600 gives 0.25 and the label "150/600".
        expSlider.value = (float)exp / (float)reqExp;
        expNumber.text = exp.ToString("#,0") + "/" + reqExp.ToString("#,0");

        for (int i = 0; i < upgradeBG.Length; i++)
        {
            int tier = activeChar.upgrade.GetBonusTier(i);
            // Clamping lets tiers past the end of the sprite list reuse the last sprite, e.g. tier
            // 5 with 3 sprites uses index 2.
            upgradeBG[i].spriteName = btnSprites[Mathf.Min(tier, btnSprites.Length - 1)];

            upgradeIcon[i].spriteName = activeChar.upgrade.GetUpgradeIcon(i);
            upgradeIcon[i].MakePixelPerfect();
            // Scaled by 1.2 after MakePixelPerfect resets the size, so the enlargement doesn't
            // build up across redraws.
            upgradeIcon[i].width = (int)(upgradeIcon[i].width*1.2f);
            upgradeIcon[i].height = (int)(upgradeIcon[i].height * 1.2f);

            // The marker shows only for an owned character whose slot has a positive cost that the
            // coin balance can cover.
            NGUITools.SetActive(upgradeMarkers[i], false);
            if (activeChar.boughtStatus)
            {
                int cost = activeChar.upgrade.GetUpgradeCost(i);
                if (cost > 0 && Store.coin >= cost)
                {
                    NGUITools.SetActive(upgradeMarkers[i], true);
                }
            }
        }

        activeTier = activeChar.upgrade.GetBonusTier(activeUpgrade);
        bool max = activeChar.upgrade.IsMaxLevel(activeUpgrade);
        statBG.spriteName = panelSprites[Mathf.Min(activeTier, panelSprites.Length - 1)];
        // The ornament appears once the tier reaches the last panel sprite's index.
        NGUITools.SetActive(infoOrnament, activeTier >= panelSprites.Length-1);

        infoIcon.spriteName = activeChar.upgrade.GetUpgradeIcon(activeUpgrade);
        infoIcon.MakePixelPerfect();
        infoIcon.width = (int)(infoIcon.width * 1.2f);
        infoIcon.height = (int)(infoIcon.height * 1.2f);

        infoName.text = activeChar.upgrade.GetUpgradeName(activeUpgrade);
        infoDesc.text = activeChar.upgrade.GetDescription(activeUpgrade);
        current.text = activeChar.upgrade.GetCurrent(activeUpgrade);
        if (max)
        {
            NGUITools.SetActive(arrow, false);
            NGUITools.SetActive(next.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(arrow, true);
            NGUITools.SetActive(next.gameObject, true);
            next.text = activeChar.upgrade.GetNext(activeUpgrade);
        }

        infoBonus.text = activeChar.upgrade.GetBonusDescription(activeUpgrade);
        NGUITools.SetActive(nbLabel, !max);
        // At max level the bar is shown full with the max sprite.
        nextBonus.value = !max ? activeChar.upgrade.GetNextBonus(activeUpgrade) : 1.0f;
        sliderSprite.spriteName = !max ? normalSlider : maxSlider;
        sliderSprite.MakePixelPerfect();

        if (max)
        {
            NGUITools.SetActive(buyUpgradeBtn, false);
        }
        else
        {
            NGUITools.SetActive(buyUpgradeBtn, true);
            upgradePrice.text = activeChar.upgrade.GetUpgradeCost(activeUpgrade).ToString("#,0");
        }

        // e.g. id 7 gives "lock_char_07"; an id of 0 or less gets an empty id, which makes UILock
        // remove itself or hide its overlay.
        if (activeChar.id > 0)
        {
            infoLock.lockId = "lock_char_" + activeChar.id.ToString("00");
        }
        else
        {
            infoLock.lockId = string.Empty;
        }
    }

    public override void Enter(System.Action callback = null, params object[] o)
    {
        if (o != null && o.Length > 0)
        {
            // The first extra argument replaces the active character before entering.
            activeChar = (PlayerCharacter)o[0];
        }
        Enter(callback);
    }

    public override void Close()
    {
        if (hasUpgraded)
        {
            UIController.Instance.CheckAvailableUpgrades();
        }      
        base.Close();
    }

    /// <summary>
    /// The first checked toggle wins; if none is checked, the previous slot stays active.
    /// </summary>
    public void ChangeUpgrade()
    {
        for (int i = 0; i < upgradeBtn.Length; i++)
        {
            if (upgradeBtn[i].value)
            {
                activeUpgrade = i;
                break;
            }
        }
        UpdateUpgrade();
    }

    void UpgradeSuccess()
    {
        // Turning it off and on again restarts the effect, even if it is still playing.
        NGUITools.SetActive(upgradeEffect, false);
        NGUITools.SetActive(upgradeEffect, true);
        if (upgradeSound)
        {
            upgradeSound.PlayOneShot(true);
        }
        // activeTier still holds the tier from before the purchase, because UpdateUpgrade runs
        // only after this check.
        if (activeChar.upgrade.GetBonusTier(activeUpgrade) > activeTier)
        {
            NGUITools.SetActive(bonusEffect, false);
            NGUITools.SetActive(bonusEffect, true);
            if (bonusSound)
            {
                bonusSound.PlayOneShot(false);
            }
        }
        UpdateUpgrade();
        hasUpgraded = true;
    }

    public void BuyUpgrade()
    {
        activeChar.upgrade.BuyUpgrade(activeUpgrade, UpgradeSuccess);
    }
}
