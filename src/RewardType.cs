/// <summary>
/// Reward kinds with fixed numeric values from 0 to 8, four of them chests.
/// </summary>
public enum RewardType
{
    Coin = 0,
    Diamond = 1,
    Chest1 = 2,
    Chest2 = 3,
    Chest3 = 4,
    Chest4 = 5,
    CSpells = 6,
    WSpells = 7,
    PSpells = 8
}
