using System.Globalization;
using UnityEngine;

namespace Host
{
	// The finger dragged over an NGUI object: pressed at one point, moved a frame at a time (OnDragStart, OnDrag), released.
	public static partial class Commands
	{
		static readonly bool dragCommand = Add("drag", Drag);

		// drag NAME X1 Y1 X2 Y2 [FRAMES]: the points are screen offsets from the object's centre (X right, Y up).
		static string Drag(string arg)
		{
			string[] parts = arg.Split(' ');
			float[] v = new float[5];
			int count = Numbers(parts, 5, v) ? 5 : Numbers(parts, 4, v) ? 4 : 0;
			if (count == 0) return "usage: drag NAME X1 Y1 X2 Y2 [FRAMES]";
			int frames = count == 5 ? Mathf.Max(1, (int)v[4]) : 5;
			GameObject go;
			Vector2 centre;
			string error = Target(string.Join(" ", parts, 0, parts.Length - count), out go, out centre);
			if (error != null) return error;
			Vector2 from = centre + new Vector2(v[0], v[1]), to = centre + new Vector2(v[2], v[3]);
			if (!UICamera.Press(go, from)) return "dropped: input is off or " + PathOf(go) + " is disabled";
			for (int i = 1; i <= frames; i++)
			{
				Engine.Step();
				UICamera.Drag(from + (to - from) * ((float)i / frames));
			}
			UICamera.Release(go);
			return "dragged " + PathOf(go);
		}

		// The last count words, after at least one word of name, are numbers.
		static bool Numbers(string[] parts, int count, float[] into)
		{
			if (parts.Length <= count) return false;
			for (int i = 0; i < count; i++)
				if (!float.TryParse(parts[parts.Length - count + i], NumberStyles.Float, CultureInfo.InvariantCulture, out into[i])) return false;
			return true;
		}
	}
}
