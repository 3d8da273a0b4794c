/*
 * Registers the environment scene's day-completion achievements: area 1 day 1, area 2 day 1 and
 * area 2 day 2, each with its own achievement id.
 */
using UnityEngine;
using Zenject;

public class EnvironmentSceneAchievementSystems : BaseAchievementSystem
{
    protected override void CreateAchievements()
    {
        achievementEvents.Add(new EndDayAchievementEvent(container, 1, 1, "YOUR_ACHIEVEMENT_ID_01"));
        achievementEvents.Add(new EndDayAchievementEvent(container, 2, 1, "YOUR_ACHIEVEMENT_ID_02"));
        achievementEvents.Add(new EndDayAchievementEvent(container, 2, 2, "YOUR_ACHIEVEMENT_ID_11"));
    }
}
