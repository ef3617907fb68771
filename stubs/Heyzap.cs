// Stand-in for the Heyzap ads SDK: start, and interstitial, incentivized and video ads that are available once fetched.
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeyzapAds
{
    public const int FLAG_NO_OPTIONS = 0;

    /// <summary>
    /// start here only logs the publisher id and returns; the Heyzap SDK itself sets up its ad
    /// networks at this point.
    /// </summary>
    public static void start(string publisherId, int flags) { Debug.Log("HEYZAP SDK: started for publisher " + publisherId); }
}

/// <summary>The fetch/show cycle shared by the three ad kinds.</summary>
internal sealed class HZAdUnit
{
    readonly bool incentivized;
    readonly HashSet<string> fetched = new HashSet<string>();
    internal Action<string, string> listener;

    internal HZAdUnit(bool incentivized) { this.incentivized = incentivized; }

    void Tell(string state, string tag) { if (listener != null) listener(state, tag); }

    /// <summary>
    /// A fetch here succeeds at once and reports "available" before it returns; the Heyzap SDK
    /// loads the ad over the network and reports later, or reports a failure.
    /// </summary>
    internal void Fetch(string tag)
    {
        Debug.Log("HEYZAP SDK: fetch " + tag);
        fetched.Add(tag);
        Tell("available", tag);
    }

    internal bool IsAvailable(string tag) { return fetched.Contains(tag); }

    /// <summary>A fetched tag plays ("show", the result when incentivized, "hide") and is fetched again; any other fails.</summary>
    internal void Show(string tag)
    {
        Debug.Log("HEYZAP SDK: show " + tag);
        if (!fetched.Remove(tag)) { Tell("failed", tag); return; }
        Tell("show", tag);
        if (incentivized) Tell(HZIncentivizedAd.viewerSkips ? "incentivized_result_incomplete" : "incentivized_result_complete", tag);
        Tell("hide", tag);
        Fetch(tag);
    }
}

public class HZInterstitialAd
{
    public delegate void AdDisplayListener(string state, string tag);
    static readonly HZAdUnit unit = new HZAdUnit(false);
    public static void setDisplayListener(AdDisplayListener listener) { unit.listener = listener == null ? null : listener.Invoke; }
    public static void fetch(string tag) { unit.Fetch(tag); }
    public static void show(string tag) { unit.Show(tag); }
}

public class HZIncentivizedAd
{
    public delegate void AdDisplayListener(string state, string tag);
    /// <summary>When true, shown ads end "incentivized_result_incomplete" (the viewer skipped).</summary>
    public static bool viewerSkips;
    static readonly HZAdUnit unit = new HZAdUnit(true);
    public static void setDisplayListener(AdDisplayListener listener) { unit.listener = listener == null ? null : listener.Invoke; }
    public static void fetch(string tag) { unit.Fetch(tag); }
    public static void show(string tag) { unit.Show(tag); }
    public static bool isAvailable(string tag) { return unit.IsAvailable(tag); }
}

public class HZVideoAd
{
    public delegate void AdDisplayListener(string state, string tag);
    static readonly HZAdUnit unit = new HZAdUnit(false);
    public static void setDisplayListener(AdDisplayListener listener) { unit.listener = listener == null ? null : listener.Invoke; }
    public static void fetch(string tag) { unit.Fetch(tag); }
    public static void show(string tag) { unit.Show(tag); }
    public static bool isAvailable(string tag) { return unit.IsAvailable(tag); }
}
