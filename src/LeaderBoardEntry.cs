/// <summary>
/// Holds a player name and point total, set only through the constructor.
/// </summary>
public sealed class LeaderboardEntry
{
    public LeaderboardEntry(string name, int points)
    {
        this.Name = name;
        this.Points = points;
    }

    public string Name { get; private set; }

    public int Points { get; private set; }
}
