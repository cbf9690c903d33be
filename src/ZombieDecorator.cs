/*
 * Scales each spawned zombie's health, damage and speed by multipliers that grow with spawn time.
 * Modify accumulates the spawner's delta before each spawn pass, and Decorate turns that elapsed
 * time into eased values between each TweenData start and end and adds them as multiplying stat
 * modifiers. Reset loads the easing functions and restarts the clock, and it has to run before
 * Decorate, because the easing callbacks are only assigned there.
 */
using DaikonForge.Tween;
using UnityEngine;

[System.Serializable]
public class ZombieGrowth {
    /// <summary>
    /// Each TweenData supplies start and end multipliers, a duration on the spawner's clock and the
    /// easing type used between them.
    /// </summary>
    public TweenData healthData, damageData, speedData;
}

/// <summary>
/// Simple modifier implementation.
/// </summary>
public class ZombieDecorator : SpawnDecorator {

    public ZombieGrowth growth;
    
    /// <summary>
    /// Cached tween easing functions
    /// </summary>
    private TweenEasingCallback healthEasing, damageEasing, speedEasing;

    
    /// <summary>
    /// Health value that was calculated most recently
    /// </summary>
    public float currentHealth { get; private set; }

    /// <summary>
    /// Damage value that was calculated most recently
    /// </summary>
    public float currentDamage { get; private set; }

    /// <summary>
    /// Speed value that was calculated most recently
    /// </summary>
    public float currentSpeed { get; private set; }

    /// <summary>
    /// Cached interpolator
    /// </summary>
    private DaikonForge.Tween.Interpolation.FloatInterpolator interpolator;
    
    /// <summary>
    /// Time elapsed (as counted by the spawner)
    /// </summary>
    private float elapsedTime;

    void Awake() {
        this.interpolator = new DaikonForge.Tween.Interpolation.FloatInterpolator();
    }

    public override void Modify(ISpawner s) {
        // Runs before each spawn pass and adds the delta of the wait that came before it.
        this.elapsedTime += s.delta;
    }

    public override void Decorate(GameObject o) {
        var z = o.GetComponent<Zombie>();
        // Bosses skip the curve and get the end values at once.
        if (z.characterType == CharacterType.Boss) {
            currentHealth = growth.healthData.end;
            currentDamage = growth.damageData.end;
            currentSpeed = growth.speedData.end;
        } else {
            // Elapsed time over duration gives progress clamped to 0..1, which is eased and then
            // interpolated: with start 1, end 2, duration 60 and a linear easing, a zombie spawned
            // at 30 seconds gets 1.5.
            currentHealth = interpolator.Interpolate(growth.healthData.start, growth.healthData.end, healthEasing(Mathf.Clamp01(elapsedTime / growth.healthData.duration)));
            currentDamage = interpolator.Interpolate(growth.damageData.start, growth.damageData.end, damageEasing(Mathf.Clamp01(elapsedTime / growth.damageData.duration)));
            currentSpeed = interpolator.Interpolate(growth.speedData.start, growth.speedData.end, speedEasing(Mathf.Clamp01(elapsedTime / growth.speedData.duration)));
        }
        
        // Each value is added as a multiplier on the matching stat of this zombie.
        z.stat.AddModifier(new StatModifier {
            amount = currentHealth, 
            stat = StatModifier.Stat.Health, 
            func = StatModifier.Func.Mul,
            priority = -1
        });
        
        z.stat.AddModifier(new StatModifier {
            amount = currentDamage,
            stat = StatModifier.Stat.Damage,
            func = StatModifier.Func.Mul,
            priority = -1
        });
        
        z.stat.AddModifier(new StatModifier {
            amount = currentSpeed,
            stat = StatModifier.Stat.Speed,
            func = StatModifier.Func.Mul,
            priority = -1
        });

        
        // Called after all three modifiers are added, so the health update sees the new
        // multiplier.
        z.target.UpdateHealth();
    }

    public override void Reset(ISpawner s) {
        // Easing functions are looked up once here and reused by Decorate for every spawn.
        healthEasing = TweenEasingFunctions.GetFunction(growth.healthData.type);
        damageEasing = TweenEasingFunctions.GetFunction(growth.damageData.type);
        speedEasing = TweenEasingFunctions.GetFunction(growth.speedData.type);
        
        this.elapsedTime = 0f;
    }
}
