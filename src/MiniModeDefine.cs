/// <summary>
/// Three target-amount key strings, each identical to its own field name.
/// </summary>
public class MiniModeDefine
{
	public const string TARGET1_AMOUNT = "TARGET1_AMOUNT";
	public const string TARGET2_AMOUNT = "TARGET2_AMOUNT";
	public const string TARGET3_AMOUNT = "TARGET3_AMOUNT";
}
