/*
 * Knocks nearby objects away each time the bearer lands. FixedUpdate compares onGround with the
 * previous step to catch the landing frame, casts a horizontal line across the landing point and
 * throws every hit object that has a Motion.
 */
using UnityEngine;
using AdsIxvoNexExtensions;

public class Stomp : MonoBehaviour
{
    public LayerMask filter;
    public int maxStomp = 50;

    public AudioClip stompClip;
    public GameObject stompEffect;

    public Vector3 offset;
    public float radius;
    public float force;
    public Vector2 forceVector;

    private DefaultBehavior behavior;
    private RaycastHit2D[] hitData;
    /// <summary>
    /// This starts false, so a bearer already on the ground stomps on its first physics step.
    /// </summary>
    private bool prevOnGround;

    void Start()
    {
        behavior = GetComponent<DefaultBehavior>();
        // At most maxStomp hits are reported per landing.
        hitData = new RaycastHit2D[maxStomp];
    }

    void FixedUpdate()
    {
        if(!behavior.target.IsDead){
            if(behavior.motion.onGround && !prevOnGround){
                // A landing while moving upward does not count.
                if(behavior.motion.velocity.y <= 0f){
                    Vector3 origin = behavior.GetPosition() + offset;
                    
                    Vector3 from = origin - new Vector3(radius, 0f);
                    Vector3 to = origin + new Vector3(radius, 0f);
                    
                    int hit = Physics2D.LinecastNonAlloc(from, to, hitData, filter);
                    for (int i = 0; i < hit; i++)
                    {
                        GameObject go = hitData[i].collider.gameObject;
                        Motion motion = go.GetComponent<Motion>();
                        if(motion == null)
                            continue;
                        Vector3 targetPos = go.transform.position;
                        // Example: forceVector (1, 1) and force 5 throw a target on the right with
                        // (5, 5) and one on the left with (-5, 5).
                        Vector2 forceVec = forceVector * force;
                        if(targetPos.x - origin.x < 0f){
                            forceVec.x = forceVec.x * -1f;
                        }
                        motion.Throw(forceVec);
                    }
                    
                    

                    if (stompClip != null){
                        stompClip.PlayOneShot();
                    }
                    
                    if (stompEffect != null){
                        stompEffect.Spawn(behavior.GetPosition());
                    }
                }
            }
        }
        
        // This is tracked even while dead, so no stale landing fires once the check resumes.
        prevOnGround = behavior.motion.onGround;
    }
}
