/*
 * Shows a compact status card for one character: icon, level, exp, both relic slots and stamina.
 * SetData stores the character and redraws the static parts through UpdatePanel, while Update
 * refreshes stamina and the regeneration timer every frame. Stamina spending reported by
 * CharacterManager replays the decrease animations while the panel is enabled. The buttons open
 * the character menu, relic inventory, quests or speed-up, and each dialog they open calls
 * UpdatePanel when it finishes or is destroyed.
 */
using UnityEngine;
using System;

public class CharacterPanel : MonoBehaviour
{
    public UI2DSprite characterIcon;
    public UI2DSprite relicIcon1;
    public UI2DSprite relicIcon2;
    public float relicScale;

    public UILabel characterLevel;

    public UISlider expSlider;
    public UILabel expNumber;

    public UILabel staminaLabel;
    public UILabel timerLabel;

    public UISprite decreaseIcon;
    public UILabel decreaseLabel;

    public GameObject missionDialog;
    public GameObject speedUpDialog;

    public GameObject relicSelectDialog;

    /// <summary>
    /// Set only through SetData; Awake starts it on the saved selected character.
    /// </summary>
    public PlayerCharacter activeChar { get; private set; }

    void Awake()
    {
        SetData(CharacterManager.selectedCharacter);
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a hidden panel neither receives nor animates stamina
        // use.
        CharacterManager.onStaminaUse += OnStaminaUse;
    }

    void OnDisable()
    {
        CharacterManager.onStaminaUse -= OnStaminaUse;
    }

    /// <summary>
    /// The character argument is not checked. A positive amount such as 5 shows "-5" and restarts
    /// every tweener on the icon and the label from the beginning, while zero or less does nothing.
    /// </summary>
    void OnStaminaUse(PlayerCharacter pc, int stamina, int staminaUsed)
    {
        if (staminaUsed > 0)
        {
            NGUITools.SetActive(decreaseIcon.gameObject, true);
            NGUITools.SetActive(decreaseLabel.gameObject, true);

            decreaseLabel.text = "-" + staminaUsed.ToString();

            UITweener[] t = decreaseIcon.GetComponents<UITweener>();
            foreach (UITweener tw in t)
            {
                tw.ResetToBeginning();
                tw.PlayForward();
            }

            UITweener[] tLabel = decreaseLabel.GetComponents<UITweener>();
            foreach (UITweener tw in tLabel)
            {
                tw.ResetToBeginning();
                tw.PlayForward();
            }
        }
    }

    void Update()
    {
        float timeLeft = CharacterManager.GetTimeLeft(activeChar);
        int stamina = CharacterManager.GetStamina(activeChar);
        int maxStamina = CharacterManager.GetMaxStamina(activeChar);

        // When stamina is full the timer reads FULL; otherwise it shows mm:ss from the truncated
        // seconds left.
        if (stamina < maxStamina)
        {
            TimeSpan time = new TimeSpan(0, 0, (int)timeLeft);
            timerLabel.text = time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");

            staminaLabel.text = stamina.ToString() + "/" + maxStamina.ToString();
        }
        else
        {
            staminaLabel.text = stamina.ToString() + "/" + maxStamina.ToString();
            timerLabel.text = "FULL";
        }
    }

    void UpdatePanel()
    {
        int exp = CharacterManager.GetExp(activeChar);
        int reqExp = CharacterManager.GetReqExp(activeChar);

        // Relics are looked up by character id here. A missing relic leaves its icon empty.
        RelicInventorySlot r1 = RelicManager.GetEquipped(activeChar.id, 0);
        RelicInventorySlot r2 = RelicManager.GetEquipped(activeChar.id, 1);
        RelicData relic1 = RelicManager.GetRelic(r1);
        RelicData relic2 = RelicManager.GetRelic(r2);

        characterIcon.sprite2D = activeChar.icon;
        relicIcon1.sprite2D = relic1 != null ? relic1.icon : null;
        relicIcon1.MakePixelPerfect();
        relicIcon1.cachedTransform.localScale = new Vector3(relicScale, relicScale, 1f);

        relicIcon2.sprite2D = relic2 != null ? relic2.icon : null;
        relicIcon2.MakePixelPerfect();
        relicIcon2.cachedTransform.localScale = new Vector3(relicScale, relicScale, 1f);

        characterLevel.text = (CharacterManager.GetLevel(activeChar) + 1).ToString();

        // The exp slider and number are optional and are skipped when not assigned.
        if (expSlider != null)
        {
            expSlider.value = (float)exp / (float)reqExp;
        }

        if (expNumber != null)
        {
            expNumber.text = exp.ToString() + "/" + reqExp.ToString();
        }

        int stamina = CharacterManager.GetStamina(activeChar);
        int maxStamina = CharacterManager.GetMaxStamina(activeChar);

        staminaLabel.text = stamina.ToString() + "/" + maxStamina.ToString();
    }

    //Public
    public void SetData(PlayerCharacter pc)
    {
        activeChar = pc;
        UpdatePanel();
    }

    public void GoToCharacter()
    {
        ApplicationController.Instance.GoToMenu("Character");

        // After switching to the character menu, closes the menu that contains this panel, if
        // there is one.
        BaseMenu menu = GetComponentInParent<BaseMenu>();
        if (menu != null)
        {
            menu.Close();
        }
    }

    public void GoToInventory(int slotIndex)
    {
        GameObject dialog = UIController.Instance.Show(relicSelectDialog, activeChar, slotIndex);
        ObjectNotifier n = dialog.AddComponent<ObjectNotifier>();
        n.onDestroyDelegate = UpdatePanel;
    }

    public void ViewQuest()
    {
        GameObject dialog = UIController.Instance.Show(missionDialog, activeChar.id);
        QuestDialog m = dialog.GetComponent<QuestDialog>();
        m.AddListener(UpdatePanel);
    }

    public void SpeedUp()
    {
        // The speed-up dialog opens only while stamina is below max.
        if (CharacterManager.GetStamina(activeChar) < CharacterManager.GetMaxStamina(activeChar))
        {
            GameObject dialog = UIController.Instance.Show(speedUpDialog, activeChar);
            dialog.GetComponent<SpeedUpDialog>().AddListener(UpdatePanel);
        }
    }
}
