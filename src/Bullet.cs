/*
 * A pooled projectile that slides horizontally every frame and is recycled on a timer, on hitting
 * the player, or on meeting a particular sword. Enabling it schedules a silent recycle after
 * timeToDestroy. Init sets the owner, speed and direction. The DestroyMe variants optionally spawn
 * _destroyedEffect at the bullet's position before returning it through Recycle.
 */
using UnityEngine;

public enum OwnerBulletType
{
    Player,
    Enemy
}

public class Bullet : MonoBehaviour, IEnemyBullet
{
    [HideInInspector]
    public Enemy ownerEnemy;
    [HideInInspector]
    public Boss ownerBoss;
    public OwnerBulletType ownerType;
    [SerializeField]
    protected float speed;
    [SerializeField]
    protected float timeToDestroy;
    [SerializeField]
    protected GameObject _destroyedEffect;
    public bool goRight;

    protected virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
        // Cancelling first keeps a reused bullet from carrying a second timer left over from an
        // earlier life.
        CancelInvoke("DestroyMeWithoutEF");
        Invoke("DestroyMeWithoutEF", timeToDestroy);
    }

    protected virtual void OnDisable()
    {
        // A bullet returned to the pool early must not be recycled again later by the stale timer.
        CancelInvoke("DestroyMeWithoutEF");
    }

    protected virtual void Update()
    {
        DoMove();
    }

    public void Init(Enemy enemyOwner, float flySpeed, bool right)
    {
        speed = flySpeed;
        ownerEnemy = enemyOwner;
        goRight = right;
    }

    protected virtual void DoMove()
    {
        // Only goRight sets the sign, so Init's flySpeed may be given either way: flySpeed 5 with
        // goRight false gives -5.
        speed = !goRight ? -Mathf.Abs(speed) : Mathf.Abs(speed);
        // Mirrors the sprite by direction: x scale is .8 when moving left and -.8 when moving
        // right.
        transform.localScale = new Vector3(!goRight ? .8f : -.8f, .8f);
        // Moves in local space, so the motion is relative to any parent transform.
        transform.localPosition += Vector3.right * Time.deltaTime * speed;
    }

    public virtual void InpactOnPlayer()
    {
        DestroyMe(false);
    }

    public virtual void DestroyMe()
    {
        if (_destroyedEffect)
        {
            _destroyedEffect.Spawn(transform.position);
        }
        gameObject.Recycle();
    }

    public virtual void DestroyMeWithoutEF()
    {
        gameObject.Recycle();
    }

    /// <summary>
    /// When intermediate is true the effect is skipped and the bullet is only recycled.
    /// </summary>
    public virtual void DestroyMe(bool intermediate)
    {
        if (!intermediate)
        {
            if (_destroyedEffect) _destroyedEffect.Spawn(transform.position);
        }
        gameObject.Recycle();
    }

    protected virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.layer == LayerMask.NameToLayer("Sword") && PlayerController.Instance.GetCharacterSword().n_Id == 14)
        {
            DestroyMe();
        }
    }
}
