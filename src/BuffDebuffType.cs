/// <summary>
/// Kinds of buff or debuff effect; BurnItAllComponent sends BURN to enemies.
/// </summary>
public enum BuffDebuffType
{
    FREEZE,
    BLEEDING,
    BURN,
    HEAL,
    SHIELD,
    SLOW,
    SPEED,
    STUN
}
