/*
 * Provides unequip-side cleanup for item effects that live as components on the user's GameObject.
 * Each class looks up one component type on the user and destroys it if present, so an absent
 * component is a no-op. RemoveComponent does the same for a type named by string.
 * RemoveGravitySource instead clears the gravity source registered for the user's transform. These
 * classes pair with equip functions that added those effects, such as PickUpPuller for the gravity
 * source.
 */
using UnityEngine;

public class RemoveArmorBreakOnHit : IItemFunctionUnequip
{

    public void OnUnequip(DefaultBehavior user)
    {
        // GetComponent returns only the first match, so if the effect was added twice, one copy
        // remains after this call.
        ArmorBreakOnHit comp = user.GetComponent<ArmorBreakOnHit>();
        if (comp != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so the component still runs
            // for the rest of the current frame.
            GameObject.Destroy(comp);
        }
    }
}

public class RemoveAutoReviver : IItemFunctionUnequip
{

    public void OnUnequip(DefaultBehavior user)
    {
        AutoReviver comp = user.GetComponent<AutoReviver>();
        if (comp != null)
        {
            GameObject.Destroy(comp);
        }
    }
}

public class RemoveBerserker : IItemFunctionUnequip
{

    public void OnUnequip(DefaultBehavior user)
    {
        Berserk comp = user.GetComponent<Berserk>();
        if (comp != null)
        {
            GameObject.Destroy(comp);
        }
    }
}

public class RemoveChainLightning : IItemFunctionUnequip
{

    public void OnUnequip(DefaultBehavior user)
    {
        ChainLightning comp = user.GetComponent<ChainLightning>();
        if (comp != null)
        {
            GameObject.Destroy(comp);
        }
    }
}

public class RemoveComponent : IItemFunctionUnequip
{

    public string componentName;

    public void OnUnequip(DefaultBehavior user)
    {
        // The string overload resolves the component type by name. An unknown name yields null,
        // and nothing is destroyed.
        Component comp = user.GetComponent(componentName);
        if (comp != null)
        {
            GameObject.Destroy(comp);
        }
    }
}

public class RemoveDamageAura : IItemFunctionUnequip
{

    public void OnUnequip(DefaultBehavior user)
    {
        DamageAura comp = user.GetComponent<DamageAura>();
        if (comp != null)
        {
            GameObject.Destroy(comp);
        }
    }
}

public class RemoveGlide : IItemFunctionUnequip
{

    public void OnUnequip(DefaultBehavior user)
    {
        Glide comp = user.GetComponent<Glide>();
        if (comp != null)
        {
            GameObject.Destroy(comp);
        }
    }
}

public class RemoveGravitySource : IItemFunctionUnequip
{

    public void OnUnequip(DefaultBehavior user)
    {
        // Removes by transform, which matches the key that PickUpPuller registered with.
        GravitySource.RemoveGravitySource(user.transform);
    }
}

public class RemoveLifeOnHit : IItemFunctionUnequip
{

    public void OnUnequip(DefaultBehavior user)
    {
        LifeOnHit comp = user.GetComponent<LifeOnHit>();
        if (comp != null)
        {
            GameObject.Destroy(comp);
        }
    }
}

public class RemovePoisonOnHit : IItemFunctionUnequip
{

    public void OnUnequip(DefaultBehavior user)
    {
        // The null check lets this run safely on a user that never received the effect, such as an
        // unequip without a matching equip.
        PoisonOnHit comp = user.GetComponent<PoisonOnHit>();
        if (comp != null)
        {
            GameObject.Destroy(comp);
        }
    }
}

public class RemoveProjectileOnAttack : IItemFunctionUnequip
{
    public void OnUnequip(DefaultBehavior user)
    {
        ProjectileOnAttack comp = user.GetComponent<ProjectileOnAttack>();
        if (comp != null)
        {
            GameObject.Destroy(comp);
        }
    }
}

public class RemoveSlowAura : IItemFunctionUnequip
{
    public void OnUnequip(DefaultBehavior user)
    {
        SlowAura comp = user.GetComponent<SlowAura>();
        if (comp != null)
        {
            GameObject.Destroy(comp);
        }
    }
}

public class RemoveStaticField : IItemFunctionUnequip
{
    public void OnUnequip(DefaultBehavior user)
    {
        StaticField comp = user.GetComponent<StaticField>();
        if (comp != null)
        {
            GameObject.Destroy(comp);
        }
    }
}

public class RemoveStunOnHit : IItemFunctionUnequip
{
    public void OnUnequip(DefaultBehavior user)
    {
        StunOnHit comp = user.GetComponent<StunOnHit>();
        if (comp != null)
        {
            GameObject.Destroy(comp);
        }
    }
}
