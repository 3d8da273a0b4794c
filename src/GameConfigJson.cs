/// <summary>
/// The remote game config as downloaded: one JSON text per part, in the order the patch system
/// fetches them.
/// </summary>
public class GameConfigJson
{
    public string Version;
    public string Ads;
    public string Analytics;
    public string Booster;
    public string Gameplay;
    public string Localization;
    public string Misc;

    public GameConfigJson()
    {
    }

    public GameConfigJson(string version, string ads, string analytics, string booster, string gameplay, string localization, string misc)
    {
        Version = version;
        Ads = ads;
        Analytics = analytics;
        Booster = booster;
        Gameplay = gameplay;
        Localization = localization;
        Misc = misc;
    }
}
