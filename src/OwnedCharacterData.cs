/*
 * Serializable list of owned characters. The methods add a character, set its level or add a skin,
 * and none of them saves.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class OwnedCharacterData
{
    public List<OwnedCharInfor> SimpleData = new List<OwnedCharInfor>();

    public void AddOwnChar(int id)
    {
        // An id that is already owned is skipped, so no duplicates are added.
        if (SimpleData.Exists(x => x.ID == id))
            return;
        // A new character starts at level 0, with skin 1 in use and skin 1 as its only skin.
        SimpleData.Add(new OwnedCharInfor(id, 0, 1, new List<int> { 1 }));
    }

    public void UpdateOwnChar(int id, int level)
    {
        var owned = SimpleData.Find(x => x.ID == id);
        // An unowned id is ignored.
        if (owned != null)
        {
            owned.CurrentLevel = level;
        }
    }

    public void SaveSkin(int id, int skinID)
    {
        var owned = SimpleData.Find(x => x.ID == id);
        // A skin is added only if the character is owned and does not already have it.
        if (owned != null && !owned.Skins.Contains(skinID))
        {
            owned.Skins.Add(skinID);
        }
    }
}
