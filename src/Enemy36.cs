/*
 * A stationary-until-spotted caster that looks for the player with a tall box cast and fires a
 * volley of magic balls. Update starts at most one DoRangeAttack at a time and walks only while no
 * volley is playing. The volley's coroutine handle is cleared only after its cooldown, which
 * spaces the attacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class Enemy36 : Enemy
{
    [SerializeField, SpineAnimation] private string _animAttack;

    [Header("MODIFIED ATTACK"), SerializeField] private Transform _magicBall;

    private Coroutine _attackCoroutine;

    [Header("Modified size check player"), SerializeField] private float _tileDownCheck = 2f;
    [SerializeField] private float _tileUpCheck = 2f;
    [SerializeField] private int _numberMagicBall = 3;

    [Header("time"), SerializeField] private float _timeCreateBall = 1f;
    [SerializeField] private float _timePerAttack = 1f;

    protected override bool CheckPlayerInSight(float range)
    {
        // The box is one tile (1.28 units) wide and covers the tiles below, the tiles above and
        // two more in height. With the defaults 2 and 2, that is 6 tiles, or 7.68 units.
        Vector2 boxSize = new Vector2(1.28f, (_tileDownCheck + _tileUpCheck + 2f) * 1.28f);
        Vector2 bottomRightCorner = new Vector2(_colliderTranform.position.x, _colliderTranform.position.y);
        // Shifts the box centre by half the difference between the up and down tiles; with equal
        // values it stays at the collider position.
        bottomRightCorner.y += (_tileUpCheck - _tileDownCheck) * 1.28f / 2f;
        // Casts toward the facing side for range tiles and stores the hit in _hit.
        _hit = Physics2D.BoxCast(bottomRightCorner, boxSize, 0, _animation.skeleton.flipX ? Vector2.left : Vector2.right, range * 1.28f, GameManager.Instance._characterMask);
        return _hit.collider != null;
    }

    protected override void Update()
    {
        base.Update();
        if (!isOnGround) return;
        if (IsTargetInAttackSight)
        {
            // _attackCoroutine stays set until _timePerAttack after the last ball, so no new
            // volley can begin during that cooldown.
            if (_attackCoroutine == null) _attackCoroutine = StartCoroutine(DoRangeAttack());
        }
        else if (!isAttacking) DoMove();
    }

    protected override IEnumerator DoRangeAttack()
    {
        isAttacking = true;
        _animation.SetAnimation(_animAttack, 1f, false);
        // Runs in parallel and switches to Idle_01 once the full attack animation has played.
        StartCoroutine(ResetAnim());
        // Balls start at the midpoint of the attack animation.
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration()/2f);

        // All balls use this one captured local position, spawned under the same parent so the
        // coordinates line up. They fly right when the skeleton is not flipped.
        Vector3 firstPos = transform.localPosition;
        for(int i = 0; i < _numberMagicBall; i++)
        {
            _magicBall.Spawn(transform.parent, firstPos).GetComponent<E36MagicBall>()
                .StartFire(!_animation.Skeleton.flipX, this);
            yield return new WaitForSeconds(_timeCreateBall);
        }
        isAttacking = false;

        yield return new WaitForSeconds(_timePerAttack);

        _attackCoroutine = null;
    }

    private IEnumerator ResetAnim()
    {
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        _animation.SetAnimation("Idle_01");
    }
}
