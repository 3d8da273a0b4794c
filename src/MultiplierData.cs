using System;
using System.Runtime.Serialization;

/// <summary>
/// A config multiplier. Subclasses say when it applies; outside that the multiplier is 1.
/// </summary>
[DataContract]
[Serializable]
public abstract class MultiplierData
{
    /// <summary>
    /// Readable both as a time of day (TimeSpan.Parse) and as a date (DateTime.Parse: today at
    /// midnight).
    /// </summary>
    public const string MULTIPLIER_DEFAULT_DATE_STRING = "00:00:00";

    [DataMember]
    public float multiplierValue;

    public MultiplierData()
    {
        multiplierValue = 1.0f;
    }
}
