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
        // Versions compare as text, character by character, not as numbers. OLDER means data1
        // sorts before data2.
        int result = String.Compare(data1.playerSaveMetaData.appVersion.Value, data2.playerSaveMetaData.appVersion.Value);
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

    public static ResultCompare PlayerData_CompareLastUpdateTime(PlayerData data1, PlayerData data2)
    {
        // Text order matches time order only because the format starts with the year and uses
        // fixed-width fields.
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

    /// <summary>
    /// data1 is the local save and data2 the cloud save. They conflict when they are more than 60
    /// seconds apart in either direction; exactly 60 seconds is not a conflict.
    /// </summary>
    public static Boolean PlayerData_IsConflict(PlayerData data1, PlayerData data2)
    {
        const String FORMAT = "yyyy-MM-dd HH:mm:ss \"GMT\"zzz";
        DateTime timeLocal = DateTime.ParseExact(data1.playerSaveMetaData.lastUpdateTime.Value, FORMAT, CultureInfo.InvariantCulture);
        DateTime timeCloud = DateTime.ParseExact(data2.playerSaveMetaData.lastUpdateTime.Value, FORMAT, CultureInfo.InvariantCulture);
        Single seconds = (Single)Math.Abs(timeLocal.Subtract(timeCloud).TotalSeconds);
        Single forcedOlderThanSeconds = 60f;
        Debug.Log("Conflict Diff : " + seconds);
        return seconds > forcedOlderThanSeconds;
    }
}
