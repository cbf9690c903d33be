/// <summary>
/// One spawn of a wave: which zombie, in which skin.
/// </summary>
public class ZombieSkinPair
{
	public int zombieId;
	public int skinId;
}
