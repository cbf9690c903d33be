/*
 * Shows the running combo count and its decay bar, and briefly shows a bonus-coin label when a
 * combo ends with coins. OnCombo and OnClear are callbacks registered with ComboManager while the
 * object is enabled. Child tweens in group 0 fade the whole label in and out through Show. Tweens
 * in group 1 replay as a pulse on every new combo.
 */
using UnityEngine;

public class ComboLabel : MonoBehaviour
{  
    public UILabel label;
    public UISlider decayBar;
    public GameObject bonusCoinLabel;
    bool isShown;

    // Use this for initialization
    void Start()
    {
        // Plays the group 0 tweens in reverse so the label starts hidden.
        Show(false);
    }

    void OnEnable()
    {
        // Hides the label before subscribing, so a re-enabled label never shows a stale count.
        OnClear(0);
        ComboManager.Instance.AddListener(OnCombo, OnClear);
    }

    // Called when the object becomes disabled or inactive.
    void OnDisable()
    {
        ComboManager.Instance.RemoveListener(OnCombo, OnClear);
    }

    // Update is called once per frame
    void Update()
    {
        if (isShown)
        {
            // The bar tracks ComboManager's decay ratio only while the label is shown.
            decayBar.value = ComboManager.Instance.decayRatio;
        }
    }

    void OnDestroy()
    {
        ComboManager.Instance.RemoveListener(OnCombo, OnClear);
    }

    void OnCombo(int combo)
    {
        Show(true);
        label.text = combo.ToString();
        // Group 1 tweens are rewound before playing so every combo restarts the pulse from its
        // first frame.
        foreach (var tweener in GetComponentsInChildren<UITweener>())
        {
            if (tweener.tweenGroup == 1)
            {
                tweener.ResetToBeginning();
                tweener.Play(true);
            }
        }
    }

    void OnClear(int bonusCoin)
    {
        Show(false);
        // A zero coin bonus only hides the combo label; a positive one also flashes the coin label
        // for 0.55 seconds.
        if (bonusCoin > 0)
        {
            NGUITools.SetActive(bonusCoinLabel, true);
            var label = bonusCoinLabel.GetComponentInChildren<UILabel>();
            label.text = bonusCoin.ToString();
            var tweener = bonusCoinLabel.GetComponent<UITweener>();
            tweener.ResetToBeginning();
            tweener.Play(true);
            this.DoAfter(0.55f, () =>
                {
                    NGUITools.SetActive(bonusCoinLabel, false);
                });
        }
    }

    void Show(bool show)
    {
        var combos = GetComponentsInChildren<UITweener>();
        foreach (var tweener in combos)
        {
            if (tweener.tweenGroup == 0)
            {
                tweener.Play(show);
            }
        }

        isShown = show;
    }
}
