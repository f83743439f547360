/*
 * Drives a melee enemy's per-frame behaviour in a variant of Enemy5. Update gates on game state,
 * life and ground contact, then DoAction chooses between attacking, chasing the player with
 * DoMove, or heading for the map's defend target. The current target lives in _targetType, and
 * DoAction switches it from the player to the defend target once the player leaves sight range.
 */
using UnityEngine;

public class E5Minimode : Enemy5
{
    protected override void Update()
    {
        if (GameManager.Instance.gameState != GameState.Playing || _animation == null || isDead || isTakingDamage)
        {
            return;
        }

        isOnGround = CheckOnGround();
        // Airborne frames skip the facing check and DoAction entirely, so the enemy never decides
        // or moves while falling.
        if (!isOnGround) return;

        if (!disableCheckFace)
        {
            isFaceGround = CheckFaceWall();
        }

        if (_glitching)
        {
            StartCoroutine(DoGlitching());
        }

        DoAction();
    }

    protected override void DoMove()
    {
        if (isDead || isTakingDamage || !isOnGround || isAttacking)
        {
            return;
        }

        FaceFollowTarget();
        _animation.AnimationName = "Run_02";
        isMoving = true;
        // Moves at FastSpeed toward the facing side, leftward when flipX is set; with FastSpeed 3
        // and a 0.02 s frame it shifts 0.06 units.
        transform.localPosition += Vector3.right * Time.deltaTime *
                                   (_animation.skeleton.flipX ? -FastSpeed : FastSpeed);
    }


    private void DoAction()
    {
        if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead || isTakingDamage || !isOnGround)
        {
            return;
        }

        if (_targetType.Equals(SMTargetType.GRUMMY_BEAR))
        {
            // Both ranges are scaled by 1.28 before comparing, so a SightgRange of 5 reaches 6.4
            // units.
            IsTargetInSight = Vector2.Distance(transform.position,
                GameManager.Instance.MapData.DefendTarget.position) <= SightgRange * 1.28f;
            IsTargetInAttackSight = Vector2.Distance(transform.position,
                GameManager.Instance.MapData.DefendTarget.position) <= AttackSightgRange * 1.28f;
            if (IsTargetInAttackSight)
            {
                if (!isAttacking)
                {
                    StartCoroutine(DoMeleeAttack());
                }
            }
            else
            {
                MoveToGrumpy(true);
            }
        }
        else
        {
            IsTargetInSight =
                Vector2.Distance(transform.position, PlayerController.Instance.transform.position) <=
                SightgRange * 1.28f;
            IsTargetInAttackSight = Vector2.Distance(transform.position,
                                        PlayerController.Instance.transform.position) <= AttackSightgRange * 1.28f;
            if (IsTargetInSight)
            {
                if (IsTargetInAttackSight)
                {
                    if (!isAttacking)
                    {
                        StartCoroutine(DoMeleeAttack());
                    }
                }
                else
                {
                    DoMove();
                }
            }
            else
            {
                // Losing sight of the player hands control to the defend-target branch on the next
                // frame, and nothing in this class switches back.
                _targetType = SMTargetType.GRUMMY_BEAR;
            }
        }
    }
}
