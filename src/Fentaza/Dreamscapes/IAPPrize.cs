using System;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// One item a purchase gives: a reward kind and its amount, as GenericReward holds them.
    /// </summary>
    [Serializable]
    public class IAPPrize : GenericReward
    {
    }
}
