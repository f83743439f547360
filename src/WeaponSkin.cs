/*
 * Sword skin data; a default skin shows no lock in WeaponSkinsItem.
 */
using System;

[Serializable]
public class WeaponSkin : SkinBaseInfo
{
    public string Name;
    public bool IsDefaultSkin;
    public int Cost;
    public SMCurreny currency;
}
