/*
 * Keeps a singleton table from a skin's effect name to its list of effects. Apply, remove and
 * description requests for a skin are forwarded to each effect in that list, in list order. A skin
 * whose name has no entry gets no effects and an empty description.
 */
using System.Collections.Generic;
using FullInspector;
using UnityEngine;

public class SkinEffectManager : BaseBehavior 
{
    [NotSerialized]
    public static SkinEffectManager Instance { get; private set; }

    [SerializeField]
    private Dictionary<string, List<SkinEffect>> skinEffects;

    protected override void Awake()
    {
        base.Awake();
        // A second instance only logs an error, and Instance keeps the first one.
        if (Instance == null)
        {
            Instance = this;
        } else
        {
            Debug.LogError("More than one instance of " + GetType());
        }
    }

    public void Apply(PlayerBehavior player, PlayerSkin skin)
    {
        if (skinEffects.ContainsKey(skin.effectName))
        {
            foreach (var effect in skinEffects[skin.effectName])
            {
                effect.Apply(player);
            }
        }

    }

    public void Remove(PlayerBehavior player, PlayerSkin skin)
    {
        if (skinEffects.ContainsKey(skin.effectName))
        {
            foreach (var effect in skinEffects[skin.effectName])
            {
                effect.Remove(player);
            }
        }
    }

    public string GetDescription(PlayerSkin skin)
    {
        if (skinEffects.ContainsKey(skin.effectName))
        {
            var s = new System.Text.StringBuilder();
            foreach (var effect in skinEffects[skin.effectName])
            {
                // A newline goes before each description except the first, so two effects give two
                // lines with no trailing break.
                if (s.Length > 0)
                {
                    s.AppendLine();
                }

                s.Append(effect.GetDescription());
            }

            return s.ToString();
        } else
        {
            return string.Empty;
        }
    }
}
