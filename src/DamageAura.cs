/*
 * Hurts each Targetable the aura applies to, crediting this object's DefaultBehavior, and keeps a
 * spawned effect parented to itself until destroyed.
 */
using UnityEngine;

public class DamageAura : Aura {
	public float dps;

	public GameObject effect;
	public GameObject hitEffect;

	private DefaultBehavior behavior;
	private GameObject _effect;

	protected override void Awake() {
		behavior = GetComponent<DefaultBehavior>();
		base.Awake();
	}

	private void Start() {
		if (effect != null) {
			_effect = effect.Spawn(behavior.GetPosition());
			_effect.transform.parent = transform;
		}
	}

	private void OnDestroy() {
		if (_effect != null) {
			_effect.Recycle();
		}
	}

    protected override void Apply(GameObject target, Collider2D collider) {
		Targetable targetable = target.GetComponent<Targetable>();
		if(targetable != null) {
			// Damage per application is dps times the inherited tick: dps 20 with tick 0.5 deals
			// 10 per application.
			targetable.Hurt(dps * tick, collider.bounds.center, behavior);
			if(hitEffect != null) {
				hitEffect.Spawn(targetable.behavior.GetPosition());
			}
		}
    }
}
