/*
 * Holds remotely tunable values (two ad percentages and a list of trigger strings) with built-in
 * defaults that stay in effect until a fetch replaces them. AddDefaultData registers the defaults
 * with RemoteConfig, and LoadAsyncData requests the current values and overwrites the fields from
 * its callbacks. The properties read the fields directly, so they report defaults until those
 * callbacks have run. The singleton is created lazily on first access, without locking.
 */
using Sydelio.Common;
using System;
using System.Collections.Generic;

public class RemoteData
{
    private static RemoteData instance;
    public static RemoteData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RemoteData();
            }
            return instance;
        }
    }

    #region Variables
    const string AdsChangeScenePercentKey = "AdsChangeScenePercentKey";
    /// <summary>
    /// Stored as long to match the GetLongAsync reads; the properties cast to int when read.
    /// </summary>
    private long AdsChangeScenePercentValue = 50;

    const string AdsFinishStoryPercentKey = "AdsFinishStoryPercentKey";
    private long AdsFinishStoryPercentValue = 40;
    const string ServerTriggerKey = "TriggerKey";
    List<string> ServerTriggerMessage = new List<string>() { "lv1.3" };
    #endregion

    public List<string> TriggerKey
    {
        get
        {
            // Returns the live list, so callers see later replacements by LoadAsyncData.
            return ServerTriggerMessage;
        }
    }
    public int AdsChangeScenePercent
    {
        get
        {
            return (int)AdsChangeScenePercentValue;
        }
    }
    public int AdsFinishStoryPercent
    {
        get
        {
            return (int)AdsFinishStoryPercentValue;
        }
    }

    #region Method
    public void AddDefaultData()
    {
        // The list travels as one '-'-separated string; the default becomes "lv1.3-", whose
        // trailing empty piece LoadAsyncData skips.
        RemoteConfig.AddDefault(ServerTriggerKey, string.Format("{0}-", ServerTriggerMessage[0]));
        RemoteConfig.AddDefault(AdsChangeScenePercentKey, AdsChangeScenePercentValue);
        RemoteConfig.AddDefault(AdsFinishStoryPercentKey, AdsFinishStoryPercentValue);
        // Called after all three AddDefault calls.
        RemoteConfig.SetDefault();
    }

    public void LoadAsyncData()
    {
        RemoteConfig.GetStringAsync(ServerTriggerKey, (string value) =>
        {
            // A null or empty value leaves the current list untouched.
            if (!string.IsNullOrEmpty(value))
            {
                // For example "a--b-" splits into "a", "", "b", "", and the loop keeps only "a"
                // and "b".
                string[] serverValues = value.Split('-');
                if (serverValues != null && serverValues.Length > 0)
                {
                    ServerTriggerMessage.Clear();
                    foreach (var message in serverValues)
                    {
                        if (!string.IsNullOrEmpty(message))
                        {
                            ServerTriggerMessage.Add(message);
                        }
                    }
                    // If every piece was empty, as with "-", the default entry is put back so the
                    // list never ends up empty.
                    if (ServerTriggerMessage.Count == 0)
                    {
                        ServerTriggerMessage.Add("lv1.3");
                    }
                }
            }
        }, null);
        // Each value is overwritten whenever its own callback runs, with no range check, so a
        // percentage outside 0 to 100 is kept as given.
        RemoteConfig.GetLongAsync(AdsChangeScenePercentKey, (long value) =>
        {
            AdsChangeScenePercentValue = value;
        }, null);
        RemoteConfig.GetLongAsync(AdsFinishStoryPercentKey, (long value) =>
        {
            AdsFinishStoryPercentValue = value;
        }, null);
    }
    #endregion
}
