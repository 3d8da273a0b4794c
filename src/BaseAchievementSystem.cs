/*
 * Base for per-scene achievement sets driven by Zenject's initialize and dispose lifecycle:
 * Initialize makes a fresh list, lets the subclass fill it in CreateAchievements, then calls Init
 * on each event in list order, and Dispose calls Dispose on each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public abstract class BaseAchievementSystem : IInitializable, IDisposable
{
    [Inject]
    protected DiContainer container;

    protected List<IAchievementEvent> achievementEvents;

    public void Initialize()
    {
        achievementEvents = new List<IAchievementEvent>();
        CreateAchievements();

        InitAchievements();
    }

    public void Dispose()
    {
        DisposeAchievements();
    }

    void InitAchievements()
    {
        for (int i = 0; i < achievementEvents.Count; i++)
        {
            achievementEvents[i].Init();
        }
    }

    void DisposeAchievements()
    {
        for (int i = 0; i < achievementEvents.Count; i++)
        {
            achievementEvents[i].Dispose();
        }
    }

    protected abstract void CreateAchievements();
}
