/*
 * Gives a textual snapshot of the battle and a loop helper. Field walks every DefaultBehavior,
 * then every PickUp, then the day-time controller and the stage decorations, writing one line per
 * entity. Repeat feeds its command list back through Execute, so each repeated command also gets
 * its frames after it.
 */
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Host
{
	// The fight as a player sees it ("field": the time of day with the stage's light and decorations, the hero, the zombies, the villagers and the pick-ups with where they stand) and "repeat N COMMAND[; COMMAND...]" for keeping at the buttons.
	public static partial class Commands
	{
		static readonly bool fightCommands = Add("field", Field) && Add("repeat", Repeat);

		static string Field(string arg)
		{
			StringBuilder b = new StringBuilder();
			foreach (DefaultBehavior d in Object.FindObjectsOfType<DefaultBehavior>())
				b.Append(b.Length > 0 ? "\n" : "").Append(d is PlayerBehavior ? "hero " : d is Zombie ? "zombie " : "npc ").Append(d.name)
					.Append(" x=").Append(d.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture))
					.Append(" y=").Append(d.transform.position.y.ToString("0.0", CultureInfo.InvariantCulture))
					.Append(" hp=").Append(Mathf.CeilToInt(d.target.CurrentHealth)).Append(" ").Append(State(d));
			foreach (PickUp p in Object.FindObjectsOfType<PickUp>())
				b.Append(b.Length > 0 ? "\n" : "").Append("pickup ").Append(p.name).Append(" x=").Append(p.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture));
			if (DayTimeController.Instance != null)
				b.Append(b.Length > 0 ? "\n" : "").Append("time ").Append(DayTimeController.Instance.State).Append(" light ").Append(RenderSettings.ambientLight.r.ToString("0.0", CultureInfo.InvariantCulture));
			if (StageDisplayManager.Instance != null)
				foreach (SpriteRenderer r in StageDisplayManager.Instance.GetComponentsInChildren<SpriteRenderer>())
					if (r.transform.parent.name.EndsWith("Anchor") && r.color.a > 0f) b.Append(" decor ").Append(r.name);
			return b.Length > 0 ? b.ToString() : "field: empty";
		}

		static string State(DefaultBehavior d)
		{
			// The order decides which name is reported when several animations match; the first
			// match wins and none gives "".
			foreach (string s in new[] { "idle", "walk", "attack", "dead", "skill" })
				if (d.CheckAnimation(s)) return s;
			return "";
		}

		static string Repeat(string arg)
		{
			string[] parts = arg.Split(new[] { ' ' }, 2);
			int n;
			// N takes the first word and the rest is the command list: "repeat 3 tap BtnA; wait
			// 0.5" runs six commands; N of zero or less runs nothing and returns "".
			if (parts.Length < 2 || !int.TryParse(parts[0], out n)) return "usage: repeat N COMMAND[; COMMAND...]";
			string last = "";
			for (int i = 0; i < n && !Engine.QuitRequested; i++)
				foreach (string command in parts[1].Split(';'))
					last = Execute(command);
			return last;
		}
	}
}
