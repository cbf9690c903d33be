/*
 * Top bar that mirrors player state: title, selected character icon, equipped relic icons, level,
 * XP, coin and gem balances and three blessing counters. Most values are polled every Update.
 * Sprites are reassigned only when they change, tracked in prevSprite and prevRelicIcon, which
 * avoids resizing them every frame. Coin and gem labels are set in Start and then updated by the
 * IAP service's balance events, which OnDestroy unsubscribes. The most recently awakened instance
 * is exposed as Instance.
 */
using UnityEngine;

using Fentaza.Framework;
using FentazaSDK=Fentaza.Framework.FentazaSDK;

public class TopPanel : BaseMenu
{
    /// <summary>
    /// Static, so any code can set the title with or without a TopPanel; Update copies it into
    /// titleLabel when it differs.
    /// </summary>
    static string _title;
    public UILabel titleLabel;
    public UI2DSprite charIcon;
    public UI2DSprite[] relicIcon;
    public UILabel playerLevel;
    public UISlider playerXP;
    public UILabel playerXPLabel;
    public UILabel coinLabel;
    public UILabel gemLabel;

    public UILabel zeusLabel;
    public UILabel poseidonLabel;
    public UILabel hadesLabel;

    Sprite prevSprite;
    Sprite[] prevRelicIcon;

    public static string title
    {
        get { return TopPanel._title; }
        set { TopPanel._title = value; }
    }

    public static TopPanel Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Always reports -1, and assignments are ignored.
    /// </summary>
    public override int depth
    {
        get { return -1; }
        set { }
    }

    void Awake()
    {
        Instance = this;
        // Sized to match relicIcon, so prevRelicIcon[i] holds the sprite last shown in slot i.
        prevRelicIcon = new Sprite[relicIcon.Length];
    }

    void Start()
    {
        // "#,0" gives group separators and no decimals: for example, 12345 shows as "12,345" with
        // comma grouping.
        if (coinLabel != null) coinLabel.text = Store.coin.ToString("#,0");
        if (gemLabel != null) gemLabel.text = Store.gem.ToString("#,0");

        ((SoomlaService)FentazaSDK.Instance.iapService).onCoinChanged += OnCoinChanged;
        ((SoomlaService)FentazaSDK.Instance.iapService).onGemChanged += OnGemChanged;
    }

    void Update()
    {
        if (titleLabel != null && titleLabel.text != title)
        {
            titleLabel.text = title;
        }

        var character = CharacterManager.selectedCharacter;

        if (charIcon != null)
        {
            // Compared by reference. The sprite is reassigned and resized only when the selected
            // character's icon changes.
            if (prevSprite == null || prevSprite != character.icon)
            {
                charIcon.sprite2D = character.icon;
                charIcon.MakePixelPerfect();
            }
            prevSprite = character.icon;
        }

        if (relicIcon != null)
        {
            for (int i = 0; i < relicIcon.Length; i++)
            {
                var equipped = RelicManager.GetEquipped(character, i);
                if (equipped == null)
                {
                    // An empty slot clears both the sprite and its cache entry, so the next relic
                    // equipped there is always applied.
                    relicIcon[i].sprite2D = null;
                    prevRelicIcon[i] = null;
                    continue;
                }

                if(prevRelicIcon[i] == null || prevRelicIcon[i] != RelicManager.GetRelic(equipped).icon)
                {
                    relicIcon[i].sprite2D = RelicManager.GetRelic(equipped).icon;
                    relicIcon[i].MakePixelPerfect();
                    // MakePixelPerfect sets the native size, then the scale shrinks the icon to
                    // 30% on X and Y.
                    relicIcon[i].transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
                    prevRelicIcon[i] = RelicManager.GetRelic(equipped).icon;
                }
            }
        }

        if (playerLevel != null)
        {
            // GetLevel is shown one higher: 0 displays as "1".
            playerLevel.text = (CharacterManager.GetLevel() + 1).ToString();
        }

        if (playerXP != null)
        {
            // The float casts make the division fractional: for example, 50 of 200 XP gives 0.25.
            playerXP.value = (float)CharacterManager.GetExp()/(float)CharacterManager.GetReqExp();
        }

        if (playerXPLabel != null)
        {
            playerXPLabel.text = CharacterManager.GetExp().ToString()+"/"+CharacterManager.GetReqExp().ToString();
        }

        if(zeusLabel != null)
        {
            zeusLabel.text = BlessingManager.Instance.zeusCount.ToString();
        }
        
        if(poseidonLabel != null)
        {
            poseidonLabel.text = BlessingManager.Instance.poseidonCount.ToString();
        }

        if(hadesLabel != null)
        {
            hadesLabel.text = BlessingManager.Instance.hadesCount.ToString();
        }
    }

    void OnDestroy()
    {
        ((SoomlaService)FentazaSDK.Instance.iapService).onCoinChanged -= OnCoinChanged;
        ((SoomlaService)FentazaSDK.Instance.iapService).onGemChanged -= OnGemChanged;
    }

    void OnCoinChanged(int balance, int diff)
    {
        // The Unity object check is false when the label is unassigned or destroyed. The event
        // arguments are ignored and the balance is re-read from Store.
        if (coinLabel)
        {
            coinLabel.text = Store.coin.ToString("#,0");
        }
    }

    void OnGemChanged(int balance, int diff)
    {
        if (gemLabel)
        {
            gemLabel.text = Store.gem.ToString("#,0");
        }
    }

    public void OpenGemShop()
    {
        UIController.Instance.OpenShop(false, false, false);
    }
}
