/*
 * Win-streak reward settings; valid while expiryDate, compared as stored, is later than
 * DateTime.Now.
 */
using System;
using System.Collections.Generic;
using Fentaza.Dreamscapes;

public class WinStreakRewardActionData : ActionData {
    public DateTime expiryDate;
    public List<WinStreakRewardData> winStreakData;
    public bool IsDateValid() {
        return GetRemaningTime().TotalSeconds > 0;
    }

    public TimeSpan GetRemaningTime() {
        return expiryDate.Subtract(DateTime.Now);
    }
}
