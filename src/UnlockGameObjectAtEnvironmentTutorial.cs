/*
 * Shows this object only while the player's level is at least the tutorial's LevelRequirement,
 * checked again on every level emission.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Tutorial;
using UniRx;
using UnityEngine;
using Zenject;

public class UnlockGameObjectAtEnvironmentTutorial : MonoBehaviour
{
    [Inject]
    PlayerLevelProgressSystem playerLevelProgressSystem;

    public EnvironmentTutorialSequenceData environmentTutorial;

    IDisposable disposable;

    // Use this for initialization
    void Start()
    {
        // Disposed only in OnDestroy, so the subscription keeps running while the object is
        // inactive and can switch it back on.
        disposable = playerLevelProgressSystem.GetLevel().Subscribe(HandleOnLevelChanged);
    }

    void OnDestroy()
    {
        disposable.Dispose();
    }

    void HandleOnLevelChanged(ObscuredInt val)
    {
        bool isUnlocked = (int)val >= environmentTutorial.LevelRequirement;
        gameObject.SetActive(isUnlocked);
    }
}
