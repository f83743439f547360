/*
 * Drives a Spine-animated ground enemy that walks until the player is in sight, then either fires
 * a projectile from range or closes in for a close attack. Update picks an action each frame while
 * canDetect is true. The attack coroutines clear canDetect so that no new action starts until
 * their clips finish. The Attack_01 clip's "Attack" event spawns the bullet, and oldAnimationName
 * lets BackToDefaultAnimation restore the last requested clip after a hit.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Enemy57 : Enemy
{
    private string oldAnimationName;
    /// <summary>
    /// Gates Update's decision logic. IEAttack1 and the close-attack branch of IEAttack2 clear it
    /// before their first yield, so a coroutine started this frame is not joined by another one
    /// next frame.
    /// </summary>
    private bool canDetect;
    private bool isPlayerInAttack2;

    [SerializeField]
    private Transform _bulletLeftPoint;
    [SerializeField]
    private Transform _bulletRightPoint;
    [SerializeField]
    private Transform e57Bullet;

    [Spine.Unity.SpineAnimation]
    [SerializeField]
    private string move02Animation;
    [Spine.Unity.SpineAnimation]
    [SerializeField]
    private string attack02Animation;
    [Spine.Unity.SpineAnimation]
    [SerializeField]
    private string idle02;

    private const string eventName = "Attack";

    protected override IEnumerator Start()
    {
        HandleEvent();
        canDetect = true;
        yield return base.Start();
    }

    protected override void Update()
    {
        base.Update();

        if (!canDetect)
        {
            return;
        }
        if (isTakingDamage)
        {
            FaceFollowPlayer();
        }
        // Out of attack sight means the ranged attack; in attack sight means IEAttack2, which
        // either attacks or chases.
        if (IsTargetInSight)
        {
            hasAttackSight = true;
            if (!IsTargetInAttackSight)
            {
                StartCoroutine(IEAttack1());
            }
            else
            {
                StartCoroutine(IEAttack2());
            }
        }
        else
        {
            SetAnimation("Move_01", true);
            DoMove();
        }
    }

    private IEnumerator IEAttack1()
    {
        canDetect = false;
        SetAnimation("Pre_Attack", true);
        ChangeFaceDirection();
        yield return Yielder.Get(0.2f);

        FaceFollowPlayer();
        SetAnimation("Attack_01", false);
        // Waits the full Attack_01 length, so its Attack event (and the shot) happens before
        // Idle_01 replaces the clip.
        yield return Yielder.Get(_animation.skeleton.Data.FindAnimation("Attack_01").duration);

        SetAnimation("Idle_01", true);
        yield return Yielder.Get(_animation.skeleton.Data.FindAnimation("Idle_01").duration);
        canDetect = true;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        canDetect = true;
    }

    private IEnumerator IEAttack2()
    {
        // A second check with range 3 chooses between the attack clip and a fast chase. The chase
        // branch leaves canDetect set, so Update re-enters here every frame until the player is
        // that close.
        isPlayerInAttack2 = CheckPlayerInSight(3);
        if (isPlayerInAttack2) {
            canDetect = false;
            SetAnimation(attack02Animation, false);
            yield return Yielder.Get(_animation.skeleton.Data.FindAnimation(attack02Animation).duration);

            SetAnimation(idle02, false);
            yield return Yielder.Get(0.75f);

            canDetect = true;
        }
        else {
            SetAnimation(move02Animation, true);
            isTaunting = true;
            DoMove(FastSpeed);
        }
    }

    private void AttackStep1()
    {
        GameObject bullet = e57Bullet.Spawn(transform, _bulletLeftPoint.position, Quaternion.identity).gameObject;
        // A flipped skeleton uses the left point and gives the bullet direction -1; an unflipped
        // one uses the right point and +1.
        bullet.transform.position = _animation.skeleton.flipX ? _bulletLeftPoint.position : _bulletRightPoint.position;
        bullet.GetComponent<E57Bullet>().Init(this, _animation.skeleton.flipX ? -1 : 1);
    }

    private void SetAnimation(string animationName, bool isLoop)
    {
        // Hit and death clips are left playing, and oldAnimationName is not updated, so the
        // restore returns to the pre-hit clip.
        if (isTakingDamage || isDead)
        {
            return;
        }
        // Skips restarting a clip that is already on track 0, so requests repeated every frame
        // don't reset it.
        if (_animation.state.GetCurrent(0).Animation.name != animationName)
        {
            _animation.SetAnimation(animationName, 1f, isLoop);
        }
        oldAnimationName = animationName;
    }

    protected override void BackToDefaultAnimation()
    {
        // A dead enemy keeps its Dead clip; otherwise the last requested clip resumes, always
        // looping even if it was requested as one-shot.
        _animation.SetAnimation(_animation.AnimationName.Equals("Dead") ? "Dead" : oldAnimationName, 1f, true);
    }

    private void HandleEvent()
    {
        _animation.state.Event += delegate (Spine.TrackEntry entry, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case eventName:
                    // Only an Attack event during Attack_01 fires; the same event name in other
                    // clips is ignored.
                    if (_animation.AnimationName.Equals("Attack_01"))
                    {
                        AttackStep1();
                    }
                    break;
            }
        };
    }

    protected override void DoMove(float speed)
    {
        // Speed is signed by facing: speed 3 with flipX set becomes -3.
        speed = _animation.skeleton.flipX ? -speed : speed;
        base.DoMove(speed);
    }
}
