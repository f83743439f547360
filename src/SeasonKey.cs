/// <summary>
/// Three target amount keys, valued 0 to 2 in declared order.
/// </summary>
public enum SeasonKey
{
    TARGET1_AMOUNT,
    TARGET2_AMOUNT,
    TARGET3_AMOUNT
}
