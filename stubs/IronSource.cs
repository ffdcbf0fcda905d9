// Stand-in for the IronSource ad SDK. The real SDK and its ad server are not here: no ad is fetched
// or shown. A loaded interstitial is ready until shown; a rewarded video is always available and,
// when shown, raises the rewarded event as if watched to the end. Each call is logged.
using System;
using UnityEngine;

public class IronSource
{
    static IronSource agent;
    bool interstitialLoaded;

    public static IronSource Agent { get { return agent ??= new IronSource(); } }

    public bool isInterstitialReady()
    {
        Debug.Log("IronSource isInterstitialReady: " + interstitialLoaded);
        return interstitialLoaded;
    }

    public void loadInterstitial()
    {
        Debug.Log("IronSource loadInterstitial");
        interstitialLoaded = true;
    }

    public void showInterstitial()
    {
        Debug.Log("IronSource showInterstitial");
        interstitialLoaded = false;
    }

    public bool isRewardedVideoAvailable()
    {
        Debug.Log("IronSource isRewardedVideoAvailable: True");
        return true;
    }

    public void showRewardedVideo()
    {
        Debug.Log("IronSource showRewardedVideo");
        IronSourceEvents.RewardedVideoWatched();
    }
}

public class IronSourcePlacement { }

public static class IronSourceEvents
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;

    internal static void RewardedVideoWatched()
    {
        onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
    }
}
