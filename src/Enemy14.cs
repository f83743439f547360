/*
 * Enemy driven by a timed phase cycle of run, dash and idle, with its own Update in place of the
 * base one. A countdown moves to the next phase when it reaches zero, and a switch then acts on
 * the current phase each frame. In the dash phase, short DoDash coroutines replay the attack
 * animation and toggle isAttacking, and the frames between them move at _dashSpeed.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class Enemy14 : Enemy
{
    [SerializeField] float _dashSpeed;
    [SerializeField] float _idleTime;
    [SerializeField] float _runTime;
    [SerializeField] float _dashTime;
    [SpineAnimation]
    [SerializeField] string _idleAnim;
    [SpineAnimation]
    [SerializeField] string _attackAnim;
    
    bool _isCounting = false;
    /// <summary>
    /// Seconds left in the current phase; it counts down only while _isCounting is set.
    /// </summary>
    float _coutingTime = 0;

    bool _isDashing = false;
    E14Action _action = E14Action.Run;

    protected override IEnumerator Start()
    {
        Reset();
        // Returns the base enumerator itself, so Unity runs base.Start after Reset has been
        // called.
        return base.Start();
    }

    protected override void Update()
    {
        if (GameManager.Instance.gameState == GameState.Pausing ||
            GameManager.Instance.gameState == GameState.GameOver ||
            GameManager.Instance.gameState == GameState.Menu ||
            !_animation ||
            isDead)
        {
            return;
        }

        if (_isCounting)
        {
            _coutingTime -= Time.deltaTime;
            // Leftover below zero is dropped: if the counter reaches -0.01, the next phase still
            // gets its full time. With _idleTime 1, _runTime 2 and _dashTime 0.5, one cycle takes
            // 3.5 s.
            if (_coutingTime <= 0)
            {
                if (_action == E14Action.Dash)
                {
                    _coutingTime = _idleTime;
                    _isCounting = true;
                    _action = E14Action.Idle;
                }
                else
                if(_action == E14Action.Idle)
                {
                    _coutingTime = _runTime;
                    _isCounting = true;
                    _action = E14Action.Run;
                }
                else if(_action == E14Action.Run)
                {
                    _coutingTime = _dashTime;
                    _action = E14Action.Dash;
                }
            }
        }

        switch (_action)
        {
            case E14Action.Idle:
                DoIdle();
                break;
            case E14Action.Run:
                DoMove();
                break;
            case E14Action.Dash:
                // Each DoDash holds isAttacking for 0.2 s, so the dash alternates a fresh attack
                // animation with frames of DoMove at _dashSpeed.
                if (!this.isAttacking)
                    StartCoroutine(DoDash());
                else
                    DoMove(_dashSpeed);
                break;
            default:
                break;
        }

    }

    IEnumerator DoDash()
    {
        isAttacking = true;
        FaceFollowPlayer();
        _animation.SetAnimation(_attackAnim, 1f, loop: false);
        yield return new WaitForSeconds(0.2f);
        isAttacking = false;
    }

    void DoIdle()
    {
        _animation.SetAnimation(_idleAnim, 1f, true);
    }

    protected override void BackToDefaultAnimation()
    {
        // Once dead, the idle animation is not applied.
        if(isDead)
            return;
        _animation.SetAnimation(_idleAnim, 1f, true);
    }

    enum E14Action
    {
        Idle,
        Run,
        Dash,
    }
}
