/// <summary>
/// To specify character bouncing when collided
/// </summary>
public interface Bounceable
{
    /// <summary>
    /// Called on collision. Each implementer decides how it bounces.
    /// </summary>
    void Bounce();
}
