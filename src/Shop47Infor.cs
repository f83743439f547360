/*
 * Serializable shop offer: its id, buy limit, flag price and the chest it gives, as a BuyType.
 */
using System;

[Serializable]
public class Shop47Infor
{
    public int Id;
    public int BuyLimit;
    public int Price;
    public Shop.BuyType RewardType;
}
