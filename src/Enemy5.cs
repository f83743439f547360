/*
 * Melee enemy: walks its way, turns to the player in sight and strikes when the player is in
 * attack sight.
 */
using System.Collections;
using UnityEngine;

public class Enemy5 : Enemy
{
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

        if (IsTargetInAttackSight)
        {
            StartCoroutine(DoMeleeAttack());
        }
        else
        {
            DoMove();
        }
    }

    protected override IEnumerator DoMeleeAttack()
    {
        isAttacking = true;
        _animation.SetAnimation("Attack_01", 1f, false);
        _audioSource.PlaySE(_attackSE);
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        isAttacking = false;
        BackToDefaultAnimation();
    }
}
