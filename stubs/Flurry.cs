// Stand-in for the Flurry analytics SDK: one session, events logged to the console.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAnalytics
{
    static FlurryAnalytics instance;

    FlurryAnalytics() { }

    /// <summary>The one instance; the session starts on the first call.</summary>
    public static FlurryAnalytics Instance()
    {
        if (instance == null)
        {
            instance = new FlurryAnalytics();
            Debug.Log("FLURRY: session started");
        }
        return instance;
    }

    public void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        string args = parameters == null || parameters.Count == 0 ? "" : " (" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + ")";
        Debug.Log("FLURRY: " + eventName + args);
    }
}
