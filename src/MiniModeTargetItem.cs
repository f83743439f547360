/// <summary>
/// Three target values numbered 0 to 2: TYPE1, TYPE2 and TYPE3.
/// </summary>
public enum MiniModeTargetItem
{
    TYPE1,
    TYPE2,
    TYPE3
}
