/*
 * Holds the latest daily-reward state from the server: the raw JSON text, its parsed form as a
 * reactive value that views subscribe to, and a copy kept only while there is a day waiting to be
 * claimed.
 */
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UniRx;
using UnityEngine;
using Zenject;

public class BookKeepingDailyRewardData
{
    [Inject]
    private PlayerStateData playerStateData;

    [Inject]
    private GameConfigGetter gameConfigGetter;

    public string currentJsonResult = null;

    public ReactiveProperty<DailyRewardResultData> dailyRewardResultData = null;

    public DailyRewardResultData unseenDailyRewardResultData = null;

    public bool IsLevelValidForDailyReward
    {
        get
        {
            // True once the player's level reaches the configured daily-reward level; equal
            // counts, so level 5 against a threshold of 5 qualifies.
            return playerStateData.level.Value >= gameConfigGetter.GameConfig_Misc_GetDailyRewardLevel().Value;
        }
    }

    public BookKeepingDailyRewardData()
    {
        dailyRewardResultData = new ReactiveProperty<DailyRewardResultData>();
        unseenDailyRewardResultData = null;
    }

    public void SetDailyRewardDataFromJson(string jsonResult)
    {
        // Kept verbatim, even when empty, because DailyRewardService uploads this exact text in
        // SaveDailyRewardData.
        currentJsonResult = jsonResult;
        DailyRewardResultData jsonConvertResults = null;
        if (!string.IsNullOrEmpty(jsonResult))
        {
            if (Debug.isDebugBuild) Debug.LogFormat("<color=green>RES DAILY :\n{0}</color>", jsonResult);
            jsonConvertResults = JsonConvert.DeserializeObject<DailyRewardResultData>(jsonResult);
        }

        // Subscribers are notified here, before unseenDailyRewardResultData is updated below.
        dailyRewardResultData.Value = jsonConvertResults;

        if (jsonConvertResults != null)
        {
            if (jsonConvertResults.claimTarget != -1)
            {
                unseenDailyRewardResultData = jsonConvertResults;
            }
            else
            {
                unseenDailyRewardResultData = null;
            }
        }
        else
        {
            unseenDailyRewardResultData = null;
        }
    }
}
