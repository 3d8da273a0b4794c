/*
 * Unlocks one achievement when the state switches to the day-complete main menu and the finished
 * quest's area and day match the constructor values. It listens to ChangeStateSignal from Init to
 * Dispose and resolves the signal, quest data and store service from the container on each access.
 */
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Zenject;

public class EndDayAchievementEvent : IAchievementEvent
{
    Zenject.DiContainer container;

    int areaIndex;
    int dayIndex;
    string achievementId;

    ChangeStateSignal changeStateSignal => container.Resolve<ChangeStateSignal>();
    BookKeepingQuestData bookkeepingQuestData => container.Resolve<BookKeepingQuestData>();
    AppStoreServices appStoreServices => container.Resolve<AppStoreServices>();

    public EndDayAchievementEvent(Zenject.DiContainer container, int areaIndex, int dayIndex, string achievementId)
    {
        this.container = container;
        this.areaIndex = areaIndex;
        this.dayIndex = dayIndex;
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
        if (targetState != EnumState.MainMenu_DayComplete)
        {
            return;
        }

        // Area and day must both match: the (2, 2) event fires for area 2 day 2, not area 2 day 1,
        // and again each time that state is reached with a match.
        if (bookkeepingQuestData.finishedQuest.Area != areaIndex)
        {
            return;
        }

        if (bookkeepingQuestData.finishedQuest.Day != dayIndex)
        {
            return;
        }

        appStoreServices.TriggerAchievement(achievementId);
    }
}
