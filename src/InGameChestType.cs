/// <summary>
/// Three in-game chest kinds, Type1 to Type3, valued 0 to 2.
/// </summary>
public enum InGameChestType
{
    Type1,
    Type2,
    Type3
}
