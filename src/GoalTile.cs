/// <summary>
/// Describes CHECK_TILE goals as "X" plus the target, e.g. "X 5" for target 5. Other goal types get
/// string.Empty.
/// </summary>
public class GoalTile : Goal
{
    public TileData tileTarget;

    public override string GetGoalDescription()
    {
        string progress = string.Empty;

        if (goalType == GoalType.CHECK_TILE)
            progress = string.Format("X {0:0}", target);

        return progress;
    }
}
