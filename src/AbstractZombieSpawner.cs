using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A customizable spawner interface
/// </summary>
public abstract class AbstractZombieSpawner : MonoBehaviour, ISpawner {
    public float spawnInterval, spawnDelay, spawnVariance;
    public Transform zapSource;
    public GameObject zapEffect;
    public AudioClip[] zapSounds;
    public float zapSize;
    public AudioClip[] dirtSounds;
    public AudioClip[] spawnSound;
    public int minZombies, maxZombies;
    private SpawnDecorator[] _sd;
   
    /// <summary>
    /// Elapsed time since the spawner has been activated.
    /// </summary>
    public float elapsedTime {
        get; protected set;
    }

    /// <summary>
    /// Delta to next spawn.
    /// </summary>
    public float delta {
        get; protected set;
    }

    /// <summary>
    /// Simple getter
    /// </summary>
    protected SpawnDecorator[] sd {
        // Components are looked up once, on first access, so decorators added to this object after
        // that are never run.
        get {
            if (_sd == null) {
                _sd = GetComponents<SpawnDecorator>();
            }
            return _sd;
        }
    }
    
    /// <summary>
    /// Simple getter
    /// </summary>
    private Pausable _p;
    protected Pausable p {
        get {
            if (_p == null) {
                _p = GetComponent<Pausable>();
            }
            return _p;
        }
    }

    // UNITY METHODS ---

    private void Awake() {
        OnAwake();
    }

    /// <summary>
    /// isZapFree is set only after OnStart, so a zap from a spawn inside OnStart plays no sound.
    /// </summary>
    private void Start() {
        OnStart();
        this.isZapFree = true;
    }

    /// <summary>
    /// Reopens the sound gate each frame, so many zaps in one frame play the zap and dirt sounds
    /// only once.
    /// </summary>
    private void LateUpdate() {
        this.isZapFree = true;
    }

    // PRIVATE METHODS ---

    protected void GenerateZap(GameObject o) {
        if (zapSounds != null && zapSounds.Length > 0 && this.isZapFree) {
            Audio2DExtension.PlayOneShot(zapSounds);
            Audio2DExtension.PlayOneShot(dirtSounds);
            this.isZapFree = false;
        }

        // The effect is aimed along the 2D line from zapSource to the zombie, and the z difference
        // is dropped.
        Vector3 origin = zapSource.position;
        Vector3 target = o.transform.position;
        Vector2 diff = target - origin;

        var effect = zapEffect.Spawn(origin);
        float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        effect.transform.Rotate(0, 0, angle);

        float dist = diff.magnitude;
        // Stretches the effect along x to cover the distance; e.g. dist 6 with zapSize 2 gives an
        // x scale of 3.
        effect.transform.localScale = new Vector3(dist / zapSize, 1f, 1f);
    }

    private bool isZapFree;
    
    /// <summary>
    /// COROUTINE
    /// Single coroutine to be used for this generic spawner. Please do not override!
    /// </summary>
    IEnumerator SpawnCo() {
        
        // Waiting through Pausable when it is present lets the delay follow that component;
        // otherwise plain WaitForSeconds is used.
        if (p) {
            yield return StartCoroutine(p.WaitForSeconds(this.spawnDelay));
        } else {
            yield return new WaitForSeconds(this.spawnDelay);
        }
        
        while (true) {

            // Decorators run before the spawn check every tick, so changes they make to the
            // spawner apply to this tick's spawn.
            foreach (var decorator in sd) {
                decorator.Modify(this);
            }

            if (IsValidToSpawn) {
                Spawn();
			}

            // Interval is read after the decorators run, so an override can return a value they
            // changed this tick.
            this.delta = Interval;

            if (p) {
                yield return StartCoroutine(p.WaitForSeconds(this.delta));
            } else {
                yield return new WaitForSeconds(this.delta);
			}
            
            // elapsedTime grows by the planned delta, not by measured time.
            this.elapsedTime += delta;

            this.OnUpdate();

        }
    }
    
    // ABSTRACT AND VIRTUAL METHODS for CHILD IMPLEMENTATION --

    protected bool preventSpawn;

    /// <summary>
    /// uses minZombie and maxZombie values to return isValidToSpawn.
    /// </summary>
    protected virtual bool IsValidToSpawn {
        get {
            // Hysteresis: once the count reaches maxZombies, spawning stays off until the count
            // drops below minZombies. Between the two limits the previous state is kept.
            var z = Zombie.zombies;
            if (z.Count >= maxZombies) {
                preventSpawn = true;
            } else if (z.Count < minZombies) {
                preventSpawn = false;
            }

            return !preventSpawn;
        }
    }

    protected virtual float Interval => spawnInterval;

    /// <summary>
    /// To initialize logic, component, etc
    /// </summary>
    protected abstract void OnAwake();

    /// <summary>
    /// To initialize state of the spawner
    /// </summary>
    protected abstract void OnStart();

    /// <summary>
    /// To apply update logic to this spawner every delta.
    /// </summary>
    protected abstract void OnUpdate();

    /// <summary>
    /// Spawns the zombies of this spawner
    /// </summary>
    protected abstract void Spawn();

    // ------------------------
    //  PUBLIC VIRTUAL METHODS
    // ------------------------

    public virtual void StartSpawn() {
        // Decorators subscribe before the coroutine starts, so their handlers are in place before
        // the first tick.
        foreach (var d in sd) {
            d.StartSpawn(this);
        }
        StartCoroutine(nameof(SpawnCo));
    }

    public virtual void StopSpawn() {
        // Stopping by name only works because the coroutine was started with the same string name.
        StopCoroutine(nameof(SpawnCo));
        foreach (var d in sd) {
            d.StopSpawn();
        }

    }

    public virtual void Reset() {

        // Reset does not stop a running coroutine, and it does not change preventSpawn.
        elapsedTime = delta = 0f;
        foreach (var d in sd) {
            d.Reset(this);
        }
    }

}
