/*
 * Ranged enemy that repeats an attack loop whenever the player is close enough, and does not call
 * the base Update. Each frame it faces the player and, if no attack or hit is in progress, starts
 * DoRangeAttack. A hit stops that routine, sets _glitching and plays a short hit animation.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class Enemy13 : Enemy 
{
    [SpineAnimation]
    [SerializeField] protected string _idleAni;
    [SpineAnimation]
    [SerializeField] protected string _attackAni;

    protected Coroutine _enemy13RangeAttackRoutine;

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
        if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead)
            return;

        // For example, with SightgRange 10 the enemy reacts only while the player is within 12.8
        // units.
        var d = Vector2.Distance(PlayerController.Instance.transform.position, transform.position);
        _animation.skeleton.FlipX = IsFacingLeft();
        if (d > SightgRange * 1.28f)
            return;

        if (!isTakingDamage && !isAttacking)
        {
            _enemy13RangeAttackRoutine = StartCoroutine(DoRangeAttack());
        }

        // While _glitching is true, a DoGlitching coroutine is started on every frame that gets
        // this far.
        if (_glitching)
        {
            StartCoroutine(DoGlitching());
        }
    }


    protected override IEnumerator DoRangeAttack()
    {
        FaceFollowTarget();
        isAttacking = true;
        _animation.SetAnimation(_idleAni, 1f, true);

        yield return new WaitForSeconds(0.5f);

        _animation.SetAnimation(_attackAni, 1f, false);
        yield return new WaitForSeconds(0.86f);
        _animation.SetAnimation(_idleAni, 1f, true);
        yield return new WaitForSeconds(1.5f);

        // The loop spans 0.5 + 0.86 + 1.5 = 2.86 s, after which the next frame starts it again.
        isAttacking = false;
    }

    protected override IEnumerator GettingDamage()
    {
        if (_enemy13RangeAttackRoutine != null)
            StopCoroutine(_enemy13RangeAttackRoutine);
        isAttacking = false;
        _glitching = true;
        _animation.SetAnimation("Hit_01", 1f, false);
        yield return new WaitForSeconds(0.4f);
        isTakingDamage = false;
        BackToDefaultAnimation();
    }
}
