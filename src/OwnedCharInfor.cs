/*
 * Serializable record of an owned character: its id, level, skin in use and unlocked skins.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class OwnedCharInfor
{
    public int ID;
    public int CurrentLevel;
    public int CurrentSkin;
    public List<int> Skins = new List<int>();

    public OwnedCharInfor(int id, int currentLevel, int currentSkin, List<int> skins)
    {
        ID = id;
        CurrentLevel = currentLevel;
        CurrentSkin = currentSkin;
        // Keeps the passed list itself, so later changes to that list show here.
        Skins = skins;
    }
}
