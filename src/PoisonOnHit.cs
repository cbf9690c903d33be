/*
 * For each OnAttack message, adds a new Poison component to the hit target with this component's
 * effect, strength and duration, and names the owner as the source. Each attack adds another
 * component rather than refreshing an existing one.
 */
using UnityEngine;

public class PoisonOnHit : MonoBehaviour
{
    public GameObject poisonEffect;
    public float strength;
    public float duration;

    private DefaultBehavior behavior;

    private void Start()
    {
        behavior = GetComponent<DefaultBehavior>();
    }

    private void OnAttack(BasicWeapon.Hit hit)
    {
        var poison = hit.target.gameObject.AddComponent<Poison>();
        poison.poisonEffect = poisonEffect;
        poison.strength = strength;
        poison.duration = duration;
        poison.source = behavior;
    }
}
