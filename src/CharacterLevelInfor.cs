/*
 * Stats and prices of one hero level; GetPrice returns null when no price uses that currency.
 */
using System;

[Serializable]
public class CharacterLevelInfor
{
    public int HP;
    public int Dmg;
    public int DmgCrit;
    public int CritPercent;
    public CharacterPrice[] Price;

    public CharacterPrice GetPrice(SMCurreny currency)
    {
        return Array.Find(Price, x => x.Currency == currency);
    }
}
