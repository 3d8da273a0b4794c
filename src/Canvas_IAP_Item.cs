/*
 * Holds display data for IAP shop items: a product id, localized price, prizes, an optional banner
 * text and banner image, a prize type and an image, and ParentIAPViewModel keeps the id and price
 * of the parent product.
 */
using UnityEngine;
using Fentaza.Dreamscapes;

public class IAPShopItemViewModel
{
	public string IapID {get;set;}
	public string LocalPrice {get;set;}
	public ParentIAPViewModel parentIap {get;set;}//store parent iap

	public IAPPrize[] IapPrizes { get; set; }

	public string BannerText { get; set; }

	public bool HasBanner {
		get{
			// A banner counts only when the text is neither null nor empty.
			return (!string.IsNullOrEmpty (BannerText));
		}
	}

	public Sprite BannerPanelImage{get;set;}

	public bool HasBannerPanelImage {
		get{
			return BannerPanelImage != null;
		}
	}
	public IAPPrizeDataType Type{get;set;}
	public Sprite Image{get;set;}
}

public class ParentIAPViewModel
{
	public ParentIAPViewModel(string IapID, string LocalPrice)
	{
		this.IapID = IapID;
		this.LocalPrice = LocalPrice;
	}

	public string IapID {get;set;}
	public string LocalPrice {get;set;}
}
