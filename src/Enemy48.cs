/*
 * Drives a burrowing enemy that hides underground and surfaces at one of two hole markers set 3
 * units left and right of its spawn point. While posToChar is None, Update picks a hole from the
 * player's position, and UpDown pops the enemy up there for a moment. A delayed reset back to None
 * then allows the next pop. Touching a hole, taking a hit or a character entering its trigger sets
 * ColiderHold, and nothing after Start clears it. From then on the holes are hidden and Update
 * runs CheckAttack, so the enemy chases and attacks above ground. Timers are DOTween delayed calls
 * targeted at this object, and they are killed every frame once it is dead.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class Enemy48 : Enemy
{
    private Transform container;
    private float timeUpDown = 0.7f;
    private float distanceMove = 8;
    [SerializeField] private E48Hole hole1, hole2, hole1check, hole2check;
    [SerializeField] private State state;
    private bool overHole1, overHole2;
    private enum State
    {
        None,
        MoveAround,
        Attack,
        FollowPlayer
    }

    /// <summary>
    /// Shared by both check holes. Hits on either side add to the same count, so the second hit in
    /// total schedules surfacing at whichever check hole took that hit.
    /// </summary>
    private int numJump;

    /// <summary>
    /// Doubles as the behaviour state. None means ready to pick a hole. OutSight, NearHole1 and
    /// NearHole2 mean a pop is in progress. ColiderHold means the enemy is out and fighting.
    /// </summary>
    [SerializeField] private PosToChar posToChar;

    private enum PosToChar
    {
        None,
        OutSight,
        OverHole,
        NearHole1,
        NearHole2,
        ColiderHold
    }

    [SpineAnimation, SerializeField] private string downAnim, inAnim, upAnim, attackAnim, runAnim;
    /// <summary>
    /// These durations are read from the skeleton data in Start and drive the delayed calls that
    /// end each phase.
    /// </summary>
    private float timeAnimUpdown;
    private float timeAnimJump;
    private float timeAnimAttack;
    /// <summary>
    /// Every surfacing keeps this y and changes only x, so the enemy always appears at spawn
    /// height. InOfEnemy also measures the player's zone around this point.
    /// </summary>
    private Vector3 startPositon;

    /// <summary>
    /// Surfaces for good at hole1. The enemy is placed at (hole1 x, spawn y, 0), locked into
    /// ColiderHold, and then jumps out.
    /// </summary>
    private void OnCollisionHole1()
    {
        _collider.gameObject.SetActive(true);
        transform.position = Vector2.right * hole1.transform.position.x + Vector2.up * (startPositon.y);
        posToChar = PosToChar.ColiderHold;
        DoJump();
    }

    private void OnCollisionHole2()
    {
        _collider.gameObject.SetActive(true);
        transform.position = Vector2.right * hole2.transform.position.x + Vector2.up * (startPositon.y);
        posToChar = PosToChar.ColiderHold;
        DoJump();
    }

    private void OncollisionCheckHole1()
    {
        numJump++;
        // Uses == rather than >=, so only the second hit schedules surfacing. Later hits keep
        // counting but never schedule again.
        if (numJump == 2)
        {
            DOVirtual.DelayedCall(0.7f, OnCollisionHole1).SetTarget(this);
        }
    }

    private void OncollisionCheckHole2()
    {
        numJump++;
        if (numJump == 2)
        {
            DOVirtual.DelayedCall(0.7f, OnCollisionHole2).SetTarget(this);
        }
    }

    /// <summary>
    /// Plays the emerge animation and hides the holes. Once the up animation's length has passed,
    /// state is reset to None so CheckAttack can decide afresh.
    /// </summary>
    private void DoJump()
    {
        if (!isDead)
        {
            _animation.SetAnimation(upAnim, loop: false);
        }

        FaceFollowPlayer();
        _collider.gameObject.SetActive(true);
        DisActiveHole();

        DOVirtual.DelayedCall(timeAnimJump, () =>
        {
            posToChar = PosToChar.ColiderHold;
            state = State.None;
        }).SetTarget(this);
    }

    /// <summary>
    /// With worldPositionStays false, the holes' stored positions are kept as local offsets. Since
    /// they were detached in Start, their old world coordinates now count as offsets from the
    /// enemy.
    /// </summary>
    private void DisActiveHole()
    {
        hole1.transform.SetParent(transform, false);
        hole2.transform.SetParent(transform, false);
        hole1.gameObject.SetActive(false);
        hole2.gameObject.SetActive(false);
    }

    private void DoAttack()
    {
        FaceFollowPlayer();
        _animation.SetAnimation("Attack_01", loop: true);
        // State stays Attack for the length of attackAnim. Until it returns to None, CheckAttack
        // neither moves the enemy nor starts another attack.
        DOVirtual.DelayedCall(timeAnimAttack, () => { state = State.None; }).SetTarget(this);
    }

    protected override IEnumerator Start()
    {
        // The holes are placed while they are still children, then detached below. After that they
        // stay fixed in the world while the enemy moves between them.
        hole1.transform.position = transform.position + new Vector3(-3f, 1.2f, 0f);
        hole2.transform.position = transform.position + new Vector3(3f, 1.2f, 0f);
        hole1.onCollisionPlayer = OnCollisionHole1;
        hole2.onCollisionPlayer = OnCollisionHole2;
        hole1check.onCollisionPlayer = OncollisionCheckHole1;
        hole2check.onCollisionPlayer = OncollisionCheckHole2;
        timeAnimUpdown = _animation.skeleton.Data.FindAnimation(inAnim).duration;
        timeAnimJump = _animation.skeleton.Data.FindAnimation(upAnim).duration;
        timeAnimAttack = _animation.skeleton.Data.FindAnimation(attackAnim).duration;
        startPositon = transform.position;
        hole1.transform.SetParent(null);
        hole2.transform.SetParent(null);
        posToChar = PosToChar.None;
        state = State.None;
        numJump = 0;

        // Local setup runs before the base Start coroutine, so hole callbacks and durations exist
        // before any base logic runs.
        yield return base.Start();
    }

    private void OnDestroy()
    {
        // The holes are detached, so destroying the enemy would leave them in the scene. Only
        // hole1's state is checked before both are pulled back and hidden.
        if (hole1 != null && hole1.isActiveAndEnabled && hole1.transform.parent != transform)
        {
            DisActiveHole();
        }
    }

    private void OnEnable()
    {
        // After the enemy has surfaced for good, re-enabling it must not bring the holes back.
        if (posToChar == PosToChar.ColiderHold)
        {
            return;
        }

        hole1.gameObject.SetActive(true);
        hole2.gameObject.SetActive(true);
    }

    /// <summary>
    /// Briefly surfaces at the x of the given position and then sinks again. It is ignored once the
    /// enemy is out for good.
    /// </summary>
    private void UpDown(Vector3 position)
    {
        if (posToChar == PosToChar.ColiderHold)
        {
            return;
        }

        _collider.gameObject.SetActive(true);
        transform.position = Vector2.right * position.x + Vector2.up * (startPositon.y); ;
        FaceFollowPlayer();
        SetAnimation(inAnim);
        // The collider is on only for the first 0.8 seconds, so the enemy can be hit or touched
        // only just after popping up.
        DOVirtual.DelayedCall(0.8f, () => { _collider.gameObject.SetActive(false); }).SetTarget(this);
        // Until this fires, posToChar keeps the value CheckPlayerPosition chose, which stops
        // Update from starting another pop. A ColiderHold set in the meantime is not overwritten.
        DOVirtual.DelayedCall(timeAnimUpdown, () =>
        {
            if (posToChar != PosToChar.ColiderHold)
            {
                posToChar = PosToChar.None;
            }
        }).SetTarget(this);
    }

    private void RandomUpdown()
    {
        // The int overload excludes its maximum, so p is 1 or 2 with equal chance.
        var p = Random.Range(1, 3);
        var pos = p == 1 ? hole1.transform.position : hole2.transform.position;
        UpDown(pos);
    }

    protected override void Update()
    {
        // Each frame while dead, every tween targeted at this object is killed without completing,
        // so no pending surfacing or state reset fires.
        if (isDead)
        {
            DOTween.Kill(this, false);
        }

        base.Update();
        if (isDead)
        {
            return;
        }

        // A hit while still underground forces the enemy out at the hole nearer the player.
        if (posToChar != PosToChar.ColiderHold && isTakingDamage)
        {
            TakeDamage();
            return;
        }

        if (posToChar == PosToChar.None)
        {
            CheckPlayerPosition();
            if (posToChar == PosToChar.OutSight)
            {
                RandomUpdown();
            }
            else if (posToChar == PosToChar.NearHole1)
            {
                UpDown(hole1.transform.position);
            }
            else if (posToChar == PosToChar.NearHole2)
            {
                UpDown(hole2.transform.position);
            }
        }
        else if (posToChar == PosToChar.ColiderHold)
        {
            CheckAttack();
        }
    }

    private void TakeDamage()
    {
        var playerPosX = PlayerController.Instance.transform.position.x;
        // Example: holes at x 7 and 13 with the player at 9. Then 13 - 9 = 4 is greater than 9 - 7
        // = 2, so NearHole1 is chosen. A tie picks NearHole2.
        posToChar = (hole2.transform.position.x - playerPosX) > (playerPosX - hole1.transform.position.x) ? PosToChar.NearHole1 : PosToChar.NearHole2;

        if (posToChar == PosToChar.NearHole1)
        {
            OnCollisionHole1();
        }
        else
        {
            OnCollisionHole2();
        }
    }

    private void CheckPlayerPosition()
    {
        if (!InOfEnemy())
        {
            posToChar = PosToChar.OutSight;
            return;
        }

        var plyPosX = PlayerController.Instance.transform.position.x;

        // A player more than 3 units left of hole1 counts as out of sight. For example, hole1 at 7
        // with the player at 3 gives 7 > 6.
        if (hole1.transform.position.x > (plyPosX + 3))
        {
            posToChar = PosToChar.OutSight;
        }
        else
        {
            posToChar = (hole2.transform.position.x - plyPosX) > (plyPosX - hole1.transform.position.x) ? PosToChar.NearHole1 : PosToChar.NearHole2;
        }
    }

    /// <summary>
    /// Runs every frame once the enemy is out. It keeps the collider on, then attacks, chases at
    /// high speed, or walks at normal speed.
    /// </summary>
    private void CheckAttack()
    {
        if (!_collider.gameObject.activeInHierarchy)
        {
            _collider.gameObject.SetActive(true);
        }

        //Check State của quái
        if (state != State.Attack)
        {
            if (IsTargetInAttackSight)
            {
                state = State.Attack;
                DoAttack();
            }
            else if (IsTargetInSight)
            {
                HighSpeedMode = true;
                FaceFollowPlayer();
                DoMove();
                //run
            }
            else
            {
                HighSpeedMode = false;
                DoMove();
            }
        }
    }

    protected override bool CheckPlayerInSight(float range)
    {
        // This is a horizontal ray 2 units above the enemy, spanning range × 1.28 on each side.
        // With range 5 it starts 6.4 units left and runs 12.8 units right, and any character hit
        // counts as in sight.
        _hit = Physics2D.Raycast(new Vector2(transform.position.x - range * 1.28f, transform.position.y + 2f),
            Vector2.right, range * 1.28f * 2, GameManager.Instance._characterMask);

        return _hit.collider != null;
    }

    protected override void DoMove()
    {
        if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead || isTakingDamage || !isOnGround) return;

        var speed = HighSpeedMode ? FastSpeed : NormalSpeed;
        _animation.SetAnimation("Run_01", loop: true);
        _animation.timeScale = HighSpeedMode ? 1.7f : 1f;

        // An unflipped skeleton moves right with positive speed, and a flipped one moves left.
        CurrentSpeed = !_animation.skeleton.flipX ? speed : -speed;
        transform.position += Vector3.right * Time.deltaTime * CurrentSpeed;
    }

    protected override void OnTriggerEnter2D(Collider2D coll)
    {
        base.OnTriggerEnter2D(coll);
        // Any collider whose parent is on the Character layer ends the underground phase. The
        // holes are hidden here but left detached.
        if (coll.transform.parent != null &&
            coll.transform.parent.gameObject.layer == LayerMask.NameToLayer("Character"))
        {
            posToChar = PosToChar.ColiderHold;
            hole1.gameObject.SetActive(false);
            hole2.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// The default animation above ground is the run loop, sped up 1.7× in high-speed mode.
    /// </summary>
    protected override void BackToDefaultAnimation()
    {
        if (isDead)
        {
            return;
        }

        _animation.SetAnimation("Run_01", loop: true);
        _animation.timeScale = HighSpeedMode ? 1.7f : 1f;
    }

    private bool InOfEnemy()
    {
        if (PlayerController.Instance == null) return true;

        // The player counts as in the zone only within 2 units below to 4 units above spawn height
        // and 6 units either side. With no player instance, the player counts as in the zone.
        if (PlayerController.Instance.transform.position.y > startPositon.y + 4 || PlayerController.Instance.transform.position.y < startPositon.y - 2 ||
            Mathf.Abs(PlayerController.Instance.transform.position.x - startPositon.x) > 6)
            return false;

        return true;
    }

    /// <summary>
    /// Sets track 0 of the animation state directly, unlike the _animation.SetAnimation calls used
    /// elsewhere.
    /// </summary>
    private void SetAnimation(string name, bool loop = false)
    {
        _animation.AnimationState.SetAnimation(0, name, loop);
    }
}
