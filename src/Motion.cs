/*
 * Drives a 2D character's Rigidbody2D each physics step from flags set by Move, Stand, Jump and
 * Throw. Walking sets horizontal speed from the modified speed stat and the facing direction. A
 * jump sets vertical speed from jumpPower. A throw leaves velocity to physics until the body
 * lands. Ground contact comes from a child GroundChecker, or else from zero vertical velocity. A
 * walk effect is spawned once while walking, parented to the character, and recycled on standing,
 * rooting or death.
 */
using UnityEngine;

public class Motion : MonoBehaviour
{
	public enum Direction { Left = -1, Right = 1 }

	public enum State { Idle, Move, Stand = Idle }

	public GameObject jumpEffect;
	public GameObject walkEffect;

	public Direction direction = Direction.Right;
	public State state;
	public bool jump;
	public bool thrown;

	protected GameObject _walkEffect;
	private GroundChecker groundChecker;

	public DefaultBehavior behavior { get; private set; }
	public Rigidbody2D body { get; private set; }

	public bool onGround
	{
		get { return groundChecker != null ? groundChecker.onGround : body.velocity.y == 0f; }
	}

	public Vector2 velocity
	{
		get { return body.velocity; }
		set { body.velocity = value; }
	}

	protected virtual void Awake()
	{
		behavior = GetComponent<DefaultBehavior>();
		body = GetComponent<Rigidbody2D>();
		groundChecker = GetComponentInChildren<GroundChecker>();
	}

	protected virtual void FixedUpdate()
	{
		if (behavior.target.IsDead)
		{
			if (_walkEffect)
			{
				_walkEffect.Recycle();
				_walkEffect = null;
			}
			return;
		}
		Vector2 v = body.velocity;
		// A throw ends only on landing while the body is not rising, so a body just launched
		// upward stays thrown even if ground is still reported.
		if (thrown && onGround && v.y <= 0f)
			thrown = false;
		if (!thrown)
		{
			if (jump && behavior.stat.modified.jumpPower > 0)
			{
				v.y = behavior.stat.modified.jumpPower;
				if (jumpEffect)
					jumpEffect.Spawn(transform.position);
				SendMessage("OnJump", SendMessageOptions.DontRequireReceiver);
			}
			jump = false;
			// A rooted body (goo, rain of arrows) walks nowhere.
			if (state == State.Idle || GetComponent<Rootable>() != null)
			{
				if (onGround)
					v.x = 0f;
				if (_walkEffect)
				{
					_walkEffect.Recycle();
					_walkEffect = null;
				}
			}
			else
			{
				// The facing direction's value supplies the sign; for example, speed 3 facing Left
				// (-1) gives v.x = -3.
				v.x = behavior.stat.modified.speed * (int)direction;
				if (walkEffect && !_walkEffect)
				{
					_walkEffect = walkEffect.Spawn(transform.position);
					_walkEffect.transform.localScale = transform.localScale;
					_walkEffect.transform.parent = transform;
				}
			}
		}
		body.velocity = v;
	}

	public void Move(Direction dir)
	{
		state = State.Move;
		direction = dir;
		Vector3 scale = transform.localScale;
		scale.x = Mathf.Abs(scale.x) * (int)dir;
		transform.localScale = scale;
	}

	public void Stand()
	{
		state = State.Stand;
	}

	public void Jump()
	{
		if (onGround)
			jump = true;
	}

	public void ForceJump()
	{
		jump = true;
		thrown = false;
	}

	public virtual void Throw(Vector2 force)
	{
		if (!body.isKinematic)
			ForceThrow(force / Mathf.Max(1f, body.mass));
	}

	public virtual void ForceThrow(Vector2 force)
	{
		thrown = true;
		body.velocity = force;
	}
}
