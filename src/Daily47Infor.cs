/*
 * Serializable record pairing an id with a shop reward type and its amount.
 */
using System;

[Serializable]
public class Daily47Infor
{
    public int id;
    public Shop.BuyType rewardType;
    public int rewardAmount;
}
