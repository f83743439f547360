/*
 * The heroes' own passives; each value is the hero id that owns it (PassiveManager's switch).
 */
public enum CharacterPassiveType
{
    MomentOfRage = 1,
    GuardiansRage = 2,
    EyeOnThePrize = 3,
    Kaching = 4,
    DoubleJump = 5,
    TimeCrit = 6,
    Sparkle = 7,
    Rise = 8,
    FrostyStrike = 9
}
