// Stand-in for the IronSource ads SDK (global namespace): an ad is always available and completes; the events fire in following frames.
using System;
using UnityEngine;
using UnityEngine.StandIn;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    bool m_InterstitialReady;

    public void init(string appKey) => Debug.Log("[Ads] IronSource started (app key " + appKey + ")");
    public void setAdaptersDebug(bool enabled) { }
    public void onApplicationPause(bool isPaused) => Debug.Log("[Ads] Application " + (isPaused ? "paused" : "resumed"));

    public bool isRewardedVideoAvailable() => true;

    /// <summary>Opened, rewarded, then closed, one frame apart.</summary>
    public void showRewardedVideo()
    {
        Debug.Log("[Ads] Rewarded video shown");
        ServiceLoop.Post(() => IronSourceEvents.onRewardedVideoAdOpenedEvent?.Invoke(), 1);
        ServiceLoop.Post(() =>
        {
            Debug.Log("[Ads] Rewarded video watched to the end");
            IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement("DefaultRewardedVideo", "Reward", 1));
        }, 2);
        ServiceLoop.Post(() => IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke(), 3);
    }

    public void loadInterstitial() => ServiceLoop.Post(() =>
    {
        m_InterstitialReady = true;
        IronSourceEvents.onInterstitialAdReadyEvent?.Invoke();
    });

    public bool isInterstitialReady() => m_InterstitialReady;

    public void showInterstitial(string placementName)
    {
        if (!m_InterstitialReady)
        {
            ServiceLoop.Post(() => IronSourceEvents.onInterstitialAdShowFailedEvent?.Invoke(new IronSourceError(509, "No ads to show")));
            return;
        }
        m_InterstitialReady = false;
        Debug.Log("[Ads] Interstitial shown (" + placementName + ")");
        ServiceLoop.Post(() => IronSourceEvents.onInterstitialAdClosedEvent?.Invoke(), 2);
    }
}

public class IronSourceEvents : MonoBehaviour
{
    public static Action onRewardedVideoAdOpenedEvent;
    public static Action onRewardedVideoAdClosedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static Action onInterstitialAdReadyEvent;
    public static Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static Action onInterstitialAdClosedEvent;
    public static Action<IronSourceError> onInterstitialAdShowFailedEvent;

    /// <summary>The SDK's event object lives for the whole run.</summary>
    void Awake() => DontDestroyOnLoad(gameObject);
}

/// <summary>Forwards the app's pause and resume to the SDK, as the plugin's pause handler does.</summary>
public class IronSourcePauseHandler : MonoBehaviour
{
    void Awake() => DontDestroyOnLoad(gameObject);

    void OnApplicationPause(bool isPaused) => IronSource.Agent.onApplicationPause(isPaused);
}

public class IronSourceError
{
    readonly int m_Code;
    readonly string m_Description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        m_Code = errorCode;
        m_Description = errorDescription;
    }

    public override string ToString() => m_Code + " : " + m_Description;
}

public class IronSourcePlacement
{
    readonly string m_Name, m_RewardName;
    readonly int m_RewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        m_Name = placementName;
        m_RewardName = rewardName;
        m_RewardAmount = rewardAmount;
    }

    public override string ToString() => m_Name + " : " + m_RewardName + " : " + m_RewardAmount;
}
