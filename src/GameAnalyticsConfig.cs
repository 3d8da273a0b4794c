/*
 * Wraps the analytics row that GameSettingManager loads and GameConfigGetter reads.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class GameAnalyticsConfig
{
    [DataMember]
    public AnalyticsRow analyticsRow;
}
