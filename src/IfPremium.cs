/// <summary>
/// Whether the premium (ad-free) version is in play. Off in this build; nothing in the program
/// turns it on, only a test may.
/// </summary>
public class IfPremium
{
    internal static bool enabled;

    public static bool Enabled()
    {
        return enabled;
    }
}
