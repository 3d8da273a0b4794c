/// <summary>
/// Holds string keys named for music and sound settings, session and day counters, play dates and a
/// tutorial analytics flag. The fields are static but not readonly, so any code can reassign a key
/// at run time, and later lookups would then use the new string.
/// </summary>
public static class PlayerPrefKeys {
    public static string playerPrefsMusic = "Music";
    public static string playerPrefsSFX = "SFX";

    public static string playerPrefsDayCount = "dayCount";
    public static string playerPrefsSessionCount = "sessionCount";
    public static string playerPrefsLastLevelPlayed = "lastLevelNamePlayed";
    public static string playerPrefsQuestFinishedCount = "questFinishCount";
    public static string playerPrefsPlayId = "playID";
    public static string playerpPrefsIAPID = "IAPCount";

    public static string playerPrefsFirstPlayDate = "FirstPlayDate";
    public static string playerPrefsLastPlayDate = "LastPlayDate";

    public static string playerPrefsTutorialFinishedAnalytics = "TutorFinAnalytics-";
}
