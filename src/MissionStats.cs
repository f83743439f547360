/// <summary>
/// Mission statistic kinds with explicit values 1 to 17. No name has 0, so a default MissionStats
/// matches none of them.
/// </summary>
public enum MissionStats
{
    ClrStory = 1,
    UseCoin = 2,
    KillEnemy = 3,
    WatchVdReward = 4,
    ClrWOKillE = 5,
    ClrWOTakeDmg = 6,
    ClrWOCollectItem = 7,
    CollectMa = 8,
    Complete = 9,
    KillBoss = 10,
    GainCoin = 11,
    UseWeaKillE = 12,
    UseGem = 13,
    Playtime = 14,
    Die = 15,
    ExtSpells = 16,
    DoubleJump = 17
}
