/// <summary>
/// One achievement an achievement system watches for: Init subscribes it to the game's signals,
/// Dispose unsubscribes it.
/// </summary>
public interface IAchievementEvent
{
    void Init();
    void Dispose();
}
