using System.Globalization;
using UnityEngine;

namespace Host
{
	// The device tilted, as its accelerometer reports it: `tilt X Y` (in g; `tilt 0 0` lies flat). The fever's fall steers by it.
	public static partial class Commands
	{
		static readonly bool tiltCommands = Add("tilt", Tilt);

		static string Tilt(string arg)
		{
			string[] p = arg.Split(' ');
			float x, y;
			if (p.Length != 2 || !float.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				return "usage: tilt X Y";
			Input.acceleration = new Vector3(x, y, -1f);
			return "";
		}
	}
}
