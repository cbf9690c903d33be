/*
 * A static access point for a kill-count label used during fever. The first instance to wake
 * becomes Instance, and the static calls quietly do nothing when there is none. The label hides
 * itself on Awake and appears only through ShowKill.
 */
using UnityEngine;

public class FeverLabel : MonoBehaviour 
{
    public UILabel label;

    public static FeverLabel Instance { get; private set; }

    public static void UpdateKill(int killCount)
    {
        if (Instance != null)
        {
            Instance._UpdateKill(killCount);   
        }
    }

    public static void ShowKill()
    {
        if (Instance != null)
        {
            Instance._Show();  
        }
    }

    public static void HideKill()
    {
        if (Instance != null)
        {
            Instance._Hide();
        }
    }

    void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
            Debug.LogError("More than one instance of " + GetType());

        _Hide();
    }

    void _UpdateKill(int count)
    {
        // After the count is written, the group 1 tweens restart so each update pulses the label.
        label.text = count.ToString("0");

        var combos = GetComponentsInChildren<UITweener>();
        foreach (var tweener in combos)
        {
            if (tweener.tweenGroup == 1)
            {
                tweener.ResetToBeginning();
                tweener.Play(true);
            }
        }
    }

    void _Show()
    {
        NGUITools.SetActive(gameObject, true);
    }

    void _Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
