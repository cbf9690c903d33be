/*
 * Base behaviour for characters. It caches its animator and sibling components on first use and
 * switches between walk and idle animations to match its Motion. It can also move itself to
 * another layer and back: the layer saved by Exclude is restored by Include, which runs on every
 * enable.
 */
using UnityEngine;

public class DefaultBehavior : MonoBehaviour
{
	public CharacterType characterType;
	public CharacterStat stat = new CharacterStat();
	public LayerMask targetFilter;
	public Transform sprite;
	public bool ready = true;

	private Animator _animator;
	private Motion _motion;
	private Targetable _target;
	private BasicWeapon _weapon;
	private PowerSkill _powerSkill;
	private int _layer = -1;

	public Transform cachedTransform { get { return transform; } }
	/// <summary>
	/// The animator comes from sprite when sprite is set, otherwise from any child. The lookup
	/// repeats on each access while no animator is found.
	/// </summary>
	public Animator animator { get { return _animator != null ? _animator : (_animator = sprite != null ? sprite.GetComponent<Animator>() : GetComponentInChildren<Animator>()); } }
	public Motion motion { get { return _motion != null ? _motion : (_motion = GetComponent<Motion>()); } }
	public Targetable target { get { return _target != null ? _target : (_target = GetComponent<Targetable>()); } }
	public BasicWeapon weapon { get { return _weapon != null ? _weapon : (_weapon = GetComponent<BasicWeapon>()); } }
	public PowerSkill powerSkill { get { return _powerSkill != null ? _powerSkill : (_powerSkill = GetComponent<PowerSkill>()); } }

	protected virtual void Awake()
	{
		// Without an assigned sprite, the child named "sprite" is used.
		if (sprite == null)
			sprite = transform.Find("sprite");
	}

	protected virtual void OnEnable()
	{
		Include();
	}

	protected virtual void Update()
	{
		if (animator == null || motion == null || target == null || target.IsDead)
			return;
		bool moving = motion.state == Motion.State.Move;
		// Only idle and walk are swapped, so other animations such as attack play out without
		// being cut.
		if (moving && CheckAnimation("idle"))
			PlayAnimation("walk");
		else if (!moving && CheckAnimation("walk"))
			PlayAnimation("idle");
	}

	public Vector3 GetPosition()
	{
		return transform.position;
	}

	public bool CheckAnimation(string name, int layer = 0)
	{
		return animator != null && animator.GetCurrentAnimatorStateInfo(layer).IsName(name);
	}

	public void PlayAnimation(string name)
	{
		if (animator != null)
			animator.Play(name);
	}

	public void Attack()
	{
		PlayAnimation("attack");
	}

	public void Hurt(bool playAnimation = true)
	{
		if (playAnimation && animator != null)
			animator.SetTrigger("hurt");
	}

	public void Exclude()
	{
		Exclude(1 << LayerMask.NameToLayer("Empty"));
	}

	public void Exclude(LayerMask layers)
	{
		// Only the first Exclude saves the layer, so repeated calls still restore the original
		// one.
		if (_layer < 0)
			_layer = gameObject.layer;
		int layer = 0;
		// The loop counts up to the mask's highest set bit. A mask of 1 << 8 (256) gives layer 8,
		// and masks 0 or 1 give layer 0.
		for (int v = layers.value; v > 1; v >>= 1)
			layer++;
		gameObject.layer = layer;
	}

	public void Include()
	{
		if (_layer >= 0)
			gameObject.layer = _layer;
		_layer = -1;
	}
}
