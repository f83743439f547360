/*
 * Passive weapon data adding three floats, Rate, Radius and ConstDmg, to what
 * PassiveWeaponDataBase stores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ChristmasGiftData : PassiveWeaponDataBase
{
    public float Rate;
    public float Radius;
    public float ConstDmg;

    /// <summary>
    /// In the argument order, rate, radius and constDmg come between passiveLevel and isExceptBoss.
    /// </summary>
    public ChristmasGiftData(int initialId, string imgName, string name, string description,
        WeaponPassiveType type, List<float> passiveLevel, float rate, float radius, 
        float constDmg, bool isExceptBoss) : base(initialId, imgName, name, description, 
        type, passiveLevel, isExceptBoss)
    {
        Rate = rate;
        Radius = radius;
        ConstDmg = constDmg;
    }
}
