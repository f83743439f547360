/*
 * Remote settings with local defaults. Callers add their defaults, hand them to Firebase with
 * SetDefault, and read values through the async getters, whose callback runs on the main thread
 * with the fetched value or, when nothing was fetched, the default.
 */
using System;
using System.Collections.Generic;
using Firebase.RemoteConfig;

public class RemoteConfig : MonoService<RemoteConfig>
{
    private static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();

    public static void AddDefault(string key, object value)
    {
        defaults[key] = value;
    }

    public static void SetDefault()
    {
        FirebaseRemoteConfig.SetDefaults(defaults);
    }

    public override void Preload()
    {
        FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero).ContinueWith(task =>
        {
            FirebaseRemoteConfig.ActivateFetched();
        });
    }

    /// <summary>
    /// onFailed would run if the value could not be read; reading a fetched or default value
    /// cannot fail, so it never runs.
    /// </summary>
    public static void GetStringAsync(string key, Action<string> callback, Action onFailed = null)
    {
        callback(FirebaseRemoteConfig.GetValue(key).StringValue);
    }

    public static void GetLongAsync(string key, Action<long> callback, Action onFailed = null)
    {
        callback(FirebaseRemoteConfig.GetValue(key).LongValue);
    }
}
