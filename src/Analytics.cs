using System.Collections.Generic;

/// <summary>
/// Hands game events to Flurry.
/// </summary>
public class Analytics
{
    public static void LogEvent(string name)
    {
        FlurryAnalytics.Instance().LogEvent(name, new Dictionary<string, string>());
    }

    /// <summary>
    /// Each parameter is "key:value", split at the first ':'; one without ':' is a key with an
    /// empty value.
    /// </summary>
    public static void LogEvent(string name, params string[] parameters)
    {
        var dict = new Dictionary<string, string>();
        foreach (string parameter in parameters)
        {
            int colon = parameter.IndexOf(':');
            if (colon < 0)
                dict[parameter] = string.Empty;
            else
                dict[parameter.Substring(0, colon)] = parameter.Substring(colon + 1);
        }
        FlurryAnalytics.Instance().LogEvent(name, dict);
    }
}
