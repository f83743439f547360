/// <summary>
/// Rewards a level can give: none, coin, three box grades, or a health potion.
/// </summary>
public enum IngameRewardType
{
    None,
    Coin,
    WoodenBox,
    IronBox,
    GoldBox,
    HPPotion
}
