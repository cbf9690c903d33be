/// <summary>
/// Upgrade indexes as Upgrade and its callers number them (0 health, 1 damage, 2 special).
/// </summary>
public static class PlayerCharacterUpgradeType
{
	public const int Health = 0;
	public const int Attack = 1;
	public const int Special = 2;
}
