using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward element of a reward list (day complete, daily reward, deal, shop bundle): the
/// reward's picture and amount.
/// </summary>
public class DayCompleteRewardViewController : MonoBehaviour
{
    public Image imageReward;
    public Text textRewardAmount;

    public void SetReward(IRewardViewData reward)
    {
        imageReward.sprite = reward.RewardSprite;
        textRewardAmount.text = reward.Amount.ToString();
    }
}
