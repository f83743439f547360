/// <summary>
/// An enum with no named members; only its unnamed default zero value exists.
/// </summary>
public enum CoinGemType
{
}
