/// <summary>
/// Mission kinds with fixed numeric values from 0 to 3.
/// </summary>
public enum SMMissionType
{
    Collection = 0,
    Kill = 1,
    Discovery = 2,
    Coin = 3
}
