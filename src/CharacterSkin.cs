/*
 * Serialized skin entry with its display name, image, price and currency.
 */
using System;

[Serializable]
public class CharacterSkin : SkinBaseInfo
{
    public string Name;
    public string ImageName;
    public bool IsDefaultSkin;
    public int Cost;
    public SMCurreny currency;
}
