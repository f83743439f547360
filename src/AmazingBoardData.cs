/*
 * Passive weapon data that sends the shared constructor arguments to PassiveWeaponDataBase and
 * keeps one extra integer, Chance.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AmazingBoardData : PassiveWeaponDataBase
{
    public int Chance;

    public AmazingBoardData(int initialId, string imgName, string name, string description, 
        WeaponPassiveType type, List<float> passiveLevel, int chance, bool isExceptBoss) 
        : base(initialId, imgName, name, description, type, passiveLevel, isExceptBoss)
    {
        Chance = chance;
    }
}
