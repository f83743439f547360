/*
 * Serializable stats for one pet level: HP, critical values, extra damage, cost and crafting
 * material.
 */
using System;

[Serializable]
public class PetLevelInfor
{
    public int HP;
    public int CritPercent;
    public int DmgCrit;
    public int ExtraCharDmg;
    public int Cost;
    public MaterialCraftInfo Material;
}
