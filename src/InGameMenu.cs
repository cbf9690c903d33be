/*
 * Drives the in-game HUD. OnEnable binds to the player, subscribes to heals, sets the icons and
 * level, and registers as a back-button responder; OnDisable undoes the subscription and the
 * registration. Update refreshes the coin, health and blessing displays only when their values
 * changed since the last frame, and redraws the completion bar every frame. The back button pauses
 * the game.
 */
using UnityEngine;

/// <summary>
/// In-game menu behavior class.
/// </summary>
public class InGameMenu : MonoBehaviour, IBackButtonResponder
{
    public UILabel coinLabel;
    public UISlider killBar;
    public UILabel killLabel;

    public UI2DSprite charIcon;
    public UI2DSprite[] relicIcons;
    public UILabel playerLevel;

    public UISlider hpBar;
    public UIAnimatedSlider hpBarAnimated;
    public UILabel hpNumber;
    /// <summary>
    /// A heal of at least this amount plays the health bar's Up animation.
    /// </summary>
    public float healThreshold;

    public DiscreteBar blessingLimit;

    private PlayerBehavior player;

    /// <summary>
    /// Values from the last frame, used to skip redraws when nothing changed.
    /// </summary>
    private int prevCoin;
    private float prevHealth;
    private int prevLimit;
    private bool isPaused;

    public GameObject responderObject
    {
        get
        {
            return gameObject;
        }
    }

    public int depth { get; set; }

    private void OnEnable()
    {
        player = GameController.Instance.player.GetComponent<PlayerBehavior>();
        player.target.onHeal += OnHeal;

        charIcon.sprite2D = player.pcData.icon;
        charIcon.MakePixelPerfect();

        for (int i = 0; i < relicIcons.Length; ++i)
            UpdateRelicIcon(i);

        playerLevel.text = (CharacterManager.GetLevel() + 1).ToString();

        UIController.Instance.RegisterResponder(this);
    }

    private void OnDisable()
    {
        player.target.onHeal -= OnHeal;
        UIController.Instance.RemoveResponder(this);
    }

    public void RespondToBackButton()
    {
        PauseGame();
    }

    private void Update()
    {
        if (prevCoin != RecordMonitor.coinCollected)
            coinLabel.text = RecordMonitor.coinCollected.ToString("#,0");

        killBar.value = GameController.Instance.completionRatio;
        killLabel.text = GameController.Instance.completionString;

        if (prevHealth != player.target.CurrentHealth)
        {
            // Health is clamped at zero and rounded up for display, so 12.3 of 100 shows "13/100".
            float hp = Mathf.Max(0, player.target.CurrentHealth);
            float maxHp = player.target.MaxHealth;

            hpNumber.text = Mathf.CeilToInt(hp).ToString("#,0") + "/" + Mathf.CeilToInt(maxHp).ToString("#,0");
            hpBarAnimated.value = hp / maxHp;
        }

        if (prevLimit != BlessingManager.Instance.usageLimit)
            blessingLimit.value = BlessingManager.Instance.usageLimit;

        prevCoin = RecordMonitor.coinCollected;
        prevHealth = player.target.CurrentHealth;
        prevLimit = BlessingManager.Instance.usageLimit;
    }

    private void OnHeal(float amount)
    {
        if (amount >= healThreshold)
            hpBarAnimated.Up();
    }

    void UpdateRelicIcon(int index)
    {
        // Slots with no relic get their sprite cleared; filled slots are drawn at 0.3 scale.
        var relicData = RelicManager.GetRelic(RelicManager.GetEquipped(player.pcData.id, index));
        if (relicData != null)
        {
            relicIcons[index].sprite2D = relicData.icon;
            relicIcons[index].MakePixelPerfect();
            relicIcons[index].transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
        }
        else
        {
            relicIcons[index].sprite2D = null;
        }
    }

    /// <summary>
    /// Pauses the game.
    /// </summary>
    public void PauseGame()
    {
        GameController.Instance.PauseGame();
    }
}
