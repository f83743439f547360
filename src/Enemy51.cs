/*
 * Drives a walking enemy that, once the player is in attack sight, faces them and loops Attack_01.
 * The isAttackPlayer flag blocks further checks until one animation length has passed. Each frame,
 * tweens are killed if the enemy is dead, then the base update runs, then CheckAttack.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Enemy51 : Enemy
{
    private bool isAttackPlayer;
    protected override IEnumerator Start()
    {
        yield return base.Start();
        isAttackPlayer = false;
    }

    protected override void Update()
    {
        if (isDead)
        {
             // This kills the pending reset of isAttackPlayer, which is targeted at this
             // component.
             DOTween.Kill(this, false);
        }
        base.Update();
        CheckAttack();
    }

    void CheckAttack()
    {
        if (isAttackPlayer)
        {
            return;
        }

        if (IsTargetInAttackSight)
        {
            DoAttack();
            return;
        }

        DoMove();
    }
    void DoAttack()
    {
        isAttackPlayer = true;
        FaceFollowPlayer();
        _animation.SetAnimation("Attack_01", 1f, true, false);
        DOVirtual.DelayedCall(_animation.skeleton.Data.FindAnimation("Attack_01").duration, () =>
        {
            isAttackPlayer = false;
        }).SetTarget(this);
    }

    protected override bool CheckPlayerInSight(float range)
    {
        // The ray starts range × 1.28 to the left and 2 units up and spans twice that to the
        // right, so it finds characters on either side whatever the facing. For example, a range
        // of 5 covers from 6.4 left to 6.4 right.
        _hit = Physics2D.Raycast(new Vector2(transform.position.x - range * 1.28f, transform.position.y + 2f), Vector2.right,
            range * 1.28f * 2, GameManager.Instance._characterMask);
        return _hit.collider != null;
    }
    
    protected override void DoMove()
    {
        if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead || isTakingDamage || !isOnGround)
        {
            return;
        }

        // HighSpeedMode also raises the Run_01 playback to 1.7× in BackToDefaultAnimation.
        float Speed = !HighSpeedMode ? NormalSpeed : FastSpeed;

        _animation.SetAnimation("Run_01", 1f, true, false);

        CurrentSpeed = !_animation.skeleton.flipX ? Speed : -Speed;
        transform.position += Vector3.right * Time.deltaTime * CurrentSpeed;
    }

    protected override void BackToDefaultAnimation()
    {
        if (isDead) return;
        _animation.SetAnimation("Run_01", 1f, true, false);
        _animation.timeScale = !HighSpeedMode ? 1f : 1.7f;
    }
}
