/*
 * Drives one zombie's AI each frame: Update counts down a reaction cooldown and an attack delay,
 * then Decide either attacks when the weapon finds a target or steers toward a player.
 * chasedPlayer picks the nearest living player from those tagged "Player" at Init, unless
 * forcedTarget overrides it. ReadyToReact throttles decisions to one every reactTime * scale
 * seconds, and scale rescales any running cooldowns. GiveWarning shows a shared indicator above
 * the zombie and runs a callback after warningDelay.
 */
using System;
using UnityEngine;

public class GenericZombieControl : MonoBehaviour {
	
	public float reactTime;
	public float attackDelay = 0.05f;
	public float warningDelay;
	public GameObject warning;
	public AudioClip warningSound;
	
	protected GameObject[] players;
	
	private bool searchNewOne;
	private DefaultBehavior _chasedPlayer;
	public DefaultBehavior forcedTarget;
	/// <summary>
	/// With no forcedTarget, the cached player is kept until searchNewOne is set or it dies; the
	/// nearest living player is then searched for, and null is returned when all are dead.
	/// </summary>
	protected DefaultBehavior chasedPlayer {
		get {
			if (forcedTarget == null) {
				if (searchNewOne || _chasedPlayer == null || _chasedPlayer.target.IsDead) {
					_chasedPlayer = null;
					foreach (GameObject player in players) {
						DefaultBehavior behavior = player.GetComponent<DefaultBehavior>();
						if (behavior.target.IsDead) continue;
						
						if (_chasedPlayer == null) {
							_chasedPlayer = behavior;
						} else {
							Vector3 other = behavior.GetPosition() - zombie.GetPosition(); 
							Vector3 player1 = _chasedPlayer.GetPosition() - zombie.GetPosition();
							// Squared distances avoid a square root; on a tie the earlier player
							// is kept.
							if (other.sqrMagnitude < player1.sqrMagnitude) {
								_chasedPlayer = behavior;
							}
						}
					}
					
					searchNewOne = false;
				}
			} else {
				_chasedPlayer = forcedTarget;
			}
			
			return _chasedPlayer;
		}	
	}
	
	private float _scale = 1;
	/// <summary>
	/// Remaining cooldowns are rescaled proportionally, e.g. reactCooldown 0.4 with scale going
	/// from 1 to 2 becomes 0.8.
	/// </summary>
	public float scale {
		get { return _scale; }
		set {
			reactCooldown *= value / _scale;
			delayCooldown *= value / _scale;
			_scale = value;
		}
	}
	
	protected Zombie zombie;
	
	protected float reactCooldown;
	protected float delayCooldown;
	
	void Start() {
		Init();
	}
	
	void Update() {
		if (zombie.target.IsDead) return;
		
		if (_warning != null) _warning.transform.localPosition = UIController.Instance.Normalize(_warning, zombie.GetPosition() + new Vector3(0f, 1f, 0f), true);
		
		// Only counts down while positive, so it cannot run far below zero between resets.
		if (!ReadyToReact) reactCooldown -= Time.deltaTime;
		switch (zombie.motion.state) {
			case Motion.State.Stand:
				// Standing lets the delay expire, so AttackPlayer can fire attackDelay * scale
				// seconds after the zombie stops moving.
				if (delayCooldown > 0) {
					delayCooldown -= Time.deltaTime;
				}
				break;
			case Motion.State.Move:
				delayCooldown = attackDelay * scale;	// makes sure it does quick attack after returning to stand state, but not during the move state
				break;
		}
		
		Decide();
		
		// Makes the first chasedPlayer read of the next frame search again, while repeated reads
		// within one Decide reuse the same result.
		searchNewOne = true;
	}
	
	protected virtual void OnDestroy() {
		RemoveWarning();
		StopAllCoroutines();
	}
	
	protected virtual void OnDead() {
		RemoveWarning();
	}
	
	private GameObject _warning;
	
	/// <summary>
	/// One indicator is shared: a second call reuses it, and each pending delay removes it before
	/// running its callback.
	/// </summary>
	protected void GiveWarning(Action callback) {
		if (warningSound) {
			Audio2DExtension.PlayOneShot(warningSound, false);
		}
		
		if (_warning == null) {
			_warning = UIController.Instance.ShowAndNormalize(warning, zombie.GetPosition() + new Vector3(0f, 1f, 0f), true);
		}
		CoroutineHelper.DoAfter(this, warningDelay, delegate {
			RemoveWarning();
			if (callback != null) {
				callback();
			}
		});
	}
	
	protected void GiveWarning() {
		GiveWarning(null);
	}
	
	/// <summary>
	/// Same as the plain overload, but the argument is carried through the delay to the callback.
	/// </summary>
	protected void GiveWarning<T>(Action<T> callback, T argument) {
		if (warningSound) {
			Audio2DExtension.PlayOneShot(warningSound, false);
		}
		
		if (_warning == null) {
			_warning = UIController.Instance.ShowAndNormalize(warning, zombie.GetPosition() + new Vector3(0f, 1f, 0f), true);
		}
		CoroutineHelper.DoAfter(this, warningDelay, delegate(T arg) {
			RemoveWarning();
			if (callback != null) {
				callback(arg);
			}
		}, argument);
	}
	
	protected void RemoveWarning() {
		if (_warning != null) {
			_warning.Recycle();
			_warning = null;
		}
	}
	
	protected virtual void Init() {
		// Players are captured once here, so players tagged later are not considered.
		players = GameObject.FindGameObjectsWithTag("Player");
		zombie = GetComponent<Zombie>();
		
		ReadyToReact = true;
	}
	
	protected virtual void Decide() {
		// Chasing is skipped while the weapon is mid-attack.
		if (zombie.ready && zombie.weapon.FindTarget()) {
			AttackPlayer();
		} else {
			if (!zombie.weapon.isAttacking)
				ChasePlayer();
		}
	}
	
	protected virtual void AttackPlayer() {
		// Standing while in range keeps delayCooldown counting down in Update; once it reaches
		// zero and the weapon allows, it attacks and restarts the reaction cooldown.
		zombie.motion.Stand();
		if (delayCooldown <= 0f && zombie.weapon.CanAttack) {
			zombie.weapon.Attack();
			ReadyToReact = false;
		}
	}
	
	protected virtual void ChasePlayer() {
		if (ReadyToReact) {
			if (chasedPlayer != null) {
				Vector3 target = chasedPlayer.GetPosition();
				Vector3 me = zombie.GetPosition();
				
				if (target.x < me.x) {
					zombie.motion.Move(Motion.Direction.Left);
				} else {
					zombie.motion.Move(Motion.Direction.Right);
				}
				ReadyToReact = false;
			} else {
				// Range(0, 30) yields 0 to 29, and modulo 3 gives ten values each for stand, left
				// and right.
				int random = UnityEngine.Random.Range(0, 30) % 3;
				
				switch (random) {
					case 0:
						zombie.motion.Stand();
						break;
					case 1:
						zombie.motion.Move(Motion.Direction.Left);
						break;
					case 2:
						zombie.motion.Move(Motion.Direction.Right);
						break;
				}
				
				ReadyToReact = false;
			}
		}
	}
	
	/// <summary>
	/// Moves away along x; the cooldown restarts even when there is no player to flee from.
	/// </summary>
	protected virtual void FleePlayer() {
		if (ReadyToReact) {
			if (chasedPlayer != null) {
				Vector3 target = chasedPlayer.GetPosition();
				Vector3 me = zombie.GetPosition();

				if (target.x < me.x) {
					zombie.motion.Move(Motion.Direction.Right);
				} else {
					zombie.motion.Move(Motion.Direction.Left);
				}				
			}
			ReadyToReact = false;
		}
	}
	
	// Optimization
	// Optimization will allow zombies to only react to their environment and player input
	// once every reactTime seconds
	protected bool ReadyToReact { 
		get {
			return reactCooldown <= 0f;
		}
		// True clears the cooldown; false restarts it, e.g. reactTime 0.5 at scale 2 gives 1
		// second.
		set {
			if (value) {
				reactCooldown = 0f;
			} else {
				reactCooldown = reactTime * scale;
			}
		}
	}
}
