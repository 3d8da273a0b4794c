/*
 * Shows one day of the daily-reward calendar: its day number, an opened or closed look for its
 * claimed state, a highlight animation when it is the day to claim, and one child element per
 * reward.
 */
using System.Linq;
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class DailyRewardLayoutElementViewController : PrefabBasedMono
{

    [Inject]
    private RewardSpriteData rewardSpriteData;

    public GameObject gameObjectOpened = null;
    public GameObject gameObjectClosed = null;

    public AnimatorOnOff animatorOnOff = null;

    public Text textDay = null;

    [Header("Rewards")]
    public GameObject rewardLayoutElementPrefab = null;
    public Transform rewardLayoutElementContainer = null;

    public override void Reset()
    {

    }

    public void SetDay(int day)
    {
        if (textDay != null)
        {
            textDay.text = day.ToString();
        }
    }


    /// <summary>
    /// Destroys existing reward children before instantiating new ones, so calling it again on a
    /// reused cell does not stack duplicates. Each reward prefab instance must carry a
    /// DayCompleteRewardViewController.
    /// </summary>
    public void SetData(DailyRewardDayResultData rewardDayData)
    {
        if(rewardDayData == null)
        {
            return;
        }

        SetIsClaimed(rewardDayData.isClaimed);

        if(rewardLayoutElementPrefab != null && rewardLayoutElementContainer != null)
        {
            rewardLayoutElementContainer.DestroyChildren();
            var viewDatas = rewardSpriteData.ConvertRewardsToRewardViewDatas(rewardDayData.rewards.Cast<IRewardData>().ToList());
            var viewDatasCount = viewDatas.Count;
            for (int i = 0; i < viewDatasCount; i++)
            {
                var instance = Instantiate(rewardLayoutElementPrefab, rewardLayoutElementContainer);
                var dayCompleteRewardViewController = instance.GetComponent<DayCompleteRewardViewController>();

                dayCompleteRewardViewController.SetReward(viewDatas[i]);
            }
        }
    }

    /// <summary>
    /// Forces the closed look when highlighted, so the target day always reads as unclaimed even if
    /// its data says claimed; passing false leaves the look that SetData set.
    /// </summary>
    public void SetAsClaimTarget(bool enabled)
    {
        if(enabled)
        {
            SetIsClaimed(false);
        }
        
        animatorOnOff.Animate(enabled);
    }

    public void SetIsClaimed(bool isClaimed)
    {
        gameObjectOpened.SetActive(isClaimed);
        gameObjectClosed.SetActive(!isClaimed);
    }
}
