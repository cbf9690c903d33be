/*
 * Heals its owner by a fixed amount each time an OnAttack message arrives, and spawns an effect at
 * the owner's position plus an offset.
 */
using UnityEngine;

public class LifeOnHit : MonoBehaviour
{
    public float amount;
    public Vector3 offset = new Vector3(0f, 0.5f, 0f);
    public GameObject effect;

    private DefaultBehavior behavior;

    private void Start()
    {
        behavior = GetComponent<DefaultBehavior>();
    }

    private void OnAttack(BasicWeapon.Hit hit)
    {
        behavior.target.Heal(amount);

        if (effect)
        {
            effect.Spawn(behavior.GetPosition() + offset);
        }
    }
}
