/*
 * One cost of a level: how much of which currency.
 */
using System;

[Serializable]
public class CharacterPrice
{
    public SMCurreny Currency;
    public int Cost;
}
