/// <summary>
/// Holds two enemy skin name strings as shared constants so that callers refer to them by field.
/// </summary>
public class EnemySkinDefined
{
	public const string SKIN1 = "SKin_01";
	public const string SKIN2 = "SKin_02";
}
