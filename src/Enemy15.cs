/*
 * Runs a boss enemy that picks its behaviour each frame from its remaining HP percentage. At 60%
 * or more it repeats skill1 rounds while the player is in sight and walks toward them otherwise.
 * From 20% up to 60% it plays skill2 in three turns, and below 20% it does a fast skill3 dash.
 * Each attack coroutine holds _isAttack for its whole run and opens movement windows through
 * _forceMove or _skill3Move, which Update turns into DoMove calls. Bombs come from the Spine
 * "Bomb_out" event, which reads the _attack2Turn value written by DoAttack2.
 */
using System.Collections;
using System.Collections.Generic;
using Sydelio.Common;
using Spine;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class Enemy15 : Enemy
{
    [Header("Animation")]
    [SpineAnimation]
    [SerializeField]
    private string prepareSkill1;

    [SpineAnimation]
    [SerializeField]
    private string skill1;

    [SpineAnimation]
    [SerializeField]
    private string prepareSkill2;

    [SpineAnimation]
    [SerializeField]
    private string skill2;

    [SpineAnimation]
    [SerializeField]
    private string prepareSkill3;

    [SpineAnimation]
    [SerializeField]
    private string skill3;

    [SpineAnimation]
    [SerializeField]
    private string walk;

    [SpineAnimation]
    [SerializeField]
    private string idle;

    [SpineAnimation]
    [SerializeField]
    private string _overloadAni;

    [SerializeField]
    private GameObject _bombPrefab;

    /// <summary>
    /// True while an attack coroutine runs; Update checks it before starting another, so attacks
    /// never overlap.
    /// </summary>
    private bool _isAttack;
    /// <summary>
    /// Set during the skill3 dash so Update moves the boss at FastSpeed with the skill3 animation.
    /// </summary>
    private bool _skill3Move;
    /// <summary>
    /// Set by DoAttack1 after each skill1; while true, Update moves the boss before any sight check
    /// and returns early.
    /// </summary>
    private bool _forceMove;

    /// <summary>
    /// Index 0 to 2 of the current skill2 round, handed to each spawned bomb.
    /// </summary>
    private int _attack2Turn;

    /// <summary>
    /// Stays false until PrepareBattle finishes, so Update does nothing during the intro.
    /// </summary>
    private bool _startAction;

    public Enemy15()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        startPos = transform.position;
    }

    protected override IEnumerator Start()
    {
        yield return base.Start();
        // Registered only after base.Start has completed; Spine events are routed to
        // HandleAnimationEvent from then on.
        _animation.state.Event += HandleAnimationEvent;
    }

    protected override void Update()
    {
        if (!_startAction || isDead) return;

        if (GameManager.Instance.gameState == GameState.Pausing ||
            GameManager.Instance.gameState == GameState.GameOver)
        {
            _animation.SetAnimation(idle);
            return;
        }

        // Only horizontal distance counts, with SightgRange scaled by 1.28; for example, a range
        // of 5 sees the player within 6.4 units.
        IsTargetInSight = Mathf.Abs(transform.position.x - PlayerController.Instance.transform.position.x) <=
                          SightgRange * 1.28f;

        // HP bands: 75% goes here, 40% goes to skill2, and 10% goes to skill3.
        if (GetHPPercent() >= 60)
        {
            if (_forceMove)
            {
                DoMove();
                return;
            }

            if (IsTargetInSight)
            {
                if (!_isAttack)
                {
                    StartCoroutine(DoAttack1());
                }
            }
            else
            {
                if (!_isAttack)
                {
                    DoMove();
                }
            }
        }
        else if (GetHPPercent() >= 20)
        {
            if (!_isAttack)
            {
                StartCoroutine(DoAttack2());
            }
        }
        else
        {
            if (!_isAttack)
            {
                StartCoroutine(DoAttack3());
            }

            // Checked even while the attack coroutine runs, because DoAttack3 itself never moves
            // the boss.
            if (_skill3Move)
            {
                DoMove();
            }
        }

        // While _glitching stays true, a new DoGlitching coroutine starts every frame that reaches
        // here; the forced-move branch returns before this point.
        if ((Debug.isDebugBuild && Input.GetKeyDown(KeyCode.G)) || _glitching)
        {
            StartCoroutine(DoGlitching());
        }
    }

    private IEnumerator DoIdle(float duration)
    {
        // flipX is true when the boss stands at or to the right of the player, so it turns to face
        // them.
        _animation.skeleton.flipX = !(transform.position.x < PlayerController.Instance.transform.position.x);
        _animation.SetAnimation(idle);
        yield return new WaitForSeconds(duration);
    }

    private IEnumerator DoAttack1()
    {
        _isAttack = true;
        for (var i = 0; i < 3; i++)
        {
            _animation.SetAnimation(prepareSkill1);
            yield return new WaitForSeconds(1f);
            _animation.SetAnimation(skill1, false);
            yield return new WaitForSeconds(1.1f);
            _forceMove = true;
            // Each round lasts 1 + 1.1 + 1 = 3.1 s, and the last only 2.3 s. Together with the 3 s
            // overload, one DoAttack1 run takes 11.5 s.
            yield return new WaitForSeconds(i != 2 ? 1f : 0.2f);
            _forceMove = false;
        }

        _animation.SetAnimation(_overloadAni);
        yield return new WaitForSeconds(3f);
        _isAttack = false;
    }

    private IEnumerator DoAttack2()
    {
        _isAttack = true;
        for (var i = 0; i < 3; i++)
        {
            FaceFollowPlayer();
            _attack2Turn = i;
            _animation.SetAnimation(skill2);
            yield return new WaitForSeconds(2.26f);
        }

        // Three turns of 2.26 s plus 2 s idle hold _isAttack for 8.78 s.
        yield return StartCoroutine(DoIdle(2f));
        _isAttack = false;
    }

    private IEnumerator DoAttack3()
    {
        _isAttack = true;
        _animation.skeleton.flipX = !(transform.position.x < PlayerController.Instance.transform.position.x);
        _animation.SetAnimation(prepareSkill1);
        yield return new WaitForSeconds(2f);
        // Update calls DoMove for the 4 s that this flag is true.
        _skill3Move = true;
        _animation.SetAnimation(skill3);
        yield return new WaitForSeconds(4f);
        _skill3Move = false;
        _animation.SetAnimation(_overloadAni);
        yield return new WaitForSeconds(3f);
        _isAttack = false;
    }

    protected override void DoMove()
    {
        if (GameManager.Instance.gameState == GameState.Pausing ||
            GameManager.Instance.gameState == GameState.GameOver ||
            GameManager.Instance.gameState == GameState.Menu || isDead)
        {
            return;
        }

        _animation.SetAnimation(!_skill3Move ? walk : skill3);
        _animation.skeleton.flipX = !(transform.position.x < PlayerController.Instance.transform.position.x);
        var speed = !_skill3Move ? NormalSpeed : FastSpeed;
        // When the boss is unflipped the speed is positive, moving it along +x toward a player on
        // its right.
        CurrentSpeed = !_animation.skeleton.flipX ? speed : -speed;
        isMoving = true;
        // The change goes to localPosition, so the world direction depends on any parent
        // transform.
        transform.localPosition += Vector3.right * Time.deltaTime * CurrentSpeed;
    }

    protected override IEnumerator DoMeleeAttack()
    {
        if (!IsTargetInAttackSight || isAttacking || isTakingDamage) yield break;

        isAttacking = true;
        var prepareDuration = 0f;
        var attackDuration = 0f;
        // The integer Range excludes its upper bound, so each prepare animation has an even
        // chance.
        var _prepareAttackAnimation = Random.Range(0, 2) != 0 ? "Prepare_Attack_02" : "Prepare_Attack_01";
        _animation.SetAnimation(_prepareAttackAnimation);
        prepareDuration = _animation.getCurrentAnimDuration();
        yield return new WaitForSeconds(prepareDuration);
        // The boss faces the player again after the wind-up, since the player may have crossed
        // over during it.
        _animation.skeleton.flipX = PlayerController.Instance.transform.position.x < transform.position.x;
        _animation.SetAnimation("Attack_01");
        attackDuration = _animation.getCurrentAnimDuration();
        yield return new WaitForSeconds(attackDuration);
        _animation.SetAnimation("Idle_01");
        yield return new WaitForSeconds(3.5f);
        isAttacking = false;
    }

    public override void DoPrepare(float delay)
    {
        StartCoroutine(PrepareBattle(delay));
    }

    protected override IEnumerator PrepareBattle(float delay)
    {
        yield return new WaitForSeconds(delay);
        _animation.SetAnimation(prepareSkill1);
        _hpBar.FillHP(2f);
        yield return new WaitForSeconds(2f);
        _startAction = true;
    }

    protected override IEnumerator GettingDamage()
    {
        // This replaces the usual hit reaction: isTakingDamage clears at once, so DoMeleeAttack's
        // guard is not held by damage.
        _glitching = true;
        isTakingDamage = false;
        yield return null;
    }

    protected override void TakeDamageAnimation()
    {
    }

    protected override void GoDie(bool immediately = false, bool dropMaterial = true, bool dropCoin = true,
        WeaponInfor weaponInfo = null)
    {
        base.GoDie(immediately, dropMaterial, dropCoin, weaponInfo);
        EventDispatcher.Dispatch(30, this);
    }

    private void DoThrowBomb()
    {
        Utilities.Log("Throw bomb");
        var bomb = _bombPrefab.Spawn();
        // Each bomb is parented to this boss's transform.
        bomb.transform.parent = transform;
        var b = bomb.GetComponent<E15Bomb>();
        // The bomb receives the current facing, the boss damage of the current mode, and the turn
        // index.
        b.Init(_animation.skeleton.flipX, enemyInfo.CurrentMode.BossDamage, _attack2Turn);
    }

    private void HandleAnimationEvent(TrackEntry entry, Spine.Event e)
    {
        switch (e.Data.Name)
        {
            // Only this event name does anything; all other Spine events are ignored.
            case "Bomb_out":
                DoThrowBomb();
                break;
        }
    }
}
