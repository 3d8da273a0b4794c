/*
 * Registers the match-three scene's eight achievement events: level finishes at 5, 20, 50 and 75,
 * bomb spawn counts of 5 and 10, and step counts of 5 and 10. The order they are added is the
 * order the base class calls Init and Dispose on them.
 */
using UnityEngine;
using Zenject;

public class MatchThreeSceneAchievementSystem : BaseAchievementSystem
{
    protected override void CreateAchievements()
    {
        // Each helper appends to the list the base class created just before calling
        // CreateAchievements.
        CreateFinishLevelAchievements();
        CreateMatchAnyBombAchievements();
        CreateFinishStepRemainingAchievements();
    }

    void CreateFinishLevelAchievements()
    {
        achievementEvents.Add(new FinishLevelAchievementEvent(container, 5, "YOUR_ACHIEVEMENT_ID_03"));
        achievementEvents.Add(new FinishLevelAchievementEvent(container, 20, "YOUR_ACHIEVEMENT_ID_04"));
        achievementEvents.Add(new FinishLevelAchievementEvent(container, 50, "YOUR_ACHIEVEMENT_ID_05"));
        achievementEvents.Add(new FinishLevelAchievementEvent(container, 75, "YOUR_ACHIEVEMENT_ID_06"));
    }

    void CreateMatchAnyBombAchievements()
    {
        achievementEvents.Add(new MatchAnyBombAchievementEvent(container, 5, "YOUR_ACHIEVEMENT_ID_07"));
        achievementEvents.Add(new MatchAnyBombAchievementEvent(container, 10, "YOUR_ACHIEVEMENT_ID_08"));
    }

    void CreateFinishStepRemainingAchievements()
    {
        achievementEvents.Add(new FinishStepRemainingAchievementEvent(container, 5, "YOUR_ACHIEVEMENT_ID_09"));
        achievementEvents.Add(new FinishStepRemainingAchievementEvent(container, 10, "YOUR_ACHIEVEMENT_ID_10"));
    }
}
