/*
 * Serializable wrapper holding the GiftReward of a gift code.
 */
using System;

[Serializable]
public class DataGiftCode
{
    public GiftReward reward;
}
