using UnityEngine;

/// <summary>
/// One level goal: collect target pieces of dataTarget.
/// </summary>
public class Goal
{
    public AbstractAssetData dataTarget;
    public int target;
    public Sprite goalIcon;
    public GoalType goalType;

    public Sprite GoalIcon
    {
        get { return goalIcon; }
    }

    /// <summary>
    /// The target count, e.g. "12".
    /// </summary>
    public virtual string GetGoalDescription()
    {
        return target.ToString();
    }
}
