/*
 * Single on-screen boss health bar, reached through static Show and Hide. When shown for a boss,
 * the bar starts at 0 and rises at a fixed speed until it reaches the boss's current health ratio.
 * From then on it follows the ratio directly each frame. Awake also attaches to a boss that is
 * already registered in BossNotifier.
 */
using UnityEngine;
using DaikonForge.Tween;

public class BossHP : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake becomes the static instance; later ones only log an error, so
    /// Show and Hide always act on the first.
    /// </summary>
    public static BossHP Instance { get; private set; }

    public UISlider hpBar;
    public float fillTime;

    private DefaultBehavior behavior;

    private float fillSpeed;
    private bool isFill;

    public static void Show(DefaultBehavior b)
    {
        if (Instance != null)
        {
            Instance._Show(b);
        }
    }

    public static void Hide()
    {
        if (Instance != null)
        {
            Instance._Hide();
        }
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogError("More than one instance of " + GetType());
        }

        // Units per second needed to fill the whole bar in fillTime; a fillTime of 2 gives 0.5.
        fillSpeed = 1f / fillTime;

        // A boss that exists before this bar wakes is shown immediately; otherwise the bar starts
        // hidden.
        if(BossNotifier.BossInstance == null)
        {
            _Hide();
        }
        else
        {
            _Show(BossNotifier.BossInstance);
        }
    }

    void Update()
    {
        if (behavior != null)
        {
            // Fraction of health left; 300 of 1200 gives 0.25.
            var value = behavior.target.CurrentHealth / behavior.target.MaxHealth;

            if (isFill)
            {
                hpBar.value += Time.deltaTime * fillSpeed;

                // The fill stops once the bar reaches the current ratio. With a fillSpeed of 0.5
                // and a ratio of 0.25, that takes about half a second.
                if(hpBar.value >= value)
                {
                    hpBar.value = value;
                    isFill = false;
                }
            }
            else
            {
                hpBar.value = value;
            }
        }
    }

    private void _Show(DefaultBehavior b)
    {
        behavior = b;

        isFill = true;
        // Starting from 0 makes each Show replay the fill animation.
        hpBar.value = 0;

        NGUITools.SetActive(gameObject, true);
    }

    private void _Hide()
    {
        behavior = null;
        NGUITools.SetActive(gameObject, false);
    }
}
