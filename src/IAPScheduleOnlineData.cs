using System.Runtime.Serialization;
using System;

[Serializable]
[DataContract]
public class IAPScheduleOnlineData : IAPScheduleData
{
    /// <summary>
    /// These fields have no DataMember, so DataContract serialization writes only the base fields.
    /// </summary>
    public OpenIAPActionData actionData;

    /// <summary>
    /// Expired time, after that the offer cannot be seen from remote storage
    /// </summary>
    public DateTime expiryDate;

    /// <summary>
    /// information about product bundle id
    /// </summary>
    public string iapBundleId;

    /// <summary>
    /// image url that should be fetch by unity web request
    /// </summary>
    public string imageURL;

    public IAPScheduleOnlineData()
    {
    }

    public IAPScheduleOnlineData(Announcement announcement)
    {
        ID = announcement.GetId();
        // The action data must be OpenIAPActionData; any other type throws InvalidCastException.
        actionData = (OpenIAPActionData)announcement.GetAction().actionData;
        expiryDate = actionData.expiryDate;

        // encounterTime becomes duration, which the base class reads as seconds.
        duration = actionData.encounterTime;
        maxTransaction = actionData.maximumTransactionCount;
        iapBundleId = actionData.iapBundleName;
        imageURL = announcement.GetLocalizedImageURL(string.Empty);
    }
}
