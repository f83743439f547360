/// <summary>
/// Upgrade value kinds; declares no members, so a value defaults to 0.
/// </summary>
public enum UpgradeValueType
{
}
