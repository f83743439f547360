/// <summary>
/// Currency kinds with fixed numeric values 0 to 4, IAP among them.
/// </summary>
public enum SMCurreny
{
    Coin = 0,
    Diamond = 1,
    Flag = 2,
    IAP = 3,
    CSpells = 4
}
