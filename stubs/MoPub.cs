// Stand-in for the MoPub ad network's Unity SDK: while online a rewarded video is ready; it
// plays at once and reports that it was watched; an interstitial is only printed.
using System;
using UnityEngine;

public static class MoPubManager
{
    public static event Action<string> OnSdkInitializedEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;

    internal static void Initialized(string adUnitId) => OnSdkInitializedEvent?.Invoke(adUnitId);
    internal static void Rewarded(string adUnitId) => OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, "", 1f);
}

public static class MoPub
{
    public static void InitializeSdk(string adUnitId) => MoPubManager.Initialized(adUnitId);
    static bool Online => Application.internetReachability != NetworkReachability.NotReachable;
    public static bool HasRewardedVideo(string adUnitId) => Online;

    public static void ShowRewardedVideo(string adUnitId)
    {
        if (!Online) return;
        Debug.Log("ad: " + adUnitId + " watched");
        MoPubManager.Rewarded(adUnitId);
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        if (Online) Debug.Log("ad: " + adUnitId + " shown");
    }
}
