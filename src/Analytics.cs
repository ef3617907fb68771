using System.Collections.Generic;

/// <summary>
/// Hands game events to Flurry.
/// </summary>
public class Analytics
{
    /// <summary>
    /// Each parameter is "key:value", split at the first ':'.
    /// </summary>
    public static void LogEvent(string name, params string[] parameters)
    {
        var dict = new Dictionary<string, string>();
        foreach (string parameter in parameters)
        {
            int colon = parameter.IndexOf(':');
            dict[parameter.Substring(0, colon)] = parameter.Substring(colon + 1);
        }
        FlurryAnalytics.Instance().LogEvent(name, dict);
    }
}
