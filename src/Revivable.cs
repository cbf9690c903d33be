/// <summary>
/// To specify character reviving when is killed, call Revive on Die method
/// </summary>
public interface Revivable
{
    /// <summary>
    /// Per the type comment, implementers call this from their Die method.
    /// </summary>
    void Revive();
}
