/*
 * Runs the fever sequence for the player. Fever pauses other pausable objects and takes away
 * player control. After crumbleTime, Fly turns zombies into debris and tweens the player up to
 * heights[heightLevel]. When that tween ends, PrepareToFall waits 0.5 s and then calls Fall.
 * During the fall, FixedUpdate steers the player by device tilt and spawns zombie pickups below
 * until the player drops to finishHeight. FinishFever then restores the stage, rains coins
 * according to the kill count and raises the height level, and ContinueGame gives control back
 * after finishDelay. GameController events drive ResetFever, StartFever and StopFever, and
 * ResetFever has to run first so that player, bouncer and movingStage are set.
 */
using DaikonForge.Tween;
using FullInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FeverManager : MonoBehaviour {

    public static FeverManager Instance { get; private set; }
    public float crumbleTime;
    /// <summary>
    /// Flight target heights indexed by heightLevel. The index rises by one after each fever and
    /// stays on the last entry.
    /// </summary>
    public float[] heights;
    public float flySpeed;
    public float fallSpeed;
    public float speedDiff;
    public float spawnAfter;
    public float minHeight;
    public float distance;
    public float specialDistance;
    public float moveSpeed;
    public Vector2 screenOffset;
    public float finishHeight;
    public float finishDelay;
    public AudioClip crumbleSound;
    public AudioClip explodeSound;
    public AudioClip specialSound;
    public AudioClip stompSound;
    public GameObject fallEffect;
    public GameObject stompEffect;
    public GameObject zombieDebrisPrefab;
    public GameObject zombiePrefab;
    public CoinParticle coinRain;
    public GameObject tiltIndicator;

    Pausable pausable;
    PlayerBehavior player;
    Bouncer bouncer;
    GameObject movingStage, _fallEffect;
    StatModifier fallSpeedModifier;

    /// <summary>
    /// isFalling gates the per-step fall logic in FixedUpdate. isSpecial, rolled in Fly, picks
    /// specialDistance over distance as the spawn spacing.
    /// </summary>
    bool isFalling, isSpecial;
    PRD specialPRD;
    int heightLevel;
    bool startSpawning;
    int killCount;
    /// <summary>
    /// Where the last zombie was spawned. Fall seeds it with the player's position so that spacing
    /// is measured from there.
    /// </summary>
    Vector2 lastSpawnPos;
    List<GameObject> generatedObject;
    List<GameObject> toBeDeleted;
    bool previousAttackState;

    Action<float> _onFly;
    /// <summary>
    /// The events wrap private delegates that are invoked only when non-null. onFly and onFall
    /// receive their phase durations, and onLand receives killCount divided by the coin rain
    /// emission rate.
    /// </summary>
    public event Action<float> onFly {
        add { _onFly += value; }
        remove { _onFly -= value; }
    }

    Action<float> _onFall;
    public event Action<float> onFall {
        add { _onFall += value; }
        remove { _onFall -= value; }
    }

    Action<float> _onLand;
    public event Action<float> onLand {
        add { _onLand += value; }
        remove { _onLand -= value; }
    }

    public static void ForceDestroy() {
        Destroy(Instance);
        Instance = null;
    }

    /// <summary>
    /// Subscribes to GameController.Instance, so that controller must already exist when this Awake
    /// runs. OnDestroy removes the same handlers.
    /// </summary>
    void Awake() {
        if (Instance == null)
            Instance = this;
        else
            Debug.LogError("More than one instance of " + GetType());

        pausable = GetComponent<Pausable>();

        generatedObject = new List<GameObject>();
        toBeDeleted = new List<GameObject>();

        specialPRD = new PRD(5);

        GameController.Instance.onGameStart += OnGameStart;
        GameController.Instance.onGamePause += OnGamePause;
        GameController.Instance.onGameResume += OnGameResume;
        GameController.Instance.onGameEnd += OnGameEnd;
    }

    void FixedUpdate() {
        if (isFalling) {
            Vector3 playerPos = player.transform.position;
            if (playerPos.y <= finishHeight)
                FinishFever();
            else {
                Vector2 vel = player.motion.velocity;
                // Horizontal speed comes from the accelerometer's y axis. Its direction is set by
                // the sign of the x axis and inverted. It is scaled by the player's speed stat,
                // which carries the modifier added in Fall.
                vel.x = Input.acceleration.y * player.stat.speed * Mathf.Sign(Input.acceleration.x) * -1;
                vel.y = -fallSpeed;
                player.motion.velocity = vel;

                Vector3 localScale = player.transform.localScale;
                // Mirrors the player to face the direction of motion. Mathf.Sign returns 1 for
                // zero, so no horizontal motion faces right.
                localScale.x = Mathf.Sign(vel.x);
                player.transform.localScale = localScale;

                int i;

                if (startSpawning) {
                    for (i = 0; i < generatedObject.Count; i++) {
                        var zombieObj = generatedObject[i];
                        if (zombieObj != null) {
                            // if zombie is too high
                            if (zombieObj.transform.position.y - player.transform.position.y > 5f) {
                                zombieObj.Recycle();
                            } else {
                                zombieObj.transform.position += new Vector3(0, speedDiff - fallSpeed, 0) * Time.deltaTime;
                            }
                        }
                    }

                    float relayDistance = (isSpecial ? specialDistance : distance);

                    // The gap playerY - lastSpawnY is 5 right after a spawn and shrinks as the
                    // player falls. A new zombie appears once the gap drops below the spacing. For
                    // example, with a spacing of 3, the next spawn comes after 2 more units of
                    // fall. Because Fall seeds lastSpawnPos at the player, the gap starts at 0 and
                    // the first spawn happens as soon as startSpawning is true.
                    if (player.transform.position.y > minHeight && player.transform.position.y - lastSpawnPos.y < relayDistance) {

                        float x = movingStage.transform.position.x;
                        // Zombies appear within 5 units either side of the stage's x position, 5
                        // units below the player, with a random z rotation.
                        float genX = UnityEngine.Random.Range(x - 5f, x + 5f);
                        float genY = player.transform.position.y - 5f;

                        Quaternion rot = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f)));

                        GameObject spawnedObj = zombiePrefab.Spawn(new Vector2(genX, genY), rot);
                        var zombie = spawnedObj.GetComponent<PickUp>();
                        // The handler is removed before being added, so a pooled zombie spawned
                        // again keeps a single subscription.
                        zombie.PickUpEvent -= RecordPickup;
                        zombie.PickUpEvent += RecordPickup;
                        generatedObject.Add(spawnedObj);

                        lastSpawnPos.x = genX;
                        lastSpawnPos.y = genY;
                    }
                }
            }
        }
    }

    void OnDestroy() {
        if (BasicZombieSpawner.Instance is BossZombieSpawner) {
            ((BossZombieSpawner)BasicZombieSpawner.Instance).onCrystalDestroyed -= InitiateBossFever;
        }

        GameController.Instance.onGameStart -= OnGameStart;
        GameController.Instance.onGamePause -= OnGamePause;
        GameController.Instance.onGameResume -= OnGameResume;
        GameController.Instance.onGameEnd -= OnGameEnd;
    }

    void OnGameStart() {
        ResetFever(GameController.Instance.player);
        StartFever();
    }

    void OnGamePause() {
        StopFever();
    }

    void OnGameResume() {
        StartFever();
    }

    void OnGameEnd() {
        StopFever();
    }

    void RecordPickup() {
        killCount++;

        FeverLabel.UpdateKill(killCount);
    }

    void GenerateDebris(Vector3 pos) {
        GameObject obj = zombieDebrisPrefab.Spawn(pos);
        // Cos and Tan take this angle in radians, and vX·tan equals sin. The result is a unit
        // direction in a narrow band around π/2, so debris flies almost straight up at flySpeed.
        float rand = UnityEngine.Random.Range(1.5079645f, 1.6336281f);
        float vX = Mathf.Cos(rand);
        float vY = vX * Mathf.Tan(rand);
        obj.GetComponent<Rigidbody2D>().velocity = new Vector2(vX, vY) * flySpeed;
        obj.GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(-1f, 1f));
    }

    void Fly() {
        // Ten debris pieces are guaranteed. Each existing zombie uses up one of the ten, and the
        // remainder spawn at random x near the stage. With 10 or more zombies, no extra pieces are
        // made.
        int generateCount = 10;

        foreach (Zombie zombie in Zombie.zombies) {
            GenerateDebris(zombie.transform.position);
            toBeDeleted.Add(zombie.gameObject);

            generateCount--;
        }

        int i;

        // The zombies gathered during the foreach are recycled only after the enumeration has
        // finished.
        for (i = 0; i < toBeDeleted.Count; i++) {
            toBeDeleted[i].Recycle();
        }
        toBeDeleted.Clear();

        for (i = 0; i < generateCount; i++) {
            float cpX = movingStage.transform.position.x;
            float genX = UnityEngine.Random.Range(cpX - 5f, cpX + 5f);
            GenerateDebris(new Vector3(genX, -2.5f, 0f));
        }

        if (fallEffect) {
            _fallEffect = fallEffect.Spawn(movingStage.transform.position);
            _fallEffect.transform.parent = movingStage.transform;
            _fallEffect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
        }

        movingStage.GetComponent<Follow>().xAxis = false;
        movingStage.GetComponent<Follow>().yAxis = true;
        movingStage.GetComponent<Follow>().smoothing = false;

        isSpecial = specialPRD.isProc;

        Vector3 playerPos = player.transform.position;
        var destination = heights[heightLevel];
        playerPos.y = destination;
        // For example, with a height of 20 and a flySpeed of 10, the rise takes 2 s. The sprite
        // tweens start at 1 s, take 0.75 s and end 0.25 s before the player arrives.
        float timeToComplete = heights[heightLevel] / flySpeed;

        if (explodeSound)
            Audio2DExtension.PlayOneShot(explodeSound, false);

        // Runs in FixedUpdate timing. On completion it hands off to PrepareToFall, which is the
        // only path into Fall.
        Tween.MoveTo(player.transform, playerPos)
            .SetDuration(timeToComplete)
            .SetEasing(TweenEasingFunctions.EaseOutQuad)
            .SetUpdateType(TweenUpdateType.FixedUpdate)
            .SetAutoCleanup(true)
            .OnCompleted(PrepareToFall)
            .Play();

        Tween.MoveTo(player.sprite, new Vector3(-0.8f, 0.3f, 0), true)
            .SetDuration(0.75f)
            .SetDelay(timeToComplete - 1f)
            .SetAutoCleanup(true)
            .Play();

        Tween.RotateTo(player.sprite, new Vector3(0f, 0f, -70f))
            .SetDuration(0.75f)
            .SetDelay(timeToComplete - 1f)
            .SetAutoCleanup(true)
            .OnCompleted(CheckSpecial)
            .Play();

        // Subscribers receive the rise duration in seconds.
        if (_onFly != null)
            _onFly(timeToComplete);
    }

    void PrepareToFall(TweenBase sender) {
        CoroutineHelper.DoAfter(this, 0.5f, Fall);
        UIController.Instance.Show(tiltIndicator);
    }

    void Fall() {
        if (_fallEffect != null) {
            _fallEffect.transform.rotation = Quaternion.identity;
        }

        movingStage.GetComponent<Follow>().offset = screenOffset;
        // The player becomes non-kinematic here, so FixedUpdate's velocity writes move it. Fever
        // made it kinematic for the rise.
        player.GetComponent<Rigidbody2D>().isKinematic = false;
        player.GetComponent<FeverObject>().Activate();

        player.sprite.localPosition = new Vector3(-0.3f, 0f, 0f);
        player.sprite.rotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));

        player.PlayAnimation("fever");
        player.Include();

        fallSpeedModifier = new StatModifier {
            amount = moveSpeed,
            stat = StatModifier.Stat.Speed,
            func = StatModifier.Func.Rep,
            priority = 1
        };
        player.stat.AddModifier(fallSpeedModifier);

        isFalling = true;
        startSpawning = false;

        // Zombie spawning is held off for spawnAfter seconds of the fall.
        CoroutineHelper.DoAfter(this, spawnAfter, delegate () {
            startSpawning = true;
        });

        lastSpawnPos = new Vector2(player.transform.position.x, player.transform.position.y);

        FeverLabel.ShowKill();
        FeverLabel.UpdateKill(killCount);

        // SCREEN ON FALL
        var duration = heights[heightLevel] / fallSpeed;

        float ss = 0.15f;
        if (BasicZombieSpawner.Instance is BossZombieSpawner) {
            ((BossZombieSpawner)BasicZombieSpawner.Instance).UpdateBoss();
        }
        GameCamera.Instance.Shake(new Vector2(ss, ss), duration, 0f, true);

        if (_onFall != null)
            _onFall(duration);
    }

    void CheckSpecial(TweenBase sender) {
        if (isSpecial && specialSound)
            Audio2DExtension.PlayOneShot(specialSound, false);
    }

    /// <summary>
    /// Called from FixedUpdate once the player reaches finishHeight. Clearing isFalling first stops
    /// the fall logic on later steps.
    /// </summary>
    void FinishFever() {
        isFalling = false;

        if (_fallEffect != null) {
            _fallEffect.Recycle();
        }

        // Puts the stage follower back to horizontal, smoothed tracking with no offset, and snaps
        // the stage to y = 0.
        movingStage.GetComponent<Follow>().xAxis = true;
        movingStage.GetComponent<Follow>().yAxis = false;
        movingStage.GetComponent<Follow>().smoothing = true;
        movingStage.GetComponent<Follow>().offset = Vector2.zero;
        movingStage.transform.position = new Vector2(movingStage.transform.position.x, 0f);

        player.sprite.localPosition = new Vector3(0f, 0f, 0f);
        player.sprite.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

        player.PlayAnimation("idle");
        player.GetComponent<FeverObject>().Deactivate();
        player.stat.RemoveModifier(fallSpeedModifier);
        player.motion.Stand();
        player.Move();
        player.motion.velocity = Vector2.zero;
        player.GetComponent<PlayerControl>().activeMove = false;

        // Every zombie this fever spawned is recycled, and the list is emptied for the next fever.
        for (int i = 0; i < generatedObject.Count; i++) {
            if (generatedObject[i] != null)
                generatedObject[i].Recycle();
        }
        generatedObject.Clear();

        // For example, with three heights the level goes 0, 1, 2, 2, and so on.
        int ind = Mathf.Min(heightLevel + 1, heights.Length - 1);
        heightLevel = ind;

        coinRain.Play(killCount);

        FeverLabel.HideKill();

        if (stompSound)
            Audio2DExtension.PlayOneShot(stompSound, false);
        if (stompEffect) {
            stompEffect.Spawn(player.transform.position);
        }

        GameCamera.Instance.Shake(new Vector2(0f, 0.5f), 1f, 0f, false);

        if (_onLand != null)
            _onLand(killCount / coinRain.emissionRate);

        CoroutineHelper.DoAfter(this, finishDelay, ContinueGame);
    }

    void ContinueGame() {
        // Restores the autoAttack value that Fever saved before switching it off.
        player.weapon.autoAttack = previousAttackState;

        player.GetComponent<PlayerControl>().Enable();
        player.GetComponent<PlayerControl>().activeAttack = true;
        player.GetComponent<PlayerControl>().activeMove = true;
        player.GetComponent<PlayerControl>().activeJump = true;
        player.GetComponent<PlayerControl>().activeSkill = true;
        player.GetComponent<PlayerControl>().activeZeus = true;
        player.GetComponent<PlayerControl>().activePoseidon = true;

        var rs = player.GetComponent<EquipRelic>();
        if (rs != null)
            rs.enabled = true;

        player.motion.Stand();
        player.motion.velocity = Vector2.zero;

        bouncer.enabled = true;

        // The global resume comes before ignoreThis is cleared. This is the reverse of the order
        // in Fever.
        Pausable.ResumeObject();
        pausable.ignoreThis = false;
        Audio2D.Instance.PlayBGM(1);
    }

    /// <summary>
    /// Nothing happens when the player's target is dead. Otherwise ignoreThis is set before the
    /// global pause, player control and the bouncer are disabled, and Fly is scheduled after
    /// crumbleTime.
    /// </summary>
    void Fever() {
        if (player.target.IsDead)
            return;

        pausable.ignoreThis = true;
        Pausable.PauseObject();

        EquipRelic r = player.GetComponent<EquipRelic>();
        if (r != null)
            r.enabled = false;

        player.Exclude();
        player.motion.Stand();
        player.motion.velocity = Vector2.zero;

        // Saved so that ContinueGame can put it back.
        previousAttackState = player.weapon.autoAttack;
        player.weapon.autoAttack = false;
        player.GetComponent<Rigidbody2D>().isKinematic = true;
        player.GetComponent<PlayerControl>().Disable();

        bouncer.enabled = false;

        // The kill count restarts for each fever. RecordPickup raises it for every zombie picked
        // up during the fall.
        killCount = 0;

        if (crumbleSound)
            Audio2DExtension.PlayOneShot(crumbleSound, false);

        // SCREEN ON CRUMBLE
        GameCamera.Instance.Shake(new Vector2(0.1f, 0.1f), crumbleTime, 0f, false);

        CoroutineHelper.DoAfter(this, crumbleTime, Fly);

        RecordMonitor.RecordFever();
    }

    public void InitiateNormalFever() {
        Fever();
    }

    /// <summary>
    /// Subscribed to the boss spawner's crystal-destroyed event by StartFever and removed by
    /// StopFever. It runs the same sequence as a normal fever.
    /// </summary>
    public void InitiateBossFever() {
        Fever();
    }

    /// <summary>
    /// Called at game start and on resume. The boss handler is added only when the current spawner
    /// is a BossZombieSpawner.
    /// </summary>
    public void StartFever() {
        pausable.ignoreThis = false;
        pausable.Resume();

        if (BasicZombieSpawner.Instance is BossZombieSpawner) {
            ((BossZombieSpawner)BasicZombieSpawner.Instance).onCrystalDestroyed += InitiateBossFever;
        }
    }

    public void StopFever() {
        pausable.Pause();
        pausable.ignoreThis = true;

        if (BasicZombieSpawner.Instance is BossZombieSpawner) {
            ((BossZombieSpawner)BasicZombieSpawner.Instance).onCrystalDestroyed -= InitiateBossFever;
        }
    }

    /// <summary>
    /// Finds the stage by the object name "MovingStage". It resets the level, the special flag and
    /// the kill count so that the next fever starts from the first height.
    /// </summary>
    public void ResetFever(GameObject playerObj) {
        player = playerObj.GetComponent<PlayerBehavior>();
        bouncer = playerObj.GetComponent<Bouncer>();
        movingStage = GameObject.Find("MovingStage");

        heightLevel = 0;
        isSpecial = false;
        killCount = 0;
        FeverLabel.HideKill();
    }

}
