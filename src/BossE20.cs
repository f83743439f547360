/*
 * Drives a boss that moves through three attack phases. It starts by throwing balls over up to
 * three turns, then does a jump-and-slam, then settles into a close-range phase where it walks
 * toward the player and strikes when the player is in sight. Update calls DoAction each frame
 * while _startAction is set. DoAction starts an attack coroutine only while isBusy is clear, and
 * each coroutine sets isBusy on entry and clears it when done. The ball and jump coroutines also
 * change state and _currentTurn, which is how the phases move on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class BossE20 : Boss
{
    [SerializeField, SpineAnimation] private string _attack1;
    [SerializeField, SpineAnimation] private string _attack2;

    [SerializeField, SpineAnimation] private string _attack3Up;
    [SerializeField, SpineAnimation] private string _attack3Down;
    [SerializeField, SpineAnimation] private string _attack3OnGround;

    [SerializeField, SpineAnimation] private string _idle;
    /// <summary>
    /// Set by each attack coroutine on entry and cleared at its end; DoAction checks it so a new
    /// attack is not started every frame while one is still playing.
    /// </summary>
    private bool isBusy;
    [HideInInspector] public GameObject Target;
    /// <summary>
    /// Each entry spawns one ball, then is multiplied by 0.2 to give the pause in seconds before
    /// the next entry, so {1, 3} throws two balls with a 0.2 s and then a 0.6 s pause; turns 1, 2
    /// and 3 use the three arrays in order.
    /// </summary>
    [SerializeField] private int[] _ballTurn1;
    [SerializeField] private int[] _ballTurn2;
    [SerializeField] private int[] _ballTurn3;
    [SerializeField] private GameObject _ballPrefab;
    /// <summary>
    /// Ground height captured at the start of DoAttack3; the slam tween lands back on this y.
    /// </summary>
    private float _yGroundPos;
    [SerializeField] private Transform _leftBallPoint;
    [SerializeField] private Transform _rightBallPoint;

    [Header("Skill 3 configs")] [SerializeField]
    private float _skill3JumpHeight = 8f;

    [SerializeField] private float _skill3JumpUpTime = 5f;
    [SerializeField] private float _skill3JumpDownTime = 5f;
    /// <summary>
    /// Time spent hovering at the top of the jump; it is the duration of a DOMoveZ(0) tween used as
    /// the delay between rise and dive.
    /// </summary>
    [SerializeField] private float _skill3HoldTime = 2f;

    /// <summary>
    /// Starts in the ball-throwing phase.
    /// </summary>
    private AttackState state = AttackState.ATTACK2;
    /// <summary>
    /// Selects which _ballTurn array DoThrowBalls uses; values outside 1 to 3 fall back to
    /// _ballTurn1, and after turn 3 it wraps to 1.
    /// </summary>
    [SerializeField] private int _currentTurn = 1;

    protected override void Start()
    {
        base.Start();
        if (PlayerController.Instance != null)
        {
            Target = PlayerController.Instance.gameObject;
        }
    }

    protected override void Update()
    {
        base.Update();

        // On game over the boss drops to looping idle and stops acting; clearing _startAction
        // keeps this from repeating each frame.
        if (GameManager.Instance.gameState == GameState.GameOver && _startAction)
        {
            SetAnimation(_idle, 1f, true);
            _startAction = false;
        }

        if (!_startAction) return;
        DoAction();

        // The glitch coroutine starts on G in debug builds or while _glitching is set.
        if ((Debug.isDebugBuild && Input.GetKeyDown(KeyCode.G)) || _glitching )
        {
            StartCoroutine(DoGlitching());
        }
    }

    public override void OnRevivalSuccess()
    {
        _startAction = true;
    }

    private void DoAction()
    {
        if (Target == null)
        {
            Target = PlayerController.Instance.gameObject;
        }

        // In debug builds, R jumps straight to the jump-and-slam phase.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.R))
        {
            state = AttackState.ATTACK3;
            _startAction = true;
        }

        if (!_startAction) return;
        switch (state)
        {
            case AttackState.ATTACK1:
                // Walks toward the player until playerInSight, then swings; while an attack runs
                // neither branch fires.
                if (!playerInSight && !isBusy)
                {
                    DoMove();
                }
                else if (!isBusy)
                {
                    StartCoroutine(DoAttack1());
                }

                break;
            case AttackState.ATTACK2:
                if (!isBusy)
                {
                    StartCoroutine(DoAttack2());
                }

                break;
            case AttackState.ATTACK3:
                if (!isBusy)
                {
                    StartCoroutine(DoAttack3());
                }

                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    IEnumerator DoAttack1()
    {
        FaceFollowPlayer();
        isBusy = true;
        SetAnimation(_attack1, 1f, false);
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration()); // atk duration
        SetAnimation(_idle, 1f, true);
        yield return new WaitForSeconds(2f);
        isBusy = false;
    }

    IEnumerator DoAttack2()
    {
        isBusy = true;
        FaceFollowPlayer();

        // flipX is true when the boss stands to the right of the target; DoThrowBalls reads it to
        // pick the spawn point and the value passed to Init.
        _animation.skeleton.flipX = transform.position.x > Target.transform.position.x;

        SetAnimation(_attack2, 1f, false);
        var duration = _animation.getCurrentAnimDuration();
        // Waits a quarter of the throw animation before the first ball; DoThrowBalls restarts the
        // same animation and later clears isBusy.
        yield return new WaitForSeconds(duration/4);
        yield return StartCoroutine(DoThrowBalls());
    }

    IEnumerator DoAttack3()
    {
        isBusy = true;

        bool isIdle = false;
        _yGroundPos = transform.position.y;
        FaceFollowPlayer();
        // In SpecialMode the jump is skipped: the boss idles for 2 s and moves straight to
        // ATTACK1.
        if (Global.Instance.GameMode == GameMode.SpecialMode)
        {
            isIdle = true;
            yield return new WaitUntil(() => isIdle);
            SetAnimation(_idle, 1f, true);
            yield return new WaitForSeconds(2f);
            state = AttackState.ATTACK1;
            isBusy = false;
            
            yield break;
        }
        
        SetAnimation(_attack3Up, 1f, false);
        
        // Gravity is zeroed so the rigidbody does not pull against the tweens; it is restored once
        // the boss lands.
        _rigidbody.gravityScale = 0;
        transform.DOMoveY(transform.position.y + _skill3JumpHeight, _skill3JumpUpTime)
            .OnComplete(() =>
            {
                // The DOMoveZ to 0 acts as the hover delay before the dive.
                transform.DOMoveZ(0, _skill3HoldTime)
                    .OnComplete(() =>
                    {
                        // The dive aims at where the player is when the hover ends, not where they
                        // were at the jump.
                        var target = PlayerController.Instance.transform.position;
                        SetAnimation(_attack3Down, 1f, false);
                        FaceFollowPlayer();
                        
                        transform.DOMove(new Vector3(target.x, _yGroundPos), _skill3JumpDownTime)
                            .OnComplete(() =>
                            {
                                _rigidbody.gravityScale = 1;
                                // A short 0.2 s tween delays the isIdle flag that releases the
                                // WaitUntil below.
                                transform.DOMoveZ(0, .2f).OnComplete(() => isIdle = true);
                            });
                    });
            });
        // The tween chain runs outside this coroutine, so this waits for its last callback.
        yield return new WaitUntil(() => isIdle);

        SetAnimation(_idle, 1f, true);
        yield return new WaitForSeconds(2f);
        state = AttackState.ATTACK1;
        isBusy = false;
    }


    IEnumerator DoJumpAttack()
    {
        // Plays only the rise animation in place, then idles 3 s before clearing isBusy; it does
        // not move the boss.
        _animation.skeleton.flipX = transform.position.x > Target.transform.position.x;

        isBusy = true;
        SetAnimation(_attack3Up, 1f, false);
        
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        SetAnimation(_idle, 1f, true);
        yield return new WaitForSeconds(3f);
        isBusy = false;
    }

    protected override void DoMove()
    {
        // Faces the target before base movement, using the same flip rule as the attacks.
        _animation.skeleton.flipX = transform.position.x > Target.transform.position.x;
        base.DoMove();
    }

    IEnumerator DoThrowBalls()
    {
        SetAnimation(_attack2, 1f, false);


        int[] ballsPerCycle;
        switch (_currentTurn)
        {
            case 1:
                ballsPerCycle = _ballTurn1;
                break;
            case 2:
                ballsPerCycle = _ballTurn2;
                break;
            case 3:
                ballsPerCycle = _ballTurn3;
                break;
            default:
                ballsPerCycle = _ballTurn1;
                break;
        }

        foreach (var count in ballsPerCycle)
        {
            // If either spawn point is missing, the entry is skipped along with its pause.
            if (!_leftBallPoint || !_rightBallPoint)
                continue;
            // The spawn point follows the facing: flipX uses _rightBallPoint, and Init gets
            // !flipX.
            var ballSpawnPos = _animation.skeleton.flipX ? _rightBallPoint.position : _leftBallPoint.position;

            var ball = ObjectPoolExtensions.Spawn(_ballPrefab, ballSpawnPos);
            var bossBall = ball.GetComponent<Boss2Ball>();
            if (bossBall != null)
            {
                bossBall.Init((ballSpawnPos), this, !_animation.skeleton.flipX);
            }

            yield return new WaitForSeconds(count * 0.2f);
        }

        // The turn advances only after every entry has been thrown.
        _currentTurn++;
        yield return new WaitForSeconds(0.5f);

        SetAnimation(_idle, 1f, true);
        yield return new WaitForSeconds(2f);
        isBusy = false;

        // After the third turn the counter wraps and the next DoAction starts the jump-and-slam;
        // isBusy is already clear, so that happens on the next frame.
        if (_currentTurn > 3)
        {
            _currentTurn = 1;
            state = AttackState.ATTACK3;
        }
    }

    public override void DoPrepare(float delay)
    {
        base.DoPrepare(delay);
        StartCoroutine(PrepareBattle(delay));
    }

    /// <summary>
    /// Idles after the given delay, fills the boss HP bar, and lets Update start acting 2 s later.
    /// </summary>
    protected IEnumerator PrepareBattle(float delay)
    {
        yield return new WaitForSeconds(delay);
        SetAnimation(_idle, 1f, true);
        MenuEndGame.Instance.IngamePanel.BossHPBar.FillHP(2);
        yield return new WaitForSeconds(2);
        _startAction = true;
    }

    private enum AttackState
    {
        ATTACK1,
        ATTACK2,
        ATTACK3,
    }
}
