/// <summary>
/// Sword effect kinds; S7 is the single value declared here.
/// </summary>
public enum SwordEffectType
{
    S7
}
