/// <summary>
/// Constants shared by the environment scenes.
/// </summary>
public static class GameConstants
{
    /// <summary>
    /// Non-player characters. Quest data names them by these exact strings (QuestModel.ActiveNpcs).
    /// </summary>
    public enum NpcId
    {
        Amelia
    }
}
