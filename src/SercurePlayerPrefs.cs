/*
 * The ads layer's saved values (its config, the day of the last config fetch, the remove-ads
 * flag), kept in PlayerPrefs as they are.
 */
using UnityEngine;

public static class SercurePlayerPrefs
{
    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key) != 0;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
