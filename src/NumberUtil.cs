/*
 * Extracts the first few fractional digits of a number, keeping its sign, either as a fraction or
 * as an integer.
 */
using UnityEngine;

public static class NumberUtil
{
  public static float GetFraction(this float f, int fractionalNumber = 2)
  {
    // Scales up, truncates and keeps the last fractionalNumber digits: -2.57 with 1 becomes 25.7,
    // then 25, then 5, giving -0.5.
    float powerOfTen = Mathf.Pow(10, fractionalNumber);
    float sign = Mathf.Sign(f);
    f *= sign;
    int i = (int)(f * powerOfTen);
    float remainder = (i % powerOfTen);
    return sign * remainder / powerOfTen;
  }

  public static double GetFraction(this double d, int fractionalNumber = 2)
  {
    // Uses Mathf, so the power and the sign are computed in float precision.
    double powerOfTen = Mathf.Pow(10, fractionalNumber);
    double sign = Mathf.Sign((float)d);
    d *= sign;
    int i = (int)(d * powerOfTen);
    double remainder = (i % powerOfTen);
    return sign * remainder / powerOfTen;
  }

  /// <summary>
  /// Returns the fractional digits as an integer; e.g. 3.14159 with 2 gives 14.
  /// </summary>
  public static int GetFractionAsInt(this float f, int fractionalNumber = 2)
  {
    // Rounding absorbs float error, so a fraction held as 0.1399999 still yields 14.
    return Mathf.RoundToInt(f.GetFraction(fractionalNumber) * Mathf.Pow(10, fractionalNumber));
  }

  public static int GetFractionAsInt(this double d, int fractionalNumber = 2)
  {
    return Mathf.RoundToInt((float)(d.GetFraction(fractionalNumber) * Mathf.Pow(10, fractionalNumber)));
  }
}
