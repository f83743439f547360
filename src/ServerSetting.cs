/*
 * Serializable data shape for settings sent by a server: version and force-update flags, a
 * message, store app IDs, shop pack timing, two event windows and a link. Nested classes describe
 * the shop, each pack, and event time windows, and every time is kept as a string.
 */
using System;
using UnityEngine;

[Serializable]
public class ServerSetting
{
    public string Time;
    public string Version;
    public bool ForceUpdate;

    public string Message;

    public string AppAndroidID;
    public string AppIosID;

    public ShopSetting ShopSeting;

    public EventSetting Minimode;

    public EventTimeSetting Event47;

    public string UrlFacebook;

    [Serializable]
    public class ShopSetting
    {
        public string GemSalePackOpenTime;
        public string GemSalePackEndTime;
        public string LimitedPackOpenTime;
        public string LimitedPackEndTime;
        public PackSetting[] PackTimeSetting;
    }

    [Serializable]
    public class PackSetting
    {
        public string PackID;
        public string OpenTime;
        public string EndTime;
        public int SavePercent;
    }

    [Serializable]
    public class EventSetting: EventTimeSetting
    {
        public bool Open;
    }

    [Serializable]
    public class EventTimeSetting
    {
        public string OpenTime;
        public string EndTime;
    }
}
