/*
 * Computes damage for the two equipped swords from weapon level data, character level stats and
 * pet bonuses in PrefData. It adds the percentage affects that passives register through DoAffect
 * and remove through DoEndEffect. Init must run first: it caches the player, makes the affect
 * lists, computes the bonuses and builds Sword1 and Sword2. The OnApplyPassive and OnReplayGame
 * events then recompute only the bonuses. Each damage query rebuilds the sword's base values,
 * dispatches OnReAffectPassive, applies the summed affects and totals the resulting damage array.
 */
using Sydelio.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attribute for classes that stores a description text in des.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class PassiveDescription : Attribute
{
    public PassiveDescription(string des)
    {
        this.des = des;
    }
    public string des { get; set; }
}

public class StatsCharacterManager : Singleton<StatsCharacterManager>
{
    /// <summary>
    /// Set in Init; ResetSpecPassive and GetDmgUser read it, so both need Init to have run.
    /// </summary>
    public PlayerController player;
    public SpecCharacter Sword1;
    public SpecCharacter Sword2;
    /// <summary>
    /// Active affects per sword; entries are identified by their type enum, so each type has at
    /// most one entry per sword.
    /// </summary>
    private List<AffectWeapon> _affectingSword1;
    private List<AffectWeapon> _affectingSword2;

    /// <summary>
    /// Set by GetDmgWeapon and passed on to ComputeDmgUser.
    /// </summary>
    private bool isDebugDamage;    
    /// <summary>
    /// Character level values plus pet extras, recomputed by ResetSpecPassive.
    /// </summary>
    private float dmgBonusCharPet;
    private float dmgCritCharPet;
    private float critCharPet;

    /// <summary>
    /// Points at whichever affect list DoPassiveToUser last applied; it is serialized for display.
    /// </summary>
    [SerializeField]
    private List<AffectWeapon> affect;


    /// <summary>
    /// Kind 1 gives Sword1 and any other value gives Sword2.
    /// </summary>
    public SpecCharacter GetSword(int kind)
    {
        if (kind == 1)
        {
            return Sword1;
        }
        else
        {
            return Sword2;
        }
    }

    /// <summary>
    /// Recomputed on every read, which also dispatches OnReAffectPassive.
    /// </summary>
    public float DmgsUser1
    {
        get { return GetDmgUser(1); }
    }
    public float DmgsUser2
    {
        get { return GetDmgUser(2); }
    }

    public void Init()
    {
        player = PlayerController.Instance;
        _affectingSword1 = new List<AffectWeapon>();
        _affectingSword2 = new List<AffectWeapon>();
        OnResetSpecificationBase();
        EventDispatcher.AddListener(EventKey.OnApplyPassive, ResetSpecPassive);
        EventDispatcher.AddListener(EventKey.OnReplayGame, ResetSpecPassive);
    }

    /// <summary>
    /// The bonuses are computed before the swords are built, because InitSpecSword adds them into
    /// the sword values.
    /// </summary>
    private void OnResetSpecificationBase()
    {
        ResetSpecPassive();
        InitSpecSword(1);
        InitSpecSword(2);
    }

    /// <summary>
    /// Leaves the sword unchanged when the weapon or its current level info is missing. Each damage
    /// entry gets the flat bonus, so [10, 4] with a bonus of 3 becomes [13, 7]. Crit damage and
    /// crit chance add the character and pet values.
    /// </summary>
    private void InitSpecSword(int kind)
    {
        WeaponInfor weaponInfor = DataManager.instance.GetWeaponDataWithID(kind == 1 ? PrefData.CurrentSword1 : PrefData.CurrentSword2);
        if (weaponInfor == null || weaponInfor.GetCurrentLevelInfor() == null)
        {
            return;
        }
        float[] dmgs = Utilities.GetDamageArray(weaponInfor);
        DamageTextType[] crits = Utilities.GetCriticalArray(weaponInfor);

        for (int i = 0; i < dmgs.Length; i++)
        {
            dmgs[i] += dmgBonusCharPet;
        }
        var dmgCrit = weaponInfor.GetCurrentLevelInfor().DmgCrit + dmgCritCharPet;
        var critPercent = weaponInfor.GetCurrentLevelInfor().CritPercent + critCharPet;
        if (kind == 1)
        {
            Sword1 = new SpecCharacter(dmgCrit, critPercent, dmgs, crits);
        }
        else
        {
            Sword2 = new SpecCharacter(dmgCrit, critPercent, dmgs, crits);
        }
    }

    /// <summary>
    /// Each bonus is the current character level's stat plus the pet extra stored in PrefData.
    /// </summary>
    private void ResetSpecPassive()
    {
        dmgBonusCharPet = player.charInfor.CurrentLevelInfor.Dmg + PrefData.DmgExtraPet;
        dmgCritCharPet = player.charInfor.CurrentLevelInfor.DmgCrit + PrefData.DmgCritExtraPet;
        critCharPet = player.charInfor.CurrentLevelInfor.CritPercent + PrefData.CritPercentExtraPet;
    }

    /// <summary>
    /// Gives 0 when the sword was never built. The dispatch comes before DoPassiveToUser, so
    /// affects that listeners set during the dispatch are counted. The total starts from DmgTotal
    /// and adds ArrayDmgAff from index 1 on; for example, DmgTotal 20 with [18, 5, 6] gives 31.
    /// </summary>
    private float GetDmgUser(int kind)
    {
        var sword = kind != 1 ? Sword2 : Sword1;
        if (sword == null)
        {
            return 0;
        }
        var info = kind != 1 ? DataManager.instance.GetWeaponDataWithID(PrefData.CurrentSword2) : DataManager.instance.GetWeaponDataWithID(PrefData.CurrentSword1);
        sword.ResetDmgBase(Utilities.GetDamageArray(info), Utilities.GetCriticalArray(info), dmgBonusCharPet, player.CurrentComboState);
        EventDispatcher.Dispatch(EventKey.OnReAffectPassive);
        DoPassiveToUser(sword, getListAffect(kind));

        sword.ComputeDmgUser(isDebugDamage, player.CurrentComboState);
        float totalDmg = sword.DmgTotal;
        var dmgArray = sword.ArrayDmgAff;

        if (dmgArray.Length > 1)
        {
            for (var i = 1; i < dmgArray.Length; i++)
            {
                totalDmg += dmgArray[i];
            }
        }

        return totalDmg;
    }

    /// <summary>
    /// Sums affect values by kind, and any kind other than Damage or DamageCrit counts as Crit. For
    /// example, Damage 10, Damage 5 and Crit 2 pass (15, 0, 2) to AffectPs.
    /// </summary>
    private void DoPassiveToUser(SpecCharacter sword, List<AffectWeapon> affecting)
    {
        float damagePercent = 0, damageCritPercent = 0, critPercent = 0;
        affect = affecting;
        foreach (var affectWea in affecting)
        {
            if (affectWea.kind == Affect.Damage)
            {
                damagePercent += affectWea.value;
            }
            else if (affectWea.kind == Affect.DamageCrit)
            {
                damageCritPercent += affectWea.value;
            }
            else
            {
                critPercent += affectWea.value;
            }
        }
        sword.AffectPs(damagePercent, damageCritPercent, critPercent);
    }

    /// <summary>
    /// Matches by type only, so kind does not take part. The callback runs even when no affect was
    /// found.
    /// </summary>
    public void DoEndEffect(Enum type, Affect kind, int sword, Action callbackEndAffect)
    {
        var effects = getListAffect(sword);
        var existing = effects.Find(x => Equals(x.type, type));

        if (existing != null)
        {
            effects.Remove(existing);
        }
        if (callbackEndAffect != null) callbackEndAffect();
    }

    /// <summary>
    /// The callback runs before the list changes. An affect with the same type has its value
    /// overwritten, not added to, and its kind stays the same.
    /// </summary>
    public void DoAffect(Enum type, Affect kind, float value, int sword, Action callbackDoAffect)
    {
        if (callbackDoAffect != null) callbackDoAffect();

        var effects = getListAffect(sword);
        var existing = effects.Find(x => Equals(x.type, type));

        if (existing != null)
        {
            existing.value = value;
        }
        else
        {
            effects.Add(new AffectWeapon(type, kind, value));
        }
    }

    /// <summary>
    /// Gives 0 for a weapon that equals neither current sword's info; if both swords have the same
    /// info, sword 1 is used.
    /// </summary>
    public float GetDmgWeapon(WeaponInfor weapon, bool isDebugDamage = true)
    {
        this.isDebugDamage = isDebugDamage;
        var info1 = DataManager.instance.GetWeaponDataWithID(PrefData.CurrentSword1);
        var info2 = DataManager.instance.GetWeaponDataWithID(PrefData.CurrentSword2);

        if (weapon == info1)
        {
            return DmgsUser1;
        }
        else if (weapon == info2)
        {
            return DmgsUser2;
        }
        return 0f;
    }

    /// <summary>
    /// Uses the same matching as GetDmgWeapon but returns the sword spec, or null.
    /// </summary>
    public SpecCharacter GetSword(WeaponInfor weapon)
    {
        var info1 = DataManager.instance.GetWeaponDataWithID(PrefData.CurrentSword1);
        var info2 = DataManager.instance.GetWeaponDataWithID(PrefData.CurrentSword2);

        if (weapon == info1)
        {
            return Sword1;
        }
        else if (weapon == info2)
        {
            return Sword2;
        }
        return null;
    }

    private List<AffectWeapon> getListAffect(int sword)
    {
        return sword == 1 ? _affectingSword1 : _affectingSword2;
    }

    /// <summary>
    /// Returns the arrays as last computed, with no recomputation; a weapon that matches neither
    /// sword gives null.
    /// </summary>
    public Tuple<float[], DamageTextType[]> GetArrayDmgAndCritWeapon(WeaponInfor weapon)
    {
        var info1 = DataManager.instance.GetWeaponDataWithID(PrefData.CurrentSword1);
        var info2 = DataManager.instance.GetWeaponDataWithID(PrefData.CurrentSword2);

        if (weapon == info1)
        {
            return new Tuple<float[], DamageTextType[]>(Sword1.ArrayDmgAff, Sword1.ArrayCrit);
        }
        else if (weapon == info2)
        {
            return new Tuple<float[], DamageTextType[]>(Sword2.ArrayDmgAff, Sword2.ArrayCrit);
        }
        return null;
    }

    /// <summary>
    /// One percentage modifier for a sword; type is the key used by DoAffect and DoEndEffect.
    /// </summary>
    [Serializable]
    public class AffectWeapon
    {
        public Enum type;
        public Affect kind;
        public float value;

        public AffectWeapon(Enum type, Affect kind, float value)
        {
            this.type = type;
            this.kind = kind;
            this.value = value;
        }
    }

    /// <summary>
    /// Chooses which total DoPassiveToUser adds an affect's value to.
    /// </summary>
    public enum Affect
    {
        Damage,
        DamageCrit,
        Crit

    }
}
