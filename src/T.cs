using System.Collections.Generic;

/// <summary>
/// Game text. This build has English only: text comes back as given, except the id keys of the
/// items sheet, which name a sentence.
/// </summary>
public static class T
{
    static readonly Dictionary<string, string> items = new Dictionary<string, string>
    {
        { "Collect_Failed", "Not enough room for {0} {1}" },
    };

    public static string UI(string text)
    {
        return text;
    }

    public static string Mobs(string text)
    {
        return text;
    }

    /// <summary>
    /// The sentence for an id key with args formatted in; any other key comes back as given.
    /// </summary>
    public static string Items(string key, params string[] args)
    {
        string sentence;
        if (key != null && items.TryGetValue(key, out sentence))
            return string.Format(sentence, args);
        return key;
    }

    public static string translate(SheetTitle sheet, string text)
    {
        return text;
    }
}
