/*
 * Equipping adds a new Berserk component to the user's object and copies the mode, threshold,
 * step, per-step stat bonus, bonus type and priority onto it, one field at a time.
 */
using FullInspector;
using UnityEngine;

public class AddBerserker : IItemFunctionEquip {
	public Berserk.BerserkMode mode;

	public float threshold;
	public float step;
	public CharacterStat bonusPerStep;
	public StatModifier.Func bonusType;
	public int priority;

	public void OnEquip(DefaultBehavior user) {
		var br = user.gameObject.AddComponent<Berserk>();

		br.mode = mode;
		br.threshold = threshold;
		br.step = step;
		br.bonusPerStep = bonusPerStep;
		br.bonusType = bonusType;
		br.priority = priority;
	}
}
