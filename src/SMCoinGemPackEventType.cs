/// <summary>
/// Pack event kinds; DAILY, with value 0, is the only one.
/// </summary>
public enum SMCoinGemPackEventType
{
    DAILY = 0
}
