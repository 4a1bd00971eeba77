/*
 * Gets the current Unix time in seconds and parses time strings into Unix seconds.
 */
using UnityEngine;
using System;

public class TimeUtil {
    public TimeUtil() { }

    /// <summary>
    /// unix時間のエポック
    /// </summary>
    private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);

    /// <summary>
    /// UTCでのunix時間を返す
    /// </summary>
    public static long UnixTime() {
        var utcNow = DateTime.UtcNow;

        // Subtracts the epoch from UTC now and drops the fraction, so 1.9 seconds yields 1.
        return (long)(utcNow - UNIX_EPOCH).TotalSeconds;
    }

    public static long ParseStringToUnixTime(string timeStr) {
        long parsedTime;
        if (long.TryParse(timeStr, out parsedTime)) {
            return parsedTime;
        }
        Debug.LogError("不正な値が入力されました");
        // A failed TryParse leaves parsedTime at 0, so this returns 0 after logging.
        return parsedTime;
    }
}
