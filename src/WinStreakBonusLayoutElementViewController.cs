/*
 * A single win-streak reward element that shows the reward type's sprite and its amount.
 */
using Fentaza.Dreamscapes;
using UnityEngine.UI;
using Zenject;

public class WinStreakBonusLayoutElementViewController : PrefabBasedMono
{
    [Inject]
    private WinStreakAssetSetting winStreakAssetSetting;

    public Image imageReward;
    public Text textRewardAmount;

    public override void Reset()
    {
    }

    public void SetData(WinStreakRewardType rewardType, int amount)
    {
        if (imageReward != null)
        {
            imageReward.sprite = winStreakAssetSetting.GetWinStreakRewardTypeSprite(rewardType);
        }

        string amountString = string.Empty;
        // Add-move rewards show a plus sign, so 3 becomes "+3". Other types show the bare number.
        if (rewardType == WinStreakRewardType.ADD_MOVE)
        {
            amountString = "+" + amount;
        }
        else
        {
            amountString = amount.ToString();
        }

        if (textRewardAmount != null)
        {
            textRewardAmount.text = amountString;
            // The text is hidden for any amount of 1 or less, including 0.
            textRewardAmount.enabled = amount > 1; //hide text if single reward
        }
    }
}
