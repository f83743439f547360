/*
 * Static helpers called from anywhere in the game: clipboard access through a temporary
 * TextEditor, blocking reads of StreamingAssets files, prefab and sword-name lookups, per-weapon
 * damage and damage-text arrays that stay the same length, grade labels and colours for material
 * text, percentage rolls, several second-to-string time formats, a 2D box cast drawn as debug
 * lines, world-to-canvas position conversion, hex colour parsing and rich-text colouring, and
 * screen aspect classification. Nearly every method is static and keeps no state, so they can be
 * called in any order. The only shared value is the ShowDebugLogPanel flag, and WorldToUISpace
 * alone needs an instance of the component.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class Utilities : MonoBehaviour
{
    #region PUBLIC_VAR

    /// <summary>
    /// Static flag shared by every caller; it keeps its value across scenes until something sets it
    /// again, and nothing in this class reads it.
    /// </summary>
    public static bool ShowDebugLogPanel = false;

    public const string CURRENCY_COIN_SPRITE = "<sprite=\"text_icon\" name=\"coin\"/>";
    public const string CURRENCY_GEM_SPRITE = "<sprite=\"text_icon\" name=\"gem\"/>";
    public const string CURRENCY_COIN_GEM_SPRITE = "<sprite=\"text_icon\" name=\"coin_gem\"/>";

    #endregion

    #region CLIPBOARD

    public static void CopyToClipboard(String s)
    {
        // Filling a TextEditor's text, selecting all of it and calling Copy is how IMGUI places a
        // string on the system clipboard.
        var te = new TextEditor
        {
            text = s
        };
        te.SelectAll();
        te.Copy();
    }

    public static string FromClipboard()
    {
        var te = new TextEditor();
        te.Paste();
        return te.text;
    }

    #endregion

    #region Common Method Declare
    public static void SaveJsonDataToStreamingAssets(string jsonContent, string filename)
    {
    }

    public static void SaveUserDataToLocal(string jsonContent, string folder, string filename) 
    {
    }

    /// <summary>
    /// Returns the text of a file under the StreamingAssets folder, or null when building or
    /// reading the request throws; the exception message is passed to Log.
    /// </summary>
    public static string LoadStreamingAsset(string assetPath)
    {
        string result = null;
        try
        {
            var url = Application.streamingAssetsPath + "/" + assetPath;
            var wwwcomponent = new WWW(url);
            // Loops on the calling thread until the request reports isDone, so the method returns
            // only once the whole file has been read or the request has ended.
            while (!wwwcomponent.isDone)
            { }
            result = wwwcomponent.text;
            wwwcomponent.Dispose();
        }
        catch (Exception ex)
        {
            Log(ex.Message);
        }
        return result;
    }

    /// <summary>
    /// Unless isSeed is set, the enum's ToString name is the key into the cached Enemies
    /// collection; with isSeed the shared seed prefab is returned and the id is ignored.
    /// </summary>
    public static GameObject GetEnemyPrefab(EnemyTypeID id, bool isSeed = false)
    {
        return isSeed ? Global.Instance.PrefabCache.EnemySeed : Global.Instance.PrefabCache.GetPrefab(Global.Instance.PrefabCache.Enemies, id.ToString());
    }

    /// <summary>
    /// Same lookup keyed by a name string, so passing an EnemyTypeID's name returns the same prefab
    /// as the enum overload.
    /// </summary>
    public static GameObject GetEnemyPrefab(string SID, bool isSeed = false)
    {
        return isSeed ? Global.Instance.PrefabCache.EnemySeed :Global.Instance.PrefabCache.GetPrefab(Global.Instance.PrefabCache.Enemies, SID);
    }

    /// <summary>
    /// Only SWORD_S1_BASIC has a name here; every other skin returns an empty string, so callers
    /// must treat empty as no match.
    /// </summary>
    public static string GetSwordSkin(SwordSkin skin)
    {
        switch (skin)
        {
            case SwordSkin.SWORD_S1_BASIC:
                return "GamePlay";

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Maps a skin index that starts at 1 to its asset name; 0, negative numbers and anything above
    /// 19 return an empty string.
    /// </summary>
    public static string GetSwordSkin(int skinIndex)
    {
        switch (skinIndex)
        {
            case 1:
                return "Sword_S1_Basic";
            case 2:
                return "Sword_S2_Rusty";
            case 3:
                return "Sword_S3_Rapier";
            case 4:
                return "Sword_S4_Broad";
            case 5:
                return "Sword_S5_Assassin";
            case 6:
                return "Sword_S6_Bumerang";
            case 7:
                return "Sword_S7_Fire";
            case 8:
                return "Sword_S8_Thirsting";
            case 9:
                return "Sword_S9_Thirsting";
            case 10:
                return "Sword_S10_Ice";
            case 11:
                return "Sword_S11_Lightbane";
            case 12:
                return "Sword_S12_Draughtbane";
            case 13:
                return "Sword_S13_Storm_Breaker";
            case 14:
                return "Sword_S14_Katana";
            case 15:
                return "Sword_S15_Blinkstrike";
            case 16:
                return "Sword_S16_Dragonfang";
            case 17:
                return "Sword_S17_Gold_Reaver";
            case 18:
                return "Sword_HL1_Soul_Hunger";
            case 19:
                return "Sword_HL2_Vampire_Rapier";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Builds one damage value per hit of the weapon's attack, each from its own GetDamage call.
    /// GetCriticalArray branches on the same ids, so entry i here pairs with entry i there.
    /// </summary>
    public static float[] GetDamageArray(WeaponInfor weapon) {
        float[] damageAry = null;
        // This check runs before the id-only branches. Weapon 2 at combo state 3 or higher and the
        // default branch both give a single entry.
        if (weapon.n_Id == 2 && PlayerController.Instance.CurrentComboState >= 3)
        {
            damageAry = new float[1] { weapon.GetDamage() };
        }
        else if (weapon.n_Id == 3)
        {
            // Weapon 3 hits three times; GetDamage is called once per entry, so the entries differ
            // whenever GetDamage returns a different value on each call.
            damageAry = new float[3] { weapon.GetDamage(), weapon.GetDamage(), weapon.GetDamage() };
        }
        else if (weapon.n_Id == 19)
        {
            damageAry = new float[2] { weapon.GetDamage(), weapon.GetDamage() };
        }
        else if (weapon.n_Id == 4)
        {
            // Weapon 4 gives a single entry from GetDamageMax rather than GetDamage.
            damageAry = new float[] { weapon.GetDamageMax() };
        }
        else if (weapon.n_Id == 5)
        {
            damageAry = new float[2] { weapon.GetDamage(), weapon.GetDamage() };
        }
        else
        {
            damageAry = new float[1] { weapon.GetDamage() };
        }
        return damageAry;
    }

    /// <summary>
    /// Returns one damage text type for each entry GetDamageArray gives the same weapon, so the id
    /// checks in both methods have to change together or the arrays stop lining up.
    /// </summary>
    public static DamageTextType[] GetCriticalArray(WeaponInfor weapon)
    {
        DamageTextType[] criticalAry;
        if (weapon.n_Id == 2 && PlayerController.Instance.CurrentComboState >= 3)
        {
            // Arrays created only with a length hold the enum's default (zero) member in every
            // slot; weapon 3 alone fills its slots with Normal explicitly.
            criticalAry = new DamageTextType[1];
        }
        else if (weapon.n_Id == 3)
        {
            criticalAry = new DamageTextType[3] { DamageTextType.Normal, DamageTextType.Normal, DamageTextType.Normal };
        }
        else if (weapon.n_Id == 19)
        {
            criticalAry = new DamageTextType[2];
        }
        else if (weapon.n_Id == 4)
        {
            criticalAry = new DamageTextType[1];
        }
        else if (weapon.n_Id == 5)
        {
            criticalAry = new DamageTextType[2];
        }
        else
        {
            criticalAry = new DamageTextType[1];
        }
        return criticalAry;
    }

    /// <summary>
    /// Method to set material type label and color
    /// </summary>
    /// <param name="txtType"></param>
    /// <param name="information"></param>
    public static void SetMaterialType(TMPro.TMP_Text txtType, MaterialInfor information)
    {
        // A grade matches on MatType, on a letter in Type, or on a digit string in Type. Checks
        // run in the order A, B, S, P and the first match wins. Type is lower-cased, so "A" and
        // "a" both match. If nothing matches, the text keeps its old colour and label. Type must
        // not be null whenever MatType fails the first check, because ToLower is called on it.
        if (information.MatType == MaterialType.A || information.Type.ToLower().Equals("a") || information.Type.ToLower().Equals("2"))
        {
            // Each channel is given as a 0–255 value divided by 255 to fit Color's 0–1 range, and
            // alpha is fully opaque.
            txtType.color = new Color(39 / 255f, 87 / 255f, 239 / 255f, 255 / 255f);
            txtType.text = "A";
        }
        else if (information.MatType == MaterialType.B || information.Type.ToLower().Equals("b") || information.Type.ToLower().Equals("3"))
        {
            txtType.color = new Color(174 / 255f, 106 / 255f, 114 / 255f, 255 / 255f);
            txtType.text = "B";
        }
        else if (information.MatType == MaterialType.S || information.Type.ToLower().Equals("s") || information.Type.ToLower().Equals("1"))
        {
            txtType.color = new Color(236 / 255f, 186 / 255f, 38 / 255f, 255 / 255f);
            txtType.text = "S";
        }
        else if (information.MatType == MaterialType.P || information.Type.ToLower().Equals("p") || information.Type.ToLower().Equals("4"))
        {
            txtType.color = new Color(91 / 255f, 214 / 255f, 30 / 255f, 255 / 255f);
            txtType.text = "P";
        }
    }

    /// <summary>
    /// Method to set material type label and color
    /// </summary>
    /// <param name="txtType"></param>
    /// <param name="information"></param>
    public static void SetType(UnityEngine.UI.Text txtType, MaterialInfor information)
    {
        // Same matching order, and the same behaviour when nothing matches, as SetMaterialType,
        // but written for a legacy UI Text.
        if (information.MatType == MaterialType.A || information.Type.ToLower().Equals("a") || information.Type.ToLower().Equals("2"))
        {
            txtType.color = new Color(39 / 255f, 87 / 255f, 239 / 255f, 255 / 255f);
            txtType.text = "A";
        }
        else if (information.MatType == MaterialType.B || information.Type.ToLower().Equals("b") || information.Type.ToLower().Equals("3"))
        {
            txtType.color = new Color(174 / 255f, 106 / 255f, 114 / 255f, 255 / 255f);
            txtType.text = "B";
        }
        else if (information.MatType == MaterialType.S || information.Type.ToLower().Equals("s") || information.Type.ToLower().Equals("1"))
        {
            txtType.color = new Color(236 / 255f, 186 / 255f, 38 / 255f, 255 / 255f);
            txtType.text = "S";
        }
        else if (information.MatType == MaterialType.P || information.Type.ToLower().Equals("p") || information.Type.ToLower().Equals("4"))
        {
            txtType.color = new Color(91 / 255f, 214 / 255f, 30 / 255f, 255 / 255f);
            txtType.text = "P";
        }
    }

    /// <summary>
    /// Every Log, LogError and LogWarning overload has an empty body, so calls to them, including
    /// the one in LoadStreamingAsset, produce no output.
    /// </summary>
    public static void Log(string message)
    {
    }

    public static void Log(string message, GameObject go)
    {
    }

    public static void Log(int value)
    {
    }

    public static void Log(float value)
    {
    }

    public static void Log(DateTime value)
    {
    }

    public static void Log(Vector3 vector)
    {
    }

    public static void LogError(string message)
    {
    }

    public static void LogWarning(string message, GameObject go = null)
    {
    }

    /// <summary>
    /// Method to calculate value with percent and with origin
    /// <see cref="decimal"/>
    /// </summary>
    /// <param name="value"></param>
    /// <param name="origin">Origin value for calculation</param>
    /// <returns></returns>
    public static int GetPercent(decimal value, decimal origin)
    {
        // Both decimals are converted to float and the result is rounded up: value 1 of origin 3
        // gives 33.33…, which becomes 34, and 3 of 3 gives 100.
        return Mathf.CeilToInt(100 * (float)value / (float)origin);
    }

    /// <summary>
    /// Method to generate the Random value to get the rate of occurence
    /// </summary>
    /// <param name="rate">The percentage of value appearance</param>
    /// <returns></returns>
    public static bool GetDecision(float rate)
    {
        // rate is a percentage. It is scaled by 100 and compared with a roll in 0..10000, so rate
        // 25 passes when the roll is at most 2500, about one time in four. A rate of 100 or more
        // always passes because Range's float upper bound is inclusive.
        return UnityEngine.Random.Range(0f, 10000f) <= rate * 100;
    }

    /// <summary>
    /// Method to generate the Random value to get the rate of occurence, and return the percent value of random number
    /// </summary>
    /// <param name="rate"></param>
    /// <param name="percent"></param>
    /// <returns></returns>
    public static bool GetDecision(float rate, out float percent)
    {
        // The roll is made on the 0..10000 scale first, so the comparison matches the other
        // overload exactly.
        percent = UnityEngine.Random.Range(0f, 10000f);
        var result = percent <= rate * 100;
        // Dividing by 100 after the comparison reports the roll on the same 0..100 scale as rate:
        // a roll of 2500 reports 25, and the result for rate 25 is true.
        percent = percent / 100;
        return result;
    }

    private static readonly System.Random SharedRandom = new System.Random();

    /// <summary>
    /// Returns a uniformly random integer from fromInt to toInt inclusive, skipping any value in
    /// excludeList; excluded values outside the range have no effect.
    /// </summary>
    public static int RandomInt(int fromInt, int toInt, List<int> excludeList)
    {
        List<int> ExceptList = excludeList;

        HashSet<int> listRandomPos =
            new HashSet<int>(ExceptList);

        // The +1 makes toInt inclusive: 3 to 7 gives count 5, covering 3, 4, 5, 6 and 7.
        int count = (toInt + 1) - fromInt;
        // Except is a lazy query, so Count and ElementAt each run the filter over the range again.
        var Except =
            Enumerable.Range(fromInt, count)
                        .Where(i => !listRandomPos.Contains(i));

        // Next treats its upper bound as exclusive, so index falls in 0..Count-1, a valid position
        // in the filtered sequence.
        int index = SharedRandom.Next(0, Except.Count());
        return Except.ElementAt(index);
    }

    /// <summary>
    /// Method to check two point is closest
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns>True is closest, false is not closest</returns>
    public static bool IsClosest(Vector3 a, Vector3 b)
    {
        // Only x and y are compared, each within 0.01, so two points that differ only in z count
        // as closest.
        return Mathf.Abs(a.x - b.x) <= 0.01f && Mathf.Abs(a.y - b.y) <= 0.01f ;
    }

    /// <summary>
    /// Swap the values of two variables
    /// </summary>
    /// <param name="a">Reference a</param>
    /// <param name="b">Reference b</param>
    public static void Swap(ref int a, ref int b)
    {
        int tmp = a;
        a = b;
        b = tmp;
    }

    public static bool IsNetworkAvailable()
    {
        // Unity reports only whether a carrier or local network route exists; that is not proof
        // that a server can be reached.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static void ShowAppInStore()
    {
        // Builds a market-scheme store address from StaticParam.AppAndroidId and hands it to the
        // operating system to open.
        Application.OpenURL(string.Format("market://details?id={0}", StaticParam.AppAndroidId));
    }

    public static string GetGameVersion(bool onlyVersion = false)
    {
        return onlyVersion? Application.version :  $"version: {Application.version}";
    }

    /// <summary>
    /// Method to return format time with unit, like: 20s, 20m, 1H
    /// </summary>
    /// <param name="timeSeconds"></param>
    /// <returns></returns>
    public static string ConvertToTimeFormat(double timeSeconds)
    {
        // Convert.ToInt32 rounds to the nearest whole second and sends halves to the even number,
        // so 59.5 becomes 60 and 0.5 becomes 0.
        int time = Convert.ToInt32(timeSeconds);

        // Whole hours come out first, then the remainder splits into minutes and seconds: 3725
        // gives 1 hour with 125 left, then 2 minutes and 5 seconds, printed as "1H2m5s".
        int hours = time / 3600;
        time = time % 3600;

        int minutes = time / 60;
        time = time % 60;

        string seconds = time.ToString();
        string strMinutes = minutes.ToString();
        string strHours = hours.ToString();
        string strTime = string.Empty;
        // Zero parts are left out, so 3600 gives "1H", 60 gives "1m" and 0 gives an empty string.
        if (hours > 0)
        {
            strTime += hours + "H";
        }
        if (minutes > 0)
        {
            strTime += minutes + "m";
        }
        if (time < 10)
        {
            seconds = seconds.Insert(0, "0");
        }
        // Seconds come from time and are appended without padding, so 65 reads "1m5s".
        if (time > 0)
        {
            strTime += time + "s";
        }
        return strTime; 
    }

    /// <summary>
    /// Same split with longer, spaced units: 3725 gives "1H 2min 5sec", 120 gives "2min " with its
    /// trailing space, and 0 gives an empty string.
    /// </summary>
    public static string ConvertToTimeFormat2(double timeSeconds)
    {
        int time = Convert.ToInt32(timeSeconds);

        int hours = time / 3600;
        time = time % 3600;

        int minutes = time / 60;
        time = time % 60;


        string seconds = time.ToString();

        string strTime = string.Empty;
        if (hours > 0)
        {
            strTime += hours + "H ";
        }
        if (minutes > 0)
        {
            strTime += minutes + "min ";
        }
        if (time < 10)
        {
            seconds.Insert(0, "0");
        }
        if (time > 0)
        {
            strTime += time + "sec";
        }
        return strTime;
    }

    /// <summary>
    /// Clock-style text with a day count. Whole days of 86400 seconds come out first. Hours and
    /// minutes are padded to two digits and followed by a colon, hours only when non-zero and
    /// minutes also when hours are printed, and seconds are always printed, padded.
    /// </summary>
    public static string ConvertToTimeFormat3(double timeSeconds)
    {
        int time = Convert.ToInt32(timeSeconds);

        int days = time / 86400;
        time = time % 86400;
        int hours = time / 3600;
        time = time % 3600;

        int minutes = time / 60;
        time = time % 60;


        string strTime = string.Empty;
        // The day count runs straight into the next field: 90061 seconds is 1 day, 1 hour, 1
        // minute and 1 second, which gives "1Day(s)01:01:01".
        if (days > 0)
        {
            strTime += days + "Day(s)" ;
        }
        if (hours > 0)
        {
            string h = hours.ToString();
            if (hours < 10)
            {
                h = h.Insert(0, "0");
            }
            strTime += h + ":";
        }
        // A zero hour is left out rather than printed as 00, and a zero minute too unless hours
        // come before it, so 3605 gives "01:00:05" and 75 gives "01:15" from its minutes.
        if (minutes > 0 || hours > 0)
        {
            string m = minutes.ToString();
            if (minutes < 10)
            {
                m = m.Insert(0, "0");
            }
            strTime += m + ":";
        }

        string s = time.ToString();
        if (time < 10)
        {
            s = s.Insert(0, "0");
        }
        // Seconds are always appended, so 0 gives "00".
        strTime += s;

        return strTime;
    }

    /// <summary>
    /// Method to return format format time with unit and separator, like: 20s, 20m : 1H
    /// </summary>
    /// <param name="timeSeconds"></param>
    /// <returns></returns>
    public static string ConvertToShortTimeString(double timeSeconds)
    {
        // Non-zero hours and minutes are joined with " : ", and seconds are appended unpadded only
        // when non-zero. 3725 gives "1 : 2 : 5", and 120 gives "2 : " ending in the separator.
        int time = Convert.ToInt32(timeSeconds);

        int hours = time / 3600;
        time = time % 3600;

        int minutes = time / 60;
        time = time % 60;

        string seconds = time.ToString();
        string strMinutes = minutes.ToString();
        string strHours = hours.ToString();

        string strTime = string.Empty;
        if (hours > 0)
        {
            strTime += hours + " : ";
        }
        if (minutes > 0)
        {
            strTime += minutes + " : ";
        }

        if (time < 10)
        {
            seconds = seconds.Insert(0, "0");
        }
        if (time > 0)
        {
            strTime += time;
        }
        return strTime;
    }

    public static int GetCurrentUnixTime()
    {
        // Counts seconds since the Unix epoch in UTC; the int cast drops the fractional part.
        return (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
    }

    /// <summary>
    /// Method to get current date time by specific format provide, default is "MM/dd/yyyy HH:mm:ss"
    /// </summary>
    /// <param name="format"></param>
    /// <returns></returns>
    public static string GetCurrentDateTime(string format = "MM/dd/yyyy HH:mm:ss")
    {
        // Uses local time, unlike GetCurrentUnixTime, which counts in UTC; format follows .NET
        // custom date and time format strings.
        return DateTime.Now.ToString(format);
    }

    /// <summary>
    /// Method to get current date time
    /// </summary>
    /// <return></returns>
    public static DateTime GetCurrentDateTime()
    {
        return DateTime.Now;
    }

    public static int GetOpenNowGem(float totalSecond)
    {
        // Whole 30-second blocks plus one: 0 s and 29 s give 1, 30 s gives 2, and 61 s gives 3.
        return (int)(totalSecond / 30) + 1;
    }

    public static void ClearServerUserData()
    {
    }

    public static void RestartApplication()
    {
        // Scans the folder above the data path for the first file ending in one of these
        // extensions, starts it as a new process and quits this one. If no file matches, the
        // method returns without doing anything.
        var executableNames = new[] { "exe", "x86", "x86_64", "app" };
        string dataPath = Application.dataPath + "/..";

        var files = Directory.GetFiles(dataPath);
        foreach (var file in files)
        {
            foreach (var executableName in executableNames)
            {
                if (file.ToLower().EndsWith("." + executableName))
                {
                    Process.Start(file);
                    Application.Quit();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// NOTE: Please use as Yielder.Get instead (for performance)
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    [Obsolete("Use Yielder.Get instead")]
    public static IEnumerator WaitFor(float time)
    {
        yield return new WaitForSeconds(time);
    }
    #endregion Common Method Declare

    /// <summary>
    /// NOTE: Method to check AABB box 2D based on BoxCast
    /// </summary>
    /// <param name="origin">The point at which to start checking.</param>
    /// <param name="size">The size of the box.</param>
    /// <param name="direction">The direction into which to sweep the box.</param>
    /// <param name="distance">The max distance over which to cast the box.</param>
    /// <param name="layer_mask">A that is used to selectively ignore Colliders when casting.</param>
    /// <returns><see cref="RaycastHit2D"> about hit informations</returns>
    public static RaycastHit2D DrawBox(Vector2 origin, Vector2 size, Vector2 direction, float distance, int layer_mask)
    {
        // The cast uses zero rotation, so the axis-aligned outlines drawn below match the box that
        // was actually cast.
        float angle = 0f;
        RaycastHit2D result = Physics2D.BoxCast(origin, size, angle, direction, distance, layer_mask);
        // Half extents. p1..p4 are the corners of the box at origin, p6..p9 are the corners at the
        // end of the sweep (p5 = origin + distance * direction), and the last four lines join
        // matching corners to show the swept volume.
        float width = size.x / 2f;
        float height = size.y / 2f;
        Vector2 p1 = new Vector2(origin.x - width, origin.y + height);
        Vector2 p2 = new Vector2(origin.x + width, origin.y + height);
        Vector2 p3 = new Vector2(origin.x - width, origin.y - height);
        Vector2 p4 = new Vector2(origin.x + width, origin.y - height);
        Vector2 p5 = origin + (distance * direction);
        Vector2 p6 = new Vector2(p5.x - width, p5.y + height);
        Vector2 p7 = new Vector2(p5.x + width, p5.y + height);
        Vector2 p8 = new Vector2(p5.x - width, p5.y - height);
        Vector2 p9 = new Vector2(p5.x + width, p5.y - height);

        // Green when the cast hit a collider, blue when it did not; RaycastHit2D converts to true
        // only when something was hit. Debug.DrawLine shows in the Scene view for a single frame,
        // so the box must be cast each frame to stay visible.
        var colorDebug = result ? Color.green : Color.blue;
        Debug.DrawLine(p1, p2, colorDebug);
        Debug.DrawLine(p2, p4, colorDebug);
        Debug.DrawLine(p4, p3, colorDebug);
        Debug.DrawLine(p3, p1, colorDebug);
        Debug.DrawLine(p6, p7, colorDebug);
        Debug.DrawLine(p7, p9, colorDebug);
        Debug.DrawLine(p9, p8, colorDebug);
        Debug.DrawLine(p8, p6, colorDebug);
        Debug.DrawLine(p1, p6, colorDebug);
        Debug.DrawLine(p2, p7, colorDebug);
        Debug.DrawLine(p3, p8, colorDebug);
        Debug.DrawLine(p4, p9, colorDebug);

        return result;
    }

    /// <summary>
    /// Method to convert world to UI Canvas coordinate
    /// </summary>
    /// <param name="parentCanvas"></param>
    /// <param name="worldPos"></param>
    /// <returns></returns>
    public Vector3 WorldToUISpace(Canvas parentCanvas, Vector3 worldPos)
    {
        //Convert the world for screen point so that it can be used with ScreenPointToLocalPointInRectangle function
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        // Receives the screen point in the canvas RectTransform's local space; TransformPoint then
        // turns it back into a world position on the canvas plane, which suits a UI element's
        // transform.position.
        Vector2 movePos;

        //Convert the screenpoint to ui rectangle local point
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform, screenPos, parentCanvas.worldCamera, out movePos);
        //Convert the local point to world point
        return parentCanvas.transform.TransformPoint(movePos);
    }

    /// <summary>
    /// Method to get an object from world to UI space
    /// justCanvas = GetComponent<Canvas>();
    /// </summary>
    /// <param name="worldObject"></param>
    /// <param name="canvas"></param>
    /// <param name="cam"></param>
    /// <returns></returns>
    public static Vector3 GetCanvasSpace(GameObject worldObject, Canvas canvas, Camera cam)
    {
        // Maps the viewport's 0..1 range onto the canvas size and shifts by half, giving an offset
        // from the canvas centre. Viewport (0.5, 0.5) gives (0, 0), and (1, 1) on a 1920x1080
        // canvas gives (960, 540), which suits an anchoredPosition for an element anchored at the
        // centre.
        RectTransform CanvasRect = canvas.GetComponent<RectTransform>();
        // Assigning to a Vector2 drops the viewport depth, so the returned Vector3 always has z =
        // 0.
        Vector2 ViewportPosition = cam.WorldToViewportPoint(worldObject.transform.position);
        Vector2 WorldObject_ScreenPosition = new Vector2(
       ((ViewportPosition.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
        ((ViewportPosition.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));

        //now you can set the position of the ui element
        return WorldObject_ScreenPosition;
    }

    public static string colorToHex(Color32 color)
    {
        // Two uppercase hex digits per channel with alpha left out: (255, 128, 0) gives "FF8000".
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }

    public static Color hexToColor(string hex)
    {
        // Optional "0x" and "#" prefixes are stripped before parsing. Six digits give an opaque
        // colour; with eight, the last pair is read as alpha. Fewer than six characters make
        // Substring throw, and a character that is not a hex digit makes Parse throw.
        hex = hex.Replace("0x", "");
        hex = hex.Replace("#", "");
        byte a = 255;
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        if (hex.Length == 8)
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        // Color32 converts implicitly to Color, mapping each byte into 0..1.
        return new Color32(r, g, b, a);
    }

    //
    //  Return the normalized pivot of a sprite in [0,1]x[0,1]
    //
    public static Vector2 getPivot(Sprite sprite)
    {
        if (sprite == null)
        {
            // Not quite right... but prevents NullPointerExceptions
            return Vector2.zero;
        }
        // sprite.pivot is measured in pixels from the bottom-left corner, so dividing by the
        // texture rect size gives 0..1: a 64x32 sprite with pivot (32, 16) returns (0.5, 0.5).
        var pivot = sprite.pivot;
        // Now it's 0...1
        pivot = new Vector2(pivot.x / sprite.textureRect.size.x, pivot.y / sprite.textureRect.size.y);
        return pivot;
    }

    public static int GetNum(string s)
    {
        int result = 0;
        foreach (var character in s)
        {
            // Characters outside '0'..'9' are skipped and the digits are joined, so "a1b2c3" gives
            // 123, "-5" gives 5, and an empty string or one with no digits gives 0. Runs of more
            // than about ten digits exceed int and wrap around.
            var num = character - '0';
            if (num > 9 || num < 0)
            {
                continue;
            }

            result = result * 10 + num;
        }

        return result;
    }

    public static ScreenRatio GetRatio()
    {
        // Width is divided by height as a float, and the thresholds are checked from narrowest up.
        // 1920x1080 (1.78) gives Ratio16x9, 2160x1080 (2.0) gives Ratio18x9, 2340x1080 (2.17)
        // gives Ratio19x9, and any portrait screen (below 1) gives Ratio4x3.
        float ratio = (float)Screen.width / Screen.height;
        if (ratio <= 1.4f)
        {
            return ScreenRatio.Ratio4x3;
        }

        if (ratio <= 1.8f)
        {
            return ScreenRatio.Ratio16x9;
        }

        if (ratio <= 2f)
        {
            return ScreenRatio.Ratio18x9;
        }

        if (ratio <= 2.4f)
        {
            return ScreenRatio.Ratio19x9;
        }

        // Ratios above 2.4, wider than any listed class, fall back to Ratio16x9.
        return ScreenRatio.Ratio16x9;
    }

    public static List<int> GetNumInString(string s)
    {
        // Each run of consecutive digits becomes one int, in order: "lv12 x3" gives [12, 3]. Signs
        // are not matched, so "-4" gives 4, and a run too long for int makes int.Parse throw.
        Regex regex = new Regex(@"\d+");
        List<int> result = new List<int>();
        MatchCollection matches = regex.Matches(s);
        for (int i = 0; i < matches.Count; i++)
        {
            result.Add(int.Parse(matches[i].Value));
        }
        return result;
    }

    public static string ApplyColor(string s, Color color)
    {
        // The Color is converted to Color32 and colorToHex drops alpha, so red gives
        // "<color=#FF0000>" + s + "</color>", a rich-text tag read by both TextMesh Pro and Unity
        // UI Text.
        var cs = colorToHex(color);
        string colorString = $"<color=#{cs}>";
        return $"{colorString}{s}{"</color>"}";
    }

}
