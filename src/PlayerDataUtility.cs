/*
 * Compares two PlayerData saves by their metadata in three ways: by app version, by the last
 * update time string, and by whether the two update times lie more than 60 seconds apart. The
 * version and time comparisons turn a signed comparison result into ResultCompare OLDER, NEWER or
 * SAME.
 */
using System;
using Fentaza.Dreamscapes;
using UnityEngine;
using System.Globalization;

/// <summary>
/// No mutator for PlayerData.
/// </summary>
public static class PlayerDataUtility
{
    public static ResultCompare PlayerData_CompareAppVersion(PlayerData data1, PlayerData data2)
    {
        // Versions compare component by component, numerically where both components are numbers.
        // OLDER means data1 sorts before data2.
        int result = CompareVersionStrings(data1.playerSaveMetaData.appVersion.Value, data2.playerSaveMetaData.appVersion.Value);
        if (result < 0)
        {
            return ResultCompare.OLDER;
        }
        if (result > 0)
        {
            return ResultCompare.NEWER;
        }
        return ResultCompare.SAME;
    }

    private static int CompareVersionStrings(String v1, String v2)
    {
        // When either string is null, String.Compare orders null before any string and treats two
        // nulls as equal.
        if (v1 == null || v2 == null)
        {
            return String.Compare(v1, v2);
        }
        String[] parts1 = v1.Split('.');
        String[] parts2 = v2.Split('.');
        int count = Math.Max(parts1.Length, parts2.Length);
        for (int i = 0; i < count; i++)
        {
            // A missing component counts as "0", so "1.2" and "1.2.0" compare as equal.
            String p1 = i < parts1.Length ? parts1[i] : "0";
            String p2 = i < parts2.Length ? parts2[i] : "0";
            long n1, n2;
            int c;
            // NumberStyles.None accepts digits only, so "10" beats "9" numerically, while a part
            // such as "3a" makes that pair compare as text.
            if (Int64.TryParse(p1, NumberStyles.None, CultureInfo.InvariantCulture, out n1)
                && Int64.TryParse(p2, NumberStyles.None, CultureInfo.InvariantCulture, out n2))
            {
                c = n1.CompareTo(n2);
            }
            else
            {
                c = String.Compare(p1, p2);
            }
            if (c != 0)
            {
                return c;
            }
        }
        return 0;
    }

    public static ResultCompare PlayerData_CompareLastUpdateTime(PlayerData data1, PlayerData data2)
    {
        // The times are compared as text; with the fixed-width format written by
        // RefreshLastUpdateTime, text order follows time order for the same offset.
        int result = String.Compare(data1.playerSaveMetaData.lastUpdateTime.Value, data2.playerSaveMetaData.lastUpdateTime.Value);
        if (result < 0)
        {
            return ResultCompare.OLDER;
        }
        if (result > 0)
        {
            return ResultCompare.NEWER;
        }
        return ResultCompare.SAME;
    }

    public static Boolean PlayerData_IsConflict(PlayerData data1, PlayerData data2)
    {
        const String FORMAT = "yyyy-MM-dd HH:mm:ss \"GMT\"zzz";
        DateTime timeLocal = DateTime.ParseExact(data1.playerSaveMetaData.lastUpdateTime.Value, FORMAT, CultureInfo.InvariantCulture);
        DateTime timeCloud = DateTime.ParseExact(data2.playerSaveMetaData.lastUpdateTime.Value, FORMAT, CultureInfo.InvariantCulture);
        // The absolute gap makes the argument order irrelevant, so saves 90 seconds apart return
        // true and saves exactly 60 seconds apart return false.
        Single seconds = (Single)Math.Abs(timeLocal.Subtract(timeCloud).TotalSeconds);
        Single forcedOlderThanSeconds = 60f;
        Debug.Log("Conflict Diff : " + seconds);
        return seconds > forcedOlderThanSeconds;
    }
}
