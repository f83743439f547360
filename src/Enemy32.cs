/*
 * Ranged enemy: when the player is in attack sight it plays its attack and shoots an enemy bullet
 * the way it faces, then walks until its reload time is over; otherwise it walks its way.
 */
using System.Collections;
using UnityEngine;

public class Enemy32 : Enemy
{
    [SerializeField]
    private Transform _bulletSpawnPoint;

    [SerializeField]
    private float _bulletSpeed = 6f;

    [SerializeField]
    private float _fireRate = 2f;

    protected bool _wasAttacked;

    protected override void Awake()
    {
        base.Awake();
        startPos = transform.position;
    }

    protected override void Update()
    {
        base.Update();
        if (GameManager.Instance.gameState != GameState.Playing || isDead || isTakingDamage || isAttacking || !isOnGround) return;

        if (IsTargetInSight)
        {
            _animation.skeleton.flipX = IsFacingLeft();
        }

        if (IsTargetInAttackSight && !_wasAttacked)
        {
            StartCoroutine(DoRangeAttack());
        }
        else
        {
            DoMove();
        }
    }

    protected override IEnumerator DoRangeAttack()
    {
        isAttacking = true;
        _wasAttacked = true;
        _animation.SetAnimation("Attack_01", 1f, false);
        var duration = _animation.getCurrentAnimDuration();
        yield return new WaitForSeconds(duration / 2f);
        Shoot();
        yield return new WaitForSeconds(duration / 2f);
        isAttacking = false;
        BackToDefaultAnimation();
        yield return new WaitForSeconds(_fireRate);
        _wasAttacked = false;
    }

    private void Shoot()
    {
        var bulletGO = Global.Instance.PrefabCache.EnemyBullet.Spawn(transform.parent, _bulletSpawnPoint.position);
        _audioSource.PlaySE(_attackSE);
        bulletGO.GetComponent<Bullet>().Init(this, _bulletSpeed, !_animation.skeleton.flipX);
    }
}
