/*
 * Serializable pet record with its skins and per-level entries. A level of -1 means the pet is not
 * crafted, and the properties map the level to its current and next entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PetInfor
{
    public int ID;
    public string Name;
    /// <summary>
    /// -1 means not crafted yet. Level n uses LevelInfors[n].
    /// </summary>
    public int currentLevel = -1;
    public List<PetSkin> ListSkin = new List<PetSkin>();
    public List<PetLevelInfor> LevelInfors = new List<PetLevelInfor>();

    public PetLevelInfor CurrentLevelInfor
    {
        get
        {
            // Null for an uncrafted pet or for a level past the last entry.
            if (currentLevel < 0 || currentLevel >= LevelInfors.Count)
                return null;
            return LevelInfors[currentLevel];
        }
    }

    public PetLevelInfor NextLevelInfor
    {
        get
        {
            // For example, with 3 entries, level -1 gives entry 0 and level 2 gives null.
            if (currentLevel + 1 >= LevelInfors.Count)
                return null;
            return LevelInfors[currentLevel + 1];
        }
    }

    public MaterialCraftInfo MaterialNeedCurrent
    {
        get
        {
            // Null when the pet has no current level entry.
            return CurrentLevelInfor == null ? null : CurrentLevelInfor.Material;
        }
    }

    public MaterialCraftInfo MaterialNeedNext
    {
        get
        {
            // Null when there is no next level entry.
            return NextLevelInfor == null ? null : NextLevelInfor.Material;
        }
    }

    // The highest skin whose unlock level the pet has reached; the first skin until then.
    public PetSkin MaxSkinReach
    {
        get
        {
            // Takes the last matching skin in list order. It also needs ListSkin to hold at least
            // one skin for the fallback.
            var skin = ListSkin.FindLast(x => x.Level <= currentLevel);
            return skin ?? ListSkin[0];
        }
    }
}
