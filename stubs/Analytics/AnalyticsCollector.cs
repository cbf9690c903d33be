// Stands in for the analytics collection services behind the SDK (Unity / Amazon analytics): events are kept in memory, in order, for a run or a test to read.
using System.Collections.Generic;

public static class AnalyticsCollector
{
	public class Event
	{
		public string name;
		public Dictionary<string, object> data;
	}

	public static readonly List<Event> Events = new List<Event>();

	public static void Send(string name, Dictionary<string, object> data)
	{
		Events.Add(new Event { name = name, data = data });
	}
}
