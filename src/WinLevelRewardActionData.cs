/*
 * Win-level reward settings with an expiry checked against the current local time.
 */
using System;
using System.Collections.Generic;
using Fentaza.Dreamscapes;

public class WinLevelRewardActionData : ActionData {
    public DateTime expiryDate;
    public List<WinLevelRewardData> winCountRewardData;

    /// <summary>
    /// The last entry's winLevelCount, or 0 for a null or empty list; for counts 3, 5, 10 it gives
    /// 10.
    /// </summary>
    public int TopWinLevel => winCountRewardData != null && winCountRewardData.Count > 0 ? winCountRewardData[winCountRewardData.Count - 1].winLevelCount : 0;
    
    public bool IsDateValid() {
        return GetRemaningTime().TotalSeconds > 0;
    }

    public TimeSpan GetRemaningTime() {
        return expiryDate.Subtract(DateTime.Now);
    }
}
