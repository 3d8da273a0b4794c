/*
 * View for the win-level gown window. It shows a progress slider with checkpoint markers, gown
 * pieces that appear and animate as checkpoints are won, a countdown timer, and a toggle group for
 * the checkpoint info panels. RefreshData fills the slider range, the timer and the markers from
 * the event data. SetProgress then moves the slider and marks reached checkpoints complete.
 * checkpointList holds only the large reward checkpoints, in the order of the reward data.
 */
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class WinLevelGownWindowView : PrefabBasedMono
{
    protected List<GUIRewardedCheckPointProgress> checkpointList;

    [Inject]
    private DiContainer _container;

    [Inject]
    private RewardSpriteData _rewardSpriteData;

    public ToggleGroup toggleGroupGift;

    public AnimatorOnOff[] gownLevelObjects;

    public UITimer timer;

    [Header("Progress Bar")]
    public Slider progressSlider;
    public GameObject checkPointPrefab;
    public GameObject checkPointSmallPrefab;
    public Transform checkPointContainer;

    public override void Reset()
    {
    }

    private void Awake()
    {
        checkpointList = new List<GUIRewardedCheckPointProgress>();
    }

    /// <summary>
    /// Completion is recalculated each time the slider value changes.
    /// </summary>
    public void SetProgress(float progress)
    {
        progressSlider.value = progress;

        RefreshCompleted(progress);
    }

    public void SetMaxProgress(float maxProgress)
    {
        progressSlider.maxValue = maxProgress;
    }

    /// <summary>
    /// Markers are created only while checkpointList is empty. Later calls only update the existing
    /// markers.
    /// </summary>
    public void RefreshGiftObjects(int currWinCount, List<WinLevelRewardData> rewardDataList)
    {
        if (checkPointPrefab == null)
        {
            return;
        }

        if (checkPointContainer == null)
        {
            return;
        }

        if (rewardDataList == null)
        {
            return;
        }

        int length = rewardDataList.Count;

        if (checkpointList.Count == 0)
        {
            List<int> checkPointDataList = new List<int>();
            int topCheckPointWinLevel = 0;

            // One large marker is made for each reward entry, and the loop records each entry's
            // win level and the highest one.
            for (int i=0;i<length;i++)
            {
                GameObject obj = _container.InstantiatePrefab(checkPointPrefab, checkPointContainer);
                GUIRewardedCheckPointProgress guiWinstreakProgressObj = obj.GetComponent<GUIRewardedCheckPointProgress>();
                
                //normal progress
                checkpointList.Add(guiWinstreakProgressObj);

                //for checkpoint data
                checkPointDataList.Add(rewardDataList[i].winLevelCount);

                if (topCheckPointWinLevel < rewardDataList[i].winLevelCount)
                {
                    topCheckPointWinLevel = rewardDataList[i].winLevelCount;
                }
            }

            // Small markers fill each win level from 1 to the highest that has no reward. For
            // rewards at 3, 5 and 8 they go at 1, 2, 4, 6 and 7. They are not added to
            // checkpointList, so RefreshCompleted never updates them.
            if (checkPointSmallPrefab != null)
            {
                //small progress
                for (int i = 1; i <= topCheckPointWinLevel; i++)
                {
                    if (!checkPointDataList.Contains(i))
                    {
                        GameObject obj = _container.InstantiatePrefab(checkPointSmallPrefab, checkPointContainer);
                        GUIRewardedCheckPointProgress guiWinstreakProgressObj = obj.GetComponent<GUIRewardedCheckPointProgress>();
                        guiWinstreakProgressObj.SetProgress(i, topCheckPointWinLevel);
                    }
                }
            }
            
        }




        // Each large marker gets its win level, with the last entry's win level as the maximum. It
        // also gets a variant from its index, the shared toggle group and its rewards converted to
        // view data.
        for (int i = 0; i<length; i++)
        {
            checkpointList[i].SetProgress(rewardDataList[i].winLevelCount, rewardDataList[length - 1].winLevelCount);
            
            checkpointList[i].SetVariant(i);
            checkpointList[i].SetToggleGroupInfo(toggleGroupGift);
            checkpointList[i].SetRewardData(_rewardSpriteData.ConvertRewardsToRewardViewDatas(rewardDataList[i].rewards.Cast<IRewardData>().ToList()));
        }
    }

    /// <summary>
    /// Each large marker is compared with the current progress.
    /// </summary>
    public void RefreshCompleted(float currProgress)
    {
        int length = checkpointList.Count;
        for (int i=0;i<length;i++)
        {
            checkpointList[i].SetCompleteByValue(currProgress);
        }
    }

    /// <summary>
    /// allowSwitchOff lets every gift toggle be off at once. When the data is null, nothing but
    /// that flag changes.
    /// </summary>
    public void RefreshData(int currWinCount, WinLevelRewardActionData winLevelActionData)
    {
        toggleGroupGift.allowSwitchOff = true;
        if (winLevelActionData != null)
        {
            timer.StartTimer(winLevelActionData.expiryDate);
            // The slider maximum is the event's top win level, so progress and checkpoint values
            // share one scale.
            SetMaxProgress(winLevelActionData.TopWinLevel);
            RefreshGiftObjects(currWinCount, winLevelActionData.winCountRewardData);
        }
    }

    /// <summary>
    /// The first checkPointWonCount gown pieces are shown and the rest hidden. A count of 2 shows
    /// pieces 0 and 1.
    /// </summary>
    public void RefreshGown(int checkPointWonCount)
    {
        int length = gownLevelObjects.Length;
        for (int i=0;i<length;i++)
        {
            bool isOn = i < checkPointWonCount;
            gownLevelObjects[i].gameObject.SetActive(isOn);
        }
    }

    /// <summary>
    /// Negative or out-of-range indices are ignored. A valid index plays that piece's on animation.
    /// </summary>
    public void AnimateGownBasedOnWinCount(int index)
    {
        if (index < 0)
        {
            return;
        }

        if (index < gownLevelObjects.Length)
        {
            gownLevelObjects[index].Animate(true);
        }
    }
}
