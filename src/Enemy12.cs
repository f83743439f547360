/*
 * Ranged enemy that attacks while the target is in sight and it is taunting, and moves otherwise.
 * Each attack plays the attack animation and then a forced idle through DoIdle, during which
 * _forceIdle blocks new attacks and movement. A hit cancels that idle and, for every type but E0,
 * plays the damage animation before returning to the default one.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class Enemy12 : Enemy 
{
    bool _forceIdle = false;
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
        if (IsTargetInSight && isTaunting)
        {
            if (!this.isAttacking && !this.isTakingDamage && !_forceIdle)
            {
                StartCoroutine(DoRangeAttack());
            }
        }
        else
        {
            if (!this.isAttacking && !this.isTakingDamage && !_forceIdle)
                DoMove();
        }
    }

    protected override IEnumerator DoRangeAttack()
    {
        isAttacking = true;
        _animation.SetAnimation("Attack_01", 1f, loop: false);

        // A full cycle is 0.3 + 1.8 s of attack plus 1.5 s of idle, 3.6 s in all.
        yield return new WaitForSeconds(0.3f);

        isAttacking = true;

        yield return new WaitForSeconds(1.8f);

        canDoAttack = false;
        isAttacking = false;
        _idleRoutine = StartCoroutine(DoIdle());
        // Waiting on the idle routine keeps this coroutine running until _forceIdle is cleared.
        yield return _idleRoutine;
    }

    IEnumerator DoIdle()
    {
        _forceIdle = true;
        _animation.SetAnimation("Idle_01", 1f, loop: false);
        yield return new WaitForSeconds(1.5f);
        _forceIdle = false;
    }

    protected override IEnumerator GettingDamage()
    {
        if (_idleRoutine != null) StopCoroutine(_idleRoutine);
        _forceIdle = false;
        // For E0 this method only clears the idle state and leaves isTakingDamage and isAttacking
        // as they are.
        if (id != EnemyTypeID.E0)
        {
            TakeDamageAnimation();
            yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
            isTakingDamage = false;
            isAttacking = false;
            BackToDefaultAnimation();
        }
    }
}
