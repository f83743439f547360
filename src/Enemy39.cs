/*
 * A child enemy that is launched into the air and cannot be damaged or knocked back until it first
 * lands. After landing it walks, or dashes forward with a tween-driven melee attack when the
 * target is in attack range. A cooldown flag spaces the attacks. Turning around kills any dash in
 * progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class Enemy39 : Enemy
{
    [Header("Anim name"), SerializeField, SpineAnimation] private string _animJump;
    [SerializeField, SpineAnimation] private string _animDown;
    [SerializeField, SpineAnimation] private string _animUp;

    [Header("Time modified"), SerializeField] private float _timeDelayAfterAttack = 1f;
    [SerializeField] private float _timeAttack = 0.5f;
    [SerializeField] private float _tileOutMax = 1f;
    [SerializeField] private float _tileOutMin = 2f;

    private Tween _attackTween;

    private bool _canTakeDamage;
    private bool _canAttack;

    protected override void OnEnable()
    {
        // Reset on every enable, so each activation starts airborne and invulnerable before the
        // base enable runs.
        isTaunting = true;
        _canTakeDamage = false;
        _canAttack = true;
        base.OnEnable();
        // Skips the up animation if the Spine state is not built yet.
        if (_animation && _animation.state != null) _animation.SetAnimation(_animUp, 1f, false);
    }

    protected override void Update()
    {
        base.Update();
        if(isOnGround && !isAttacking)
        {
            // The first grounded frame ends the invulnerability for good; nothing sets it back
            // until the next enable.
            if (!_canTakeDamage && isOnGround) _canTakeDamage = true;
            if (IsTargetInAttackSight && _canAttack) StartCoroutine(DoMeleeAttack());
            else DoMove();
        }
        else
        {
            if(!_canTakeDamage)
            {
                // While still airborne and invulnerable, shows the falling animation when moving
                // down and the rising one otherwise.
                _animation.SetAnimation(_rigidbody.velocity.y < 0f ? _animDown : _animUp, 1f, false);
            }
            FaceFollowPlayer();
            isTaunting = true;
        }
    }

    protected override void TakeDamage(WeaponInfor weapon, bool hasDebuff, float dmgPercent = 1f)
    {
        // Damage and both hit-effect overrides below are ignored until the first landing.
        if(_canTakeDamage)
        {
            base.TakeDamage(weapon, hasDebuff, dmgPercent);
        }
    }

    protected override void TakeHitEffect(bool changeVelo = true)
    {
        if(_canTakeDamage)
        {
            base.TakeHitEffect(changeVelo);
        }
    }

    protected override void TakeHitEffect(bool knockAirborne, int knockTile)
    {
        if (_canTakeDamage)
        {
            base.TakeHitEffect(knockAirborne, knockTile);
        }
    }

    protected override IEnumerator DoMeleeAttack()
    {
        isAttacking = true;
        _canAttack = false;
        // Dash length is the attack range plus a random extra in tiles. For example, range 1 plus
        // 1.5 gives 2.5 × 1.28 = 3.2 units.
        float moveX = (AttackSightgRange + Random.Range(_tileOutMin, _tileOutMax)) * 1.28f;
        _animation.SetAnimation("Attack_01", 1f, false);
        // The relative move waits one third of the animation, then lasts the other two thirds plus
        // _timeAttack. With a 0.9 s animation and _timeAttack 0.5, that is a 0.3 s delay and a 1.1
        // s move, ending with the 1.4 s wait below.
        _attackTween = transform.DOMoveX(_animation.skeleton.flipX ? -moveX : moveX, _animation.getCurrentAnimDuration() * 2 / 3 + _timeAttack
            , false).SetRelative().SetDelay(_animation.getCurrentAnimDuration() * 1 / 3);
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration() + _timeAttack);
        _animation.SetAnimation("Run_01");
        yield return new WaitForSeconds(_timeDelayAfterAttack);
        _canAttack = true;
        isAttacking = false;
    }

    public void AddForce(Vector2 velo)
    {
        // Replaces the current velocity outright rather than adding to it.
        _rigidbody.velocity = velo;
    }

    protected override void ChangeFaceDirection()
    {
        base.ChangeFaceDirection();
        // Kills the dash so the tween no longer drags the enemy the old way after turning.
        _attackTween?.Kill();
    }
}
