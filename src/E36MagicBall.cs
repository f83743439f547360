/*
 * A magic ball that Enemy36 fires; it flies straight the way the enemy faces, as a Bullet does.
 */
public class E36MagicBall : Bullet
{
    public void StartFire(bool right, Enemy36 owner)
    {
        ownerEnemy = owner;
        goRight = right;
    }
}
