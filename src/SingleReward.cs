/// <summary>
/// One day of the daily rewards: the store item id and how many of it.
/// </summary>
public class SingleReward
{
	public string id;
	public int amount;
}
