/*
 * Configures play-on options: a list of PlayOnRewardData entries, each with move and time
 * extension amounts, a cost and explosive amounts, plus an unlimited flag that defaults to true.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    [Serializable]
    public class PlayOnConfigData
    {
        public List<PlayOnRewardData> playOnRewardDataList = null;

        public bool isPlayOnUnlimited = true;

        public PlayOnConfigData()
        {
            isPlayOnUnlimited = true;
            // Both constructors create empty lists, so a freshly made config never holds a null
            // list.
            playOnRewardDataList = new List<PlayOnRewardData>();
        }
    }


    [Serializable]
    public class PlayOnRewardData
    {
        public int moveRuleExtend = 0;
        public int timeRuleExtend = 0;

        public int playOnCost = 0;

        public List<ExplosiveAmountData> explosives = null;

        public PlayOnRewardData()
        {
            explosives = new List<ExplosiveAmountData>();
        }
    }
}
