/*
 * Drives an enemy that plays Attack_11 when the player is in attack sight, or Attack_01 when the
 * player is only in sight. After the animation it chases the player while taunting, until
 * delayAttack seconds pass and it may attack again. Taking damage cancels the cycle by clearing
 * isAttackPlayer and killing this component's tweens. Sight is a box cast in the facing direction.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Enemy53 : Enemy
{
    [SerializeField] private float delayAttack = 2f;
    private bool isAttackPlayer;
    private bool isMoveToTarget;
    /// <summary>
    /// The tween is kept so the per-frame chase schedules only one reset at a time.
    /// </summary>
    private Tween resetAttackTween;

    protected override IEnumerator Start()
    {
        yield return base.Start();
        isAttackPlayer = false;
    }

    protected override void Update()
    {
        base.Update();

        if (isTakingDamage)
        {
            isAttackPlayer = false;
            // This also kills a pending reset, and IsActive then returns false, so the next chase
            // frame schedules a new one.
            DOTween.Kill(this, false);
            return;
        }

        if (isMoveToTarget)
        {
            OnMoveToTarget();
        }

        // isAttackPlayer stays true through both the animation and the chase, so no new attack
        // starts until the reset runs.
        if (isAttackPlayer) return;
        if (IsTargetInAttackSight)
        {
            DoAttack("Attack_11");
            return;
        }

        if (IsTargetInSight)
        {
            DoAttack("Attack_01");
            return;
        }

        DoMove();
    }

    private void DoAttack(string attackState)
    {
        isAttackPlayer = true;
        FaceFollowPlayer();

        _animation.SetAnimation(attackState, 1f, true, false);
        var attackDuration = _animation.skeleton.Data.FindAnimation(attackState).duration;
        DOVirtual.DelayedCall(attackDuration, () =>
        {
            // Setting isTaunting makes DoMove turn the enemy toward the player each frame.
            isMoveToTarget = true;
            isTaunting = true;
        }).SetTarget(this);
    }

    private void OnMoveToTarget()
    {
        // Hitting air or ground ahead ends taunting, so the enemy keeps its current facing while
        // the chase continues.
        if (isFaceAir || isFaceGround)
        {
            isTaunting = false;
        }

        DoMove();

        if (resetAttackTween == null || !resetAttackTween.IsActive())
            resetAttackTween = DOVirtual.DelayedCall(delayAttack,
                () =>
                {
                    isAttackPlayer = false;
                    isMoveToTarget = false;
                }).SetTarget(this);
    }

    protected override void DoMove()
    {
        if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead || isTakingDamage ||
            !isOnGround)
        {
            return;
        }

        var targetSpeed = NormalSpeed;
        _animation.SetAnimation("Move_01", 1f, true, false);

        if (isTaunting)
        {
            _animation.skeleton.flipX = !(transform.position.x < PlayerController.Instance.transform.position.x);
        }

        CurrentSpeed = !_animation.skeleton.flipX ? NormalSpeed : -NormalSpeed;
        isMoving = true;
        transform.localPosition += Vector3.right * Time.deltaTime * CurrentSpeed;
    }

    protected override bool CheckPlayerInSight(float range)
    {
        // The box is centred 1 unit up, range × 1.28 wide and 2.5 tall, and is swept the same
        // distance in the facing direction. For example, a range of 5 gives a 6.4-wide box moved
        // 6.4 units.
        _hit = Physics2D.BoxCast(new Vector2(transform.position.x, transform.position.y + 1f),
            new Vector2(range * 1.28f, 2.5f), 0.0f, !_animation.skeleton.flipX ? Vector2.right : Vector2.left,
            range * 1.28f, GameManager.Instance._characterMask);
        return _hit.collider != null;
    }
}
