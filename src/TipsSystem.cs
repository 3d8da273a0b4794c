using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// Picks one of the loading screen's tips at random and puts it on the LoadingViewController.
/// </summary>
public class TipsSystem
{
    [Serializable]
    public class Settings
    {
        public List<BasicTips> tipsPrefabs = new List<BasicTips>();
    }

    [Inject]
    private Settings settings;
    [Inject]
    private LoadingViewController loadingViewController;
    [Inject]
    private DiContainer container;

    public void ShowRandomTips()
    {
        if (settings.tipsPrefabs.Count == 0)
        {
            return;
        }

        BasicTips prefab = settings.tipsPrefabs[UnityEngine.Random.Range(0, settings.tipsPrefabs.Count)];
        BasicTips tips = container.InstantiatePrefabForComponent<BasicTips>(prefab, loadingViewController.tipsParent);
        tips.SetTipsImage(loadingViewController.tipsImage);
    }
}
