/*
 * Base for skin effects a player gains or loses, each self-describing.
 */
using UnityEngine;

public abstract class SkinEffect
{
    [SerializeField]
    protected string description;

    public abstract void Apply(PlayerBehavior player);
    public abstract void Remove(PlayerBehavior player);
    public abstract string GetDescription();
}
