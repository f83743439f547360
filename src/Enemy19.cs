/*
 * A melee enemy that walks about and, when the target enters attack range, runs a single
 * attack-then-rest cycle. Update faces the target while it is in sight. It starts DoMeleeAttack
 * only when the enemy is neither attacking nor taking damage, and otherwise calls DoMove. The
 * isAttacking flag stays set for the whole attack and rest period, which keeps Update from
 * starting overlapping attacks.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class Enemy19 : Enemy
{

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

        if (this.IsTargetInSight)
        {
            _animation.skeleton.flipX = IsFacingLeft();

            if (this.IsTargetInAttackSight)
            {
                if (!isAttacking && !isTakingDamage)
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
            if (!isAttacking && !isTakingDamage)
            {
                DoMove();
            }
        }
    }

    protected override IEnumerator DoMeleeAttack()
    {
        // Set before any wait so Update's check blocks a second coroutine on the following frames.
        isAttacking = true;
        // Faces left when the player is to the left, fixing the direction for the whole attack.
        _animation.skeleton.flipX = PlayerController.Instance.transform.position.x < transform.position.x;
        _animation.SetAnimation("Attack_01", 1, true);
        float time = _animation.getCurrentAnimDuration();
        yield return new WaitForSeconds(time);
        _animation.SetAnimation("Idle_01", 1, true);
        // The rest period keeps isAttacking set, so one cycle lasts the attack animation's
        // duration plus 2.5 seconds.
        yield return new WaitForSeconds(2.5f);
        isAttacking = false;
    }
}
