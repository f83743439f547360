/// <summary>
/// How a damage number is styled; passive hits pass Passive to TakeDamage.
/// </summary>
public enum DamageTextType
{
    Normal = 0,
    Crit,
    Crit2X,
    Passive
}
