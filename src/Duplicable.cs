/// <summary>
/// Lets a type return a copy of itself, or copy itself into dst.
/// </summary>
public interface Duplicable<T>
{
    T Clone();
    void CopyTo(ref T dst);
}
