using System.Collections.Generic;

/// <summary>
/// An entity that can tell whether a level goal counts it, and which cell a rocket or bonus bomb
/// should aim at to hit it.
/// </summary>
public interface IImportantGrid
{
    GridTile ImportantTargetGrid { get; }
    bool IsInGoal(List<GoalProgress> progress);
}
