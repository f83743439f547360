/*
 * Marks a projectile that enemies fire.
 */
public interface IEnemyBullet
{
}
