/*
 * The game's door to Firebase analytics: it remembers the screen last reported open, so an ad
 * can report its own screen and hand the old name back when it closes, and it sets user
 * properties.
 */
using Firebase.Analytics;

public class FirebaseService : MonoService<FirebaseService>
{
    public string lastOpenScreenName;

    public void SetUserProperty(string key, string value)
    {
        FirebaseAnalytics.SetUserProperty(key, value);
    }

    public void LogOpenScreen(string screenName)
    {
        lastOpenScreenName = screenName;
        FirebaseAnalytics.SetCurrentScreen(screenName, screenName);
    }
}
