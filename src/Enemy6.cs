/*
 * A flying enemy that patrols sideways until its first hit, which costs no health but makes it
 * fall. Update moves it through one-way flags: while _flyMode it moves each frame; once that is
 * cleared, DoDrop starts once with _dropping set, DoLie starts on landing, and DoLie finally sets
 * _dropped. While _dropping, damage, hit animations and turning are ignored. Once _dropped, this
 * class no longer moves it, it takes normal damage and it never turns at walls.
 */
using System.Linq;
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Collections;

public class Enemy6 : Enemy
{
    public bool StartRightWay;
    private bool _dropping;
    private bool _dropped;
    private bool _lying;
    
    [SerializeField]
    private Collider2D _lieCollider;

    /// <summary>
    /// Starts true; only TakeDamage clears it, and nothing here sets it back.
    /// </summary>
    private bool _flyMode = true;

    protected override IEnumerator Start()
    {
        yield return base.Start();
        RegisterTrackingEvents();
        
        // The lying collider stays off until DoDrop swaps it in for _collider.
        _lieCollider.enabled = false;
    }


    protected override void Update()
    {
        base.Update();
        if (_flyMode)
        {
            doMove();
        }
        else if (!_dropped)
        {
            // _dropping guards the one-time start of DoDrop; the landing check runs only on later
            // frames while it is still set.
            if (!_dropping)
            {
                _dropping = true;
                StartCoroutine(DoDrop());
            }
            else if (isOnGround && !_lying)
            {
                _lying = true;
                StartCoroutine(DoLie());
            }
        }
    }

    protected override bool CheckFaceWall()
    {
        if (_dropped)
        {
            return false;
        }
        if (!GameManager.Instance)
        {
            return true;
        }
        // Casts a box 0.3 wide and as tall as _collider for 1.5 units in the facing direction
        // (right when not flipped) against the ground mask.
        _hits = Physics2D.BoxCastAll(_collider.transform.position,
            new Vector2(0.3f, _collider.bounds.size.y), 0f,
            !_animation.skeleton.flipX ? Vector2.right : Vector2.left, 1.5f,
            GameManager.Instance._groundMask);
        
        // Only solid hits count, so a trigger in front does not turn the enemy.
        if (_hits.Any(hit => !hit.collider.isTrigger))
        {
            ChangeFaceDirection();
            return true;
        }
        return false;
    }

    protected override bool CheckOnGround()
    {
        if (!GameManager.Instance)
        {
            return true;
        }
        // A 0.1-high strip as wide as _boundsize.x is cast 0.5 units down from the animation's
        // position; null and trigger colliders are filtered out.
        _hits = Physics2D.BoxCastAll(_animation.transform.position, new Vector2(_boundsize.x, 0.1f), 0f,
            Vector2.down, 0.5f,
            GameManager.Instance._groundMask);
        return _hits.Where(t => t.collider != null).Any(t => !t.collider.isTrigger);
    }

    protected void doMove(bool drop = false)
    {
        if (!drop)
        {
            _animation.SetAnimation("Action_01", 1, true);
        }
        // The sign follows facing: with NormalSpeed 2 and a 0.02 s frame, an unflipped skeleton
        // moves 0.04 units right and a flipped one 0.04 units left.
        float speed = !drop ? NormalSpeed : 10;
        CurrentSpeed = !_animation.skeleton.flipX
            ? speed
            : -speed;
        transform.localPosition += Vector3.right * Time.deltaTime * CurrentSpeed;
    }

    protected IEnumerator DoDrop()
    {
        yield return new WaitUntil(() => !(IsFreezed));
        _dropping = true;
        // Swaps to _lieCollider for the fall, then gravity 2 and a world-right impulse of 2 make
        // the body drop and drift.
        _collider.enabled = false;
        _lieCollider.enabled = true;
        _animation.SetAnimation("Hit_01", 1, false);
        
        _rigidbody.gravityScale = 2;
        _rigidbody.AddForce(new Vector2(2, 0), ForceMode2D.Impulse);
        yield return new WaitUntil(() => !(IsFreezed));
        yield return new WaitForSeconds(0.3f);
    }

    protected IEnumerator DoLie()
    {
        yield return new WaitUntil(() => !(IsFreezed));
        _animation.SetAnimation("Action_11", 1, false);
        yield return new WaitUntil(() => !(IsFreezed));
        yield return new WaitForSeconds(0.8f);
        // Clearing _dropping and setting _dropped ends Update's drop handling and restores the
        // main collider.
        _dropping = false;
        _dropped = true;
        _animation.SetAnimation("Idle_11", 1, true);
        _collider.enabled = true;
        _lieCollider.enabled = false;
    }

    protected IEnumerator DoIdle()
    {
        _dropping = true;
        yield return null;
    }

    private void HandleAnimationEvent(TrackEntry entry, Spine.Event e)
    {
        var eventName = e.Data.Name;
        switch (eventName)
        {
            case "":
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Registers event to send and receive with animations that have events specified in spine
    /// </summary>
    private void RegisterTrackingEvents()
    {
        // Adding event to Animation State
        _animation.state.Event += HandleAnimationEvent;
    }

   
    protected override void TakeHitEffect(bool changeVelo = true)
    {
        // Always passes false to the base, whatever the caller passed.
        base.TakeHitEffect(false);
    }
    
    protected override void TakeDamage(WeaponInfor weapon, bool hasDebuff, float dmgPercent = 1)
    {
        // Hits during the fall are ignored; the first hit while flying only starts the fall and
        // deals no damage.
        if (_dropping)
        {
            return;
        }
        if (!_flyMode)
        {
            // The debuff flag comes from the player, not from the argument.
            base.TakeDamage(weapon, PlayerController.Instance.HasBuffDebuff(), dmgPercent);
        }
        else
        {
            _flyMode = false;
        }
    }

    protected override void ChangeFaceDirection()
    {
        if (_dropping)
        {
            return;
        }
        if (_dropped)
        {
            return;
        }
        base.ChangeFaceDirection();
    }

    protected override IEnumerator GettingDamage()
    {
        yield return new WaitUntil(() => !(IsFreezed));
        // Keeps isTakingDamage set for the length of the current animation, counted after any
        // freeze ends.
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        isTakingDamage = false;
        BackToDefaultAnimation();
    }

    protected override void TakeDamageAnimation()
    {
        if (_dropping)
        {
            return;
        }

        // Only a flying enemy plays Hit_11; once dropped, no hit animation plays here.
        if (!_dropped)
        {
            _glitching = true;
            _animation.SetAnimation("Hit_11", 1f);
        }
    }

    protected override void BackToDefaultAnimation()
    {
        _animation.SetAnimation("Idle_11", 1, true);
    }
}
