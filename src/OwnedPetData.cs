/*
 * Serializable list of owned pets. Every add and level change writes the whole list as JSON to
 * PrefData at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class OwnedPetData
{
    public List<OwnedPetInfor> SimpleData = new List<OwnedPetInfor>();

    public void SavePetData()
    {
        PrefData.OwnedPetData = JsonUtility.ToJson(this);
    }

    public bool IsOwnedPet(int id)
    {
        return SimpleData.Exists(x => x.ID == id);
    }

    public OwnedPetInfor GetPet(int id)
    {
        return SimpleData.Find(x => x.ID == id);
    }

    public void AddOwnPet(int id)
    {
        // Adding a pet that is already owned resets its level to 0 rather than adding a second
        // entry.
        var owned = GetPet(id);
        if (owned != null)
        {
            owned.CurrentLevel = 0;
        }
        else
        {
            SimpleData.Add(new OwnedPetInfor(id, 0));
        }
        // Saved in both cases.
        SavePetData();
    }

    public void UpdateOwnPet(int id, int level)
    {
        var owned = GetPet(id);
        // An unowned id returns without changing or saving anything.
        if (owned == null)
            return;
        owned.CurrentLevel = level;
        SavePetData();
    }
}
