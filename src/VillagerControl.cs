/*
 * Runs a non-hostile character that wanders between xMin and xMax while a game is in progress and
 * screams when a zombie is near. It listens to GameController's start and end events, the player's
 * death event and, after a loss, the resume event. A loss freezes it in a lost pose with an
 * Invulnerable component, a resume brings it back, and a win plays the win animation.
 */
using UnityEngine;

public class VillagerControl : MonoBehaviour
{
    public float reactionTime;
    public float xMin;
    public float xMax;
    public AudioClip[] screams;
    public float screamThreshold;
    public AudioClip yay;

    private DefaultBehavior behavior;

    /// <summary>
    /// Set by game start and revive, and cleared by a win, a loss or game end; Update does nothing
    /// while it is false.
    /// </summary>
    private bool isActive;
    private float timer;
    private Invulnerable invul;

    void Awake()
    {
        behavior = GetComponent<DefaultBehavior>();
        isActive = false;

        GameController.Instance.onGameStart += OnGameStart;
        GameController.Instance.onGameEnd += OnGameEnd;
    }

    void Update()
    {
        if (behavior.target.IsDead)
        {
            return;
        }

        if (isActive)
        {
            if (GameController.Instance.isWin)
            {
                OnWin();
            }
            // A new decision every reactionTime seconds: when the timer runs out it is refilled
            // and Decide runs in the same frame.
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                timer = reactionTime;
                Decide();
            }
        }
    }

    void OnDestroy()
    {
        // Unsubscribing is skipped when no GameController instance exists.
        if (GameController.Instance != null)
        {
            GameController.Instance.onGameStart -= OnGameStart;
            GameController.Instance.onGameEnd -= OnGameEnd;
        }
    }

    void OnGameStart()
    {
        isActive = true;
        behavior.PlayAnimation("idle");
        behavior.animator.SetBool("isLost", false);
        PlayerBehavior player = GameController.Instance.player.GetComponent<PlayerBehavior>();
        // Subscribes to the current player's death on each start; OnGameEnd removes the handler.
        player.OnPlayerDeath += OnLose;
        if (invul != null)
        {
            invul.Dispose();
        }
        if(yay)
        {
            yay.Stop();
        }
    }

    void OnGameEnd()
    {
        isActive = false;
        PlayerBehavior player = GameController.Instance.player.GetComponent<PlayerBehavior>();
        player.OnPlayerDeath -= OnLose;
        if (invul != null)
        {
            invul.Dispose();
        }
    }

    void OnWin()
    {
        isActive = false;
        behavior.motion.Stand();
        behavior.PlayAnimation("win");
        if (yay)
        {
            yay.PlayOneShot();
        }
    }

    void OnLose()
    {
        isActive = false;

        Vector3 pos = GameController.Instance.player.transform.position;
        // Picks the player's side relative to this villager; the Stand that follows stops any walk
        // the Move would start.
        if (pos.x < behavior.GetPosition().x)
        {
            behavior.motion.Move(Motion.Direction.Left);
        }
        else
        {
            behavior.motion.Move(Motion.Direction.Right);
        }
        behavior.motion.Stand();
        behavior.PlayAnimation("lost");
        behavior.animator.SetBool("isLost", true);

        // OnRevive removes itself from onGameResume, so each loss allows one revive.
        GameController.Instance.onGameResume += OnRevive;

        invul = gameObject.AddComponent<Invulnerable>();
        invul.duration = -1f;
    }

    void OnRevive()
    {
        isActive = true;
        behavior.PlayAnimation("idle");
        behavior.animator.SetBool("isLost", false);
        GameController.Instance.onGameResume -= OnRevive;
        if (invul != null)
        {
            invul.Dispose();
        }
    }

    private void Decide()
    {
        // Integer Range excludes 2, so standing and walking are equally likely.
        int ac = Random.Range(0, 2);

        switch (ac)
        {
            case 0:
                behavior.motion.Stand();
                break;
            case 1:
                Motion.Direction dir = Motion.Direction.Left;
                Vector3 temp = behavior.GetPosition();
                // At or past a bound it walks back inward; inside the range the direction is a
                // coin flip.
                if (temp.x <= xMin)
                {
                    dir = Motion.Direction.Right;
                }
                else if (temp.x >= xMax)
                {
                    dir = Motion.Direction.Left;
                }
                else
                {
                    float hf = Random.value;
                    dir = hf < 0.5f ? Motion.Direction.Left : Motion.Direction.Right;
                }
                bool isHeard = false;
                foreach (Zombie z in Zombie.zombies)
                {
                    Vector3 tv = z.GetPosition();
                    // Only horizontal distance counts, and a single zombie within screamThreshold
                    // is enough.
                    if (Mathf.Abs(tv.x - temp.x) <= screamThreshold)
                    {
                        isHeard = true;
                        break;
                    }
                }
                if (isHeard)
                {
                    // Screams when heading right, or when heading left from a non-moving state.
                    // The state is read before the Move below, so a villager already moving that
                    // picks left stays quiet.
                    if (dir != Motion.Direction.Left)
                    {
                        screams.PlayOneShot();
                    }
                    else if (behavior.motion.state != Motion.State.Move)
                    {
                        screams.PlayOneShot();
                    }
                }
                behavior.motion.Move(dir);
                break;
        }
    }
}
