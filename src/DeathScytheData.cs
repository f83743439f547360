/*
 * Passive weapon data with no fields of its own; all seven constructor arguments pass unchanged to
 * PassiveWeaponDataBase.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DeathScytheData : PassiveWeaponDataBase
{
    public DeathScytheData(int initialId, string imgName, string name, string description,
        WeaponPassiveType type, List<float> passiveLevel, bool isExceptBoss) :
        base(initialId, imgName, name, description, type, passiveLevel, isExceptBoss)
    {
    }
}
