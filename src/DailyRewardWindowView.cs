/*
 * Builds the daily-reward calendar from a DailyRewardResultData and forwards the blocker and claim
 * button clicks as events. Every day but the last goes into the small slot, cycling through the
 * small prefab variants, and the last day goes into the large slot. Cells are created through the
 * Zenject container so that their injected fields are filled.
 */
using System;
using Sirenix.OdinInspector;
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class DailyRewardWindowView : PrefabBasedMono
{
    [Inject]
    private DiContainer container = null;

    public event Action onButtonBlockerClicked;
    public event Action onButtonClaimClicked;

    public GameObject[] dailyRewardLSmallLayoutElementPrefabVariants = null;
    public GameObject dailyRewardLLargeLayoutElementPrefab = null;

    public Transform smallLayoutElementSlot = null;
    public Transform largeLayoutElementSlot = null;

    public Button buttonBlocker = null;
    public Button buttonClaim = null;

    public override void Reset()
    {

    }

    /// <summary>
    /// Listeners are added on enable and removed on disable, so each enabled period holds exactly
    /// one of each.
    /// </summary>
    private void OnEnable()
    {
        buttonBlocker.onClick.AddListener(HandleButtonBlockerClicked);
        buttonClaim.onClick.AddListener(HandleButtonClaimClicked);
    }

    private void OnDisable()
    {
        buttonBlocker.onClick.RemoveListener(HandleButtonBlockerClicked);
        buttonClaim.onClick.RemoveListener(HandleButtonClaimClicked);
    }

    private void HandleButtonBlockerClicked()
    {
        onButtonBlockerClicked.SafeInvokeCallback();
    }

    private void HandleButtonClaimClicked()
    {
        onButtonClaimClicked.SafeInvokeCallback();
    }

    public void SetData(DailyRewardResultData dailyRewardResultData)
    {
        if(dailyRewardResultData == null)
        {
            return;
        }

        // Both slots are emptied first, so repeated SetData calls rebuild the calendar rather than
        // append to it.
        smallLayoutElementSlot.DestroyChildren();
        largeLayoutElementSlot.DestroyChildren();

        var dayRewardListCount = dailyRewardResultData.dayRewardList?.Count ?? 0;
        for (int i = 0; i < dayRewardListCount; i++)
        {
            GameObject prefabInstanceToBeAssigned = null;
            Transform transformSlotParent = null;


            // With 7 days and 3 variants, days 1 to 6 use variants 0, 1, 2, 0, 1, 2 in the small
            // slot, and day 7 uses the large prefab.
            if (i < dayRewardListCount - 1)
            {
                prefabInstanceToBeAssigned = dailyRewardLSmallLayoutElementPrefabVariants[i % dailyRewardLSmallLayoutElementPrefabVariants.Length];
                transformSlotParent = smallLayoutElementSlot;
            }
            else
            {
                prefabInstanceToBeAssigned = dailyRewardLLargeLayoutElementPrefab;
                transformSlotParent = largeLayoutElementSlot;
            }


            

            if (prefabInstanceToBeAssigned != null && transformSlotParent != null)
            {
                var instance = container.InstantiatePrefab(prefabInstanceToBeAssigned, transformSlotParent);
                var dailyRewardLayoutElementViewController = instance.GetComponent<DailyRewardLayoutElementViewController>();

                dailyRewardLayoutElementViewController.SetDay(i + 1);
                dailyRewardLayoutElementViewController.SetData(dailyRewardResultData.dayRewardList[i]);

                // The claimTarget day is highlighted and every other day has the highlight turned
                // off; with claimTarget -1 no day matches.
                var isToClaim = (i == dailyRewardResultData.claimTarget);
                dailyRewardLayoutElementViewController.SetAsClaimTarget(isToClaim);
            }
        }
    }
}
