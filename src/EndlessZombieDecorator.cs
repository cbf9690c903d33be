using DaikonForge.Tween;
using UnityEngine;

/// <summary>
/// Implementation that is tied to EndlessMode
/// </summary>
public class EndlessZombieDecorator : SpawnDecorator {

    public ZombieGrowth[] growths;
    
    public ZombieGrowth finalGrowth;
    
    /// <summary>
    /// Cached functions
    /// </summary>
    private TweenEasingCallback healthEasing, damageEasing;

    /// <summary>
    /// Cached interpolator
    /// </summary>
    private DaikonForge.Tween.Interpolation.FloatInterpolator interpolator;
    
    /// <summary>
    /// Currently active growth
    /// </summary>
    private ZombieGrowth usedGrowth;
    
    /// <summary>
    /// Elapsed time since the growth was last updated
    /// </summary>
    private float elapsedTime;

    /// <summary>
    /// Number of growth updates since reset.
    /// Multiplies the final growth once the growths array is exhausted.
    /// </summary>
    private int counter;
    
    /// <summary>
    /// Current health value
    /// </summary>
    public float currentHealth { get; private set; }
    
    /// <summary>
    /// Current damage value
    /// </summary>
    public float currentDamage { get; private set; }

    /// <summary>
    /// A cast with "as" gives null when the current controller is not EndlessMode, so
    /// UpdateFunction needs EndlessMode to be active.
    /// </summary>
    private EndlessMode endlessMode => GameController.Instance as EndlessMode;

    private void Awake() {
        this.interpolator = new DaikonForge.Tween.Interpolation.FloatInterpolator();
    }
    
    public override void Modify(ISpawner s) {
        // Adds the previous tick's delta, because Modify runs before the spawner updates delta.
        this.elapsedTime += s.delta;
    }

    public override void Decorate(GameObject o) {
        var z = o.GetComponent<Zombie>();
        // Bosses always get the end values of the growth, whatever the elapsed time.
        if (z.characterType == CharacterType.Boss) {
            currentHealth = usedGrowth.healthData.end;
            currentDamage = usedGrowth.damageData.end;
        } else {
            // Progress is elapsedTime divided by duration. For example, 30 divided by 60 gives 0.5
            // before easing.
            currentHealth = interpolator.Interpolate(usedGrowth.healthData.start, usedGrowth.healthData.end, healthEasing(Mathf.Clamp01(elapsedTime / usedGrowth.healthData.duration)));
            currentDamage = interpolator.Interpolate(usedGrowth.damageData.start, usedGrowth.damageData.end, damageEasing(Mathf.Clamp01(elapsedTime / usedGrowth.damageData.duration)));    
        }

        

        // Both modifiers multiply and use priority -1.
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
        
        // Refreshes health after the modifiers are added, so the new multiplier is shown.
        z.target.UpdateHealth();
    }

    public override void StartSpawn(ISpawner s) {
        StageDisplayManager.Instance.onStageChange += UpdateFunction;
    }

    public override void StopSpawn() {
        StageDisplayManager.Instance.onStageChange -= UpdateFunction;
    }

    public override void Reset(ISpawner s) {
        this.elapsedTime = 0;
        this.counter = 0;

        UpdateFunction(0);

    }

    private void UpdateFunction(int level) {

        // Once levelCounter passes the end of growths, finalGrowth is multiplied by counter. For
        // example, counter 3 with a start of 2 gives 6. The built growth keeps finalGrowth's durations.
        if (endlessMode.levelCounter < growths.Length) {
            // using current growth (the latest in the array at best)
            usedGrowth = growths[endlessMode.levelCounter];
        } else {
            // we are past growths array, resort to using final growth (so the behaviors remains predictable and graceful)
            usedGrowth = new ZombieGrowth {
                healthData = new TweenData {
                    type = finalGrowth.healthData.type,
                    start = finalGrowth.healthData.start * counter,
                    end = finalGrowth.healthData.end * counter,
                    duration = finalGrowth.healthData.duration
                },
                
                damageData = new TweenData {
                    type = finalGrowth.damageData.type,
                    start = finalGrowth.damageData.start * counter,
                    end = finalGrowth.damageData.end * counter,
                    duration = finalGrowth.damageData.duration
                }
            };
        }
        
        healthEasing = TweenEasingFunctions.GetFunction(usedGrowth.healthData.type);
        damageEasing = TweenEasingFunctions.GetFunction(usedGrowth.damageData.type);
        
        // Restarts the easing curve every time the stage changes.
        this.elapsedTime = 0f;
        // Counter is incremented after use, so Reset's own call uses counter 0.
        this.counter += 1;

    }
}
