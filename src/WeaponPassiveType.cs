/*
 * The swords' passives. Stored as ints in the weapon data (PassiveWeaponDataBase.Type), and each
 * name is the prefix of its data class ({name}Data, GWeaponData.GetPassiveWeapon).
 */
public enum WeaponPassiveType
{
    BasicOne = 0,
    TrinityPower = 1,
    SharpBlade = 2,
    Attacking = 3,
    BiggerOne = 4,
    GoldenBoomerang = 5,
    BurnItAll = 6,
    Freeze = 7,
    CritBoy = 8,
    GreedSword = 9,
    Warmog = 10,
    DeathScythe = 11,
    ChristmasGift = 12,
    BigHammer = 13,
    AmazingBoard = 14
}
