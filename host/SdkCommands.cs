using System.Text;

namespace Host
{
	// The analytics events the SDK has collected so far, for a run to read.
	public static partial class Commands
	{
		static readonly bool sdkCommands = Add("analytics", Analytics);

		static string Analytics(string arg)
		{
			StringBuilder b = new StringBuilder();
			foreach (AnalyticsCollector.Event e in AnalyticsCollector.Events)
			{
				b.Append("analytics: ").Append(e.name);
				if (e.data != null)
					foreach (var pair in e.data) b.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
				b.Append('\n');
			}
			return b.ToString().TrimEnd();
		}
	}
}
