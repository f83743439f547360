/// <summary>
/// The kinds of dropped item: material, coin, HP and mini-mode item.
/// </summary>
public enum DropItemType
{
    MATERIAL,
    COIN,
    HP,
    MINIMODE_ITEM
}
