/// <summary>
/// Adds nothing to GenericZombieControl; it is only a separate type.
/// </summary>
public class ZombieMortarControl : GenericZombieControl
{
}
