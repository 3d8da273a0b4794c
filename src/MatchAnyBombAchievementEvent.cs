/*
 * Counts every bomb spawn, whatever its type or source, from Init until Dispose, and unlocks one
 * achievement when the count reaches the target.
 */
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;
using Zenject;

public class MatchAnyBombAchievementEvent : IAchievementEvent
{
    Zenject.DiContainer container;

    int currentMatchCount;
    int targetMatchCount;
    string achievementId;

    BombSpawnedSignal bombSpawnedSignal => container.Resolve<BombSpawnedSignal>();
    AppStoreServices appStoreServices => container.Resolve<AppStoreServices>();

    public MatchAnyBombAchievementEvent(Zenject.DiContainer container, int targetMatchCount, string achievementId)
    {
        this.container = container;
        this.targetMatchCount = targetMatchCount;
        this.achievementId = achievementId;
    }

    public void Init()
    {
        bombSpawnedSignal.Listen(OnBombSpawned);
    }

    public void Dispose()
    {
        bombSpawnedSignal.Unlisten(OnBombSpawned);
    }

    void OnBombSpawned(AnalyticsConst.BombType bombType, AnalyticsConst.BombSource bombSource)
    {
        ExecuteAchievementLogic();
    }

    void ExecuteAchievementLogic()
    {
        currentMatchCount++;

        // An exact match, so it fires once: with target 5, the fifth spawn triggers and later
        // spawns do not; the count lives only as long as this instance.
        if (currentMatchCount != targetMatchCount) return;

        appStoreServices.TriggerAchievement(achievementId);
    }
}
