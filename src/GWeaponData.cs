/*
 * Holds the weapon catalogue: a list of WeaponInfor entries with their per-level stats and craft
 * materials, one settings object for each passive weapon kind, and the equip slot costs. The asset
 * resets ownership, looks weapons up by numeric id or name, and counts owned and upgraded weapons.
 * Each WeaponInfor reads owned material counts, crafting timestamps and the game mode through
 * DataManager, PrefData and GameManager, so its craft, upgrade and skip results depend on that
 * outside state. A currentLevel of -1 means not owned, and values from 0 up index LevelInfors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "WeaponData", menuName = "GameData/WeaponData", order = 1)]
public class GWeaponData : ScriptableObject
{
    /// <summary>
    /// Each passive field matches one branch in both GetPassiveWeapon overloads, so adding a
    /// passive kind needs a field here and a branch in each overload.
    /// </summary>
    public BasicOneData BasicOneData;
    public TrinityPowerData TrinityPowerData;
    public SharpBladeData SharpBladeData;
    public AttackingData AttackingData;
    public BiggerOneData BiggerOneData;
    public GoldenBoomerangData GoldenBoomerangData;
    public BurnItAllData BurnItAllData;
    public FreezeData FreezeData;
    public CritBoyData CritBoyData;
    public GreedSwordData GreedSwordData;
    public WarmogData WarmogData;
    public DeathScytheData DeathScytheData;
    public ChristmasGiftData ChristmasGiftData;
    public BigHammerData BigHammerData;
    public AmazingBoardData AmazingBoardData;
    public List<WeaponInfor> Datas = new List<WeaponInfor>();
    public SMCurreny CurrencySlot1, CurrencySlot2;
    /// <summary>
    /// Default costs that each asset can override in the inspector.
    /// </summary>
    public int CostEquipSlot1 = 5000, CostEquipSlot2 = 10000, CostReset2Slot = 10000;

    public void ResetCurrentLevel()
    {
        if (Datas == null || Datas.Count == 0)
            return;
        foreach (var weapon in Datas)
        {
            // Weapons with n_Id 1 or 6 start owned at level 0; every other weapon goes back to -1,
            // not owned.
            if (weapon.n_Id == 1 || weapon.n_Id == 6) weapon.currentLevel = 0;
            else weapon.currentLevel = -1;
        }
    }

    public void ResetToBaseData()
    {
        // Loads the asset at the Resources path Data/WeaponData. The entries added below are the
        // same objects as in that asset's list, so the level reset that follows changes them there
        // as well.
        var baseWeapon = Resources.Load<GWeaponData>("Data/WeaponData");
        Datas.Clear();
        foreach (var weapon in baseWeapon.Datas)
        {
            Datas.Add(weapon);
        }

        foreach (var weapon in Datas)
        {
            if (weapon.n_Id == 1 || weapon.n_Id == 6) weapon.currentLevel = 0;
            else weapon.currentLevel = -1;
        }
    }

    public WeaponInfor GetWeapon(int ID)
    {
        // An ID of 0 is treated as no weapon and returns null without searching.
        if (ID == 0 || Datas.Count == 0)
            return null;
        return Datas.Find(x => x.n_Id == ID);
    }

    public WeaponInfor GetWeapon(string name)
    {
        // A null or empty name returns null without searching.
        if (string.IsNullOrEmpty(name) || Datas.Count == 0)
            return null;
        return Datas.Find(x => x.Name == name);
    }

    public int GetTotalCraftTimes()
    {
        int num = 0;
        for (int i = 0; i < Datas.Count; i++)
        {
            // Counts owned weapons, leaving out n_Id 1, so n_Id 6 at level 0 still counts.
            // Example: n1 at 0, n6 at 0, n3 at 2 and n4 at -1 give 2.
            if (Datas[i].currentLevel >= 0 && Datas[i].n_Id != 1)
                num++;
        }
        return num;
    }

    public int GetTotalUpgradeTimes()
    {
        int num = 0;
        for (int i = 0; i < Datas.Count; i++)
        {
            // Sums levels above 0, so unlocking adds nothing and each upgrade adds one: levels 0,
            // 2, -1 and 3 give 5.
            if (Datas[i].currentLevel > 0)
                num += Datas[i].currentLevel;
        }
        return num;
    }

    public int Getlv2Weapons()
    {
        int num = 0;
        for (int i = 0; i < Datas.Count; i++)
        {
            // The thresholds here (1) and in the two counters below (4 and 7) apply to the
            // zero-based currentLevel and match the level bands in GetPassiveViaLevel.
            if (Datas[i].currentLevel >= 1)
                num++;
        }
        return num;
    }

    public int Getlv5Weapons()
    {
        int num = 0;
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].currentLevel >= 4)
                num++;
        }
        return num;
    }

    public int Getlv8Weapons()
    {
        int num = 0;
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].currentLevel >= 7)
                num++;
        }
        return num;
    }

    public void Sort()
    {
    }

    public PassiveWeaponDataBase GetPassiveWeapon(WeaponPassiveType passiveType)
    {
        // Builds the class name from the enum value followed by "Data", so each enum value must be
        // spelled exactly like its passive class. Type.GetType with a bare name searches only the
        // calling assembly and the core library; if nothing is found it returns null and the
        // method returns null.
        string className = $"{passiveType}Data";
        var t = Type.GetType(className);

        if (t != null)
        {
            // The new instance only serves to test which class was resolved; the value returned is
            // the matching asset field, never this instance.
            var o = Activator.CreateInstance(t);
            if (o is BasicOneData)
                return BasicOneData;
            if (o is TrinityPowerData)
                return TrinityPowerData;
            if (o is SharpBladeData)
                return SharpBladeData;
            if (o is AttackingData)
                return AttackingData;
            if (o is BiggerOneData)
                return BiggerOneData;
            if (o is GoldenBoomerangData)
                return GoldenBoomerangData;
            if (o is BurnItAllData)
                return BurnItAllData;
            if (o is FreezeData)
                return FreezeData;
            if (o is CritBoyData)
                return CritBoyData;
            if (o is GreedSwordData)
                return GreedSwordData;
            if (o is WarmogData)
                return WarmogData;
            if (o is DeathScytheData)
                return DeathScytheData;
            if (o is ChristmasGiftData)
                return ChristmasGiftData;
            if (o is BigHammerData)
                return BigHammerData;
            if (o is AmazingBoardData)
                return AmazingBoardData;
        }

        return null;
    }

    public PassiveWeaponDataBase GetPassiveWeapon(int ID)
    {
        // Checks the fields in declaration order and returns the first whose InitialID equals ID,
        // so the earlier field wins if two share an id; with no match the result is null.
        if (BasicOneData.InitialID == ID)
            return BasicOneData;
        if (TrinityPowerData.InitialID == ID)
            return TrinityPowerData;
        if (SharpBladeData.InitialID == ID)
            return SharpBladeData;
        if (AttackingData.InitialID == ID)
            return AttackingData;
        if (BiggerOneData.InitialID == ID)
            return BiggerOneData;
        if (GoldenBoomerangData.InitialID == ID)
            return GoldenBoomerangData;
        if (BurnItAllData.InitialID == ID)
            return BurnItAllData;
        if (FreezeData.InitialID == ID)
            return FreezeData;
        if (CritBoyData.InitialID == ID)
            return CritBoyData;
        if (GreedSwordData.InitialID == ID)
            return GreedSwordData;
        if (WarmogData.InitialID == ID)
            return WarmogData;
        if (DeathScytheData.InitialID == ID)
            return DeathScytheData;
        if (ChristmasGiftData.InitialID == ID)
            return ChristmasGiftData;
        if (BigHammerData.InitialID == ID)
            return BigHammerData;
        if (AmazingBoardData.InitialID == ID)
            return AmazingBoardData;

        return null;
    }

    public WeaponPassiveType GetPassiveType(int ID)
    {
        var p = GetPassiveWeapon(ID);
        // Reads Type from the passive entry found by InitialID.
        return p.Type;
    }
}

[Serializable]
public class MaterialCraftInfo
{
    /// <summary>
    /// Three material id and quantity pairs; CheckCraftable and CheckUpgradable require owned
    /// counts to cover every pair.
    /// </summary>
    public string FirstMatId;
    public int FirstMatQuantity;
    public string SecondMatId;
    public int SecondMatQuantity;
    public string ThirdMatId;
    public int ThirdMatQuantity;
}

[Serializable]
public class WeaponSimpleInfo
{
    public int ID;
    public int SkinID;
    public int CurrentLevel;
}

[Serializable]
public class WeaponBaseInfo
{
    public int n_Id;
    public string Id;
    public string Name;
    /// <summary>
    /// -1 marks a weapon not yet owned; 0 and up index LevelInfors, which IsOwn and the level
    /// getters rely on.
    /// </summary>
    public int currentLevel = -1;
}

[Serializable]
public class WeaponInfor : WeaponBaseInfo
{
    public WeaponType Type;
    public bool Opened;
    public WeaponUnlockType UnlockType;
    public int UnlockZone;
    public float CraftDuration;
    public int GemToSkip;
    public WeaponSkillInfo SkillInfo;
    public BuffDebuffInfor BuffInfor;
    public List<WeaponLevelInfor> LevelInfors = new List<WeaponLevelInfor>();
    public MaterialCraftInfo UnlockMaterial;
    public MaterialCraftInfo UpgradeMaterial;
    public float AttackRange;
    public bool ShowDetail;
    public SMEventType EventType;
    public List<WeaponSkin> ListWeaponSkin;

    /// <summary>
    /// Skin id assumed before one is chosen; the CurrentSkinId getter replaces it when that skin
    /// isn't owned.
    /// </summary>
    int currentSkinID = 1;

    public int CurrentSkinId
    {
        get
        {
            // Falls back to the first skin whenever the stored id is missing or not owned, and
            // saves that fallback so later reads return it directly; ListWeaponSkin needs at least
            // one entry.
            var skin = ListWeaponSkin.Find(x => x.Id == currentSkinID);

            if (skin == null || !skin.IsOwn)
            {
                currentSkinID = ListWeaponSkin[0].Id;
            }

            return currentSkinID;
        }
        set
        {
            currentSkinID = value;
        }
    }

    public WeaponSkin GetWeaSkin(int id)
    {
        // Filters out -1 and ids above the skin count before searching by Id: with 3 skins, id 4
        // returns null, while id 3 is looked up.
        if (id == -1 || id > ListWeaponSkin.Count)
        {
            return null;
        }
        return ListWeaponSkin.Find(x => x.Id == id);
    }

    public bool IsOwn
    {
        get
        {
            return currentLevel > -1;
        }
    }

    public MaterialCraftInfo GetNextLevelMaterialNeed(int level)
    {
        // Takes a zero-based level where -1 means not owned. With 8 level entries, -1 gives the
        // unlock materials, 0 to 6 give the upgrade materials, and 7 gives null because no level
        // follows the last one.
        if (level == LevelInfors.Count - 1)
            return null;
        return level == -1 ? UnlockMaterial : UpgradeMaterial;
    }

    // Phương thức dùng để trả về vật liệu cần để craft weapon, cũng như tương tự đối với weapon đã unlock
    public MaterialCraftInfo GetMaterialNeed(int level)
    {
        // Here level 0 selects the unlock materials, one step later than the -1 used by
        // GetNextLevelMaterialNeed, and only levels above the entry count return null.
        if (level > LevelInfors.Count)
            return null;
        return level == 0 ? UnlockMaterial : UpgradeMaterial;
    }

    public MaterialCraftInfo GetCurrentMaterialNeed()
    {
        // Makes the same choice from the weapon's own level: unlock materials until it is owned,
        // upgrade materials after.
        return currentLevel > -1 ? UpgradeMaterial : UnlockMaterial;
    }

    public WeaponLevelInfor GetLevelInfor(int level)
    {
        // Returns null for -1 and for any index past the end instead of indexing out of range.
        if (level == -1 || level >= LevelInfors.Count)
            return null;
        return LevelInfors[level];
    }

    public WeaponLevelInfor GetCurrentLevelInfor()
    {
        if (currentLevel == -1)
            return null;
        // There is no upper bound check here, so currentLevel must stay below LevelInfors.Count.
        return LevelInfors[currentLevel];
    }

    public WeaponLevelInfor GetNextLevelInfor()
    {
        // For an unowned weapon at -1 this returns the first level entry, the stats it gets when
        // crafted; at the last level it returns null.
        if (currentLevel < LevelInfors.Count - 1)
            return LevelInfors[currentLevel + 1];
        return null;
    }

    public void CloneWithoutCurrentLevel(WeaponInfor weapon)
    {
        // Copies identity, stats and display fields but leaves currentLevel, Opened, the unlock
        // settings, craft duration, gem cost, materials and skins as they were. LevelInfors ends
        // up as the same list object as the source's.
        n_Id = weapon.n_Id;
        Id = weapon.Id;
        Name = weapon.Name;
        Type = weapon.Type;
        SkillInfo = weapon.SkillInfo;
        BuffInfor = weapon.BuffInfor;
        AttackRange = weapon.AttackRange;
        LevelInfors = weapon.LevelInfors;
        ShowDetail = weapon.ShowDetail;
        EventType = weapon.EventType;
    }

    public int GetGemRemainToSkip()
    {
        int currentTime = GetTimeFromCraftingToNow();
        if (currentTime > CraftDuration)
            return 0;
        // Gems scale with the share of craft time left, rounded up. CraftDuration 600, 150 elapsed
        // and GemToSkip 10 give 450/600*10 = 7.5, charged as 8; once the duration has passed the
        // cost is 0.
        return Mathf.CeilToInt((CraftDuration - currentTime) / CraftDuration * GemToSkip);
    }

    public MaterialInfor GetMaterial(string id)
    {
        // Searches the base material definitions held by DataManager, not the player's owned
        // counts.
        return DataManager.instance.MaterialBaseData.Datas.Find(m => m.Id == id);
    }

    public float GetDamage(bool crit = false)
    {
        if (currentLevel < 0)
            return 0;

        // Unity's integer Random.Range excludes its upper bound, so the +1 makes DmgMax reachable:
        // DmgMin 10 and DmgMax 15 roll 10 to 15. A crit returns DmgMax, and an unowned weapon
        // deals 0.
        return crit == false ? UnityEngine.Random.Range(LevelInfors[currentLevel].DmgMin, LevelInfors[currentLevel].DmgMax + 1) : LevelInfors[currentLevel].DmgMax;
    }

    public float GetDamageMax()
    {
        if (currentLevel < 0)
            return 0;
        // Adds the pet bonus stored in PrefData on top of the current level's maximum.
        return LevelInfors[currentLevel].DmgMax + PrefData.DmgExtraPet;
    }

    public Dictionary<CoinType, int> GetBonusCoin(int level = 0)
    {
        Dictionary<CoinType, int> dic = new Dictionary<CoinType, int>();
        // A level of 0 or below reads the current level; a positive level counts from one, so
        // level 3 reads LevelInfors[2].
        var goldRateString = LevelInfors[level <= 0 ? currentLevel : level - 1].GoldRate;
        if (goldRateString.Equals(string.Empty))
            return dic;
        // Letters are tried in the order B, S, G, and only the first one found is stripped, so
        // "5G" yields GOLD 5. What remains must be a plain integer for int.Parse.
        if (goldRateString.Contains("B"))
        {
            dic.Add(CoinType.BRONZE, int.Parse(goldRateString.Replace("B", string.Empty)));
        }
        else if (goldRateString.Contains("S"))
        {
            dic.Add(CoinType.SILVER, int.Parse(goldRateString.Replace("S", string.Empty)));
        }
        else if (goldRateString.Contains("G"))
        {
            dic.Add(CoinType.GOLD, int.Parse(goldRateString.Replace("G", string.Empty)));
        }
        return dic;
    }

    public float GetBloodRate()
    {
        int value = LevelInfors[currentLevel].LifeSteal;
        // Negative table values are treated as 0; GetTile below does the same for Range.
        return value < 0 ? 0 : value;
    }

    public int GetTile()
    {
        int value = LevelInfors[currentLevel].Range;
        return value < 0 ? 0 : value;
    }

    public bool CheckCraftable()
    {
        // n_Id 1 is never craftable and n_Id 6 only in Normal game mode; closed and ComingSoon
        // weapons are rejected before any material count is read.
        if (n_Id == 1 || (n_Id == 6 && GameManager.Instance.gameMode != GameMode.Normal) || !Opened || UnlockType == WeaponUnlockType.ComingSoon)
            return false;
        var unlockMat = UnlockMaterial;
        return (DataManager.instance.GetOwnedMaterialCount(unlockMat.FirstMatId) >= unlockMat.FirstMatQuantity
            && DataManager.instance.GetOwnedMaterialCount(unlockMat.SecondMatId) >= unlockMat.SecondMatQuantity
            && DataManager.instance.GetOwnedMaterialCount(unlockMat.ThirdMatId) >= unlockMat.ThirdMatQuantity);
    }

    public bool CheckUpgradable()
    {
        if (!Opened || UnlockType == WeaponUnlockType.ComingSoon)
            return false;
        // Unowned weapons and weapons already at the last level entry cannot be upgraded.
        if (currentLevel < 0 || currentLevel >= LevelInfors.Count - 1)
            return false;
        // Caps upgrades at currentLevel 7 even when LevelInfors has more entries.
        if (currentLevel >= 7)
        {
            return false;
        }
        var upgradeMat = UpgradeMaterial;
        return (DataManager.instance.GetOwnedMaterialCount(upgradeMat.FirstMatId) >= upgradeMat.FirstMatQuantity
            && DataManager.instance.GetOwnedMaterialCount(upgradeMat.SecondMatId) >= upgradeMat.SecondMatQuantity
            && DataManager.instance.GetOwnedMaterialCount(upgradeMat.ThirdMatId) >= upgradeMat.ThirdMatQuantity);
    }

    public int GetTimeFromCraftingToNow()
    {
        // Elapsed time since this weapon's stored crafting start, in the units returned by
        // Utilities.GetCurrentUnixTime.
        return Utilities.GetCurrentUnixTime() - PrefData.GetWeaponCrafting(n_Id);

    }

    public void DecreaseCraftingTime(int reduceTime, int count)
    {
        // Records count + 1 as the number of reductions used, then moves the stored start earlier
        // by reduceTime. That raises the elapsed time and so lowers GetGemRemainToSkip.
        PrefData.SetWeaponCraftingReduceTimes(n_Id, count + 1);
        PrefData.SetWeaponCrafting(n_Id, PrefData.GetWeaponCrafting(n_Id) - reduceTime);
    }
}

[Serializable]
public class WeaponLevelInfor
{
    /// <summary>
    /// One entry per level, indexed by the zero-based currentLevel.
    /// </summary>
    public int DmgMin;
    public int DmgMax;
    public int ExtraHP;
    public int CritPercent;
    public int DmgCrit;
    public int NeededTime;
    public int Cost;
    public int SuccessRate;
    public int Range;
    public int CoolDown;
    public int LifeSteal;
    public string GoldRate;  //example:"1B" BRONZE_1, 5G GOLD_5 

}

[Serializable]
public class MaterialAmount
{
    public List<int> ListAmount;
}
