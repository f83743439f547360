/*
 * A hopping enemy whose jump is driven by Spine animation events rather than by the coroutine
 * itself. While the target is in sight, Update calls DoJump; Jump then waits for ground contact
 * and plays "Action_01". The events subscribed in Start apply the physics: take-off velocity, a
 * heavier fall from the apex, and normal gravity again. When the animation's duration has passed,
 * EndJump calls DoIdle, and WaitIdle re-enables `_canJump` 1.5 seconds later, so jumps are spaced
 * by that cooldown.
 */
using System.Collections;
using Spine;
using Spine.Unity;
using UnityEngine;

public class Enemy16 : Enemy
{
    /// <summary>
    /// Incremented once each time Jump actually begins, after ground contact.
    /// </summary>
    protected int _countJump;

    [Space(10)]
    [SerializeField, Range(0, 20)] protected float jumpHeight;
    [Space(10)]
    [SerializeField, Range(0, 20)] protected float jumpWidth;
    
    [SerializeField, Range(0, 20)] protected float attackJumpHeight;
    [SerializeField, Range(0, 20)] protected float attackJumpWidth;

    private bool _isJumping = false;
    private bool _justJump = false;

    protected bool _canJump = true;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override IEnumerator Start()
    {
        // Without this subscription "Action_01" would play but the rigidbody would never move,
        // because all jump physics happen in the event handlers.
        _animation.state.Event += HandleAnimationEvent;
        _canJump = true;
        yield return base.Start();
    }

    protected override void Update()
    {
        base.Update();

        if (this.isTakingDamage)
        {
            return;
        }

        if (this.IsTargetInSight)
        {
            if (!this.isAttacking && this._canJump)
            {
                this.DoJump();
            }
        }
        else
        {
            // Idle is skipped mid-jump so the jump animation is not cut off before EndJump runs.
            if (! _isJumping)
            {
                this.DoIdle();
            }
        }
    }

    protected void DoJump()
    {
        if (isDead || isTakingDamage || !isOnGround || !_canJump)
        {
            return;
        }

        // Cleared before the coroutine starts so later frames of Update cannot queue a second jump
        // while this one is pending.
        _canJump = false;
        this.StartCoroutine(this.Jump());
    }

    protected IEnumerator Jump()
    {
        // If the jump was requested in the air, the take-off is delayed until the enemy lands.
        yield return new WaitUntil(() => this.isOnGround);

        _isJumping = true;
        _countJump++;

        _animation.timeScale = 1;
        _animation.SetAnimation("Action_01", 1, false);

        // Reads the duration after "Action_01" was set, so the wait covers the whole jump
        // animation.
        yield return StartCoroutine(EndJump(_animation.getCurrentAnimDuration()));
    }

    protected IEnumerator EndJump (float time)
    {
        yield return new WaitForSeconds(time);
        _isJumping = false;
        this.DoIdle();
    }

    protected void DoIdle()
    {
        // Cleared here and restored only by WaitIdle, so idling acts as a 1.5 second cooldown
        // before the next jump.
        _canJump = false;
        this.isAttacking = false;
        _animation.SetAnimation("Idle_01", 1, true);

        StartCoroutine(WaitIdle());
    }

    private IEnumerator WaitIdle()
    {
        yield return new WaitForSeconds(1.5f);
        _canJump = true;
    }

    protected override IEnumerator GettingDamage()
    {
        if (this.id != EnemyTypeID.E0)
        {
            // For any id other than E0: face the player, play the hit animation, wait for its
            // length, then clear the damage flag so Update resumes jump decisions.
            this.FaceFollowPlayer();
            this.TakeDamageAnimation();
            yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
            this.isTakingDamage = false;
            this.BackToDefaultAnimation();
        }
    }

    protected override void BackToDefaultAnimation()
    {
        if (this.isDead)
        {
            return;
        }

        _animation.timeScale = 1;
        _animation.AnimationName = "Idle_01";
    }

    void HandleAnimationEvent(TrackEntry entry, Spine.Event e)
    {
        string eventName = e.Data.Name;
        switch (eventName)
        {
            case "Jump_Action":
                this.HandleJumpAction();
                break;
            case "Jump_Max":
                this.HandleJumpMax();
                break;
            case "Jump_Out":
                this.HandleJumpOut();
                break;
        }
    }

    protected void HandleJumpAction()
    {
        // The sign of the stored field follows the facing. For example, a width of 5 with flipX
        // set becomes -5, and that value persists in the field for later jumps.
        jumpWidth = !_animation.skeleton.flipX ? Mathf.Abs(jumpWidth) : -Mathf.Abs(jumpWidth);
        _rigidbody.velocity = new Vector2(jumpWidth, jumpHeight);
    }

    protected void HandleJumpMax()
    {
        // At the apex the upward speed is dropped and gravity is raised to 3.2, so the descent is
        // quicker than the rise. "Jump_Out" puts the scale back to 1.
        _rigidbody.velocity = new Vector2 (_rigidbody.velocity.x, 0);
        _rigidbody.gravityScale = 3.2f;
    }

    protected void HandleJumpOut()
    {
        _rigidbody.gravityScale = 1;
    }
}
