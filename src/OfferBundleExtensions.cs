/*
 * Loads an offer's banner sprite from the Resources banner folder by its imagePath.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class OfferBundleExtensions
{
    public static Sprite LoadLocalOfferBundleBannerSpriteFromResources(this OfferBundle offerBundle)
    {
        return Resources.Load<Sprite>("IAP Schedule Banner/" + offerBundle.imagePath);
    }
}
