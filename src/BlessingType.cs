/// <summary>
/// Types of blessings 
/// </summary>
public enum BlessingType
{
    /// <summary>
    /// Implicit values 0 to 2 follow declaration order, so reordering renumbers them.
    /// </summary>
    blessing_zeus,
    blessing_poseidon,
    blessing_hades,
}
