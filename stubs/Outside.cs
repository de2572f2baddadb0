// Stands in for outside code that can't be had here: PlayerPrefsX, the standard assets'
// CrossPlatformInputManager, and the Google Mobile Ads SDK with the game's ad manager (no ad ever loads).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Stand-in for PlayerPrefsX: int arrays kept in PlayerPrefs as comma-separated strings.</summary>
public static class PlayerPrefsX
{
    public static void SetIntArray(string key, int[] values) { PlayerPrefs.SetString(key, string.Join(",", values)); }
    public static int[] GetIntArray(string key)
    {
        List<int> list = new List<int>();
        foreach (string s in PlayerPrefs.GetString(key).Split(',', StringSplitOptions.RemoveEmptyEntries)) list.Add(int.Parse(s));
        return list.ToArray();
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Stand-in for the standard assets' CrossPlatformInputManager: hands on to Input.</summary>
    public static class CrossPlatformInputManager
    {
        public static float GetAxisRaw(string name) { return Input.GetAxisRaw(name); }
    }
}

namespace GoogleMobileAds.Api
{
    /// <summary>Stand-in for the ad SDK's in-app purchase result (no member of it is called).</summary>
    public interface IInAppPurchaseResult { }
}

/// <summary>
/// Stand-in for the game's ad manager over the ad service: no ad ever loads, so a Show hands on to
/// its callback at once, as the game does when no ad is ready.
/// </summary>
public static class GoogleMobileAdsManager
{
    public static int admobCount;
    static Action callback;

    public static void RequestInterstitial() { }
    public static void RequestInterstitialWithCount() { }
    public static void ShowInterstitial(Action onClosed) { callback = onClosed; callback(); }
    public static void ShowInterstitialWithCount(Action onClosed) { ShowInterstitial(onClosed); }
    public static void resetCallBack() { callback = null; }
}
