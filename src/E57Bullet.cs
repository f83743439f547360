/*
 * The bullet that Enemy57 shoots; dir is -1 for left and 1 for right.
 */
public class E57Bullet : Bullet
{
    public void Init(Enemy57 owner, int dir)
    {
        ownerEnemy = owner;
        goRight = dir > 0;
    }
}
