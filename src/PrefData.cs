/*
 * The player's saved data, kept in PlayerPrefs, each value under its own name as key (per-zone values
 * add the zone number). The families that the cloud copy carries as one text are kept as one text.
 * The Update methods change a currency, log it and tell its listeners; OnCoinChange, OnGemChange and
 * OnFlagChange carry the change, the spell keys the new amount.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Sydelio.CloudData;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// Setters write to PlayerPrefs at once. Only ResetAllData, SaveLocalToCloud, SyncCloudToLocal and
/// the Update methods given saveNow call PlayerPrefs.Save; other changes reach disk on a later Save
/// or on Unity's own save at quit. Every getter returns a fixed default when its key is missing, so
/// a fresh or reset install starts at zone 1, level 1, character 1 and sword 1, with most else
/// zero, false or empty.
/// </summary>
public static class PrefData
{
    #region Currency

    public static int CurrentCoin
    {
        get { return PlayerPrefs.GetInt("CurrentCoin", 0); }
        set { PlayerPrefs.SetInt("CurrentCoin", value); }
    }

    public static int CurrentGem
    {
        get { return PlayerPrefs.GetInt("CurrentGem", 0); }
        set { PlayerPrefs.SetInt("CurrentGem", value); }
    }

    public static int CurrentFlag
    {
        get { return PlayerPrefs.GetInt("CurrentFlag", 0); }
        set { PlayerPrefs.SetInt("CurrentFlag", value); }
    }

    public static int CurrentSpellsSword
    {
        get { return PlayerPrefs.GetInt("CurrentSpellsSword", 0); }
        set { PlayerPrefs.SetInt("CurrentSpellsSword", value); }
    }

    public static int CurrentSpellsHero
    {
        get { return PlayerPrefs.GetInt("CurrentSpellsHero", 0); }
        set { PlayerPrefs.SetInt("CurrentSpellsHero", value); }
    }

    public static int CurrentSpellsPet
    {
        get { return PlayerPrefs.GetInt("CurrentSpellsPet", 0); }
        set { PlayerPrefs.SetInt("CurrentSpellsPet", value); }
    }

    /// <summary>
    /// The += reads the stored value and writes the sum back, so a negative amount spends. No bound
    /// is applied here: 10 coins with an amount of -15 stores -5. The log and the event both get
    /// the signed amount, not the new balance.
    /// </summary>
    public static void UpdateCoin(int amount, SMScene scene = SMScene.None)
    {
        CurrentCoin += amount;
        Tracking.LogCurrency("coin", amount, scene);
        EventDispatcher.Dispatch(EventKey.OnCoinChange, amount);
    }

    /// <summary>
    /// This follows the same steps as UpdateCoin, with an optional PlayerPrefs.Save between the
    /// write and the log, so with saveNow the new total is on disk before any listener reacts.
    /// </summary>
    public static void UpdateGem(int amount, SMScene scene = SMScene.None, bool saveNow = false)
    {
        CurrentGem += amount;
        SaveIf(saveNow);
        Tracking.LogCurrency("gem", amount, scene);
        EventDispatcher.Dispatch(EventKey.OnGemChange, amount);
    }

    /// <summary>
    /// There is no saveNow here, so a flag change persists only with a later Save.
    /// </summary>
    public static void UpdateFlag(int amount, SMScene scene = SMScene.None)
    {
        CurrentFlag += amount;
        Tracking.LogCurrency("flag", amount, scene);
        EventDispatcher.Dispatch(EventKey.OnFlagChange, amount);
    }

    /// <summary>
    /// The event value is read back after the add. With 5 held and an amount of 3, the dispatch
    /// carries 8 while the log still gets 3.
    /// </summary>
    public static void UpdateSpellsSword(int amount, SMScene scene = SMScene.None, bool saveNow = false)
    {
        CurrentSpellsSword += amount;
        SaveIf(saveNow);
        Tracking.LogCurrency("spells_sword", amount, scene);
        EventDispatcher.Dispatch(EventKey.OnSpellsSwordChange, CurrentSpellsSword);
    }

    /// <summary>
    /// This uses the same order as UpdateSpellsSword: write, optional save, log, then dispatch of
    /// the new total.
    /// </summary>
    public static void UpdateSpellsHero(int amount, SMScene scene = SMScene.None, bool saveNow = false)
    {
        CurrentSpellsHero += amount;
        SaveIf(saveNow);
        Tracking.LogCurrency("spells_hero", amount, scene);
        EventDispatcher.Dispatch(EventKey.OnSpellsHeroChange, CurrentSpellsHero);
    }

    /// <summary>
    /// Pet spells follow that same write, save, log and dispatch order.
    /// </summary>
    public static void UpdateSpellsPet(int amount, SMScene scene = SMScene.None, bool saveNow = false)
    {
        CurrentSpellsPet += amount;
        SaveIf(saveNow);
        Tracking.LogCurrency("spells_pet", amount, scene);
        EventDispatcher.Dispatch(EventKey.OnSpellsPetChange, CurrentSpellsPet);
    }

    #endregion

    #region Progress and equipment

    /// <summary>
    /// Current and unlocked zone and level default to 1, not 0, and all four travel in the cloud
    /// copy.
    /// </summary>
    public static int CurrentZone
    {
        get { return PlayerPrefs.GetInt("CurrentZone", 1); }
        set { PlayerPrefs.SetInt("CurrentZone", value); }
    }

    public static int CurrentLevel
    {
        get { return PlayerPrefs.GetInt("CurrentLevel", 1); }
        set { PlayerPrefs.SetInt("CurrentLevel", value); }
    }

    public static int UnlockedZone
    {
        get { return PlayerPrefs.GetInt("UnlockedZone", 1); }
        set { PlayerPrefs.SetInt("UnlockedZone", value); }
    }

    public static int UnlockedLevel
    {
        get { return PlayerPrefs.GetInt("UnlockedLevel", 1); }
        set { PlayerPrefs.SetInt("UnlockedLevel", value); }
    }

    public static int CurrentCharacter
    {
        get { return PlayerPrefs.GetInt("CurrentCharacter", 1); }
        set { PlayerPrefs.SetInt("CurrentCharacter", value); }
    }

    /// <summary>
    /// Sword 1 starts as sword 1; sword 2 starts unset (0) and DataManager then gives sword 6.
    /// </summary>
    public static int CurrentSword1
    {
        get { return PlayerPrefs.GetInt("CurrentSword1", 1); }
        set { PlayerPrefs.SetInt("CurrentSword1", value); }
    }

    public static int CurrentSword2
    {
        get { return PlayerPrefs.GetInt("CurrentSword2", 0); }
        set { PlayerPrefs.SetInt("CurrentSword2", value); }
    }

    /// <summary>
    /// 0 while no pet is equipped.
    /// </summary>
    public static int CurrentPetID
    {
        get { return PlayerPrefs.GetInt("CurrentPetID", 0); }
        set { PlayerPrefs.SetInt("CurrentPetID", value); }
    }

    public static int HpExtraPet
    {
        get { return PlayerPrefs.GetInt("HpExtraPet", 0); }
        set { PlayerPrefs.SetInt("HpExtraPet", value); }
    }

    public static int DmgExtraPet
    {
        get { return PlayerPrefs.GetInt("DmgExtraPet", 0); }
        set { PlayerPrefs.SetInt("DmgExtraPet", value); }
    }

    public static int DmgCritExtraPet
    {
        get { return PlayerPrefs.GetInt("DmgCritExtraPet", 0); }
        set { PlayerPrefs.SetInt("DmgCritExtraPet", value); }
    }

    public static int CritPercentExtraPet
    {
        get { return PlayerPrefs.GetInt("CritPercentExtraPet", 0); }
        set { PlayerPrefs.SetInt("CritPercentExtraPet", value); }
    }

    public static int PlayerMaxHPTimes
    {
        get { return PlayerPrefs.GetInt("PlayerMaxHPTimes", 0); }
        set { PlayerPrefs.SetInt("PlayerMaxHPTimes", value); }
    }

    public static bool PlayedTutorial
    {
        get { return GetBool("PlayedTutorial"); }
        set { SetBool("PlayedTutorial", value); }
    }

    public static bool ImmortalMode
    {
        get { return GetBool("ImmortalMode"); }
        set { SetBool("ImmortalMode", value); }
    }

    /// <summary>
    /// This is a plain cast with no range check, so a number that matches no ZoneName member still
    /// comes back, as an unnamed value.
    /// </summary>
    public static ZoneName GetZoneName(int zone)
    {
        return (ZoneName)zone;
    }

    /// <summary>
    /// The result stays true until TriggerFirstWin marks the pair. Zone 2, level 5 uses the key
    /// "FirstWin2_5", which GetBool reads as false while it is missing. These flags are not part of
    /// the cloud copy.
    /// </summary>
    public static bool TrackingFirstWin(int zone, int level)
    {
        return !GetBool(string.Format("FirstWin{0}_{1}", zone, level));
    }

    public static void TriggerFirstWin(int zone, int level)
    {
        SetBool(string.Format("FirstWin{0}_{1}", zone, level), true);
    }

    #endregion

    #region Counters

    /// <summary>
    /// The counters from here through TrackingPlayTotalTime stay on the device; neither cloud
    /// method reads or writes them.
    /// </summary>
    public static int OpenTimes
    {
        get { return PlayerPrefs.GetInt("OpenTimes", 0); }
        set { PlayerPrefs.SetInt("OpenTimes", value); }
    }

    public static int UseIAPTimes
    {
        get { return PlayerPrefs.GetInt("UseIAPTimes", 0); }
        set { PlayerPrefs.SetInt("UseIAPTimes", value); }
    }

    public static int UseCoinShopPref
    {
        get { return PlayerPrefs.GetInt("UseCoinShopPref", 0); }
        set { PlayerPrefs.SetInt("UseCoinShopPref", value); }
    }

    public static int UseGemShopPref
    {
        get { return PlayerPrefs.GetInt("UseGemShopPref", 0); }
        set { PlayerPrefs.SetInt("UseGemShopPref", value); }
    }

    public static int MiniModePlayedTimes
    {
        get { return PlayerPrefs.GetInt("MiniModePlayedTimes", 0); }
        set { PlayerPrefs.SetInt("MiniModePlayedTimes", value); }
    }

    public static int MiniModeClearTimes
    {
        get { return PlayerPrefs.GetInt("MiniModeClearTimes", 0); }
        set { PlayerPrefs.SetInt("MiniModeClearTimes", value); }
    }

    public static int StoryClearTimes
    {
        get { return PlayerPrefs.GetInt("StoryClearTimes", 0); }
        set { PlayerPrefs.SetInt("StoryClearTimes", value); }
    }

    public static int StoryNoCollectClearTimes
    {
        get { return PlayerPrefs.GetInt("StoryNoCollectClearTimes", 0); }
        set { PlayerPrefs.SetInt("StoryNoCollectClearTimes", value); }
    }

    public static int StoryNoTakingDamageClearTimes
    {
        get { return PlayerPrefs.GetInt("StoryNoTakingDamageClearTimes", 0); }
        set { PlayerPrefs.SetInt("StoryNoTakingDamageClearTimes", value); }
    }

    public static int StoryNoKillingClearTimes
    {
        get { return PlayerPrefs.GetInt("StoryNoKillingClearTimes", 0); }
        set { PlayerPrefs.SetInt("StoryNoKillingClearTimes", value); }
    }

    /// <summary>
    /// Seconds of play, summed by Global.TrackingSession.
    /// </summary>
    public static float TrackingPlayTotalTime
    {
        get { return PlayerPrefs.GetFloat("TrackingPlayTotalTime", 0f); }
        set { PlayerPrefs.SetFloat("TrackingPlayTotalTime", value); }
    }

    #endregion

    #region Rate popup

    /// <summary>
    /// Of the rate popup values, only RatePopupDone goes into the cloud copy; the others stay
    /// local.
    /// </summary>
    public static bool RatePopupDone
    {
        get { return GetBool("RatePopupDone"); }
        set { SetBool("RatePopupDone", value); }
    }

    public static bool CanShowRatePopup
    {
        get { return GetBool("CanShowRatePopup"); }
        set { SetBool("CanShowRatePopup", value); }
    }

    public static int ShowRatePopupTimes
    {
        get { return PlayerPrefs.GetInt("ShowRatePopupTimes", 0); }
        set { PlayerPrefs.SetInt("ShowRatePopupTimes", value); }
    }

    public static int ShowRatePopupBonusTimes
    {
        get { return PlayerPrefs.GetInt("ShowRatePopupBonusTimes", 0); }
        set { PlayerPrefs.SetInt("ShowRatePopupBonusTimes", value); }
    }

    /// <summary>
    /// Unix time of the last rate prompt.
    /// </summary>
    public static int LastShowRate
    {
        get { return PlayerPrefs.GetInt("LastShowRate", 0); }
        set { PlayerPrefs.SetInt("LastShowRate", value); }
    }

    public static int LastShowRateCurrentLevel
    {
        get { return PlayerPrefs.GetInt("LastShowRateCurrentLevel", 0); }
        set { PlayerPrefs.SetInt("LastShowRateCurrentLevel", value); }
    }

    public static int LastStarsRate
    {
        get { return PlayerPrefs.GetInt("LastStarsRate", 0); }
        set { PlayerPrefs.SetInt("LastStarsRate", value); }
    }

    #endregion

    #region Shop, ads and daily values

    public static bool NoAds
    {
        get { return GetBool("NoAds"); }
        set { SetBool("NoAds", value); }
    }

    /// <summary>
    /// Unix time when the free chest was last opened.
    /// </summary>
    public static int FreeChestTime
    {
        get { return PlayerPrefs.GetInt("FreeChestTime", 0); }
        set { PlayerPrefs.SetInt("FreeChestTime", value); }
    }

    public static bool HasFreeChestTimer
    {
        get { return GetBool("HasFreeChestTimer"); }
        set { SetBool("HasFreeChestTimer", value); }
    }

    /// <summary>
    /// InList splits the stored '-'-ended text, so "p2-p1-" gives p2, p1 and an empty tail. It
    /// matches whole entries only, so "p" does not match "p1".
    /// </summary>
    public static bool IsOwnedPack(string packId)
    {
        return InList("OwnedPack", packId, '-');
    }

    /// <summary>
    /// SetInList removes the id and adds it again at the end, so a pack set twice is listed once.
    /// </summary>
    public static void SetOwnedPack(string packId)
    {
        SetInList("OwnedPack", packId, '-', true);
    }

    /// <summary>
    /// The days of daily reward claimed in the current round of 28.
    /// </summary>
    public static int DailyRewardChecked
    {
        get { return PlayerPrefs.GetInt("DailyRewardChecked", 0); }
        set { PlayerPrefs.SetInt("DailyRewardChecked", value); }
    }

    /// <summary>
    /// DateTime.MinValue until the first claim.
    /// </summary>
    public static DateTime DailyRewardCheckinDate
    {
        // The setter stores the "o" round-trip form, and parsing with RoundtripKind keeps the
        // value's Kind when it is read back. The cloud copy carries this raw text, so an empty
        // text stays empty and still reads as MinValue.
        get
        {
            var text = PlayerPrefs.GetString("DailyRewardCheckinDate", string.Empty);
            return string.IsNullOrEmpty(text)
                ? DateTime.MinValue
                : DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
        set { PlayerPrefs.SetString("DailyRewardCheckinDate", value.ToString("o", CultureInfo.InvariantCulture)); }
    }

    /// <summary>
    /// The server time text of the last opening; empty before the first.
    /// </summary>
    public static string LastOpenTime
    {
        get { return PlayerPrefs.GetString("LastOpenTime", string.Empty); }
        set { PlayerPrefs.SetString("LastOpenTime", value); }
    }

    /// <summary>
    /// Keys of the server trigger messages already pushed, each ended by '|'.
    /// </summary>
    public static string PushedTrigger
    {
        get { return PlayerPrefs.GetString("PushedTrigger", string.Empty); }
        set { PlayerPrefs.SetString("PushedTrigger", value); }
    }

    /// <summary>
    /// Unlike MailBox, UnreadMail is not carried in the cloud copy.
    /// </summary>
    public static string UnreadMail
    {
        get { return PlayerPrefs.GetString("UnreadMail", string.Empty); }
        set { PlayerPrefs.SetString("UnreadMail", value); }
    }

    public static string MailBox
    {
        get { return PlayerPrefs.GetString("MailBox", string.Empty); }
        set { PlayerPrefs.SetString("MailBox", value); }
    }

    public static string MissionToday
    {
        get { return PlayerPrefs.GetString("MissionToday", string.Empty); }
        set { PlayerPrefs.SetString("MissionToday", value); }
    }

    #endregion

    #region Owned data (JSON)

    /// <summary>
    /// HasKey is true as soon as the key exists, even when it holds an empty text. SyncCloudToLocal
    /// writes such an empty text when the copy has no CData, and the weapon and pet checks below
    /// behave the same way.
    /// </summary>
    public static bool HasCharacterData
    {
        get { return PlayerPrefs.HasKey("OwnedCharacterData"); }
    }

    public static string OwnedCharacterData
    {
        get { return PlayerPrefs.GetString("OwnedCharacterData", string.Empty); }
        set { PlayerPrefs.SetString("OwnedCharacterData", value); }
    }

    /// <summary>
    /// Set once OwnedCharacterData holds the current format rather than the older character list.
    /// </summary>
    public static bool CDataConverted
    {
        get { return GetBool("CDataConverted"); }
        set { SetBool("CDataConverted", value); }
    }

    public static bool HasWeaponData
    {
        get { return PlayerPrefs.HasKey("OwnedWeaponData"); }
    }

    public static string OwnedWeaponData
    {
        get { return PlayerPrefs.GetString("OwnedWeaponData", string.Empty); }
        set { PlayerPrefs.SetString("OwnedWeaponData", value); }
    }

    public static bool HasPetData
    {
        get { return PlayerPrefs.HasKey("OwnedPetData"); }
    }

    public static string OwnedPetData
    {
        get { return PlayerPrefs.GetString("OwnedPetData", string.Empty); }
        set { PlayerPrefs.SetString("OwnedPetData", value); }
    }

    public static string OwnedMaterials
    {
        get { return PlayerPrefs.GetString("OwnedMaterials", string.Empty); }
        set { PlayerPrefs.SetString("OwnedMaterials", value); }
    }

    public static string OwnedPassiveWea
    {
        get { return PlayerPrefs.GetString("OwnedPassiveWea", string.Empty); }
        set { PlayerPrefs.SetString("OwnedPassiveWea", value); }
    }

    public static string OwnedPassiveChar
    {
        get { return PlayerPrefs.GetString("OwnedPassiveChar", string.Empty); }
        set { PlayerPrefs.SetString("OwnedPassiveChar", value); }
    }

    #endregion

    #region Event 4-7

    /// <summary>
    /// Every Event 4-7 value travels in the cloud copy, with the texts sent as stored.
    /// </summary>
    public static int LoginDays47
    {
        get { return PlayerPrefs.GetInt("LoginDays47", 0); }
        set { PlayerPrefs.SetInt("LoginDays47", value); }
    }

    /// <summary>
    /// Minutes played during the event.
    /// </summary>
    public static int PlayedTime47
    {
        get { return PlayerPrefs.GetInt("PlayedTime47", 0); }
        set { PlayerPrefs.SetInt("PlayedTime47", value); }
    }

    public static string Brief47
    {
        get { return PlayerPrefs.GetString("Brief47", string.Empty); }
        set { PlayerPrefs.SetString("Brief47", value); }
    }

    public static string Login47
    {
        get { return PlayerPrefs.GetString("Login47", string.Empty); }
        set { PlayerPrefs.SetString("Login47", value); }
    }

    public static string Playtime47
    {
        get { return PlayerPrefs.GetString("Playtime47", string.Empty); }
        set { PlayerPrefs.SetString("Playtime47", value); }
    }

    public static string Marathon47
    {
        get { return PlayerPrefs.GetString("Marathon47", string.Empty); }
        set { PlayerPrefs.SetString("Marathon47", value); }
    }

    public static string Shop47
    {
        get { return PlayerPrefs.GetString("Shop47", string.Empty); }
        set { PlayerPrefs.SetString("Shop47", value); }
    }

    #endregion

    #region Keyed values

    /// <summary>
    /// An achievement counter by its key; 0 before the first count.
    /// </summary>
    public static int GetInt(string key, int defaultValue)
    {
        // Achievements is one text of "key:value" entries, each ended by '|', such as
        // "win:1|kill:4|". The split leaves an empty tail, which the colon test then skips.
        foreach (var entry in PlayerPrefs.GetString("Achievements", string.Empty).Split('|'))
        {
            // LastIndexOf lets a key hold ':' itself, and colon > 0 skips any entry whose key part
            // is empty. For example, "win:1" gives the key "win" and the value 1.
            var colon = entry.LastIndexOf(':');
            if (colon > 0 && entry.Substring(0, colon) == key)
            {
                // Parsing with the invariant culture matches the invariant text that SetInt
                // writes.
                return int.Parse(entry.Substring(colon + 1), CultureInfo.InvariantCulture);
            }
        }

        // When no entry matches, the caller's defaultValue comes back.
        return defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        // Empty entries are dropped so that the trailing '|' adds no blank entry.
        var entries = new List<string>(PlayerPrefs.GetString("Achievements", string.Empty)
            .Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
        // Any earlier entry for the key is removed before the new one is added at the end, so each
        // key appears once. Setting kill to 4 in "kill:3|win:1|" gives "win:1|kill:4|".
        entries.RemoveAll(entry => entry.StartsWith(key + ":", StringComparison.Ordinal));
        entries.Add(key + ":" + value.ToString(CultureInfo.InvariantCulture));
        // The trailing '|' keeps every entry '|'-ended, as GetInt reads them.
        PlayerPrefs.SetString("Achievements", string.Join("|", entries) + "|");
    }

    public static bool IsPassedAchievement(string key, int stateId)
    {
        // A passed state is stored as "key_stateId" in a '|'-ended list, so key "kill" with state
        // 2 is held as "kill_2|".
        return InList("PassedAchievements", key + "_" + stateId, '|');
    }

    public static void SetPassedAchievement(string key, int stateId, bool passed)
    {
        SetInList("PassedAchievements", key + "_" + stateId, '|', passed);
    }

    public static bool IsMageStatueUsed(string statueId)
    {
        return InList("MageStatueUsed", statueId, '|');
    }

    public static void SetMageStatueUsed(string statueId, bool used)
    {
        // Passing used as true moves the id to the end of the list; passing false removes it.
        SetInList("MageStatueUsed", statueId, '|', used);
    }

    /// <summary>
    /// A story zone's level missions as JSON (SMMissionData), by zone number from 1.
    /// </summary>
    public static bool HasMapMission(int zone)
    {
        return PlayerPrefs.HasKey("MapMission" + zone);
    }

    public static string GetMapMission(int zone)
    {
        return PlayerPrefs.GetString("MapMission" + zone, string.Empty);
    }

    public static void SetMapMission(int zone, string missionData)
    {
        PlayerPrefs.SetString("MapMission" + zone, missionData);
    }

    public static void ClearMapMission(int zone)
    {
        // Deleting a zone's key also stops SaveLocalToCloud's zone scan at that zone, so later
        // zones are left out of the cloud copy.
        PlayerPrefs.DeleteKey("MapMission" + zone);
    }

    /// <summary>
    /// A weapon being crafted: the unix time its crafting counts from (moved back when the wait
    /// is cut) and how many times the wait was cut.
    /// </summary>
    public static bool HasWeaponCrafting(int weaponId)
    {
        // Each of these methods loads the whole "WeaponCrafting" JSON list afresh. The setters
        // change or add one entry and then write the whole list back.
        return FindWeaponCrafting(LoadWeaponCrafting(), weaponId) != null;
    }

    public static int GetWeaponCrafting(int weaponId)
    {
        var crafting = FindWeaponCrafting(LoadWeaponCrafting(), weaponId);
        // A result of 0 means either no entry or a stored time of 0; HasWeaponCrafting tells the
        // two apart.
        return crafting == null ? 0 : crafting.CurrentTime;
    }

    public static void SetWeaponCrafting(int weaponId, int unixTime)
    {
        var list = LoadWeaponCrafting();
        // Setting the time for a weapon that has no entry adds a new entry with that ID.
        GetOrAddWeaponCrafting(list, weaponId).CurrentTime = unixTime;
        PlayerPrefs.SetString("WeaponCrafting", JsonUtility.ToJson(list));
    }

    public static int GetWeaponCraftingReduceTimes(int weaponId)
    {
        var crafting = FindWeaponCrafting(LoadWeaponCrafting(), weaponId);
        return crafting == null ? 0 : crafting.ReduceTime;
    }

    public static void SetWeaponCraftingReduceTimes(int weaponId, int times)
    {
        var list = LoadWeaponCrafting();
        // Like SetWeaponCrafting, this adds an entry when none exists for the weapon.
        GetOrAddWeaponCrafting(list, weaponId).ReduceTime = times;
        PlayerPrefs.SetString("WeaponCrafting", JsonUtility.ToJson(list));
    }

    public static void DeleteWeaponCrafting(int weaponId)
    {
        var list = LoadWeaponCrafting();
        // RemoveAll drops every entry with that ID, and the list is rewritten even when nothing
        // matched.
        list.Datas.RemoveAll(crafting => crafting.ID == weaponId);
        PlayerPrefs.SetString("WeaponCrafting", JsonUtility.ToJson(list));
    }

    /// <summary>
    /// The amount a mini mode target reached in the season now running (none running: season 0),
    /// so each season starts from zero. key is a SeasonKey name such as "TARGET1_AMOUNT".
    /// </summary>
    public static int GetCurrentSeasonAmount(string key)
    {
        return PlayerPrefs.GetInt(SeasonAmountKey(key), 0);
    }

    public static void AddCurrentSeasonAmount(string key, int amount)
    {
        // The read and the write use the same season key. In season 3, with 5 stored and an amount
        // of 2, the value 7 is stored under "Season3_TARGET1_AMOUNT".
        PlayerPrefs.SetInt(SeasonAmountKey(key), GetCurrentSeasonAmount(key) + amount);
    }

    public static void AddCurrentSeasonAmount(SeasonKey key, int amount)
    {
        // The enum member's name becomes the key text, so a SeasonKey member and its name as a
        // string share one stored value.
        AddCurrentSeasonAmount(key.ToString(), amount);
    }

    #endregion

    #region Special zone tickets

    public static int GetTotalSpecialTicket(ZoneName zone)
    {
        // Free and bought tickets sit under separate keys per zone number, and the total is their
        // sum: 2 free plus 1 bought gives 3.
        return PlayerPrefs.GetInt("SpecialGiveTicket" + (int)zone, 0) + GetSpecialPurchasedTicket(zone);
    }

    /// <summary>
    /// Today's free tickets; the first opening of a day sets them anew.
    /// </summary>
    public static void SetSpecialGiveTicket(ZoneName zone, int tickets)
    {
        PlayerPrefs.SetInt("SpecialGiveTicket" + (int)zone, tickets);
    }

    public static int GetSpecialPurchasedTicket(ZoneName zone)
    {
        return PlayerPrefs.GetInt("SpecialPurchasedTicket" + (int)zone, 0);
    }

    public static void SetSpecialPurchasedTicket(ZoneName zone, int tickets)
    {
        PlayerPrefs.SetInt("SpecialPurchasedTicket" + (int)zone, tickets);
    }

    public static int GetSpecialPurchasedTimesToday(ZoneName zone)
    {
        return PlayerPrefs.GetInt("SpecialPurchasedTimesToday" + (int)zone, 0);
    }

    public static void SetSpecialPurchasedTimesToday(ZoneName zone, int times)
    {
        PlayerPrefs.SetInt("SpecialPurchasedTimesToday" + (int)zone, times);
    }

    public static void MinusPlaySpecialTimes(ZoneName zone)
    {
        // Free tickets are spent first, then bought ones, and nothing changes when both are zero.
        // Starting with 1 free and 2 bought, the first call leaves 0 and 2, and the second leaves
        // 0 and 1.
        var given = PlayerPrefs.GetInt("SpecialGiveTicket" + (int)zone, 0);
        if (given > 0)
        {
            SetSpecialGiveTicket(zone, given - 1);
        }
        else if (GetSpecialPurchasedTicket(zone) > 0)
        {
            SetSpecialPurchasedTicket(zone, GetSpecialPurchasedTicket(zone) - 1);
        }
    }

    #endregion

    #region Data version, reset and cloud

    public static bool HasDataVersion
    {
        get { return PlayerPrefs.HasKey("DataVersion"); }
    }

    /// <summary>
    /// Rises by one with each copy saved to the cloud; a cloud copy with a higher version is newer
    /// than the local data.
    /// </summary>
    public static int DataVersion
    {
        get { return PlayerPrefs.GetInt("DataVersion", 0); }
        set { PlayerPrefs.SetInt("DataVersion", value); }
    }

    public static void ResetAllData()
    {
        // DeleteAll removes every PlayerPrefs key of the app, not only the ones named here. The
        // Save makes the deletion stick at once, and afterwards every getter returns its default,
        // with DataVersion back at 0.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public static UserData SaveLocalToCloud()
    {
        // The version rises before the copy is built, so the local data and the copy share it:
        // version 4 becomes 5 in both. The Save at the end persists that rise.
        DataVersion = DataVersion + 1;
        // Enum.GetValues returns the ZoneName members sorted by value, and all three ticket arrays
        // follow that order. SyncCloudToLocal reads them back by the same index.
        var zones = (ZoneName[])Enum.GetValues(typeof(ZoneName));
        var missions = new List<string>();
        // Missions are gathered from zone 1 upward and stop at the first zone with no key, so keys
        // for zones 1, 2 and 4 send only zones 1 and 2.
        for (var zone = 1; HasMapMission(zone); zone++)
        {
            missions.Add(GetMapMission(zone));
        }

        // Time is UTC in the round-trip "o" form. OwnedPack, MageStatueUsed, both achievement
        // lists and the check-in date are sent as raw stored text with no parsing, so an empty
        // value stays empty.
        var data = new UserData
        {
            Time = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture),
            DVerion = DataVersion,
            AppVersion = Application.version,
            Platf = Application.platform.ToString(),
            LastOpenTime = LastOpenTime,
            Coin = CurrentCoin,
            Gem = CurrentGem,
            WSpell = CurrentSpellsSword,
            CSpell = CurrentSpellsHero,
            PSpell = CurrentSpellsPet,
            CurrentWeapon1 = CurrentSword1,
            CurrentWeapon2 = CurrentSword2,
            CurrentCharacter = CurrentCharacter,
            CurrentPet = CurrentPetID,
            UnlockedZone = UnlockedZone,
            UnlockedLevel = UnlockedLevel,
            CurrentZone = CurrentZone,
            CurrentLevel = CurrentLevel,
            SpecialGiveTicket = Array.ConvertAll(zones, zone => PlayerPrefs.GetInt("SpecialGiveTicket" + (int)zone, 0)),
            SpecialPurcharseTicket = Array.ConvertAll(zones, GetSpecialPurchasedTicket),
            SpecialPurcharsedTimesToday = Array.ConvertAll(zones, GetSpecialPurchasedTimesToday),
            WeaponCrafting = LoadWeaponCrafting().Datas,
            PlayedTut = PlayedTutorial,
            NoAds = NoAds,
            RatePopupDone = RatePopupDone,
            OwnedPack = PlayerPrefs.GetString("OwnedPack", string.Empty),
            MailBoxCache = MailBox,
            PushedTriggers = PushedTrigger,
            CData = OwnedCharacterData,
            MData = OwnedMaterials,
            WData = OwnedWeaponData,
            PData = OwnedPetData,
            CPs = OwnedPassiveChar,
            WPs = OwnedPassiveWea,
            MissionData = missions.ToArray(),
            MageStatueUsed = PlayerPrefs.GetString("MageStatueUsed", string.Empty),
            Achievements = PlayerPrefs.GetString("Achievements", string.Empty),
            PassedAchievements = PlayerPrefs.GetString("PassedAchievements", string.Empty),
            CDataConverted = CDataConverted,
            DailyRewardChecked = DailyRewardChecked,
            DailyRewardCheckinDate = PlayerPrefs.GetString("DailyRewardCheckinDate", string.Empty),
            MissionTodayData = MissionToday,
            Brief47Data = Brief47,
            Mara47Data = Marathon47,
            Login47Data = Login47,
            Shop47Data = Shop47,
            Playtime47Data = Playtime47,
            PlayedTime47 = PlayedTime47,
            LoginDays47 = LoginDays47
        };
        PlayerPrefs.Save();
        return data;
    }

    /// <summary>
    /// Replaces the local data with a cloud copy and takes over its data version. Texts the copy
    /// lacks become empty; lists it lacks leave the local ones.
    /// </summary>
    public static void SyncCloudToLocal(UserData data)
    {
        // The ints and bools are copied as they are. Keys outside the copy keep their local
        // values: CurrentFlag, the pet extras, PlayerMaxHPTimes, ImmortalMode, the counters, the
        // chest timer values, UnreadMail, first-win flags and season amounts.
        DataVersion = data.DVerion;
        LastOpenTime = data.LastOpenTime ?? string.Empty;
        CurrentCoin = data.Coin;
        CurrentGem = data.Gem;
        CurrentSpellsSword = data.WSpell;
        CurrentSpellsHero = data.CSpell;
        CurrentSpellsPet = data.PSpell;
        CurrentSword1 = data.CurrentWeapon1;
        CurrentSword2 = data.CurrentWeapon2;
        CurrentCharacter = data.CurrentCharacter;
        CurrentPetID = data.CurrentPet;
        UnlockedZone = data.UnlockedZone;
        UnlockedLevel = data.UnlockedLevel;
        CurrentZone = data.CurrentZone;
        CurrentLevel = data.CurrentLevel;

        // Index i pairs with the i-th ZoneName in value order, as SaveLocalToCloud wrote it. An
        // array shorter than the zone count updates only the first zones.
        var zones = (ZoneName[])Enum.GetValues(typeof(ZoneName));
        for (var i = 0; i < zones.Length; i++)
        {
            if (data.SpecialGiveTicket != null && i < data.SpecialGiveTicket.Length)
            {
                SetSpecialGiveTicket(zones[i], data.SpecialGiveTicket[i]);
            }

            if (data.SpecialPurcharseTicket != null && i < data.SpecialPurcharseTicket.Length)
            {
                SetSpecialPurchasedTicket(zones[i], data.SpecialPurcharseTicket[i]);
            }

            if (data.SpecialPurcharsedTimesToday != null && i < data.SpecialPurcharsedTimesToday.Length)
            {
                SetSpecialPurchasedTimesToday(zones[i], data.SpecialPurcharsedTimesToday[i]);
            }
        }

        if (data.WeaponCrafting != null)
        {
            // The list is wrapped in WeaponCraftingList so that the stored JSON has the same shape
            // LoadWeaponCrafting reads.
            PlayerPrefs.SetString("WeaponCrafting", JsonUtility.ToJson(new WeaponCraftingList { Datas = data.WeaponCrafting }));
        }

        if (data.MissionData != null)
        {
            // Mission i goes to zone i + 1, and zones past the copy's length keep any local key. A
            // null entry becomes an empty text, which HasMapMission still counts as present.
            for (var i = 0; i < data.MissionData.Length; i++)
            {
                SetMapMission(i + 1, data.MissionData[i] ?? string.Empty);
            }
        }

        PlayedTutorial = data.PlayedTut;
        NoAds = data.NoAds;
        RatePopupDone = data.RatePopupDone;
        PlayerPrefs.SetString("OwnedPack", data.OwnedPack ?? string.Empty);
        MailBox = data.MailBoxCache ?? string.Empty;
        PushedTrigger = data.PushedTriggers ?? string.Empty;
        OwnedCharacterData = data.CData ?? string.Empty;
        OwnedMaterials = data.MData ?? string.Empty;
        OwnedWeaponData = data.WData ?? string.Empty;
        OwnedPetData = data.PData ?? string.Empty;
        OwnedPassiveChar = data.CPs ?? string.Empty;
        OwnedPassiveWea = data.WPs ?? string.Empty;
        PlayerPrefs.SetString("MageStatueUsed", data.MageStatueUsed ?? string.Empty);
        PlayerPrefs.SetString("Achievements", data.Achievements ?? string.Empty);
        PlayerPrefs.SetString("PassedAchievements", data.PassedAchievements ?? string.Empty);
        CDataConverted = data.CDataConverted;
        DailyRewardChecked = data.DailyRewardChecked;
        PlayerPrefs.SetString("DailyRewardCheckinDate", data.DailyRewardCheckinDate ?? string.Empty);
        MissionToday = data.MissionTodayData ?? string.Empty;
        Brief47 = data.Brief47Data ?? string.Empty;
        Marathon47 = data.Mara47Data ?? string.Empty;
        Login47 = data.Login47Data ?? string.Empty;
        Shop47 = data.Shop47Data ?? string.Empty;
        Playtime47 = data.Playtime47Data ?? string.Empty;
        PlayedTime47 = data.PlayedTime47;
        LoginDays47 = data.LoginDays47;
        // One Save at the end persists the whole copy together.
        PlayerPrefs.Save();
    }

    #endregion

    #region Helpers

    /// <summary>
    /// The weapons being crafted, as kept under "WeaponCrafting".
    /// </summary>
    [Serializable]
    public class WeaponCraftingList
    {
        /// <summary>
        /// The list starts empty, so a fresh holder can be searched and added to at once.
        /// </summary>
        public List<UserData.WeaponCraftingData> Datas = new List<UserData.WeaponCraftingData>();
    }

    private static WeaponCraftingList LoadWeaponCrafting()
    {
        var json = PlayerPrefs.GetString("WeaponCrafting", string.Empty);
        // A missing text, a null parse or a null Datas all give a new empty list, so callers
        // always get a list they can search and add to.
        var list = string.IsNullOrEmpty(json) ? null : JsonUtility.FromJson<WeaponCraftingList>(json);
        return list == null || list.Datas == null ? new WeaponCraftingList() : list;
    }

    private static UserData.WeaponCraftingData FindWeaponCrafting(WeaponCraftingList list, int weaponId)
    {
        // List.Find returns the first entry with that ID, or null when there is none.
        return list.Datas.Find(crafting => crafting.ID == weaponId);
    }

    private static UserData.WeaponCraftingData GetOrAddWeaponCrafting(WeaponCraftingList list, int weaponId)
    {
        var crafting = FindWeaponCrafting(list, weaponId);
        if (crafting == null)
        {
            // The new entry is added to the list passed in, so the caller must write that list
            // back to keep it, as both setters do.
            crafting = new UserData.WeaponCraftingData { ID = weaponId };
            list.Datas.Add(crafting);
        }

        return crafting;
    }

    private static string SeasonAmountKey(string key)
    {
        // Without a DataManager instance or a current season, the id is 0, so amounts made outside
        // a season gather under "Season0_" keys. Keys from earlier seasons stay stored but are no
        // longer read.
        var season = DataManager.instance == null ? null : DataManager.instance.CurrentSeason;
        return string.Format("Season{0}_{1}", season == null ? 0 : season.SeasonId, key);
    }

    private static bool InList(string listKey, string item, char separator)
    {
        // The split keeps empty entries and leaves a blank tail, but matching is by whole entry,
        // so "1" does not match "12|".
        return Array.IndexOf(PlayerPrefs.GetString(listKey, string.Empty).Split(separator), item) >= 0;
    }

    private static void SetInList(string listKey, string item, char separator, bool contained)
    {
        var items = new List<string>(PlayerPrefs.GetString(listKey, string.Empty)
            .Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries));
        // Removing and then adding moves an existing item to the end. In "a|b|", setting a to true
        // gives "b|a|", and setting it to false gives "b|".
        items.Remove(item);
        if (contained)
        {
            items.Add(item);
        }

        var text = string.Empty;
        foreach (var entry in items)
        {
            // Each entry gets the separator after it, so a non-empty list always ends with one and
            // an empty list becomes the empty text.
            text += entry + separator;
        }

        PlayerPrefs.SetString(listKey, text);
    }

    private static bool GetBool(string key)
    {
        // Any nonzero stored int reads as true, and SetBool writes only 1 or 0.
        return PlayerPrefs.GetInt(key, 0) != 0;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    private static void SaveIf(bool saveNow)
    {
        // Without saveNow, the change waits for a later PlayerPrefs.Save or for Unity's save at
        // quit.
        if (saveNow)
        {
            PlayerPrefs.Save();
        }
    }

    #endregion
}
