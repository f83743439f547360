/*
 * Passive weapon data adding one integer, EnemyCount, to what PassiveWeaponDataBase stores from
 * the shared constructor arguments.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CritBoyData : PassiveWeaponDataBase
{
    public int EnemyCount;

    /// <summary>
    /// enemyCount sits just before isExceptBoss in the argument order.
    /// </summary>
    public CritBoyData(int initialId, string imgName, string name, string description,
        WeaponPassiveType type, List<float> passiveLevel, int enemyCount, bool isExceptBoss) : 
        base(initialId, imgName, name, description, type, passiveLevel, isExceptBoss)
    {
        EnemyCount = enemyCount;
    }
}
