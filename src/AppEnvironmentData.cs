/*
 * Mutable environment settings that default to the production config path and config version
 * "0.0.0".
 */
using UnityEngine;
using Zenject;

public class AppEnvironmentData
{
    public AppENV ENV;
    public string patchConfigPath = "Global Settings/Remote-Assets-Configs/production-config";

    public string configVersion = "0.0.0";
}
