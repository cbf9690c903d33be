/// <summary>
/// Kind of a stage or world row: the normal campaign or a time-limited event.
/// </summary>
public enum StageType
{
	Normal,
	Event
}
