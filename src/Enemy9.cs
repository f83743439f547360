/*
 * Enemy that starts dormant and must grow before it fights. A summoned one with Turn above 0 grows
 * half a second after Start; an unsummoned one grows when the player comes near or a sword skill
 * hits it. Once active, Update runs DoCycleAction, which either moves or runs a melee attack
 * followed by a one-second cooldown in DoIdle. Spine animation events drive the jump physics, and
 * GoDie reports the death back to its Enemy8 parent.
 */
using System.Collections;
using UnityEngine;
using Spine;

public class Enemy9 : Enemy
{
    [SerializeField] protected float JumpHeight;
    [SerializeField] protected float JumpWidth;

    /// <summary>
    /// Set by SummonSeedController; GoDie decrements its countSeed.
    /// </summary>
    public Enemy8 EnemyParent;
    public GameObject AppearEF;

    public bool IsSummoned;
    /// <summary>
    /// Volley number from the thrower; UnsummonSeedController sets 0, which skips the auto-grow in
    /// Start and gets no loot in GoDie.
    /// </summary>
    public int Turn = 1;

    private bool _canMove;

    private bool _growed;
    private bool _startedGrowing;

    protected override IEnumerator Start()
    {
        yield return base.Start();

        // Routes Spine events named Jump_Action, Jump_Max and Jump_Out to the jump handlers.
        _animation.state.Event += HandleAnimationEvent;

        _growed = false;
        // No contact damage until DoGrowUp finishes.
        OpenColliderDamage = false;

        _animation.loop = true;
        _animation.AnimationName = "Idle_11";

        yield return StartCoroutine(Utilities.WaitFor(0.5f));

        if (IsSummoned)
        {
            if (Turn > 0)
            {
                StartCoroutine(DoGrowUp());
            }
        }
    }

    protected override void Update()
    {
        // Skips everything, including base.Update, while the player is 16 or more units away
        // horizontally or 6 or more vertically.
        if (Mathf.Abs(transform.position.x - PlayerController.Instance.transform.position.x) >= 16 ||
            Mathf.Abs(transform.position.y - PlayerController.Instance.transform.position.y) >= 6)
        {
            return;
        }

        base.Update();
        if (!isOnGround || GameManager.Instance.gameState != GameState.Playing) return;
        if (IsSummoned)
        {
            DoCycleAction();
        }
        else
        {
            if (!_growed)
            {
                // Stays dormant until the player is within 2.6 by 2.56 units; _startedGrowing
                // stops later frames from starting a second DoGrowUp.
                if (Mathf.Abs(transform.position.x - PlayerController.Instance.transform.position.x) <= 2.6f
                    && Mathf.Abs(transform.position.y - PlayerController.Instance.transform.position.y) <= 2.56f
                    && !_startedGrowing)
                {
                    _startedGrowing = true;
                    StartCoroutine(DoGrowUp());
                }
            }
            else
            {
                DoCycleAction();
            }
        }
    }

    private void DoCycleAction()
    {
        if (IsTargetInAttackSight)
        {
            if (!isAttacking && !isTakingDamage)
            {
                if (canDoAttack)
                {
                    StartCoroutine(DoMeleeAttack());
                }
            }
        }
        else
        {
            if (isAttacking || isTakingDamage) return;

            if (GameManager.Instance.gameMode == GameMode.MiniMode)
            {
                DoMove2();
            }
            else
            {
                DoMove();
            }
        }
    }

    IEnumerator DoGrowUp()
    {
        yield return new WaitUntil(() => !IsFreezed);

        ObjectPoolExtensions.Spawn(AppearEF, transform.position);

        _animation.SetAnimation("Jump_01", 1f, false);

        yield return new WaitUntil(() => !IsFreezed);

        // Waits out the jump animation plus 0.3 s before setting the grown state and enabling
        // contact damage.
        yield return StartCoroutine(Utilities.WaitFor(_animation.getCurrentAnimDuration() + 0.3f));

        _canMove = true;
        _growed = true;

        OpenColliderDamage = true;
    }

    protected override IEnumerator DoMeleeAttack()
    {
        yield return new WaitUntil(() => !IsFreezed);

        isAttacking = true;
        // Cleared at once so DoCycleAction cannot start another attack; DoIdle sets it back after
        // a 1 s pause.
        canDoAttack = false;

        _animation.SetAnimation("Attack_01", 1f, false);

        yield return new WaitUntil(() => !IsFreezed);

        // Timeline: the box turns on at 0.3 s, off at 0.4 s, and the attack ends at 0.66 s, plus
        // any time spent frozen.
        yield return new WaitForSeconds(0.3f);

        SetAttackBox(true);

        yield return new WaitUntil(() => !IsFreezed);

        yield return new WaitForSeconds(0.1f);

        SetAttackBox(false);

        yield return new WaitUntil(() => !IsFreezed);

        yield return new WaitForSeconds(0.26f);

        isAttacking = false;

        StartCoroutine(DoIdle());
    }

    protected IEnumerator DoIdle()
    {
        yield return new WaitUntil(() => !IsFreezed);

        canDoAttack = false;

        _animation.SetAnimation("Idle_01", 1f, true);

        yield return new WaitUntil(() => !IsFreezed);

        yield return new WaitForSeconds(1f);

        canDoAttack = true;
    }

    void SetAttackBox(bool on)
    {
        // The attack box is the body collider shifted 0.57 toward the facing side (negative when
        // flipX), and it returns to center when off.
        _collider.offset = !on ? new Vector2(0, 0.69f) : new Vector2(!_animation.skeleton.flipX ? 0.57f : -0.57f, 0.69f);
    }

    void HandleAnimationEvent(TrackEntry entry, Spine.Event e)
    {
        switch (e.Data.Name)
        {
            case "Jump_Action":
                HandleJumpAction();
                break;
            case "Jump_Max":
                HandleJumpMax();
                break;
            case "Jump_Out":
                HandleJumpOut();
                break;
        }
    }

    protected void HandleJumpAction()
    {
        OpenColliderDamage = true;
        _rigidbody.velocity = new Vector2(JumpWidth, JumpHeight);
    }

    protected void HandleJumpMax()
    {
        // At the jump's peak, vertical speed is cut and gravity is raised to 3.2 for a fast fall;
        // Jump_Out restores it to 1.
        _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, 0);
        _rigidbody.gravityScale = 3.2f;
    }

    protected void HandleJumpOut()
    {
        _rigidbody.gravityScale = 1;
    }

    protected override void GoDie(bool immediately = false, bool dropMaterial = true, bool dropCoin = true, WeaponInfor weaponInfo = null)
    {
        if (EnemyParent != null)
        {
            // Frees one slot in the thrower's seed count, so it can throw again once the count
            // reaches 0.
            EnemyParent.countSeed -= 1;
        }
        // Loot drops only for summoned enemies from the first volley: with Turn 2 or Turn 0, both
        // material and coin are off.
        var allowMatAndCoin = Turn.Equals(1) && IsSummoned;
        base.GoDie(immediately, allowMatAndCoin, allowMatAndCoin);
    }

    protected override void TriggerSword()
    {
        // Dormant, ungrown enemies ignore the sword.
        if (IsSummoned)
        {
            base.TriggerSword();
        }
        else if (_growed)
        {
            base.TriggerSword();
        }
    }

    protected override void TriggerSwordEffectSkill(Transform target = null)
    {
        if (IsSummoned)
        {
            base.TriggerSwordEffectSkill(target);
        }
        else if (_growed)
        {
            base.TriggerSwordEffectSkill(target);
        }
        else if (!_startedGrowing)
        {
            _startedGrowing = true;
            StartCoroutine(DoGrowUp());
        }
    }

    protected override void TakeDamageAnimation()
    {
        base.TakeDamageAnimation();
        // Any damage animation counts as grown, so DoCycleAction runs even without DoGrowUp.
        _growed = true;
    }
}
