using UnityEngine;

/// <summary>
/// Tracks one goal. Each matching goal-object despawn that MatchThreeGoalController hands on adds 1.
/// Reaching the target clamps progress, so later despawns are ignored. Example: target 5,
/// progress 4, AddProgress(3) gives 5.
/// </summary>
public class GoalProgress
{
    public Goal goal { get; private set; }
    public int progress;

    GoalObjectSignal _goalObjectDespawnedSignal;

    public GoalProgress(Goal g, GoalObjectSignal signal)
    {
        goal = g;

        // MatchThreeGoalController hands each despawned goal object to CheckGoalObject.
        _goalObjectDespawnedSignal = signal;
        _goalObjectDespawnedSignal.Listen(CheckGoalObject);
    }

    public int Target
    {
        get { return goal.target; }
    }

    public bool IsCompleted
    {
        get { return progress >= goal.target; }
    }

    public Sprite GoalIcon
    {
        get { return goal.GoalIcon; }
    }

    public void CheckGoalObject(IGoalObject goalObj)
    {
        if (IsGoalObjectEqual(goalObj))
            AddProgress(1);
    }

    public bool IsGoalObjectEqual(IGoalObject goalObj)
    {
        return goal.dataTarget.Equals(goalObj);
    }

    /// <summary>
    /// More to collect, e.g. a new tile of a clear-tile goal spawned.
    /// </summary>
    public void AddTarget(int value)
    {
        goal.target += value;
    }

    public void SetProgress(int value)
    {
        // Clamped to the target, so progress never exceeds it here.
        progress = value;
        if (progress > goal.target)
            progress = goal.target;
    }

    public void AddProgress(int value)
    {
        // Adding after the target is reached changes nothing.
        if (progress < goal.target)
        {
            progress += value;
            if (progress >= goal.target)
            {
                progress = goal.target;
                _goalObjectDespawnedSignal.Unlisten(CheckGoalObject);
            }
        }
    }

    public string GetGoalDescription()
    {
        return goal.GetGoalDescription();
    }
}
