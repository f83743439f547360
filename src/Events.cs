/*
 * Analytics events of the ads layer and of screen changes, sent through Firebase.
 */
using Firebase.Analytics;

public static class Events
{
    public static void LogOpenScreen(string screenName)
    {
        MonoService<FirebaseService>.Instance.LogOpenScreen(screenName);
    }

    /// <summary>
    /// A completed ad action.
    /// </summary>
    public static void LogAds(string control, string type, string action, string position)
    {
        LogAdsEvent("ads", control, type, action, position);
    }

    /// <summary>
    /// Every other ad action: loads, failures, limits, requests, clicks and skips.
    /// </summary>
    public static void LogAdsStats(string control, string type, string action, string position)
    {
        LogAdsEvent("ads_stats", control, type, action, position);
    }

    private static void LogAdsEvent(string name, string control, string type, string action, string position)
    {
        FirebaseAnalytics.LogEvent(name,
            new Parameter("control", control ?? string.Empty),
            new Parameter("type", type ?? string.Empty),
            new Parameter("action", action ?? string.Empty),
            new Parameter("position", position ?? string.Empty));
    }
}
