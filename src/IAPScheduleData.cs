using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Only DataMember fields are written by DataContract serialization, under their field names.
/// duration is in seconds: 90 formats as 00:01:30.
/// </summary>
[Serializable]
[DataContract]
public class IAPScheduleData
{
    /// <summary>
    /// Identifier for the schedule data
    /// </summary>
    [DataMember]
    public string ID;

    /// <summary>
    /// Product Catalog Id
    /// </summary>
    [DataMember]
    public string iapID;

    /// <summary>
    /// Duration of schedule data
    /// </summary>
    [DataMember]
    public float duration;

    /// <summary>
    /// Max transaction of the schedule data
    /// </summary>
    [DataMember]
    public int maxTransaction;

    //------------------------------------------------

    public virtual Sprite Sprite => null;

    /// <summary>
    /// Formatted duration
    /// </summary>
    public string DurationString => TimeSpan.FromSeconds(duration).ToString();
}
