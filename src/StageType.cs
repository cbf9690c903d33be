/// <summary>
/// World and stage kind as the type column stores it: event worlds and stages are always open.
/// </summary>
public enum StageType
{
	Normal,
	Event
}
