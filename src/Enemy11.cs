/*
 * Melee enemy that either strikes or moves each frame, with the isAttacking and _justAttack flags
 * deciding which. DoMeleeAttack plays prepare and strike and then hands off to DoIdle, which
 * clears isAttacking and holds _justAttack for a cooldown. A hit stops both stored routines and
 * ends by restarting DoIdle, so hits lead into the same pause.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class Enemy11 : Enemy
{
    /// <summary>
    /// True only during DoIdle's 1.5 s pause; it blocks both attacking and moving, so the enemy
    /// stands still after a strike or a hit.
    /// </summary>
    bool _justAttack = false;
    Coroutine _attackRoutine;
    Coroutine _idleRoutine;
    protected override void Awake()
    {
        base.Awake();
        startPos = transform.position;
    }

    protected override IEnumerator Start()
    {
        yield return base.Start();
    }

    protected override void Update()
    {
        base.Update();

        if (isTakingDamage)
            return;

        if (IsTargetInSight)
        {
            if (IsTargetInAttackSight)
            {
                // With both gates, one swing is 0.5 s prepare plus 1 s strike plus 1.5 s idle, so
                // attacks start at most every 3 s.
                if (!isAttacking && !_justAttack)
                {
                    _attackRoutine = StartCoroutine(DoMeleeAttack());
                }
            }
            else
            {
                if (!isAttacking && !_justAttack)
                    DoMove();
            }
        }
        else
        {
            if (!isAttacking && !_justAttack)
                DoMove();
        }
    }

    protected override IEnumerator DoMeleeAttack()
    {
        isAttacking = true;
        // Faces the player by flipping the skeleton when the enemy stands to the player's right.
        _animation.skeleton.flipX = transform.position.x > PlayerController.Instance.transform.position.x;
        _animation.SetAnimation("Attack_Prepare", 0.5f);
        yield return new WaitForSeconds(0.5f);
        _animation.SetAnimation("Attack_01", 1f);
        yield return new WaitForSeconds(1);
        _idleRoutine = StartCoroutine(DoIdle());
    }

    protected IEnumerator DoIdle()
    {
        isAttacking = false;
        _justAttack = true;
        _animation.SetAnimation("Idle_01", 1f);
        yield return new WaitForSeconds(1.5f);
        _justAttack = false;
    }

    protected override IEnumerator GettingDamage()
    {
        // Clearing both flags keeps the interrupted attack from blocking anything once the hit is
        // over.
        isAttacking = false;
        _justAttack = false;
        TakeDamageAnimation();
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        isTakingDamage = false;
        yield return new WaitForSeconds(1);
        isBusy = false;
        BackToDefaultAnimation();
    }

    protected override void TakeDamageAnimation()
    {
        if (_attackRoutine != null) StopCoroutine(_attackRoutine);
        if (_idleRoutine != null) StopCoroutine(_idleRoutine);
        base.TakeDamageAnimation();
    }

    protected override void BackToDefaultAnimation()
    {
        _idleRoutine = StartCoroutine(DoIdle());
    }
}
