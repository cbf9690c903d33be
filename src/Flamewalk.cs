/*
 * While grounded, spawns a wall of fire each time the object moves moveThreshold horizontally or
 * interval seconds pass. Each wall's trap duration is set to interval, and its trap callback
 * applies burning to what it catches.
 */
using UnityEngine;

public class Flamewalk : MonoBehaviour
{
    public float moveThreshold;
    public float interval;
    public GameObject wallOfFire;
    public GameObject burningEffect;
    public AudioClip burningSound;
    public float dot;
    public float dotDuration;

    private Transform cachedTransform;
    private DefaultBehavior behavior;
    private Vector3 lastPos;
    private float timer;

    private void Start()
    {
        cachedTransform = transform;
        behavior = GetComponent<DefaultBehavior>();
        lastPos = cachedTransform.position;
        timer = 0f;
    }

    private void Update()
    {
        if (behavior.motion.onGround)
        {
            Vector3 pos = cachedTransform.position;
            // Only horizontal distance since the last spawn counts. The timer, which runs only
            // while grounded, forces a spawn after interval seconds even when the object stands
            // still.
            float diff = Mathf.Abs(pos.x - lastPos.x);
            timer -= Time.deltaTime;
            if (diff >= moveThreshold || timer <= 0f)
            {
                SpawnWoF(pos);
                lastPos = pos;
                timer = interval;
            }
        }
    }

    public void SpawnWoF(Vector3 pos)
    {
        if (burningSound != null)
        {
            Audio2DExtension.PlayOneShot(burningSound, false);
        }

        GameObject obj = wallOfFire.Spawn(behavior.GetPosition());
        Trap trap = obj.GetComponent<Trap>();
        trap.duration = interval;
        trap.trapFunction = Burn;
    }

    public void Burn(GameObject o)
    {
        if(burningSound)
        {
            Audio2DExtension.PlayOneShot(burningSound, false);
        }

        // A Burning component is added only when both dot and dotDuration are positive. The sound
        // still plays on every catch.
        if (dot > 0f && dotDuration > 0f)
        {
            Burning b = o.AddComponent<Burning>();
            b.burningEffect = burningEffect;
            b.dot = dot;
            b.duration = dotDuration;
            b.source = behavior;
        }
    }
}
