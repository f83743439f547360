/*
 * Runs a stationary enemy that lobs bombs at the player through a small state machine stepped in
 * Update. Idle plays a pre-attack animation once the player is in sight, then a delayed tween sets
 * isStartAttack and the OnAttack state. The attack coroutine consumes that flag, so only one
 * attack cycle runs at a time. The Spine "Attack" event performs the throw. On death, a damaging
 * effect spawns after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using Spine;

public class Enemy55 : Enemy
{
    [SerializeField]
    float delayAttack = 2;
    [SerializeField]
    Transform bomb;
    [SerializeField]
    Transform enemyWeapon;
    [SerializeField]
    GameObject dieEffect;
    PlayerController playerConrol;

    GameObject bombClone;

    const string eventName = "Attack";

    string oldAnimation;
    bool isStartAttack;
    public State state = State.None;

    public enum State
    {
        None,
        OnIdle,
        OnHit,
        OnAttack,
        OnDie
    }

    protected override IEnumerator Start()
    {

        HandleEvent();

        playerConrol = PlayerController.Instance;

        state = State.OnIdle;

        disableCheckFace = true;

        yield return base.Start();
    }

    protected override void Update()
    {
        base.Update();

        // Zero HP forces OnDie, which neither branch below handles, so idling and attacking stop.
        if (_currentHp == 0)
        {
            state = State.OnDie;
        }


        if (state == State.OnIdle)
        {
            Idle();
        }
        else if (state == State.OnAttack)
        {
            StartCoroutine(IEAttack());
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        state = State.OnIdle;
    }

    void Idle()
    {
        SetAni("Idle_01", true);

        if (IsTargetInSight)
        {
            FaceFollowPlayer();
            SetAni("Pre_Attack", false);
            // Parking the machine in None keeps Idle from running again each frame and stacking
            // delayed calls while Pre_Attack plays.
            state = State.None;

            DOVirtual.DelayedCall(_animation.getCurrentAnimDuration(), () => {
                isStartAttack = true;
                state = State.OnAttack;
            });
        }

        
    }

    IEnumerator IEAttack()
    {
        if (isStartAttack)
        {
            // Update starts this coroutine every frame while the state is OnAttack. Clearing the
            // flag first makes those later copies exit at once.
            isStartAttack = false;

            FaceFollowPlayer();
            SetAni("Attack_01", false);
    

            yield return Yielder.Get(_animation.getCurrentAnimDuration());
            // None holds the machine during the pause, so no new attack begins before delayAttack
            // elapses.
            state = State.None;

            SetAni("Idle_11", true);

            FaceFollowPlayer();

            DOVirtual.DelayedCall(delayAttack, () => {
                if (IsTargetInSight)
                {
                    isStartAttack = true;
                    state = State.OnAttack;
                }
                else
                {
                    state = State.OnIdle;
                }
            });


        }

    }

    void ThrowFirecrackers()
    {
        // Worked case with time 1: if the player is 4 units to the right at the same height, alpha
        // is atan(4.9033/4), velocityAxisX comes out to 4, and velocityAxisY is 4.9033 + 9.8066,
        // about 14.71.
        float horizontalDistance = playerConrol.transform.position.x - transform.position.x; 
        float verticalDistance = playerConrol.transform.position.y - transform.position.y; 


        //the gravity
        float gravity = 9.8066f; 

        //the time to hit target at the TargetPosition
        float time = 1f;


        //the angle of shooting 
        float alpha = Mathf.Atan((verticalDistance + gravity / 2f * Mathf.Pow(time, 2)) / horizontalDistance);

        // the initial speed of projectile
        float v0 = horizontalDistance / (Mathf.Cos(alpha) * time);

        float velocityAxisX = v0 * Mathf.Cos(alpha);
        float velocityAxisY = v0 * Mathf.Sin(alpha) + gravity * time;

        // The bomb spawns 1.5 units above the weapon point. Init receives this enemy as its owner.
        bombClone = Instantiate(bomb.gameObject, enemyWeapon.position + Vector3.up*1.5f, Quaternion.identity);
        bombClone.GetComponent<Bomb>().Init(this);
   
        var rigi2D = bombClone.GetComponent<Rigidbody2D>();
        rigi2D.velocity = new Vector2(velocityAxisX, velocityAxisY);
    }

    protected override void GoDie(bool immediately = false, bool dropMaterial = true, bool dropCoin = true, WeaponInfor weaponInfo = null)
    {
        base.GoDie(immediately, dropMaterial, dropCoin, weaponInfo);

        // After 1.83 seconds, a hit effect spawns 2 units up and 0.5 units to the side chosen by
        // flipX. It deals twice the mode damage and is removed after 0.5 seconds.
        DOVirtual.DelayedCall(1.83f, () =>
        {
            var dieEffect = Instantiate(this.dieEffect, new Vector2(!_animation.skeleton.flipX? transform.position.x - 0.5f : transform.position.x + 0.5f, transform.position.y+2f), Quaternion.identity);
            dieEffect.GetComponent<EnemyWeaponDamage>().Damage = enemyInfo.CurrentMode.Damage * 2;
            Destroy(dieEffect, 0.5f);
  
        });
    }

    void SetAni(string aniamtionname, bool isLoop)
    {
        // Requests made while taking damage are dropped, so the hit animation is not cut off.
        // oldAnimation only records animations that actually started.
        if (_animation == null || _animation.AnimationName == null || isTakingDamage)
            return;

        _animation.SetAnimation(aniamtionname, 1f, isLoop);
        oldAnimation = aniamtionname;
    }

    protected override void BackToDefaultAnimation()
    {
        if (isDead)
        {
            return;
        }

        // Restores the last animation as a loop. Attack_01 is swapped for Idle_11 so a one-shot
        // attack is not replayed endlessly.
        _animation.SetAnimation(oldAnimation.Equals("Attack_01") ? "Idle_11" : oldAnimation, 1f, true);
    }

    protected override bool CheckPlayerInSight(float range)
    {
        var size = Vector2.one;
        size.y = 10f;
        // The box is twice range × 1.28 wide and 10 tall, centred 3.5 units up. With a zero cast
        // distance, this acts as an overlap test against the character mask.
        size.x = range * 1.28f * 2f;
        var pos = transform.position + Vector3.up * 3.5f;
        _hit = Physics2D.BoxCast(pos , size, 0f, new Vector2(0f, 0f), 0f,
            (int)GameManager.Instance._characterMask);
        return _hit.collider != null;
    }

    void HandleEvent()
    {
        // Subscribed once from Start. Only the "Attack" event is handled.
        _animation.state.Event += (TrackEntry entry, Spine.Event e) =>
        {
            switch (e.Data.Name)
            {
                case eventName:
                    ThrowFirecrackers();
                    break;
            }

        };
    }

    protected override void TakeDamageAnimation()
    {
        StopCoroutine(DoRangeAttack());
        StopCoroutine(DoMeleeAttack());
        canDoAttack = true;
        isAttacking = false;
        isBusy = true;
        _glitching = true;

        // The hit animation is skipped for E0 and while Attack_01 is playing, so the throw still
        // fires.
        if (!id.Equals(EnemyTypeID.E0) && !_animation.AnimationName.Equals("Attack_01"))
        {
            _animation.SetAnimation("Hit_01", 1f, false);
        }
    }
}
