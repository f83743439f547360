/*
 * Passive weapon data adding two integers, ImmortalTimes and HpRemain, to what
 * PassiveWeaponDataBase stores.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class WarmogData : PassiveWeaponDataBase
{
    public int ImmortalTimes;
    public int HpRemain;

    /// <summary>
    /// The arguments take hpRemain before immortalTimes, the reverse of the field order, and both
    /// are int, so swapped values still compile.
    /// </summary>
    public WarmogData(int initialId, string imgName, string name, string description,
        WeaponPassiveType type, List<float> passiveLevel, int hpRemain, 
        int immortalTimes, bool isExceptBoss) : base(initialId, imgName, name, 
        description, type, passiveLevel, isExceptBoss)
    {
        ImmortalTimes = immortalTimes;
        HpRemain = hpRemain;
    }
}
