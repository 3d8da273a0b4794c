/*
 * Price and rewards of one deal; a coin cost of 0 or less, e.g. -5, counts as free.
 */
using System;
using Newtonsoft.Json;

using Fentaza.Dreamscapes;

[Serializable]
public class DealDetailData
{
    public int coinCost;
    public bool isHot = false;

    public GenericReward[] dailyDealRewardList;

    public bool IsFree
    {
        get
        {
            return coinCost <= 0;
        }
    }
}
