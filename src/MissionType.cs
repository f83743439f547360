/// <summary>
/// Named values numbered 0 to 12, one for each listed Go target.
/// </summary>
public enum MissionType
{
    GoEnemyZ1 = 0,
    GoEnemyZ2 = 1,
    GoEnemyZ3 = 2,
    GoEnemyZ4 = 3,
    GoEnemyMaterialA = 4,
    GoEnemyMaterialB = 5,
    GoEnemyMaterialS = 6,
    GoWeaponBag = 7,
    GoHeroBag = 8,
    GoStoryMap = 9,
    GoMain = 10,
    GoMaterialBag = 11,
    GoShopChest = 12
}
