/*
 * Each frame, if the owner is alive, on a bounceOn layer and falling, this forces a jump. It calls
 * Bounce on each ground object that has a Bounceable, plays bounceClip, and sends OnBounce with
 * the ground count.
 */
using UnityEngine;

public class Bouncer : MonoBehaviour 
{
    public float bounceSpeed = 15f;
    public LayerMask bounceOn;
    public LayerMask realGround;
    public float minHeight = -0.5f;
    public float interval = 0.5f;
    public AudioClip bounceClip;

    public GameObject trailEffect;
    public GameObject stompEffect;

    float _interval;
    bool isBouncing;
    DefaultBehavior behavior;
    GroundChecker groundChecker;

    void Start()
    {
        behavior = GetComponent<DefaultBehavior>();
        groundChecker = GetComponentInChildren<GroundChecker>();
    }

    void Update()
    {
        if (!behavior.target.IsDead && groundChecker.onGround && groundChecker.CheckLayer(bounceOn))
        {
            // Needs downward velocity, so a bounce fires on landing and not while the y velocity
            // is zero or upward.
            if (behavior.motion.velocity.y < 0)
            {
                behavior.motion.ForceJump();

                for (int i = 0; i < groundChecker.groundCount; i++)
                {
                    // Looked up by Type and cast through object; a ground object without
                    // Bounceable gives null and is skipped.
                    var bounceable = (groundChecker.groundData[i].transform.gameObject.GetComponent(typeof(Bounceable)));
                    if (bounceable)
                    {
                        ((Bounceable)(object)bounceable).Bounce();
                    }
                }

                if (bounceClip)
                {
                    bounceClip.PlayOneShot();
                }
                
                // DontRequireReceiver lets this run when nothing on the object handles OnBounce.
                SendMessage("OnBounce", groundChecker.groundCount, SendMessageOptions.DontRequireReceiver);
                
            }
        }
    }
}
