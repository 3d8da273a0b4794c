/*
 * Periodic challenge settings with an expiry; validity compares the local-time expiry with the
 * current local time.
 */
using System;
using Fentaza.Dreamscapes;

public class PeriodicChallengeActionData : ActionData {
    public PeriodicChallengeData periodicChallengeData;

    public DateTime expiryDate;

    /// <summary>
    /// ToLocalTime treats a UTC or unspecified-kind date as UTC and returns a Local-kind date
    /// unchanged.
    /// </summary>
    public DateTime ExpiryDate => expiryDate.ToLocalTime();

    public string startImageURL;
    public string endImageURL;
    public string expiryImageURL;

    public override string ToString() {
        string s = @"
            periodicChallengeData: {0}
            expiryDate: {1}
        ";

        return string.Format(s,
            periodicChallengeData,
            expiryDate
        );
    }

    public bool IsDateValid() {
        return GetRemaningTime().TotalSeconds > 0;
    }

    public TimeSpan GetRemaningTime() {
        return ExpiryDate.Subtract(DateTime.Now);
    }
}
