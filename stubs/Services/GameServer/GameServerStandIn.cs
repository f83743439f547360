// Stand-in for the game's own server (in process, no network): server settings with the current time, gift codes, trigger pushes and the ads config.
// The spent gift codes are kept in persistentDataPath/gameserver-spent-giftcodes.json, so a code stays spent when the app starts again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Firebase.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class GameServerStandIn
{
    private const string ServerSettingUrl = "https://api.game-server.example/sword.php";
    private const string GiftCodeUrl = "https://v2.game-backend.example/check_giftcode";
    private const string TriggerUrl = "https://v2.game-backend.example/api/swordman/trigger";
    private const string AdsConfigUrl = "https://v2.game-backend.example/api/swordman/ads";

    private static JObject settings;
    private static readonly HashSet<string> pushedTriggers = new HashSet<string>();

    static GameServerStandIn()
    {
        EngineHost.Resetting += () =>
        {
            settings = null;
            pushedTriggers.Clear();
        };
    }

    private static JObject Settings
    {
        get
        {
            if (settings == null)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "GameServer", "server-settings.json");
                settings = JObject.Parse(File.ReadAllText(file));
            }

            return settings;
        }
    }

    public static (int status, string body) Handle(string url, string method, IDictionary<string, string> form)
    {
        string address = url == null ? string.Empty : url.Split('?')[0];
        switch (address)
        {
            case ServerSettingUrl:
                return method == "GET" ? ServerSetting() : (405, "method not allowed");
            case AdsConfigUrl:
                return method == "GET" ? (200, Settings["adsConfig"].ToString(Formatting.None)) : (405, "method not allowed");
            case GiftCodeUrl:
                return method == "POST" ? CheckGiftCode(Field(form, "giftcode")) : (405, "method not allowed");
            case TriggerUrl:
                return method == "POST" ? PushTrigger(Field(form, "UserID"), Field(form, "TriggerKey")) : (405, "method not allowed");
            default:
                return (0, null);
        }
    }

    private static string Field(IDictionary<string, string> form, string name)
    {
        return form != null && form.TryGetValue(name, out string value) ? value : null;
    }

    private static (int, string) ServerSetting()
    {
        JObject setting = (JObject)Settings["serverSetting"].DeepClone();
        setting["Time"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        return (200, setting.ToString(Formatting.None));
    }

    /// <summary>A good code is spent once and answers its reward: {"result":"success","reward":{...}}.</summary>
    private static (int, string) CheckGiftCode(string giftCode)
    {
        string code = (giftCode ?? string.Empty).Trim().ToUpperInvariant();
        JToken reward = Settings["giftCodes"][code];
        if (reward == null)
        {
            return (200, "invalid");
        }

        string spentFile = Path.Combine(Application.persistentDataPath, "gameserver-spent-giftcodes.json");
        string[] spent = File.Exists(spentFile) ? JsonConvert.DeserializeObject<string[]>(File.ReadAllText(spentFile)) : new string[0];
        if (spent.Contains(code))
        {
            return (200, "used");
        }

        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(spentFile, JsonConvert.SerializeObject(spent.Append(code)));

        return (200, new JObject { ["result"] = "success", ["reward"] = reward }.ToString(Formatting.None));
    }

    /// <summary>
    /// Records the user's trigger once; the first time, the messages set for that key are added to
    /// the user's mailbox ({UserID}/message in the game's database), where the game fetches them.
    /// </summary>
    private static (int, string) PushTrigger(string userId, string triggerKey)
    {
        if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(triggerKey))
        {
            return (400, "missing UserID or TriggerKey");
        }

        if (pushedTriggers.Add(userId + "|" + triggerKey) && Settings["triggerMessages"][triggerKey] is JArray messages)
        {
            string databaseUrl = (string)Settings["databaseUrl"];
            string[] mailbox = StandInDatabase.Split(userId + "/message/Data");
            JArray inbox = StandInDatabase.Get(databaseUrl, mailbox) as JArray ?? new JArray();
            foreach (JToken message in messages)
            {
                JToken mail = message.DeepClone();
                mail["Time"] = DateTime.UtcNow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                inbox.Add(mail);
            }

            StandInDatabase.Set(databaseUrl, mailbox, inbox);
        }

        return (200, "success");
    }
}
