/*
 * Converts between DateTime and Unix time in seconds or milliseconds, and keeps a once-per-day
 * check stored in SecurePrefs. The To methods convert local times to UTC first, and the From
 * methods return local times.
 */
using System;
using UnityEngine;

public static class DateTimeUtil
{
  public static readonly DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

  public static double CurrentUnix
  {
    get { return (DateTime.UtcNow - unixEpoch).TotalSeconds; }
  }

  public static double CurrentUnixMillis
  {
    get { return (DateTime.UtcNow - unixEpoch).TotalMilliseconds; }
  }

  public static double ToUnix(this DateTime localDate)
  {
    var date = localDate.ToUniversalTime();
    // Dates before 1970 clamp to 0 instead of going negative.
    if (date < unixEpoch)
      return 0;
    return (date - unixEpoch).TotalSeconds;
  }

  public static double ToUnixMillis(this DateTime localDate)
  {
    var date = localDate.ToUniversalTime();
    if (date < unixEpoch)
      return 0;
    return (date - unixEpoch).TotalMilliseconds;
  }

  public static DateTime FromUnix(double seconds)
  {
    return unixEpoch.AddSeconds(seconds).ToLocalTime();
  }

  public static DateTime FromUnixMillis(double millis)
  {
    return unixEpoch.AddMilliseconds(millis).ToLocalTime();
  }

  public static bool IsUniqueToday(string key, bool autoSet = true)
  {
    return IsUniqueToday(key, DateTime.Today, autoSet);
  }

  public static bool IsUniqueToday(string key, DateTime today, bool autoSet = true)
  {
    // A missing key reads as 0, the epoch, so the first call for a key returns true.
    var last = FromUnix((int)SecurePrefs.GetInt(key, 0));

    // The new stamp is written before the comparison result is returned, so with autoSet a second
    // call on the same day returns false.
    if (autoSet)
      SecurePrefs.SetInt(key, (int)today.ToUnix());
    // Days counts whole 24-hour spans: a stamp from yesterday's midnight gives 1 and true, and one
    // from today gives 0 and false.
    return (today - last).Days > 0;
  }

  public static TimeSpan GetDailyUniqueRemaining(string key)
  {
    return GetDailyUniqueRemaining(key, DateTime.Now);
  }

  public static TimeSpan GetDailyUniqueRemaining(string key, DateTime today)
  {
    // Time left until the next midnight after today; 18:30 gives 5 hours 30 minutes.
    return today.AddDays(1).Date - today;
  }
}
