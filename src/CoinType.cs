/// <summary>
/// Coin kinds; each value indexes that coin's worth in CoinGemSystem.CoinValues.
/// </summary>
public enum CoinType
{
    BRONZE = 0,
    SILVER = 1,
    GOLD = 2,
    PLATINUM = 3,
    CRYSTAL = 4
}
