/// <summary>
/// Match-three goal kinds, named in level data ("GoalType") and on goal assets.
/// </summary>
public enum GoalType
{
    MATCH_GOAL,
    TOTAL_MATCH,
    ORDER_DISPATCH,
    CHECK_TILE,
    CLEAR_TILE,
    GNOME
}
