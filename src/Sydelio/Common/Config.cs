/*
 * The ads settings that the ads API link answers (JSON) and that Ads keeps for the day: the app
 * name (non-empty = a valid answer), the AdMob unit ids, which network plays rewarded videos
 * ("admob" or "unityads"), the Unity Ads backup id and the interstitial percents for the five
 * frequencies.
 */
using System;

public static class Config
{
    [Serializable]
    public class ApiInfo
    {
        public Info info;
        public Ads ads;
    }

    [Serializable]
    public class Info
    {
        public string name;
    }

    [Serializable]
    public class Ads
    {
        public Admob admob;
        public Control control;
        public Backup backup;
        public Show show;
    }

    [Serializable]
    public class Admob
    {
        public string banner;
        public string interstitial;
        public string video;
    }

    [Serializable]
    public class Control
    {
        public string video;
    }

    [Serializable]
    public class Backup
    {
        public string unityads;
    }

    [Serializable]
    public class Show
    {
        public int x1;
        public int x2;
        public int x3;
        public int x4;
        public int x5;
    }
}
