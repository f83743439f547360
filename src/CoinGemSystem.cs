/*
 * Coin values by CoinType (bronze, silver, gold, platinum, crystal) and the crediting of the coins
 * picked up in a level.
 */
public static class CoinGemSystem
{
    public static readonly int[] CoinValues = { 1, 10, 50, 100, 500 };

    /// <summary>
    /// perType holds how many coins of each CoinType were picked up in the level named levelName;
    /// their worth is added to the player's coins.
    /// </summary>
    public static void CollectCoins(int[] perType, string levelName)
    {
        var total = 0;
        for (var i = 0; i < perType.Length; i++)
        {
            total += perType[i] * CoinValues[i];
        }

        if (total > 0)
        {
            PrefData.UpdateCoin(total, SMScene.Ingame);
        }
    }
}
