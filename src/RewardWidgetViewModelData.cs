/// <summary>
/// Builds untimed reward widget data from an announcement. The announcement ID serves as both the
/// widget ID and the reward ID, and the action's rewards are kept.
/// </summary>
public class RewardWidgetViewModelData : WidgetViewModelData
{
  public string rewardID;
  public RewardModel[] rewardModel;

  public RewardWidgetViewModelData()
  {
  }

  public RewardWidgetViewModelData(Announcement announcement, GetRewardActionData rewardActionData)
  {
    ID = announcement.GetId();
    timeBased = false;
    widgetType = WidgetType.REWARD;
    rewardID = announcement.GetId();
    rewardModel = rewardActionData.rewards;
  }
}
