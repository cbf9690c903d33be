/*
 * Builds a mission definition from a parsed dictionary. All six keys must be present. id must be
 * boxed as an int, while goal accepts any convertible number. The description is localized with
 * the goal value substituted.
 */
using System.Collections.Generic;

public class MissionData
{
	public int id;

	public string description;

	public string topic;

	public float goal;

	public bool onlyGreater;

	public bool saveProgress;

	public string achievementInternalID;

	public MissionData(Dictionary<string, object> data)
	{
		id = (int)data["id"];
		goal = (float)System.Convert.ToDouble(data["goal"]);
		description = Localization.Get((string)data["description"])
			.Replace("<value>", goal.ToString());
		topic = (string)data["topic"];
		onlyGreater = System.Convert.ToBoolean(data["only_greater"]);
		saveProgress = System.Convert.ToBoolean(data["save_progress"]);
		achievementInternalID = topic + "_" + id;
	}
}
