/*
 * Serializable record pairing an owned pet's id with its level.
 */
using System;

[Serializable]
public class OwnedPetInfor
{
    public int ID;
    public int CurrentLevel;

    public OwnedPetInfor(int id, int currentLevel)
    {
        ID = id;
        CurrentLevel = currentLevel;
    }
}
