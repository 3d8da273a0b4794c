using System.Collections.Generic;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The day-complete window (EnumState.MainMenu_DayComplete): one reward element per reward of the
/// day, as the end of the day set them before pushing the window. Claim pushes the new-day window;
/// the rewards themselves are granted by the end of the day once the new day has faded in.
/// </summary>
public class DayCompleteWindowViewController : MonoBehaviour
{
    public Transform rewardParent;
    public GameObject rewardLayoutElementPrefab;
    public Button buttonClaim;

    [Inject]
    private DiContainer container = null;

    [Inject]
    private BookKeepingRewardData bookKeepingRewardData = null;

    [Inject]
    private UIEvent uiEvent = null;

    private readonly List<GameObject> rewardElements = new List<GameObject>();
    private UIWindowBehaviour windowBehaviour = null;

    private void Awake()
    {
        windowBehaviour = GetComponent<UIWindowBehaviour>();
    }

    private void OnEnable()
    {
        windowBehaviour.OnWindowActive_Evt += ShowRewards;
        buttonClaim.onClick.AddListener(HandleClaimClicked);
    }

    private void OnDisable()
    {
        windowBehaviour.OnWindowActive_Evt -= ShowRewards;
        buttonClaim.onClick.RemoveListener(HandleClaimClicked);
    }

    /// <summary>
    /// Rebuilt each time the window shows.
    /// </summary>
    private void ShowRewards()
    {
        for (int i = 0; i < rewardElements.Count; i++)
        {
            Destroy(rewardElements[i]);
        }
        rewardElements.Clear();

        foreach (IRewardViewData reward in bookKeepingRewardData.dayCompleteRewardViewData)
        {
            GameObject element = container.InstantiatePrefab(rewardLayoutElementPrefab, rewardParent);
            element.GetComponent<DayCompleteRewardViewController>().SetReward(reward);
            rewardElements.Add(element);
        }
    }

    private void HandleClaimClicked()
    {
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MainMenu_NewDay);
    }
}
