/*
 * Unlocks one achievement when the state switches to the match-three result while the player's
 * level equals the configured index. It listens to ChangeStateSignal between Init and Dispose and
 * resolves its dependencies from the container on each access.
 */
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Zenject;

public class FinishLevelAchievementEvent : IAchievementEvent
{
    Zenject.DiContainer container;

    int levelIndex;
    string achievementId;

    ChangeStateSignal changeStateSignal => container.Resolve<ChangeStateSignal>();
    PlayerStateData playerStateData => container.Resolve<PlayerStateData>();
    AppStoreServices appStoreServices => container.Resolve<AppStoreServices>();

    public FinishLevelAchievementEvent(Zenject.DiContainer container, int levelIndex, string achievementId)
    {
        this.container = container;
        this.levelIndex = levelIndex;
        this.achievementId = achievementId;
    }

    public void Init()
    {
        changeStateSignal.Listen(HandleChangeActiveState);
    }

    public void Dispose()
    {
        changeStateSignal.Unlisten(HandleChangeActiveState);
    }

    void HandleChangeActiveState(EnumButtonBehavior buttonBehavior, EnumState targetState)
    {
        ExecuteAchievementLogic(targetState);
    }

    void ExecuteAchievementLogic(EnumState targetState)
    {
        if (targetState != EnumState.MatchThree_Result) return;
        // With levelIndex 20 it fires whenever the result state is reached while level reads 20,
        // once per such switch.
        if ((int)playerStateData.level.Value != levelIndex) return;

        appStoreServices.TriggerAchievement(achievementId);
    }
}
