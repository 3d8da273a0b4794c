/*
 * Progress model for a checkpoint bar, holding current progress, maximum progress and the
 * checkpoints along the bar, exposed read-only for IProgressCheckPointData. The list-based
 * constructor sets the maximum to the number of levels. It adds a checkpoint only for a level that
 * has rewards, and marks it claimed when that level's ID is in the claimed list.
 */
using System.Collections.Generic;
using System.Linq;

public class ProgressCheckPointViewData : ProgressViewData, IProgressCheckPointData
{
    public List<CheckPointViewData> checkpoints;
    
    public ProgressCheckPointViewData() : base()
    {
        checkpoints = new List<CheckPointViewData>();
    }

    public ProgressCheckPointViewData(int levelProgress, int maxProgress) : base(levelProgress, maxProgress)
    {
        checkpoints = new List<CheckPointViewData>();
    }

    /// <summary>
    /// levels and claimedReward must not be null, since levels.Count is read in the base call and
    /// claimedReward is searched for every rewarded level.
    /// </summary>
    public ProgressCheckPointViewData(int currentProgress, List<LevelRewardData> levels, List<string> claimedReward)
    : base(currentProgress, levels.Count)
    {
        int maxProgress = levels.Count;

        this.levelProgress = currentProgress;
        this.maxProgress = maxProgress;

        checkpoints = new List<CheckPointViewData>();
        for(int i = 0; i < maxProgress; i++)
        {
            if(levels[i].HasReward)
            {
                bool claimed = claimedReward.Contains(levels[i].levelID);
                // Positions are one-based. For example, with five levels and rewards at indices 1
                // and 4, the checkpoints get levels 2 and 5.
                checkpoints.Add(new CheckPointViewData(i + 1, claimed, levels[i].rewards.Cast<IRewardData>().ToList()));
            }
        }
    }
    
    public int CurrentProgress
    {
        get { return this.levelProgress; }
    }

    public int MaxProgress
    {
        get { return this.maxProgress; }
    }
    public List<CheckPointViewData> CheckPoints
    {
        get { return this.checkpoints; }
    }
}
