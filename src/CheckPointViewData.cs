/*
 * Value type for one reward checkpoint, holding its position, its claimed flag and its reward
 * list; the list is stored by reference.
 */
using System.Collections.Generic;

public struct CheckPointViewData
{
    public int level;
    public bool completed;
    public List<IRewardData> rewardDatas;

    public CheckPointViewData(int level, bool completed, List<IRewardData> rewardDataList)
    {
        this.level = level;
        this.completed = completed;
        this.rewardDatas = rewardDataList;
    }
}
