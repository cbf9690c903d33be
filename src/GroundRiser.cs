/*
 * Tweens a unit's sprite up out of the ground or down into it, showing a dirt object meanwhile.
 * Both directions disable weapon, motion and target and exclude the behavior. A finished rise
 * re-enables them, while a finished sleep recycles the object unless a callback is given. One
 * tween is tracked at a time: starting a new one stops a running one, and the tween pauses and
 * resumes with the component.
 */
using UnityEngine;
using DaikonForge.Tween;

public class GroundRiser : MonoBehaviour, Bounceable {
	public GameObject dirt;
	public Vector3 dirtPos = new Vector3(0f, 0f, -9.3f);
	public Vector3 dirtScale = Vector3.one;
	public Vector3 risenPos = Vector3.zero;
	public Vector3 buriedPos = new Vector3(0f, -1.5f, 0f);

	public float bounceScale = 0.3f;
	public float bounceDuration = 3f;
	public float resistanceWhenBounce;
	public LayerMask excludeWhenBounce = 0;

	public bool raiseOnStart = true;
	public bool sleepOnGameOver = true;
	public bool buriable = true;
	
	private bool _buried = false;
	/// <summary>
	/// True only from the start of a rise until WakeUp, and Sleep leaves it false.
	/// </summary>
	public bool buried {
		get {
			return _buried;
		}
	}

	private GameObject _dirt;
	private DefaultBehavior behavior;
	private SetRenderQueue[] queueSetter;
	private StatModifier resistanceModifier;
	private TweenBase _tween;
	private TweenCallback _sleepCallback;
	private TweenCallback _wakeCallback;
	
	private void Awake() {
		behavior = GetComponent<DefaultBehavior>();
		queueSetter = GetComponentsInChildren<SetRenderQueue>();
		
		resistanceModifier = new StatModifier() {
			amount = resistanceWhenBounce,
			stat = StatModifier.Stat.Resistance,
			func = StatModifier.Func.Add
		};
	}
	
    private void Start()
    {
        if (raiseOnStart)
        {
            RiseFromGround(1f, 0.5f, 0.5f, true);
        }
    }

	private void Update() {
		// Once the unit is ready and the game is over, it is put to sleep. Sleep clears ready, so
		// this fires once per wake.
		if(behavior.ready && sleepOnGameOver && GameController.Instance != null 
		   && GameController.Instance.state == GameController.GameState.GameOver) {
			Sleep();
		}
	}
	
	private void OnEnable() {
		if(_tween != null && _tween.State == TweenState.Paused) {
			_tween.Resume();
		}
	}
	
	private void OnDisable() {
		if(_tween != null && _tween.State != TweenState.Stopped) {
			_tween.Pause();
		}
	}
	
	private void OnDestroy() {
		if(_tween != null) {
			if(_tween.State == TweenState.Started || _tween.State == TweenState.Playing) {
				_tween.Stop();
			}
		}

		if(_dirt != null) {
			_dirt.Recycle();
		}
	}
	
	private void WakeUp(DaikonForge.Tween.TweenBase sender) {
		behavior.weapon.enabled = true;
		behavior.motion.enabled = true;
		behavior.motion.ForceThrow(Vector2.zero);
		behavior.target.enabled = true;
		behavior.ready = true;
		
		behavior.Include();
		
		behavior.stat.RemoveModifier(resistanceModifier);

		_dirt.Recycle();
		_dirt = null;
		_buried = false;
		_tween = null;
		
		foreach(var sr in queueSetter) {
			sr.RestoreLayer();
		}
	}

	private void DestroySelf(DaikonForge.Tween.TweenBase sender) {
		gameObject.Recycle();
	}
	
	private void SleepCallback(DaikonForge.Tween.TweenBase sender) {
		// This relies on _sleepCallback being set, which Sleep always does; it defaults to
		// DestroySelf, which recycles the whole object.
		_dirt.Recycle();
		_dirt = null;
		_tween = null;
		
		_sleepCallback(sender);
		_sleepCallback = null;
	}

	private void WakeCallback(DaikonForge.Tween.TweenBase sender) {
		WakeUp(sender);
		// The caller's callback runs after WakeUp has restored the unit and is cleared so it fires
		// once.
		if(_wakeCallback != null) {
			_wakeCallback(sender);
			_wakeCallback = null;
		}
	}
	
	public void RiseFromGround(float scale = 1f, float duration = 0.5f, float delay = 0.5f, bool isInvul = true, TweenCallback callback = null) {
		behavior.weapon.enabled = false;
		behavior.motion.enabled = false;
		behavior.target.enabled = false;
		behavior.ready = false;

		if(isInvul) {
			behavior.Exclude();
		} else {
			behavior.stat.AddModifier(resistanceModifier);
			behavior.Exclude(excludeWhenBounce);
		}

		_dirt = dirt.Spawn();
		_dirt.transform.position = transform.position + dirtPos;
		_dirt.transform.parent = transform;
		_dirt.transform.localScale = dirtScale;
		_buried = true;
		
		_wakeCallback = callback;
		
		if(_tween != null) {
			if(_tween.State == TweenState.Started || _tween.State == TweenState.Playing) {
				_tween.Stop();
			}
		}
		
		// Render-queue setters switch layers for the tween, and only WakeUp restores them.
		foreach(var sr in queueSetter) {
			sr.SetLayer();
		}
		
		// Scale shortens both depth and time: Bounce with scale 0.3 starts the sprite at (0,
		// -0.45, 0) and tweens for 0.15 s after a 3 s delay set by bounceDuration.
		_tween = behavior.sprite.TweenPosition()
			.SetStartValue(buriedPos * scale)
				.SetEndValue(risenPos)
			.SetDuration(duration*scale)
			.SetDelay(delay)
			.SetEasing(TweenEasingFunctions.EaseOutQuart)
			.SetAutoCleanup(true)
			.OnCompleted(WakeCallback)
			.Play();
	}
	
	public void Sleep(float duration = 0.5f, float delay = 0.5f, TweenCallback callback = null) {
		behavior.weapon.enabled = false;
		behavior.motion.enabled = false;
		behavior.target.enabled = false;
		behavior.ready = false;
		
		behavior.Exclude();

		_dirt = dirt.Spawn();
		_dirt.transform.position = transform.position + new Vector3(0f, 0f, -9.3f);
		_dirt.transform.parent = transform;
		_dirt.transform.localScale = dirtScale;
		_buried = false;
		
		// Without a callback the object recycles itself once it is buried. A given callback
		// replaces that, so the caller decides what happens to it.
		if(callback == null) {
			_sleepCallback = DestroySelf;
		} else {
			_sleepCallback = callback;
		}
		
		if(_tween != null) {
			if(_tween.State == TweenState.Started || _tween.State == TweenState.Playing) {
				_tween.Stop();
			}
		}
		
		foreach(var sr in queueSetter) {
			sr.SetLayer();
		}
		
		_tween = behavior.sprite.TweenPosition()
			.SetStartValue(risenPos)
			.SetEndValue(buriedPos)
			.SetDuration(duration)
			.SetDelay(delay)
			.SetEasing(TweenEasingFunctions.EaseOutQuart)
			.SetAutoCleanup(true)
			.OnCompleted(SleepCallback)
			.Play();
	}

	public void Bounce() {
		// A bounce applies only when the unit is buriable and not already mid-rise. It rises
		// without invulnerability, so the resistance modifier and excludeWhenBounce apply.
		if(buriable && !_buried) {
			float delay = bounceDuration;
			RiseFromGround(bounceScale, 0.5f, delay, false);
		}
	}
}
