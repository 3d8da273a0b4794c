using UnityEngine;

/// <summary>
/// Tracks one goal. Each matching goal-object despawn adds 1. Reaching the target clamps progress
/// and stops listening, so later despawns are ignored. Example: target 5, progress 4,
/// AddProgress(3) gives 5.
/// </summary>
public class GoalProgress
{
    public Goal goal { get; private set; }
    public int progress;

    GoalObjectSignal _goalObjectDespawnedSignal;

    public GoalProgress(Goal g, GoalObjectSignal signal)
    {
        goal = g;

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

    void CheckGoalObject(IGoalObject goalObj)
    {
        if (goal.dataTarget.Equals(goalObj))
            AddProgress(1);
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
