/*
 * Chooses which WaveList the BasicZombieSpawner spawns from, once on Reset and again on each stage
 * change while spawning runs. Reset must come first, since it stores the spawner that
 * ChangeSpawnTable writes to, and the cast fails for any other ISpawner type.
 */
using UnityEngine;

public class SpawnTableDecorator : SpawnDecorator {

    public WaveList[] spawnTables;

    public float specialChance;
    public WaveList specialTable;
    
    private int counter;

    private BasicZombieSpawner spawner;

    public SpawnTableDecorator() {
    }

    public override void StartSpawn(ISpawner s) {
        StageDisplayManager.Instance.onStageChange += ChangeSpawnTable;
    }

    public override void StopSpawn() {
        StageDisplayManager.Instance.onStageChange -= ChangeSpawnTable;
    }

    public override void Reset(ISpawner s) {
        this.spawner = (BasicZombieSpawner) s;
        this.counter = 0;
        
        // Picking with level 0 here gives the spawner a table before any stage change fires.
        ChangeSpawnTable(0);
    }
    
    private void ChangeSpawnTable(int level) {
        WaveList w;
        // A specialChance of 0.2 swaps in specialTable on about one change in five, whatever the
        // level.
        if (Random.value < specialChance) {
            w = specialTable;
        } else {
            // Counter is compared with the number of stages, but the index used is level; a level
            // beyond the tables uses the last one.
            if (counter < StageDisplayManager.Instance.stages.Length && level < spawnTables.Length) {
                w = spawnTables[level];
            } else {
                w = spawnTables[spawnTables.Length - 1];
            }
        }
        
        w.ResetCounter();
        this.spawner.spawnTable = w;
        this.counter += 1;
    }
}
