/*
 * Counts down a cooldown on every update and, once it expires, strikes a random collider found in
 * a circle around the user. A boss takes damage scaled by its max health, any other zombie is
 * killed outright, and with nothing in range the strike lands at the user's own offset position.
 * Each strike that lands plays the effect and sound, shakes the camera and resets the cooldown.
 */
using UnityEngine;

public class ThunderStrike : IItemFunctionUpdate {
    public float cooldown;
    public Vector3 offset;
    public float radius;
    public LayerMask filter;
    public GameObject lightingEffect;
    public AudioClip lightingSound;
    public Vector2 shakeVector = new Vector2(0, 0.5f);
    public float shakeDuration = 0.5f;

    private float _cooldown;
    private Collider2D[] _colliders;
    /// <summary>
    /// A lazily allocated buffer of five. OverlapCircleNonAlloc fills at most five slots, so any
    /// further colliders in range are ignored.
    /// </summary>
    private Collider2D[] colliders
    {
        get
        {
            if (_colliders == null)
            {
                _colliders = new Collider2D[5];
            }
            return _colliders;
        }
    }

    private void GenerateEffect(Vector2 pos)
    {
        lightingEffect.Spawn(pos);
        lightingSound.PlayOneShot();
    }

    public void OnUpdate(DefaultBehavior user)
    {
        if(_cooldown > 0)
        {
            // Decrements by frame time. The value can go slightly negative, and the next update
            // then strikes.
            _cooldown -= Time.deltaTime;
        }
        else
        {
            var pos = user.GetPosition() + offset;
            int controls = Physics2D.OverlapCircleNonAlloc(pos, radius, colliders, filter.value);
            if(controls > 0)
            {
                // The integer Range excludes its upper bound, so ran is always a valid index from
                // 0 to controls-1.
                int ran = UnityEngine.Random.Range(0, controls);
                Zombie z = colliders[ran].GetComponent<Zombie>();
                // A collider without Zombie or a dead target leaves the cooldown unset, so the check
                // runs again next update.
                if (z != null && !z.target.IsDead)
                {
                    if (z.characterType == CharacterType.Boss)
                    {
                        z.animator.SetTrigger("scorched");
                        // Damage is MaxHealth times the damageOnBoss factor: 1000 max health with
                        // a factor of 0.1 deals 100.
                        z.target.Hurt(z.target.MaxHealth * BlessingManager.Instance.damageOnBoss, z.transform.position, user);
                    }
                    else
                    {
                        // Blackens the sprite before killing, so the corpse shows as scorched.
                        z.sprite.GetComponent<SpriteRenderer>().color = Color.black;
                        z.target.Dead(user);
                    }
                    GenerateEffect(z.transform.position);
                    GameCamera.Instance.Shake(shakeVector, shakeDuration, 0f, false);
                    _cooldown = cooldown;
                }
            }
            else
            {
                // With no collider in range, the user plays the scorched trigger and the strike
                // effect appears at the offset position.
                user.animator.SetTrigger("scorched");
                GenerateEffect(pos);
                GameCamera.Instance.Shake(shakeVector, shakeDuration, 0f, false);
                _cooldown = cooldown;
            }
        }
    }
}
