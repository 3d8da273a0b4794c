using System;
using System.Linq;
using UniRx;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.IAP;

/// <summary>
/// The store purchases of the shop windows and offers, through the TT SDK's store module. A purchase the store
/// completes grants the package's prizes and fires IAPSuccessSignal; a failed or cancelled one grants nothing.
/// </summary>
public class IAPService
{
    [Inject] private RewardClaimerSystem rewardClaimer;
    [Inject] private IAPSuccessSignal iapSuccessSignal;
    [Inject] private PlayerIAPDataMutator playerIAPDataMutator;

    /// <summary>
    /// Emits the product's store price, or fails when the store has none (not initialized, unknown product).
    /// </summary>
    public IObservable<IAPPrice> GetLocalizedPrice(string productId)
    {
        return Observable.Create<IAPPrice>(obsEmitter =>
        {
            TTIAP.Instance.GetLocalizedPrice(productId, (result, price) =>
            {
                if (!result.IsSuccess)
                {
                    obsEmitter.OnError(result.Error);
                    return;
                }
                obsEmitter.OnNext(price);
                obsEmitter.OnCompleted();
            });

            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Each subscription starts a purchase of the package and emits the store's result once; the prizes are granted
    /// before the result is emitted. A package sold by a scheduled offer counts towards the offer's transaction
    /// limit before IAPSuccessSignal fires, so the offer's listeners see the new count.
    /// </summary>
    public IObservable<IAPResult> Purchase(IAPPrizeData package, IAPScheduleData offer = null)
    {
        return Observable.Create<IAPResult>(obsEmitter =>
        {
            TTIAP.Instance.Purchase(package.productId, (result, receipt) =>
            {
                if (result.IsSuccess)
                {
                    rewardClaimer.ClaimRewardList(package.iapPrizes.ToList());
                    if (offer != null) playerIAPDataMutator.AddPlayerBuyCountIAP(offer);
                    iapSuccessSignal.Fire(package);
                }
                obsEmitter.OnNext(result);
                obsEmitter.OnCompleted();
            });

            return Disposable.Empty;
        });
    }
}
