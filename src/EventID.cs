/*
 * Number keys of the battle and result-screen events. They go through EventDispatcher's int
 * overloads, so they share one table with EventKey and start at 100 to stay clear of it, but for
 * an enemy killed by the player's sword (payload: the sword's id), which is the event mission
 * EventKey.OnUseWeaKillEnemy counts, and a special level won, which the daily missions count as
 * EventKey.FinishSpecialMap. Nothing listens to the others yet.
 */
public static class EventID
{
    public const int ON_ENEMY_DAMAGED_FROM_PLAYER = 100;
    public const int ON_BOSS_DAMAGED = 101;
    public const int ON_ENEMY_DEAD_FROM_PLAYER_NEW_SWORD = (int)EventKey.OnUseWeaKillEnemy;
    public const int ON_BOSS_TAKE_DAMAGE_PLAYER = 103;
    public const int ON_ENEMY_TAKE_DAMAGE_PLAYER = 104;
    public const int ON_NUMBER_ENEMY_KILLED = 105;
    public const int WIN_MINI_MODE = (int)EventKey.FinishSpecialMap;
    public const int SHOP = 108;
    public const int BLINK_BUTTON_X3_MATERIAL = 109;
}
