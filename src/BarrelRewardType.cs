/*
 * Kinds of reward a barrel can give; as powers of two they combine, e.g. Coin | HPPotion = 5.
 */
using System;

[Flags]
public enum BarrelRewardType
{
    Coin = 1,
    Enemy = 2,
    HPPotion = 4,
    Material = 8
}
