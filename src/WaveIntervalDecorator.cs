/*
 * Shrinks the BasicZombieSpawner's waveInterval geometrically on each stage change, starting from
 * max and never going below min.
 */
using DaikonForge.Tween;
using UnityEngine;

public class WaveIntervalDecorator : SpawnDecorator {

    public TweenData tweenData;
    public float max;
    public float min;
    
    public float reduction;

    private ISpawner spawner;
    
    private int counter;

    public WaveIntervalDecorator() {
    }

    public override void Modify(ISpawner s) {
        this.spawner = s;
    }

    public override void StartSpawn(ISpawner s) {
        StageDisplayManager.Instance.onStageChange += UpdateFunction;
    }

    public override void StopSpawn() {
        StageDisplayManager.Instance.onStageChange -= UpdateFunction;
    }

    public override void Reset(ISpawner s) {
        spawner = s;
        this.counter = 0;
        // Applies the interval for counter 0, which is max unless min is larger.
        UpdateFunction(0);
    }

    /// <summary>
    /// With max 10, reduction 0.8 and min 5, successive calls give 10, 8, 6.4, 5.12, then 5 from
    /// then on.
    /// </summary>
    private void UpdateFunction(int level) {
        ((BasicZombieSpawner) this.spawner).waveInterval = Mathf.Max(min, max * Mathf.Pow(reduction, counter));
        this.counter += 1;
    }
}
