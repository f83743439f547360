/*
 * Fetches the server settings and runs the waiting callbacks when the fetch ends. It also posts
 * trigger keys to the server one at a time and remembers which were sent. UpdateServerSetting
 * gathers callbacks and restarts the fetch coroutine, which stores ServerSetting, shows its
 * message, applies its Facebook link and then runs and clears every gathered callback. PushTrigger
 * queues unsent keys that RemoteData's TriggerKey contains, and only for a signed-in user.
 * PushQueueTrigger posts the head of the queue, and each post's result feeds back into it. Sent
 * keys persist in PrefData.PushedTrigger as '|'-terminated entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Networking;

public partial class DataManager
{
    private IEnumerator ieUpdateServer;
    private List<Action> callback = new List<Action>();
    private IEnumerator iePushTrigger;
    public ServerSetting ServerSetting { get; private set; }

    public void UpdateServerSetting(params Action[] action)
    {
        if (action != null && action.Length > 0)
        {
            foreach (var a in action)
            {
                // Skips null and already gathered delegates, so one handler runs once per fetch
                // however often it is passed.
                if (a != null && !callback.Contains(a))
                {
                    callback.Add(a);
                }
            }

            // Restarting drops the request in flight, but the gathered callbacks stay and run when
            // the new fetch ends.
            if (ieUpdateServer != null)
            {
                StopCoroutine(ieUpdateServer);
            }

            ieUpdateServer = IEUpdateServerSetting();
            StartCoroutine(ieUpdateServer);
        }
    }

    private IEnumerator IEUpdateServerSetting()
    {
        using (WWW www = ConfigData.GetServerSetting())
        {
            yield return www;

            if (www.error == null)
            {
                ServerSetting = JsonUtility.FromJson<ServerSetting>(www.text);
                if (ServerSetting != null)
                {
                    ShowServerMessage();
                    if (!string.IsNullOrEmpty(ServerSetting.UrlFacebook))
                    {
                        GlobalConst.URL_FACEBOOK = ServerSetting.UrlFacebook;
                    }

                    GameCenter.Instance.DebugLog();
                }
            }
            else
            {
                Logs.LogError(www.error);
            }

            // Callbacks run whether or not the request succeeded. After an error, ServerSetting
            // keeps its earlier value, which may be null.
            foreach (var a in callback)
            {
                if (a != null)
                {
                    a();
                }
            }

            callback.Clear();
        }
    }

    public void ShowServerMessage()
    {
        if (instance == null)
        {
            return;
        }

        // With no settings yet, it starts a fetch and passes itself as the callback, so it runs
        // again once they arrive.
        if (instance.ServerSetting == null)
        {
            instance.UpdateServerSetting(ShowServerMessage);
            return;
        }

        var setting = instance.ServerSetting;
        if (!HasNewVersion(setting))
        {
            if (!string.IsNullOrEmpty(setting.Message))
            {
                Popup.Instance.ShowConfirmPopup(null, setting.Message, true, "通知");
            }
        }
    }

    private bool HasNewVersion(ServerSetting setting)
    {
        var v1 = new System.Version(setting.Version);
        var v2 = new System.Version(Utilities.GetGameVersion(true));

        return false;
    }

    [System.Serializable]
    public class TriggerQueue
    {
        public string UserID;
        public string TriggerKey;

        public TriggerQueue(string id, string key)
        {
            UserID = id;
            TriggerKey = key;
        }
    }

    private List<string> queueTriggers;
    private List<string> pushedTriggers;
    private string keyCached;

    /// <summary>
    /// Ignores empty and already known keys. Each new key is appended to the saved string with a
    /// '|' terminator, so 'a' then 'b' saves 'a|b|'.
    /// </summary>
    public void AddPushedTrigger(string key)
    {
        if (string.IsNullOrEmpty(key) || pushedTriggers.Contains(key))
        {
            return;
        }

        pushedTriggers.Add(key);
        PrefData.PushedTrigger += (key + "|");
    }

    public void PushTrigger(string key)
    {
        keyCached = key;
        if (RemoteData.Instance.TriggerKey != null && RemoteData.Instance.TriggerKey.Contains(key))
        {
            if (GameCenter.Instance == null || !GameCenter.Instance.IsAuthencated())
            {
                Debug.LogError("[PushTrigger] Push Failed. User not login.");
                return;
            }

            // On the first push, rebuilds the sent list from the saved string. The string is
            // cleared first and AddPushedTrigger writes each key back, dropping duplicates. The
            // empty piece after the final '|' is skipped.
            if (pushedTriggers == null)
            {
                pushedTriggers = new List<string>();
                if (!string.IsNullOrEmpty(PrefData.PushedTrigger))
                {
                    var arr = PrefData.PushedTrigger.Split('|');
                    PrefData.PushedTrigger = string.Empty;
                    if (arr != null && arr.Length > 0)
                    {
                        foreach (var i in arr)
                        {
                            var pushedKey = string.Empty;
                            TriggerQueue triggerQueue = null;
                            try
                            {
                                // An entry that parses as a TriggerQueue contributes its
                                // TriggerKey; any other entry is taken as the key itself.
                                triggerQueue = JsonUtility.FromJson<TriggerQueue>(i);
                            }
                            catch (System.Exception e)
                            {
                            }

                            pushedKey = triggerQueue == null ? i : triggerQueue.TriggerKey;
                            AddPushedTrigger(pushedKey);
                        }
                    }
                }
            }
            {
                // A key that was already sent or is already queued is not queued again.
                if (!pushedTriggers.Contains(key))
                {
                    if (queueTriggers != null)
                    {
                        if (!queueTriggers.Contains(key))
                        {
                            queueTriggers.Add(key);
                        }
                    }
                    else
                    {
                        queueTriggers = new List<string>();
                        queueTriggers.Add(key);
                    }
                }
            }
        }

        // Runs on every call, even when the key was rejected, so a waiting queue gets another
        // chance to send.
        PushQueueTrigger();
    }

    private void PushQueueTrigger(bool remove0 = false)
    {
        // Only one post runs at a time; a call made while iePushTrigger is set does nothing.
        if (this.queueTriggers != null && queueTriggers.Count > 0 && iePushTrigger == null)
        {
            // remove0 carries the previous post's success. The head that was sent is recorded and
            // removed, and if the queue is then empty, new messages are fetched instead of
            // posting.
            if (remove0)
            {
                AddPushedTrigger(queueTriggers[0]);
                queueTriggers.RemoveAt(0);
                if (queueTriggers.Count == 0)
                {
                    FetchNewMessage();
                    return;
                }
            }

            // When offline, the queue stays as it is until a later PushTrigger call.
            if (!Utilities.IsNetworkAvailable())
            {
                return;
            }

            var key = queueTriggers[0];
            iePushTrigger = IEPushTrigger(key, PushQueueTrigger);
            StartCoroutine(iePushTrigger);
        }
    }

    private IEnumerator IEPushTrigger(string key, Action<bool> done)
    {
        WWWForm form = new WWWForm();
        form.AddField("UserID", GameCenter.Instance.GetUserId());
        form.AddField("TriggerKey", key);

        using (UnityWebRequest www = UnityWebRequest.Post(URLDefined.Trigger, form))
        {
            yield return www.SendWebRequest();

            bool success = !www.isNetworkError && !www.isHttpError;
            if (!success)
            {
                Logs.LogError(www.error);
            }

            // Cleared before done runs, so the follow-up PushQueueTrigger can start the next post.
            iePushTrigger = null;
            done(success);
        }
    }

    public void FetchNewMessage()
    {
        Sydelio.CloudData.CloudManager.Instance.FetchNewMessage(() => EventDispatcher.Dispatch(EventKey.OnGotNewMessage, null));
    }
}
