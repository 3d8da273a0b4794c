/*
 * Analytics settings read from JSON; the level list has no default, so it stays null when omitted.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class AnalyticsRow
{
    [DataMember]
    public int analyticsVersion;

    [DataMember]
    public float playerIdleThreshold;

    [DataMember]
    public List<int> levelFinishTriggerList;
}
