/*
 * Zones an enemy kind lives in, as flags; the powers of two combine, so Forest | IcyCave is 5.
 */
using System;

[Flags]
public enum KindZone
{
    None = 0,
    Forest = 1,
    FrozenRiver = 2,
    IcyCave = 4,
    SandKingdom = 8
}
