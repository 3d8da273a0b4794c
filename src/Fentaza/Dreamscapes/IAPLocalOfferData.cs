/*
 * Editor-created asset pairing a product catalog id with the prize data and banner sprite for a
 * local purchase offer.
 */
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    [CreateAssetMenu(menuName = "Dreamscapes/IAP Local Offer Data", fileName = "IAP Local Offer Data")]
    public class IAPLocalOfferData : ScriptableObject
    {
        [IAPProductCatalog(true)]
        public string referredBundleId;
        public IAPPrizeData iapPrizeData;
        public Sprite iapOfferBannerSprite;
    }
}
