/// <summary>
/// Scope of a buff or debuff; it has no members, so only default value 0 exists.
/// </summary>
public enum BuffDebuffScope
{
}
