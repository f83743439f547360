/*
 * Serializable lookup tables that map skin, weapon and pack ids to bonus data. Each lookup scans
 * its array with Array.Find, so the first matching entry wins and a miss gives null or 0.
 */
using System;
using UnityEngine;

[Serializable]
public class OldDataReturn
{
    public BaseReturn[] SkinBonus;
    public BaseReturn[] WeaponBonus;
    public PackReturn[] PackBonus;

    public int[] SkinReturn(int id)
    {
        var data = Array.Find(SkinBonus, i => i.ID == id);
        return data == null ? null : data.Value;
    }
    public int WeaponReturn(int id, int level)
    {
        var data = Array.Find(WeaponBonus, i => i.ID == id);
        if(data == null || level < 0) return 0;
        // Levels past the end clamp to the last entry: with Value {5,10,20}, level 1 gives 10 and
        // level 7 gives 20.
        return level >= data.Value.Length ? data.Value[data.Value.Length-1] : data.Value[level];
    }
    public PackReturn PackReturn(string id)
    {
        // Returns null when no entry's PackID equals id.
        var data = Array.Find(PackBonus, i => i.PackID.Equals(id));
        return data;
    }
}


[Serializable]
public class BaseReturn
{
    public int ID;
    public int[] Value;

    public BaseReturn(int id, int[] value)
    {
        ID = id;
        Value = value;
    }
}
[Serializable]
public class PackReturn
{
    public string PackID;
    public string MatID;
    public int Quantity;
    public int WSpell;

    public PackReturn(string packid, string matid, int quantity, int wspell)
    {
        PackID = packid;
        MatID = matid;
        Quantity = quantity;
        WSpell = wspell;
    }
}
