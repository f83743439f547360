/// <summary>
/// Candy kind enum with no members, so only default value 0 exists.
/// </summary>
public enum CandyType
{
}
