/*
 * The game's analytics: menu taps, rewarded ads, level results, tutorial steps, items and
 * currencies gained or spent, the play session and user properties, each sent as a Firebase
 * event.
 */
using Firebase.Analytics;

public static class Tracking
{
    public enum MenuButton
    {
        Setting,
        Mail,
        Achievement,
        DailyReward,
        DailyMission,
        Sword,
        MaterialBag,
        Pet,
        Hero,
        Shop,
        Event,
        Minimode
    }

    public enum AdsType
    {
        BonusIngame,
        OpenChestIShop,
        Revive,
        SkipCraft,
        x2RewardIngame
    }

    public enum UserProperties
    {
        user_id
    }

    public static void LogMenuButton(MenuButton button)
    {
        FirebaseAnalytics.LogEvent("menu_button", "button", button.ToString());
    }

    /// <summary>
    /// watched tells whether the player saw the ad to its end and got the reward; such a reward
    /// counts for the missions of watched videos.
    /// </summary>
    public static void LogRewardAds(AdsType type, bool watched)
    {
        if (watched)
        {
            Sydelio.Common.EventDispatcher.Dispatch(EventKey.OnWatchVideoReward, type);
        }

        FirebaseAnalytics.LogEvent("reward_ads",
            new Parameter("type", type.ToString()),
            new Parameter("watched", watched ? 1L : 0L));
    }

    /// <summary>
    /// The result of the level in play (PrefData's current zone and level) on the chosen
    /// difficulty; firstWin marks the first time that level is won.
    /// </summary>
    public static void LogProgress(EnemyMode mode, bool win, bool firstWin)
    {
        FirebaseAnalytics.LogEvent(win ? "level_win" : "level_lose",
            new Parameter("level", string.Format("{0}-{1}", PrefData.CurrentZone, PrefData.CurrentLevel)),
            new Parameter("mode", mode.ToString()),
            new Parameter("first_win", firstWin ? 1L : 0L));
    }

    public static void LogTutorial(TutorialStep step)
    {
        FirebaseAnalytics.LogEvent("tutorial", "step", step.ToString());
    }

    /// <summary>
    /// A material gained (positive amount) or spent (negative) in the given place.
    /// </summary>
    public static void LogMaterial(string id, int amount, SMScene scene)
    {
        LogItem("material", id, amount, scene);
    }

    /// <summary>
    /// Coins, gems, flags or spells gained (positive amount) or spent (negative) in the given place.
    /// </summary>
    public static void LogCurrency(string currency, int amount, SMScene scene)
    {
        LogItem("currency", currency, amount, scene);
    }

    public static void LogWeapon(string id, int level)
    {
        FirebaseAnalytics.LogEvent("weapon_level", new Parameter("id", id), new Parameter("level", level));
    }

    public static void LogCharacter(string id, int level)
    {
        FirebaseAnalytics.LogEvent("character_level", new Parameter("id", id), new Parameter("level", level));
    }

    /// <summary>
    /// Sends the total play time kept in PrefData, in whole seconds.
    /// </summary>
    public static void TrackingSession()
    {
        FirebaseAnalytics.LogEvent("session", "play_total_time", (long)PrefData.TrackingPlayTotalTime);
    }

    public static void TrackingUserProperty(UserProperties property, string value)
    {
        MonoService<FirebaseService>.Instance.SetUserProperty(property.ToString(), value);
    }

    private static void LogItem(string name, string id, int amount, SMScene scene)
    {
        FirebaseAnalytics.LogEvent(amount >= 0 ? name + "_gain" : name + "_spend",
            new Parameter("id", id),
            new Parameter("amount", amount),
            new Parameter("scene", scene.ToString()));
    }
}
