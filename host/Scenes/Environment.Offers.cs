// 04's widgets, offers, daily deal and reward window: the widget area UI/MainMenu/WidgetWindow(Clone) (a widget per
// reward and offer of BookKeepingLoadData under rewardWidgets and offerWidgets, Widget(Clone)/buttonWidget, and the
// daily deal widget widgetDailyDeal/buttonWidget), the special offer window SpecialOfferWindow(Clone) (buttonBuy,
// buttonClose), the daily deal window DailyDealWindow(Clone) (a DailyDealElement(Clone) per deal under
// dailyDealContainer, each with buttonPurchase; buttonClose) and the reward window RewardWindow(Clone) (a RewardElement
// per reward, buttonClaim).
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    static partial class EnvironmentScene
    {
        /// <summary>The widget area: WidgetWindowView's containers (0: rewards and rewarded ads, 1: offers), its widget
        /// prefabs and the daily deal widget, which stands beside the containers (they are rebuilt on each change).</summary>
        static void WidgetWindow(Component controller)
        {
            var view = controller.GetComponent<WidgetWindowView>();
            view.widgetLayoutElementContainer = new[] { Build.Child(controller.transform, "rewardWidgets"), Build.Child(controller.transform, "offerWidgets") };
            view.widgetLayoutElementPrefab = Build.Prefab<WidgetLayoutElementViewController>("Widget", w =>
            {
                var widget = w.GetComponent<WidgetLayoutElementView>();
                widget.widgetSpecialOffer = new[] { Build.Child(w.transform, "offerVariant0").gameObject, Build.Child(w.transform, "offerVariant1").gameObject };
                Build.Fill(widget, 0);
            });
            view.widgetLayoutElementRewardedAdsPrefab = Build.Prefab<WidgetAdsLayoutElementView>("WidgetAds",
                w => w.gameObject.AddComponent<WidgetAdsLayoutElementViewController>());
            Build.Object<WidgetDailyDealLayoutElementView>("widgetDailyDeal", controller.transform, w =>
            {
                // Its own view first: the controller finds the first widget view (it requires a plain one too).
                Build.Fill(w, 0);
                w.gameObject.AddComponent<WidgetDailyDealLayoutElementViewController>();
                Build.Fill(w.GetComponent<WidgetLayoutElementView>(), 0);
            });
        }

        /// <summary>The special offer window: the local offers' packages (their products are in
        /// src/Resources/IAPProductCatalog.json, the level schedule in Global Settings/IAP-Level-Schedule.json).</summary>
        static void SpecialOfferWindow(Component controller)
        {
            var window = (IAPSpecialOfferWindowViewController)controller;
            var offer = ScriptableObject.CreateInstance<IAPLocalOfferData>();
            offer.referredBundleId = "offer_garden";
            offer.iapPrizeData = Package("offer_garden", (IAPPrizeType.COIN, 2000), (IAPPrizeType.BOOSTER_RAINBOW, 3));
            window.localOfferDatas = new List<IAPLocalOfferData> { offer };
            window.rewardElementPrefab = Build.Prefab<DayCompleteRewardViewController>("RewardElement");
        }

        static void DailyDealWindow(Component controller)
        {
            var view = controller.GetComponent<DailyDealWindowView>();
            view.dailyDealLayoutElementPrefab = Build.Prefab<DailyDealLayoutElementController>("DailyDealElement",
                e => e.dealLayoutElementPrefab = Build.Prefab<DayCompleteRewardViewController>("RewardElement"));
            Build.Fill(view, 0);
            CloseButton(controller);
        }

        static void RewardWindow(Component controller) =>
            ((RewardWindowViewController)controller).rewardElementPrefab = Build.Prefab<DayCompleteRewardViewController>("RewardElement");
    }
}
