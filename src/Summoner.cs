/// <summary>
/// A PlayerBehavior that also holds one summoned DefaultBehavior.
/// </summary>
public class Summoner : PlayerBehavior
{
	public DefaultBehavior summoned;
}
