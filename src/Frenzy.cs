/*
 * Puts a zombie into a frenzy after frenzyAfter seconds of updates. Speed and attack-animation
 * speed get multiplier modifiers, weapon cooldown and reaction time are swapped for frenzy values,
 * and the eye sprite turns red. The original values are saved when the frenzy starts and restored
 * on destroy.
 */
using UnityEngine;

public class Frenzy : MonoBehaviour {
	public float frenzyAfter = 10f;
	public float frenzyCd;
	public float frenzySpeed = 1.5f;
	public float frenzyReaction = 0.2f;
	public float frenzyAnimation = 2f;
	private bool isFrenzied = false;
	private Zombie zombie;
	private SpriteRenderer eye;
	private GenericZombieControl control;

	private StatModifier speedModifier;
	private StatModifier aspdModifier;
	private float originalCd;
	private float originalReaction;
	private Color originalColor;
	
	private float _frenzyTimer = 0f;
	
	private void Awake() {
		zombie = GetComponent<Zombie>();
		eye = zombie.sprite.Find("eye").GetComponent<SpriteRenderer>();
		control = GetComponent<GenericZombieControl>();
		
		// Modifiers are built once in Awake, so StopFrenzy passes RemoveModifier the same
		// instances that StartFrenzy added.
		speedModifier = new StatModifier() {
			amount = frenzySpeed,
			stat = StatModifier.Stat.Speed,
			func = StatModifier.Func.Mul
		};

		aspdModifier = new StatModifier() {
			amount = frenzyAnimation,
			stat = StatModifier.Stat.Aspd,
			func = StatModifier.Func.Mul
		};
	}

	private void Update() {
		// The frenzy is one-way while the object lives: only destruction clears isFrenzied, so the
		// timer stops counting once the frenzy starts.
		if(!isFrenzied) {
			_frenzyTimer += Time.deltaTime;
			if(_frenzyTimer >= frenzyAfter) {
				StartFrenzy();
			}
		}
	}

	private void OnDestroy() {
		if(isFrenzied) {
			StopFrenzy();
		}
		
		StopAllCoroutines();
	}
	
	private void StartFrenzy() {
		zombie.stat.AddModifier(speedModifier);
		zombie.stat.AddModifier(aspdModifier);

		originalCd = zombie.weapon.cd;
		zombie.weapon.cd = frenzyCd;

		originalReaction = control.reactTime;
		control.reactTime = frenzyReaction;
		
		originalColor = eye.color;
		eye.color = Color.red;
		
		isFrenzied = true;
	}

	private void StopFrenzy() {
		zombie.stat.RemoveModifier(speedModifier);
		zombie.stat.RemoveModifier(aspdModifier);

		zombie.weapon.cd = originalCd;

		control.reactTime = originalReaction;

		eye.color = originalColor;

		isFrenzied = false;
	}
}
