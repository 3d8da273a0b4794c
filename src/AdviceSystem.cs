using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;
using MatchThreeSignal = Fentaza.Dreamscapes.MatchThreeSignal;

/// <summary>
/// After repeated losses of a level, suggests one of the loadout's unlocked boosters in the advice
/// window (buy it, or use one already owned) before the retry.
/// </summary>
public class AdviceSystem
{
    /// <summary>
    /// Retries offered since the last advice; LoseSystem counts them up.
    /// </summary>
    public static int loseTimes;

    /// <summary>
    /// The advice comes on the second retry in a row, and again two retries after that.
    /// </summary>
    private const int LOSE_TIMES_BEFORE_ADVICE = 2;

    [Inject] private DiContainer _container;
    [Inject] private PlayerBoosterDataMutator playerBoosterDataMutator;
    [Inject] private MatchThreeSignal.AdviceBoosterTriggeredSignal adviceBoosterTriggeredSignal;

    /// <summary>
    /// The windows are resolved on every access: the UI binds them after the systems are made.
    /// </summary>
    private CanvasGUILoadoutBooster _loadout { get { return _container.TryResolve<CanvasGUILoadoutBooster>(); } }
    private CanvasGUIAdviceWindow _adviceWindow { get { return _container.TryResolve<CanvasGUIAdviceWindow>(); } }

    public bool CheckShowAdvice
    {
        get { return loseTimes >= LOSE_TIMES_BEFORE_ADVICE && _adviceWindow != null && GetUnlockedBoosters().Count > 0; }
    }

    public void ShowAdviceWindow()
    {
        loseTimes = 0;
        List<BoosterData> boosters = GetUnlockedBoosters();
        _adviceWindow.SetBooster(boosters[Random.Range(0, boosters.Count)]);
        _adviceWindow.SetCanvasActive(true);
        adviceBoosterTriggeredSignal.Fire();
    }

    private List<BoosterData> GetUnlockedBoosters()
    {
        List<BoosterData> boosters = new List<BoosterData>();
        if (_loadout != null && _loadout.toggleBoosters != null)
        {
            for (int i = 0; i < _loadout.toggleBoosters.Length; i++)
            {
                BoosterData data = _loadout.toggleBoosters[i].boosterData;
                if (data != null && playerBoosterDataMutator.IsBoosterUnlock(data.boosterType))
                {
                    boosters.Add(data);
                }
            }
        }
        return boosters;
    }
}
