/*
 * Runs a miniboss that meditates, walks toward the player and attacks in turns. Update fully
 * replaces the base loop: it first meditates once, then attacks whenever the player is in sight
 * and walks otherwise. After an attack, losing sight of the player starts a new meditation before
 * the miniboss moves again. The flags _isMeditating, _justAttack and isAttacking are shared
 * between Update and the coroutines and decide which branch runs each frame.
 */
using System.Collections;
using Spine.Unity;
using Spine;
using UnityEngine;

public class Miniboss13 : Enemy
{
    [SpineAnimation]
    [Header("Miniboss E13 Configs")]
    [SerializeField]
    private string _idleAnim;
    [SpineAnimation]
    [Header("Miniboss E13 Configs")]
    [SerializeField]
    private string _attackAnim;
    [SpineAnimation]
    [Header("Miniboss E13 Configs")]
    [SerializeField]
    private string _moveAnim;
    [SpineAnimation]
    [Header("Miniboss E13 Configs")]
    [SerializeField]
    private string _mediateAnim;
    [SerializeField]
    private float _meditateDuration = 3f;
    /// <summary>
    /// Forces one meditation before the miniboss does anything else.
    /// </summary>
    private bool _isFirstMeditating = true;
    private bool _isMeditating;
    [SerializeField]
    private float _preAttackDuration = 0.5f;
    [SerializeField]
    private float _attackDuration = 0.88f;
    [SerializeField]
    private float _restDuration = 3f;
    /// <summary>
    /// Set when an attack finishes and cleared by meditation or movement, so only a lost target
    /// right after an attack starts meditation.
    /// </summary>
    private bool _justAttack = false;
    private float _startXPos;

    protected override void Awake()
    {
        base.Awake();
        _startXPos = transform.position.x;
    }

    protected override IEnumerator Start()
    {
        yield return base.Start();
    }

    protected override void Update()
    {
        if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead)
            return;

        if (isTakingDamage)
            return;

        // Sight is refreshed every frame, including while meditating, so the checks below use this
        // frame's value.
        IsTargetInSight = CheckPlayerInSight(SightgRange);

        if (_isFirstMeditating)
        {
            if (!_isMeditating)
            {
                StartCoroutine(DoMediate());
            }
        }
        else
        {
            // This runs before movement, so the miniboss meditates instead of chasing once the
            // player leaves sight after an attack.
            if (_justAttack && !IsTargetInSight && !_isMeditating)
            {
                StartCoroutine(DoMediate());
            }

            if (_isMeditating)
            {
                return;
            }

            if (IsTargetInSight)
            {
                if (!isAttacking)
                {
                    StartCoroutine(DoMeleeAttack());
                }
            }
            else if (!isAttacking)
            {
                DoMove();
            }
        }

        if (_glitching)
        {
            StartCoroutine(DoGlitching());
        }
    }

    protected override IEnumerator DoMeleeAttack()
    {
        isAttacking = true;
        SetDirectionFollowPlayer();
        _animation.SetAnimation(_idleAnim, 1f, true);
        // With the defaults one attack cycle takes 3 s of idle plus 0.88 s of attack, 3.88 s in
        // all, and a new one can start as soon as isAttacking clears.
        yield return new WaitForSeconds(_restDuration);
        _animation.SetAnimation(_attackAnim);
        yield return new WaitForSeconds(_attackDuration);
        isAttacking = false;
        _justAttack = true;
    }

    private IEnumerator DoMediate()
    {
        _isMeditating = true;
        _animation.SetAnimation(_mediateAnim, 1f, true);
        // The default meditation lasts 3 s; Update skips both attacking and moving for that time.
        yield return new WaitForSeconds(_meditateDuration);
        _isMeditating = false;
        _isFirstMeditating = false;
        _justAttack = false;
    }

    protected override void DoMove()
    {
        if (GameManager.Instance.gameState == GameState.Pausing || GameManager.Instance.gameState == GameState.GameOver || GameManager.Instance.gameState == GameState.Prepare || !_animation || isDead || isTakingDamage || !isOnGround)
        {
            return;
        }
        // Clearing this here means that walking, rather than attacking, never leads to meditation.
        _justAttack = false;
        SetDirectionFollowPlayer();
        _animation.SetAnimation(_moveAnim, 1f, true);
        if (isTaunting)
        {
            _animation.skeleton.flipX = !(transform.position.x < PlayerController.Instance.transform.position.x);
        }

        // flipX facing left gives a negative speed, so the position moves left.
        CurrentSpeed = _animation.skeleton.flipX ? -NormalSpeed : NormalSpeed;
        isMoving = true;
        transform.localPosition += Vector3.right * Time.deltaTime * CurrentSpeed;
    }

    /// <summary>
    /// Waits for any running attack to end, then plays the attack animation for its full length.
    /// </summary>
    protected IEnumerator DoAttack()
    {
        yield return new WaitUntil(() => !isAttacking);
        isAttacking = true;
        _animation.AnimationName = _attackAnim;
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        isAttacking = false;
    }

    protected override IEnumerator GettingDamage()
    {
        // Clears the hit flag at once and ends after one frame, so the early return in Update does
        // not hold the miniboss after a hit.
        isTakingDamage = false;
        yield return null;
    }
}
