/// <summary>
/// Something a level goal counts: a tile or grid asset, or a gnome. Reported by GoalObjectSignal.
/// </summary>
public interface IGoalObject
{
}
