/*
 * Passive weapon data adding one integer, StealPercent, to what PassiveWeaponDataBase stores from
 * the shared constructor arguments.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GreedSwordData : PassiveWeaponDataBase
{
    public int StealPercent;
    
    /// <summary>
    /// stealPercent comes just before isExceptBoss in the argument order.
    /// </summary>
    public GreedSwordData(int initialId, string imgName, string name, string description,
        WeaponPassiveType type, List<float> passiveLevel, int stealPercent, bool isExceptBoss)
        : base(initialId, imgName, name, description, type, passiveLevel, isExceptBoss)
    {
        StealPercent = stealPercent;
    }
}
