/*
 * Fills a slider to the player's progress and lays out one checkpoint marker for each entry in the
 * supplied checkpoint data. SetData must come first: it stores the data, rebuilds the markers
 * through the DI container and marks the completed ones. SetValue then moves the fill and marks
 * the markers again. It raises onSliderHitMaxProgress when the fill reaches its maximum, or else
 * onSliderHitCheckpoint when the fill sits exactly on an uncompleted checkpoint. checkPointList
 * and checkpointData.CheckPoints are read by the same index.
 */
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

public class GUIProgressBarWithCheckPoints : MonoBehaviour
{
    // STATIC CONSTRUCT
    // PUBLIC PROPERTIES
    // EXPOSED INSPECTOR FIELDS
    public Slider sliderFill;

    public GameObject checkPointPrefab;
    public Transform checkPointsContainer;
    public ToggleGroup toggleGroupReward;

    public UnityEvent onSliderHitCheckpoint;
    public UnityEvent onSliderHitMaxProgress;

    [Inject]
    private DiContainer _container;
    [Inject]
    private RewardSpriteData rewardSpriteData;

    // PRIVATE AND PROTECTED FIELDS
    protected List<GUICheckPointProgress> checkPointList;

    protected IProgressCheckPointData checkpointData;

    // PRIVATE AND PROTECTED METHODS

    // UNITY CALLBACKS
    // PUBLIC METHODS
    public float Value { get { return sliderFill.value; } }

    /// <summary>
    /// Set the progress bar data with its check point details.
    /// </summary>
    /// <param name="checkpointData"></param>
    public void SetData(IProgressCheckPointData checkpointData)
    {
        // The list is reused across calls, and clearing it along with the container's children
        // keeps old markers from being counted.
        if (checkPointList == null)
        {
            checkPointList = new List<GUICheckPointProgress>();
        }
        else
        {
            checkPointList.Clear();
        }

        this.checkpointData = checkpointData;

        // Progress bar
        if (sliderFill != null)
        {
            // Assigning maxValue first keeps CurrentProgress from being clamped to the old
            // maximum.
            sliderFill.maxValue = checkpointData.MaxProgress;
            sliderFill.value = checkpointData.CurrentProgress;
        }

        // Check point
        if (checkPointsContainer)
        {
            checkPointsContainer.DestroyChildren();
        }

        int checkpointCount = checkpointData.CheckPoints.Count;

        for (int i = 0; i < checkpointCount; i++)
        {
            GUICheckPointProgress t_progress = InstantiateCheckPoint(checkpointData, i);
            checkPointList.Add(t_progress);
        }

        RefreshCompleted();
    }

    /// <summary>
    /// Set value of progress bar, then refresh all checkpoints complete status.
    /// </summary>
    /// <param name="value"></param>
    public void SetValue(float value)
    {
        bool hitMax = false;
        if (sliderFill != null)
        {
            sliderFill.value = value;
            // The comparison happens after the slider clamps the value. For example, SetValue(12)
            // with a max of 10 leaves 10 and raises onSliderHitMaxProgress.
            if (sliderFill.value == sliderFill.maxValue)
            {
                hitMax = true;
                if (onSliderHitMaxProgress != null)
                {
                    onSliderHitMaxProgress.Invoke();
                }
            }
        }

        // Refresh all completed checkpoint.
        bool hitCheckPoint = RefreshCompleted();

        // The checkpoint event is suppressed on any call that hits the maximum, so only one of the
        // two events fires.
        if (!hitMax && hitCheckPoint)
        {
            if (onSliderHitCheckpoint != null)
            {
                onSliderHitCheckpoint.Invoke();
            }
        }
    }
    // STATIC METHODS
    // PRIVATE AND PROTECTED METHODS
    /// <summary>
    /// Instantiate checkpoints
    /// </summary>
    /// <param name="checkpointData"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    protected virtual GUICheckPointProgress InstantiateCheckPoint(IProgressCheckPointData checkpointData, int index)
    {
        // The marker is created through the DI container, and its slider runs to its checkpoint
        // level against the bar's MaxProgress.
        GUICheckPointProgress t_progress = _container.InstantiatePrefab(checkPointPrefab, checkPointsContainer).GetComponent<GUICheckPointProgress>();
        t_progress.SetProgress(checkpointData.CheckPoints[index].level, checkpointData.MaxProgress);
        t_progress.SetVariant(index);

        // Only rewarded markers get reward views and, when one is set, the shared toggle group.
        if (t_progress is GUIRewardedCheckPointProgress)
        {
            GUIRewardedCheckPointProgress rewardedProgress = (GUIRewardedCheckPointProgress)t_progress;
            rewardedProgress.SetRewardData(rewardSpriteData.ConvertRewardsToRewardViewDatas(checkpointData.CheckPoints[index].rewardDatas));

            if (toggleGroupReward != null)
            {
                rewardedProgress.SetToggleGroupInfo(toggleGroupReward);
            }
        }

        return t_progress;
    }

    /// <summary>
    /// Fill all checkpoints that player already passed.
    /// </summary>
    private bool RefreshCompleted()
    {
        bool currLevel = false;
        int listCount = checkPointList.Count;

        // Full progress bar on the checkpoint that already card
        for (int i = 0; i < listCount; i++)
        {
            // Checkpoints already flagged completed stay marked whatever the fill. Others are
            // marked once Value reaches their level, so a Value of 3.2 marks a level-3 checkpoint.
            bool completed = checkpointData.CheckPoints[i].completed;
            if (completed)
            {
                checkPointList[i].SetComplete(completed);
            }
            else
            {
                bool reachCheckPoint = Value >= checkpointData.CheckPoints[i].level;
                checkPointList[i].SetComplete(reachCheckPoint);

                // True only when the fill exactly equals an uncompleted checkpoint's level, as at
                // the end of a Lerp onto that level.
                bool isCurrLevel = Value == checkpointData.CheckPoints[i].level;

                if(isCurrLevel)
                {
                    currLevel = true;
                }
            }
        }

        return currLevel;
    }
}
