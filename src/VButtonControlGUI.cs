/*
 * HUD for the player's power skill and two blessing buttons. Enter takes the player's GameObject
 * as its first argument and subscribes to cooldown cuts. Update polls the skill and
 * BlessingManager every frame. Exit unsubscribes and reads a bool that decides whether DestroySelf
 * recycles the object.
 */
using UnityEngine;

public class VButtonControlGUI : BaseMenu
{
    public UI2DSprite iconBG;
    public UI2DSprite skillIcon;
    public UIButton skillBtn;
    public UIAnimatedSlider skillSlider;
    public float threshold;

    public UIButton zeusBtn;
    public UILabel zeusLable;
    public UIButton poseidonBtn;
    public UILabel poseidonLable;

    private bool isExit;

    PlayerBehavior player;

    /// <summary>
    /// Fixed at -1; assignments are ignored.
    /// </summary>
    public override int depth
    {
        get
        {
            return -1;
        }
        set
        {
            //Do nothing
        }
    }

    void Update()
    {
        skillBtn.isEnabled = player.powerSkill.isReady;
        float oldValue = skillSlider.value;
        // e.g. 3 of 12 seconds remaining gives 0.75; Up fires only on the frame the bar first
        // reaches full.
        skillSlider.value = 1.0f - player.powerSkill._cooldown / player.powerSkill.cooldown;
        if (skillSlider.value >= 1.0f && oldValue < 1.0f)
        {
            skillSlider.Up();
        }

        // A blessing button is enabled only when that blessing has charges and the truncated usage
        // limit is above zero.
        int counter = (int)BlessingManager.Instance.usageLimit;
        int zeusCount = BlessingManager.Instance.zeusCount;
        zeusBtn.isEnabled = zeusCount > 0 && counter > 0;
        zeusLable.text = zeusCount.ToString();
        int poseidonCount = BlessingManager.Instance.poseidonCount;
        poseidonBtn.isEnabled = poseidonCount > 0 && counter > 0;
        poseidonLable.text = poseidonCount.ToString();
    }

    void DestroySelf()
    {
        // Recycles only if the last Exit call was told to.
        if (isExit)
        {
            gameObject.Recycle();
        }
    }

    void OnCutCooldown(float amount)
    {
        if (amount >= threshold)
        {
            skillSlider.Up();
        }
    }

    /// <summary>
    /// Back does nothing on this HUD.
    /// </summary>
    public override void RespondToBackButton()
    {
    }

    public override void Enter(System.Action callback = null, params object[] o)
    {
        player = ((GameObject)o[0]).GetComponent<PlayerBehavior>();
        iconBG.sprite2D = player.pcData.skillIcon;
        skillIcon.sprite2D = player.pcData.skillIcon;
        player.powerSkill.onCutCooldown += OnCutCooldown;
        Enter(callback);
    }

    public override void Exit(System.Action callback = null, params object[] o)
    {
        player.powerSkill.onCutCooldown -= OnCutCooldown;

        isExit = (bool)o[0];
        Exit(callback);
    }

    public override void Close()
    {
        // Goes straight to the base Exit, so the unsubscribe and the isExit update in Exit are
        // skipped.
        base.Exit(null);
    }
}
