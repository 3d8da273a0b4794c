/*
 * Switches the shared environment data between environments, setting both the environment value
 * and its matching remote config path.
 */
using UnityEngine;
using Zenject;

public class AppEnvironmentManager
{
    /// <summary>
    /// Injected, so every caller works on the one instance the installer binds as single.
    /// </summary>
    [Inject]
    private AppEnvironmentData appEnvironmentData;

    public void SetToDevelopment()
    {
        // Only the environment changes here; patchConfigPath keeps whatever value it last had.
        this.appEnvironmentData.ENV = AppENV.DEVELOPMENT;
    }

    public void SetToSandbox()
    {
        Debug.Log("Set to SANDBOX");
        this.appEnvironmentData.ENV = AppENV.SANDBOX;
        this.appEnvironmentData.patchConfigPath = "Global Settings/Remote-Assets-Configs/sandbox-config";
    }

    public void SetToStaging()
    {
        Debug.Log("Set TO STAGING");
        this.appEnvironmentData.ENV = AppENV.STAGING;
        this.appEnvironmentData.patchConfigPath = "Global Settings/Remote-Assets-Configs/staging-config";
    }

    public void SetToProduction()
    {
        this.appEnvironmentData.ENV = AppENV.PRODUCTION;
        this.appEnvironmentData.patchConfigPath = "Global Settings/Remote-Assets-Configs/production-config";
    }

}
