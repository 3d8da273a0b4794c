/*
 * Serializable holder for the config's version strings and tag; every version defaults to 0.0.0
 * and the tag to default.
 */
using System;

[Serializable]
public class ConfigVersionContainer
{
    public string configVersion;
    public string liveAppVersion;
    public string clientCompatibilityVersion;

    public string configTag;

    public ConfigVersionContainer()
    {
        configVersion = "0.0.0";
        liveAppVersion = "0.0.0";
        clientCompatibilityVersion = "0.0.0";
        configTag = "default";
    }
}
