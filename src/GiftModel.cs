/*
 * Serializable gift payload: a status code plus rewards of gems, coins, materials and skins.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GiftModel
{
    public int status;
    public Gifts data;
}

[Serializable]
public class Gifts
{
    public string Event;
    public int Gem;
    public int Coin;
    public List<MaterialSimpleInfo> Materials;
    public string[] Skins;
}
