/// <summary>
/// Types of base character logic
/// </summary>
public enum CharacterType
{
    /// <summary>
    /// Implicit values 0 to 2, in declaration order.
    /// </summary>
    Player,
    Normal,
    Boss,
    Human = Player
}
