/*
 * Drives an enemy that either swings its arm at a seen player or goes into a close attack, and
 * walks otherwise. Update works as a small state machine. While attacking it does nothing, and
 * while in attack it waits for the arm to report it is done. Otherwise it picks the close attack,
 * the arm attack (limited by a 5 second cooldown) or movement. When the hand touches the player,
 * AttackPlayer slides the enemy to the player and loops Attack_11 for one animation length before
 * returning to none.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Enemy50 : Enemy
{
    /// <summary>
    /// none lets Update choose an action, attack waits on the arm, and attacking blocks Update
    /// until a delayed call resets it to none.
    /// </summary>
    private enum State
    {
        none,
        attack,
        moveNormal,
        attacking
    }
    
    private enum EnemyState
    {
        NormalState,
        PreAttack,
        Attack,
        MoveToTarget,
        Hit,
        Dead,
    }
    
    private State state = State.none;
    private float distanceMove = 6f;
    /// <summary>
    /// Cooldown flag for the arm attack, cleared by DoAttack and set back 5 seconds later.
    /// </summary>
    private bool canAttack ;

    [SerializeField] private E50Arm arm;
    [SerializeField] private E50Hand hand;
    protected override void Awake()
    {
        base.Awake();
        startPos = transform.position;
    }

    protected override IEnumerator Start()
    {
        yield return base.Start();
        canAttack = true;
        // The hand's player-collision callback is wired only after the base Start has finished.
        hand.onCollisionPlayer = AttackPlayer;
        state = State.none;
    }

    
    protected override void Update()
    {
        base.Update();
        // Movement is also skipped here, so the enemy stands still until the Attack_11 delay ends.
        if (state == State.attacking)
        {
            return;
        };

        if (state == State.attack)
        {
            // The attack state is left only when the arm reports its attack is over.
            if (arm.CheckNonAttack())
            {
                state = State.none;
            }
            return;
        }

        // This is checked before the sight check, so the close attack wins over the arm attack and
        // ignores the cooldown.
        if (IsTargetInAttackSight)
        {
            DoAttackPlayer();
            return;
            
        }

        if (IsTargetInSight && canAttack)
        {
            DoAttack();
            return;
        }

        DoMove();
    }


    void DoAttack()
    {
        canAttack = false;
        // The cooldown runs from the start of the attack, not its end.
        DOVirtual.DelayedCall(5f, () => { canAttack = true; });
        state = State.attack;
        _animation.SetAnimation("Attack_01", 1f, false, false);
        float attackDuration = _animation.skeleton.Data.FindAnimation("Attack_01").duration;
        
        // The arm gets 0.2 s less than the animation, so a 1.2 s Attack_01 gives the arm 1.0 s,
        // aimed with GetDirection.
        arm.DoAttack(attackDuration-0.2f,GetDirection());
    }

    /// <summary>
    /// Returns 1 when the player is to the right and -1 otherwise, including at equal x.
    /// </summary>
    private int GetDirection()
    {
        var pos = PlayerController.Instance.transform.position;
        if (pos.x > transform.position.x)
        {
            return 1;
        }

        return -1;
    }
    void AttackPlayer()
    {
        arm.Attackplayer();
        state = State.attacking;
        
        // The enemy moves to the player's x over 0.3 s, and the loop starts only after it arrives.
        transform.DOMoveX(PlayerController.Instance.transform.position.x, 0.3f).OnComplete(() =>
        {
            state = State.attacking;
            float attacking11Duration= _animation.skeleton.Data.FindAnimation("Attack_11").duration;
            if (!isDead)
            {
                _animation.SetAnimation("Attack_11", 1f, true, false);
            }
            // The reset is scheduled even if the enemy died and the animation was skipped.
            DOVirtual.DelayedCall(attacking11Duration*1, () =>
            {
                state = State.none;
            });
        });

    }
    

    void DoAttackPlayer()
    {
        state = State.attacking;
        
        float attacking11Duration= _animation.skeleton.Data.FindAnimation("Attack_11").duration;
        _animation.SetAnimation("Attack_11", 1f, true, false);
        DOVirtual.DelayedCall(attacking11Duration*1, () =>
        {
            state = State.none;
        });
    }

    private void OnDisable()
    {
        DOTween.Kill(this, false);
        DOTween.Kill(arm, false);
    }

    protected override void DoMove()
    {
        if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead || isTakingDamage || !isOnGround)
        {
            return;
        }

        _animation.SetAnimation("Run_01", 1f, true, false);
        if (isTaunting)
        {
            // The sprite is flipped when the player is to the left or level, and the HP bar sits 1
            // unit to the right when flipped and to the left otherwise.
            _animation.skeleton.flipX = !(transform.position.x < PlayerController.Instance.transform.position.x);

            _hpBar.transform.position = new Vector3(
                _animation.skeleton.flipX ? transform.position.x + 1f : transform.position.x - 1f,
                _hpBar.transform.position.y, 0);
        }

        // Unflipped moves toward +x and flipped toward -x.
        CurrentSpeed = !_animation.skeleton.flipX ? NormalSpeed : -NormalSpeed;
        isMoving = true;
        transform.localPosition += Vector3.right * Time.deltaTime * CurrentSpeed;
    }

    protected override void ChangeFaceDirection()
    {
       
        _hpBar.transform.position = new Vector3(
            _animation.skeleton.flipX ? transform.position.x + 1f : transform.position.x - 1f,
            _hpBar.transform.position.y, 0);
        base.ChangeFaceDirection();
    }
}
