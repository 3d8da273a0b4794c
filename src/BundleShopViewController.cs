/*
 * Extends the coin shop item view for bundle offers: after the base setup it sets a localized
 * title from the IAP id and builds one reward element per prize under rewardParent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Zenject;
using Fentaza.Dreamscapes;

public class BundleShopViewController : CoinShopViewController
{
    [Inject] protected DiContainer _container;
    [Inject] protected RewardSpriteData rewardSpriteData;

    [Header("Bundle Section")]
    public Text textTitle; 
    public GameObject rewardLayoutElementPrefab;
    public Transform rewardParent;

    public override void Reset()
    {      
    }

    public override void Setup(IAPShopItemViewModel model)
    {
        base.Setup(model);
        SetupReward(model);
    }

    void SetupReward(IAPShopItemViewModel model)
    {
        if (textTitle != null)
        {
            textTitle.text = LocalizationWrapper.GetIAPTitleTranslation(model.IapID);
        }

        // Without a prefab or a parent no reward elements are built, though the title is still
        // set.
        if (rewardLayoutElementPrefab == null || rewardParent == null) return;
        
        int rewardCount = model.IapPrizes.Length;
        if(rewardCount > 0)
        {
            // Old elements are cleared only when the model has prizes; with zero prizes any
            // existing children stay.
            rewardParent.DestroyChildren();
            var rewardDataList = rewardSpriteData.ConvertRewardsToRewardViewDatas(model.IapPrizes.ToList<IRewardData>());
            for (int l = 0; l < rewardCount; l++)
            {
                // NONE prizes get no element, and rewardDataList is read at the prize's own index.
                if(model.IapPrizes[l].RewardType == IAPPrizeType.NONE) continue;

                DayCompleteRewardViewController item = _container.InstantiatePrefab(rewardLayoutElementPrefab, rewardParent).GetComponent<DayCompleteRewardViewController>();
                item.SetReward(rewardDataList[l]);
            }
        }
    }
}
