using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One coin shop item: its price, picture and optional banner, from an IAPShopItemViewModel.
/// </summary>
public class CoinShopViewController : PrefabBasedMono
{
    [Header("Item Section")]
    public Text textPrice;
    public Image imageItem;
    public GameObject bannerContainer;
    public Text textBanner;
    public Image imageBannerPanel;

    public virtual void Setup(IAPShopItemViewModel model)
    {
        if (textPrice != null) textPrice.text = model.LocalPrice;
        if (imageItem != null) imageItem.sprite = model.Image;
        // The banner shows only for non-empty text; its panel only when the model has a picture.
        if (bannerContainer != null) bannerContainer.SetActive(model.HasBanner);
        if (textBanner != null) textBanner.text = model.BannerText;
        if (imageBannerPanel != null)
        {
            imageBannerPanel.enabled = model.HasBannerPanelImage;
            imageBannerPanel.sprite = model.BannerPanelImage;
        }
    }
}
