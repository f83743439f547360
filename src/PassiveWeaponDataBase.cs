/*
 * Describes passive weapon effects. A base class holds identity, display text and one value per
 * level band, and subclasses add the extra numbers each effect needs, such as a chance, duration
 * or rate. The base class looks up the owning weapon's level through DataManager by InitialID and
 * maps it to one of three PassiveLevel entries. GWeaponData keeps one instance of each subclass
 * and finds them by InitialID or by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PassiveWeaponDataBase
{
    /// <summary>
    /// Numeric id of the weapon that owns this passive; GetPassiveViaLevel and the GWeaponData
    /// lookups both match on it.
    /// </summary>
    public int InitialID;
    public string ImgName;
    public string Name;
    public WeaponPassiveType Type;
    public string Description;
    /// <summary>
    /// One value per level band, read at index 0, 1 or 2.
    /// </summary>
    public List<float> PassiveLevel;
    public bool IsExceptBoss;

    public PassiveWeaponDataBase(int initialId, string imgName, string name, string description, WeaponPassiveType type, List<float> passiveLevel, bool isExceptBoss)
    {
        InitialID = initialId;
        ImgName = imgName;
        Name = name;
        Type = type;
        Description = description;
        PassiveLevel = passiveLevel;
        IsExceptBoss = isExceptBoss;
    }
    public PassiveWeaponDataBase()
    {
        
    }

    public float GetPassiveValue(int index)
    {
        // Indexes past the end return 0, so a list with fewer than three values gives 0 for the
        // higher bands.
        if (index > PassiveLevel.Count - 1)
            return 0;
        return PassiveLevel[index];
    }

    public float? GetPassiveViaLevel()
    {
        // Reads the owning weapon's zero-based level from DataManager on every call, so the result
        // follows upgrades with nothing cached.
        int weaLevel = DataManager.instance.GetWeapon(InitialID).currentLevel;
        // Unowned weapons at -1 and weapons at level 0 get null: no passive is active yet.
        if (weaLevel < 1)
            return null;

        // Levels 1 to 3 use PassiveLevel[0], 4 to 6 use [1], and 7 and above use [2], so a weapon
        // at level 5 gets PassiveLevel[1]. These are the same thresholds as the level counters in
        // GWeaponData.
        if (weaLevel >= 1 && weaLevel < 4)
            return GetPassiveValue(0);
        if (weaLevel >= 4 && weaLevel < 7)
            return GetPassiveValue(1);
        return GetPassiveValue(2);
    } 
}
/// <summary>
/// Subclasses only add fields set through their constructors; the base class methods don't read
/// them.
/// </summary>
[Serializable]
public class BasicOneData : PassiveWeaponDataBase
{
    public int TimeCoolDown; //miliseconds
    public int Duration;

    public BasicOneData(int initialId, string imgName, string name, string description, WeaponPassiveType type, List<float> passiveLevel, int timeCoolDown, int duration, bool isExceptBoss) : base(initialId, imgName, name, description, type, passiveLevel, isExceptBoss)
    {
        TimeCoolDown = timeCoolDown;
        Duration = duration;
    }
}

[Serializable]
public class TrinityPowerData : PassiveWeaponDataBase
{
    public int BonusDmgPercent;

    public TrinityPowerData(int initialId, string imgName, string name, string description, WeaponPassiveType type, List<float> passiveLevel, int bonusDmgPercent, bool isExceptBoss) : base(initialId, imgName, name, description,type, passiveLevel, isExceptBoss)
    {
        BonusDmgPercent = bonusDmgPercent;
    }
}

[Serializable]
public class SharpBladeData : PassiveWeaponDataBase
{
    public int DivisorHP;

    public SharpBladeData(int initialId, string imgName, string name, string description, WeaponPassiveType type, List<float> passiveLevel, int divisorHp, bool isExceptBoss) : base(initialId, imgName, name, description, type, passiveLevel, isExceptBoss)
    {
        DivisorHP = divisorHp;
    }
}

/// <summary>
/// Adds nothing to the base fields; the class gives GWeaponData a distinct type to hold and match
/// in its passive lookups.
/// </summary>
[Serializable]
public class AttackingData : PassiveWeaponDataBase
{
    public AttackingData(int initialId, string imgName, string name, string description, WeaponPassiveType type, List<float> passiveLevel, bool isExceptBoss) : base(initialId, imgName, name, description, type, passiveLevel, isExceptBoss)
    {
        
    }
}

[Serializable]
public class BiggerOneData : PassiveWeaponDataBase
{
    public int Rate;

    public BiggerOneData(int initialId, string imgName, string name, string description, WeaponPassiveType type, List<float> passiveLevel, int rate, bool isExceptBoss) : base(initialId, imgName, name, description, type, passiveLevel, isExceptBoss)
    {
        Rate = rate;
    }
}
/// <summary>
/// Like AttackingData, this adds no fields and serves as a distinct type for the passive lookups.
/// </summary>
[Serializable]
public class GoldenBoomerangData : PassiveWeaponDataBase
{
    public GoldenBoomerangData(int initialId, string imgName, string name, string description, WeaponPassiveType type, List<float> passiveLevel, bool isExceptBoss) : base(initialId, imgName, name, description, type, passiveLevel, isExceptBoss)
    {
       
    }
}
[Serializable]
public class BurnItAllData : PassiveWeaponDataBase
{
    public int BurnChance;
    public int Duration;

    /// <summary>
    /// Stores the burn chance and duration after the base constructor has filled in the shared
    /// passive fields.
    /// </summary>
    public BurnItAllData(int initialId, string imgName, string name, string description, WeaponPassiveType type, List<float> passiveLevel, int burnChance, int duration, bool isExceptBoss) : base(initialId, imgName, name, description, type, passiveLevel, isExceptBoss)
    {
        BurnChance = burnChance;
        Duration = duration;
    }
}

[Serializable]
public class FreezeData : PassiveWeaponDataBase
{
    public int Duration;

    public FreezeData(int initialId, string imgName, string name, string description, WeaponPassiveType type, List<float> passiveLevel, int duration, bool isExceptBoss) : base(initialId, imgName, name, description, type, passiveLevel, isExceptBoss)
    {
        Duration = duration;
    }
}
