using UnityEngine;

public static class AnimationCurveExtension
{
	/// <summary>
	/// Area under the curve from 0 to end, summed over the given number of trapezoids.
	/// </summary>
	public static float GetArea(this AnimationCurve curve, int steps, float end)
	{
		float area = 0f;
		float dx = end / steps;
		for (int i = 0; i < steps; i++)
		{
			area += (curve.Evaluate(i * dx) + curve.Evaluate((i + 1) * dx)) * 0.5f * dx;
		}
		return area;
	}
}
