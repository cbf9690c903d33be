/// <summary>
/// Changes one stat value by a chosen rule: add, subtract, multiply or replace by amount.
/// NormalizedAdd stacks chances, so 0.5 and 0.5 give 1 - 0.5·0.5 = 0.75.
/// </summary>
public struct StatModifier
{
	public enum Func { Add, Sub, Mul, Rep, NormalizedAdd }

	public enum Stat { Aspd, CritChance, CritDamage, Damage, Dodge, Force, Health, JumpPower, Regeneration, Resistance, Speed }

	public float amount;
	public Func func;
	public int priority;
	public Stat stat;

	public float Apply(float value)
	{
		switch (func)
		{
			case Func.Add: return value + amount;
			case Func.Sub: return value - amount;
			case Func.Mul: return value * amount;
			case Func.Rep: return amount;
			default: return 1f - (1f - value) * (1f - amount);
		}
	}
}
