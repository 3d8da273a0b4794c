/*
 * Compares the running app's version with the two versions in the fetched app config and reports
 * the outcome by throwing. It throws a mandatory-update exception when the client is older than
 * the compatibility version, otherwise an optional-update exception when it is older than the live
 * version. Returning normally means no update is needed.
 */
using System;

public class AppConfigValidator
{
    [Zenject.Inject] private LocalConfigManager localConfigManager;

    public AppConfigValidator() { }

    public void ValidateClientCompatibility(AppConfigUnified appConfig)
    {
        var currentClientVersion = VersionHelper.ParseVersion(UnityEngine.Application.version);
        var liveAppVersion = VersionHelper.ParseVersion(appConfig.ver.liveAppVersion);
        var clientCompatibilityVersion = VersionHelper.ParseVersion(appConfig.ver.clientCompatibilityVersion);

        // The mandatory check runs first: client 1.2.0 with compatibility 1.3.0 and live 1.4.0
        // throws MandatoryUpdateVersionException.
        if (IsClientRequireMandatoryUpdate(currentClientVersion, clientCompatibilityVersion))
        {
            throw new MandatoryUpdateVersionException($"Force Update to: {clientCompatibilityVersion}");
        }
        if (IsClientOutOfDate(currentClientVersion, liveAppVersion))
        {
            throw new OptionalUpdateVersionException($"Optional Update to: {liveAppVersion}");
        }
    }

    private bool IsClientOutOfDate(Version currentClientVersion, Version liveAppVersion)
    {
        return currentClientVersion.CompareTo(liveAppVersion) < 0 ? true : false;
    }

    private bool IsClientRequireMandatoryUpdate(Version currentClientVersion, Version clientCompatibilityVersion)
    {
        return currentClientVersion.CompareTo(clientCompatibilityVersion) < 0 ? true : false;
    }
}
