/*
 * Keeps a golden zombie standing in place, stepping away from a chased player who comes within
 * minDistance horizontally, and puts it to sleep through its GroundRiser once a countdown of
 * sleepAfter seconds runs out.
 */
using UnityEngine;

public class ZombieGoldenController : GenericZombieControl
{
    float _sleepAfter;
    public float sleepAfter;
    public float minDistance;

    protected override void Init()
    {
        base.Init();
        // The countdown works on a copy so the configured sleepAfter stays unchanged.
        _sleepAfter = sleepAfter;
    }

    protected override void Decide()
    {
        if (chasedPlayer != null)
        {
            Vector3 playerPos = chasedPlayer.GetPosition();
            Vector3 pos = zombie.GetPosition();

            if (Mathf.Abs(playerPos.x - pos.x) <= minDistance)
            {
                FleePlayer();
            }
            else
            {
                zombie.motion.Stand();
            }
        }
        else
        {
            zombie.motion.Stand();
        }

        // The countdown runs once: when it drops to zero or below the sleep starts, and later
        // frames skip this block; a sleepAfter of zero or less never sleeps.
        if (_sleepAfter > 0)
        {
            _sleepAfter -= Time.deltaTime;
            if (_sleepAfter <= 0)
            {
                GetComponent<GroundRiser>().Sleep(0.5f, 0.5f, null);
            }
        }
    }
}
