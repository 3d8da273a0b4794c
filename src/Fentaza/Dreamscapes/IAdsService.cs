/*
 * Contract for an ad provider that initialises, reports whether an ad is playing, and shows an ad
 * by id as an observable.
 */
using System;
using UniRx;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    public enum AdsShowResult
    {
        NONE,
        FINISHED,
        SKIPPED,
        FAILED,
        NOT_READY
    }
    
    public interface IAdsService
    {
        bool IsAdsPlaying { get; }
        
        bool InitAds();

        IObservable<AdsResult> ShowAds(string adsId);
    }
}
