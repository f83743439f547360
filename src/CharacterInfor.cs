/*
 * Serialized record of one hero: ownership and level, chosen skin, skins and per-level stats;
 * currentLevel -1 means not owned, and the level indexes LevelInfors.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CharacterInfor
{
    public int ID;
    public string Name;
    public bool IsShow = true;
    public bool IsHideInfo;
    public int currentLevel = -1;
    public int CurrentSkinId = 1;
    public List<CharacterSkin> ListSkin = new List<CharacterSkin>();
    public List<CharacterLevelInfor> LevelInfors = new List<CharacterLevelInfor>();

    public bool IsOwn
    {
        get
        {
            return currentLevel > -1;
        }
    }

    public CharacterLevelInfor CurrentLevelInfor
    {
        get
        {
            // Null both for an unowned hero at -1 and for a level past the end of the table.
            if (currentLevel < 0 || currentLevel >= LevelInfors.Count)
                return null;
            return LevelInfors[currentLevel];
        }
    }

    public CharacterLevelInfor NextLevelInfor
    {
        get
        {
            // For an unowned hero at -1 this is LevelInfors[0], so unlocking is priced by the
            // first level.
            if (currentLevel + 1 >= LevelInfors.Count)
                return null;
            return LevelInfors[currentLevel + 1];
        }
    }

    public void SaveSkin(int skinID)
    {
        // Unknown skin ids are ignored.
        var skin = ListSkin.Find(x => x.Id == skinID);
        if (skin != null)
        {
            skin.IsOwn = true;
        }
    }
}
