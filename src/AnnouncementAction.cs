/*
 * Models the action attached to an announcement: a type string plus an ActionData payload whose
 * concrete subclass matches that type. Announcement.CreateAction reads the type and deserializes
 * the payload into the matching subclass. The ToString overrides only build indented, multi-line
 * debug text. RewardModel exposes its two fields through IRewardData properties as well.
 */
using UnityEngine;

public class AnnouncementAction {
    /// <summary>
    /// These type strings are the case labels Announcement.CreateAction switches on to pick the
    /// ActionData subclass.
    /// </summary>
    public const string REDIRECT_URL = "REDIRECT_URL";
    public const string OPEN_IAP = "OPEN_IAP";
    public const string GET_REWARD = "GET_REWARD";
    public const string PERIODIC_CHALLENGE = "PERIODIC_CHALLENGE";
    public const string WIN_STREAK_REWARD = "WIN_STREAK_REWARD";
    public const string WIN_LEVEL_REWARD = "WIN_LEVEL_REWARD";

    public string type;

    /// <summary>
    /// Holds the subclass that matches type, or null when the type matched no known constant.
    /// </summary>
    public ActionData actionData;

    public override string ToString() {
        // The verbatim string keeps its newlines and leading spaces, so the output is indented
        // text over several lines.
        string meta = @"
            |- type: {0}
            |- actionData: {1}
        ";

        return string.Format(meta, type, actionData);
    }
}

/// <summary>
/// Has no fields of its own; the subclasses are filled by JSON deserialization of the "actionData"
/// token.
/// </summary>
public class ActionData {
    public ActionData() { }
}

public class RedirectActionData : ActionData {
    public string url;

    public override string ToString() {
        string meta = @"
            url: {0}
        ";

        return string.Format(meta, url);
    }
}


public class OpenIAPActionData : ActionData {
    public string iapBundleName;
    public float encounterTime;
    public int widgetID;

    public int maximumTransactionCount;
    public System.DateTime expiryDate;
    public System.Collections.Generic.List<Fentaza.Dreamscapes.GenericReward> rewards;

    public override string ToString() {
        string meta = @"
            iapBundleName: {0}
            widgetID: {1}
            encounterTime: {2}
            maximumTransactionCount: {3}
            expiryDate: {4}
        ";

        return string.Format(meta, iapBundleName, widgetID, encounterTime,
                                    maximumTransactionCount, expiryDate);
    }
}

public class GetRewardActionData : ActionData {
    public RewardModel[] rewards;

    public override string ToString() {
        string meta = @"
            rewards: {0}
        ";

        return string.Format(meta, rewards);
    }
}

/// <summary>
/// With DataContract, DataContract-based serializers write only the members marked DataMember.
/// </summary>
[System.Runtime.Serialization.DataContract()]
public class RewardModel : IRewardData {

	[System.Runtime.Serialization.DataMember()]
	public Fentaza.Dreamscapes.IAPPrizeType rewardID;

	[System.Runtime.Serialization.DataMember()]
    public int amount;

    public override string ToString() {
        string meta = @"
            >>
            rewardID: {0}
            count: {1}
            >>
        ";

        return string.Format(meta, rewardID, amount);
    }

	#region IRewardData implementation
	/// <summary>
	/// Both properties read and write the public fields directly, so the two views never drift
	/// apart.
	/// </summary>
	public Fentaza.Dreamscapes.IAPPrizeType RewardType { get { return rewardID; } set { rewardID = value; } }
	public int Amount {get {return amount;} set {amount = value;} }
	#endregion
}
