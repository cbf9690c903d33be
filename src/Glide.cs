/*
 * Slows falls. In each physics step with downward velocity it adds back amount times gravity and
 * turns on particle emission, which is otherwise off.
 */
using UnityEngine;

public class Glide : MonoBehaviour {
	public float amount;
	public GameObject effect;

	private Motion motion;
	private GameObject _effect;
	private ParticleSystem _ps;

	private void Awake() {
		motion = this.GetComponent<Motion>();
		if(motion == null) {
			Destroy(this);
		}
	}

	private void Start() {
		if(effect != null) {
			_effect = effect.Spawn(motion.transform.position);
			_effect.transform.parent = motion.transform;
			_ps = _effect.GetComponentInChildren<ParticleSystem>();
		}
	}

	private void OnDestroy() {
		if(_effect != null) {
			_effect.Recycle();
		}
	}

	private void FixedUpdate() {
		Vector2 v = motion.velocity;
		if(v.y < 0f) {
			// Subtracting gravity adds upward speed: with gravity -9.81 in y, amount 0.5 and a
			// 0.02 s step, vy rises by about 0.098 per step.
			v -= Physics2D.gravity*amount*Time.fixedDeltaTime;
			motion.velocity = v;
			if(_ps != null) {
				_ps.enableEmission = true;
			}
		} else if(_ps != null) {
			_ps.enableEmission = false;
		}
	}
}
