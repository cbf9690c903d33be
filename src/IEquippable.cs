/// <summary>
/// Requires implementers to provide OnUnequip, which receives a DefaultBehavior as its user.
/// </summary>
public interface IEquippable
{
	void OnUnequip(DefaultBehavior user);
}
