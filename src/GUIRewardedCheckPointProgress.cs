/*
 * A checkpoint marker on a progress bar that adds a progress label, an incomplete-state object, an
 * info panel opened by a toggle, and a list of reward elements. The owning window sets the value,
 * the completion state, the toggle group and the rewards through the public methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class GUIRewardedCheckPointProgress : GUICheckPointProgress
{
    [Inject]
    private DiContainer _container;

    [Header("Win Level Gown Layout Element")]
    public GameObject incompleteObject;
    public Text textProgress;

    public Toggle toggleOpenInfo;
    public GameObject infoPanel;
    public AnimatorOnOff infoPanelAnimator;

    public GameObject rewardLayoutElementPrefab;
    public Transform rewardContainer;

    public override void Reset()
    {
    }

    /// <summary>
    /// The listener is added on enable and removed on disable, so the toggle never holds more than
    /// one handler.
    /// </summary>
    private void OnEnable()
    {
        if (toggleOpenInfo != null)
            toggleOpenInfo.onValueChanged.AddListener(HandleToggleOpenInfoValueChanged);
    }

    private void OnDisable()
    {
        if (toggleOpenInfo != null)
            toggleOpenInfo.onValueChanged.RemoveListener(HandleToggleOpenInfoValueChanged);
    }

    /// <summary>
    /// Turning the toggle on activates the panel before animating it in. Turning it off only plays
    /// the animator's off state and leaves the panel active here.
    /// </summary>
    private void HandleToggleOpenInfoValueChanged(bool enabled)
    {
        if (enabled && infoPanel != null)
        {
            infoPanel.SetActive(true);
        }
        if (infoPanelAnimator != null)
        {
            infoPanelAnimator.Animate(enabled);
        }
    }

    public override void SetProgress(int progress, int maxProgress)
    {
        base.SetProgress(progress, maxProgress);

        if (textProgress != null)
        {
            textProgress.text = progress.ToString();
        }
    }

    public override void SetComplete(bool complete)
    {
        base.SetComplete(complete);
        if (incompleteObject != null)
        {
            incompleteObject.SetActive(!complete);
        } 
    }

    /// <summary>
    /// Compares against currValue from the base class. With currValue 5, a win count of 5 or more
    /// marks the checkpoint complete and 4.9 does not.
    /// </summary>
    public void SetCompleteByValue(float currWinCount)
    {
        SetComplete(currWinCount >= currValue);
    }

    public void SetToggleGroupInfo(ToggleGroup toggleGroup)
    {
        if (toggleOpenInfo != null)
        {
            toggleOpenInfo.group = toggleGroup;
        }
    }

    /// <summary>
    /// With no prefab or no container the method returns before touching anything.
    /// </summary>
    public void SetRewardData(List<IRewardViewData> rewardDataList)
    {
        if (rewardLayoutElementPrefab == null || rewardContainer == null)
        {
            return;
        }
        // Old reward elements are removed before the null check, so passing null clears the list.
        rewardContainer.DestroyChildren();

        if (rewardDataList == null)
        {
            return;
        }

        int length = rewardDataList.Count;
        for (int i=0;i<length;i++)
        {
            // Instantiating through the container lets the new element receive its injected
            // dependencies.
            DayCompleteRewardViewController rewardViewController = _container.InstantiatePrefab(rewardLayoutElementPrefab, rewardContainer).GetComponent<DayCompleteRewardViewController>();
            rewardViewController.SetReward(rewardDataList[i]);
        }
    }
}
