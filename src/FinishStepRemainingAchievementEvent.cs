/*
 * Achievement event holding a target step count and an achievement id, with its game rule and
 * store service resolved from the container on each access.
 */
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Zenject;

public class FinishStepRemainingAchievementEvent : IAchievementEvent
{
    Zenject.DiContainer container;

    int targetStepLeft;
    string achievementId;

    ChangeStateSignal changeStateSignal => container.Resolve<ChangeStateSignal>();
    GameRule gameRule => container.Resolve<GameRule>();
    AppStoreServices appStoreServices => container.Resolve<AppStoreServices>();

    public FinishStepRemainingAchievementEvent(Zenject.DiContainer container, int targetStepLeft, string achievementId)
    {
        this.container = container;
        this.targetStepLeft = targetStepLeft;
        this.achievementId = achievementId;
    }

    public void Init()
    {
    }


    public void Dispose()
    {
    }

    void ExecuteAchievementLogic(EnumState targetState)
    {
        // Triggers only on an exact match: the target-5 event fires when gameRule.lastProgress is
        // 5, not 4 or 6.
        if (targetStepLeft != gameRule.lastProgress) return;

        appStoreServices.TriggerAchievement(achievementId);
    }
}
