/*
 * Shows the main-menu widgets. The controller rebuilds everything whenever the count of widgetList
 * changes: it clears every container, adds the rewarded-ads widgets the ads system allows (coin,
 * then life), then adds one element per widget data. Container index 0 takes rewards and ads,
 * index 1 takes local and special offers, so offers need at least two containers.
 */
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes;
using UniRx;
using UnityEngine;
using Zenject;

public class WidgetWindowView : MonoBehaviour, IResetAble {
    [Inject] DiContainer container;
    /// <summary>
    /// Index 0 holds reward and ads widgets, index 1 holds local and special offers.
    /// </summary>
    [SerializeField] public Transform[] widgetLayoutElementContainer;
    public GameObject widgetLayoutElementPrefab;
    public GameObject widgetLayoutElementRewardedAdsPrefab;

    public void Reset() {
    }


    public void ClearWidgetViewModelData() {
        // clear first
        for (int i = 0; i < widgetLayoutElementContainer.Length; i++) {
            int count = widgetLayoutElementContainer[i].childCount;
            // Destroy takes effect at the end of the frame, so old children still count in
            // childCount until then.
            for (int j = count - 1; j >= 0; j--) {
                Destroy(widgetLayoutElementContainer[i].GetChild(j).gameObject);
            }
        }
    }

    /**
     * Populating widget data based on list
     */
    public void SetWidgetViewModelData(List<WidgetViewModelData> data) {
        for (int i = 0; i < data.Count; i++) {
            var laypoutElementGameObject = container.InstantiatePrefab(widgetLayoutElementPrefab);
            var laypoutElement = laypoutElementGameObject.GetComponent<WidgetLayoutElementViewController>();

            // Types not listed in the switch fall back to container 0.
            Transform layoutElementParent = widgetLayoutElementContainer[0];

            switch (data[i].widgetType) {
                case WidgetType.REWARD:
                    layoutElementParent = widgetLayoutElementContainer[0];
                    break;
                case WidgetType.LOCAL_OFFER:
                    layoutElementParent = widgetLayoutElementContainer[1];
                    break;
                case WidgetType.SPECIAL_OFFER:
                    layoutElementParent = widgetLayoutElementContainer[1];
                    break;
            }

            // Passing false keeps the prefab's local layout values instead of its world position.
            laypoutElement.transform.SetParent(layoutElementParent, false);
            laypoutElement.SetWidgetViewModelData(data[i]);
        }
    }

    public void AddRewardedAdsWidget(IAPPrizeType rewardType) {
        // Ads widgets always go to container 0; without the prefab an error is logged and nothing
        // is added.
        if (widgetLayoutElementRewardedAdsPrefab != null) {
            var laypoutElementGameObject = container.InstantiatePrefab(widgetLayoutElementRewardedAdsPrefab);
            var laypoutElement = laypoutElementGameObject.GetComponent<WidgetAdsLayoutElementViewController>();
            laypoutElement.transform.SetParent(widgetLayoutElementContainer[0], false);
            laypoutElement.SetRewardType(rewardType);
        } else {
            Debug.LogError("SOLLERIO Error [UI-Ads]: Widget Rewarded Ads Prefab Not Found");
        }
    }
}

[RequireComponent(typeof(WidgetWindowView))]
public class WidgetWindowViewController : MonoBehaviour {
    [Inject] BookKeepingLoadData bookKeepingLoadData;
    [Inject] AdsMainMenuSystem _adsMainMenuSystem;

    private List<WidgetViewModelData> widgetViewModelDataList;


    WidgetWindowView _widgetWindowView;
    CompositeDisposable disposables;

    void Awake() {
        _widgetWindowView = gameObject.GetComponent<WidgetWindowView>();
        disposables = new CompositeDisposable();
    }

    void Start() {
        // Builds the initial widgets; the count argument is ignored.
        RefreshWidgetViewModelData(0);
        // ObserveCountChanged fires only when the count changes, so replacing an item without
        // changing the count does not rebuild.
        bookKeepingLoadData.widgetList.ObserveCountChanged().Subscribe(RefreshWidgetViewModelData).AddTo(disposables);
    }

    void OnDestroy() {
        disposables.Dispose();
    }

    private void RefreshWidgetViewModelData(int count) {
        _widgetWindowView.ClearWidgetViewModelData();
        // Ads are added before the data widgets, so they come first in container 0.
        TryToAddRewardedAdsWidget();
        SetWidgetViewModelData(bookKeepingLoadData.widgetList.ToList());
    }

    public void SetWidgetViewModelData(List<WidgetViewModelData> data) {
        // Stores a copy of the list, made by ToList in the caller, so later changes to widgetList
        // do not alter it.
        widgetViewModelDataList = data;
        _widgetWindowView.SetWidgetViewModelData(data);
    }

    public void TryToAddRewardedAdsWidget() {
        // Coin and life ads are checked separately, so zero, one or two ads widgets can appear.
        if (_adsMainMenuSystem.CheckShowAds) {
            _widgetWindowView.AddRewardedAdsWidget(IAPPrizeType.COIN);
        }
        
        if (_adsMainMenuSystem.CheckShowAdsLife) {
            _widgetWindowView.AddRewardedAdsWidget(IAPPrizeType.LIFE);
        }
    }
}
