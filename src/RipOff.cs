/*
 * Drives a multi-step leap attack on the zombie with the most current health. Perform darkens the
 * lighting, picks the target and enters PreJump, and each later ConfirmSkill advances skillState.
 * From PreJump it leaps halfway toward the target, and from Jump it triggers the attack effects
 * and schedules PostJump, which reappears on the far side. From PostJump it calls Done, which
 * restores physics, deals the damage, fully heals the caster and finishes the skill. skillState,
 * strongestUnit and targetPos carry the attack between these steps.
 */
using UnityEngine;
using AdsIxvoNexExtensions;
using DaikonForge.Tween;
using DaikonForge.Tween.Animation;

public class RipOff : PowerSkill
{

	public Color ambient;
	public Color unlit;
	public float transTime;
	
	public float jumpHeight;
	public float jumpDuration;
	
	public float attackDuration;
	
	public float minX;
	public float maxX;
	
	public GameObject hideEffect;
	public GameObject showEffect;
	public GameObject attackEffect;
	
	public AudioClip hideSound;
	public AudioClip showSound;
	public AudioClip attackSound;
	
	public float minRatio;
	public float maxRatio;
	
	private Color currentAmbient;
	private Color currentUnlit;
    private float ratio;
	
	private SkillState skillState;
	
	private Zombie strongestUnit;
	private Vector3 targetPos;
	private enum SkillState { Start, PreJump, Jump, PostJump, }

    protected override void Perform(object parameter)
    {
        currentAmbient = StageDisplayManager.Instance.ChangeAmbient(ambient, transTime);
        currentUnlit = StageDisplayManager.Instance.ChangeUnlit(unlit, transTime);

        ratio = (float)parameter;

        FindStrongestUnit();
        PreJump();
    }

	protected override void ConfirmSkill()
	{
        // Attack leaves the state at Jump, so a confirmation before PostJump runs calls Attack
        // again. In the Start state nothing happens.
        switch (skillState)
        {
            case SkillState.PreJump:
                Jump();
                break;
            case SkillState.Jump:
                Attack();
                break;
            case SkillState.PostJump:
                Done();
                break;
		}
	}
	
	
	
	void FindStrongestUnit()
	{
		strongestUnit = null;
		foreach (Zombie zombie in Zombie.zombies) {
			// Among equal healths the first zombie is kept, and dead zombies are not skipped. With
			// no zombies, targetPos stays at the caster.
			if(strongestUnit == null || strongestUnit.target.CurrentHealth < zombie.target.CurrentHealth){
				strongestUnit = zombie;
			}
		}
		
		targetPos = behavior.GetPosition();
		
		if(strongestUnit != null){
			targetPos = strongestUnit.GetPosition();
		}
	}
	
	
	
	void PreJump()
	{
		skillState = SkillState.PreJump;
		
		// Physics and bouncing are turned off here and restored only in Done.
		behavior.GetComponent<Rigidbody2D>().isKinematic = true;
		GetComponent<Bouncer>().enabled = false;
		
		// Facing changes only when the target is to one side; an equal x calls neither branch.
		if(targetPos.x < behavior.GetPosition().x){
			behavior.motion.Move(Motion.Direction.Left);
			behavior.motion.Stand();
		}else if(targetPos.x > behavior.GetPosition().x){
			behavior.motion.Move(Motion.Direction.Right);
			behavior.motion.Stand();
		}
		
		behavior.PlayAnimation("skill_start");
	}
	
	void Jump()
	{
		skillState = SkillState.Jump;
		
		if(hideSound){
			hideSound.PlayOneShot();
		}
		
		Vector3 currentPos = behavior.GetPosition();
		Vector3 _targetPos = targetPos;
		// Example: with the caster at x 0 and the target at x 4, the peak is at x 2, clamped to
		// minX..maxX, jumpHeight above the target.
		_targetPos.x = Mathf.Clamp((_targetPos.x + currentPos.x) * 0.5f, minX, maxX);
		_targetPos.y = _targetPos.y + jumpHeight;
		
		transform.
			MoveTo(_targetPos)
			.SetDuration(jumpDuration)
			.SetEasing(TweenEasingFunctions.EaseOutCubic)
			.SetAutoCleanup(true).Play();
			
		
		if(strongestUnit != null){
			// Every object tagged FollowPlayer must carry a Follow component, or this throws.
			// PostJump points them back at the caster.
			GameObject[] followed = GameObject.FindGameObjectsWithTag("FollowPlayer");
			foreach(GameObject go in followed){
				Follow follow = go.GetComponent<Follow>();
				follow.target = strongestUnit.gameObject;
			}
		}
	}
	
	void Attack()
	{
		if(hideEffect){
			hideEffect.Spawn(behavior.GetPosition());
		}
		
		if(attackSound){
			attackSound.PlayOneShot();
		}
		
		if(attackEffect){
			attackEffect.Spawn(targetPos);
		}
		
		CoroutineHelper.DoAfter(this, attackDuration, PostJump);
	}
	
	
	void PostJump()
	{
		skillState = SkillState.PostJump;
		
		if(showSound){
			showSound.PlayOneShot();
		}
		
		Vector3 currentPos = behavior.GetPosition();
		Vector3 reversePos = targetPos;
		reversePos.y = reversePos.y + jumpHeight;
		
		Vector3 _targetPos = targetPos;
		// The landing x mirrors the current x about the target: from x 2 with the target at 4 it
		// is x 6, then clamped. The tween starts from directly above the target.
		_targetPos.x = Mathf.Clamp((2f * _targetPos.x - currentPos.x), minX, maxX);
		_targetPos.y = _targetPos.y + jumpHeight;
		
		transform.
			MoveTo(_targetPos)
			.SetStartValue(reversePos)
			.SetDuration(jumpDuration)
			.SetEasing(TweenEasingFunctions.EaseOutCubic)
			.SetAutoCleanup(true).Play();
		
		if(showEffect){
			showEffect.Spawn(_targetPos);
		}
		
		behavior.PlayAnimation("skill_end");
			
		StageDisplayManager.Instance.ChangeAmbient(currentAmbient, transTime);
		StageDisplayManager.Instance.ChangeUnlit(currentUnlit, transTime);
		
		GameObject[] followedPlayers = GameObject.FindGameObjectsWithTag("FollowPlayer");
		foreach(GameObject go in followedPlayers){
			Follow follow = go.GetComponent<Follow>();
			follow.target = this.gameObject;
		}
	}
	
	
	void Done()
	{
		skillState = SkillState.Start;
		
		behavior.GetComponent<Rigidbody2D>().isKinematic = false;
		GetComponent<Bouncer>().enabled = true;
		
		if(strongestUnit != null){
			float tmpRatio = maxRatio - minRatio;
			float r = ratio * tmpRatio + minRatio;

			if(strongestUnit.characterType == CharacterType.Boss){
				r *= 0.2f;
			}
			
			// Bosses take damage scaled by current health and a fifth of r, others by maximum
			// health. For example, max health 100, base plus bonus 0.5 and r 1 deal 50.
			float curHealth = (strongestUnit.characterType == CharacterType.Boss) ? strongestUnit.target.CurrentHealth : strongestUnit.target.MaxHealth;
			
			strongestUnit.target.Hurt(curHealth * (baseDamage + bonusDamage) * r, strongestUnit.GetPosition(), behavior);
			behavior.target.Heal(behavior.target.MaxHealth);
		}
		
		int hit;
		
		if(strongestUnit == null)
		{
			hit = 0;
		}
		else
		{
			hit = 1;
		}
		
		FinishSkill(hit);
	}
}
