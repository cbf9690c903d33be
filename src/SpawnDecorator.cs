using UnityEngine;

/// <summary>
/// Decorates zombie spawn
/// </summary>
public abstract class SpawnDecorator : MonoBehaviour {
    
    /// <summary>
    /// Happens before zombies are spawned, so program can set from outside
    /// </summary>
    public virtual void Modify(ISpawner s) {
        
    }
    
    /// <summary>
    /// Decorates a zombie instance after it is spawned, so program can read from here.
    /// </summary>
    public virtual void Decorate(GameObject o) {
        
    }

    /// <summary>
    /// Happens before any spawning begins.
    /// </summary>
    public virtual void StartSpawn(ISpawner s) {
        
    }

    /// <summary>
    /// Happens when spawning ends
    /// </summary>
    public virtual void StopSpawn() {
        
    }

    /// <summary>
    /// Happens when spawner is reset.
    /// </summary>
    public virtual void Reset(ISpawner s) {
        
    }

}
