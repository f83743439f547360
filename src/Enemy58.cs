/*
 * Runs a flying enemy as a state machine. In NormalState it patrols four scene points in shuffled
 * order and scans a box below itself for the player. A sighting moves it to PreAttack, where a
 * DOTween delayed call waits out the Idle_11 clip, and then to Attack, where Spine events open a
 * dive toward the player and end it. It then flies back to the position saved in oldPos, waits
 * timeDelayAttack in DelayAttack, and either attacks again or resumes patrol. Hits start a timed
 * push-back that zeroes velocity when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Enemy58 : Enemy
{
    [SerializeField]
    private float _numberTileDownCheckPlayer = 6f;
    private EnemyState enemyState = EnemyState.NormalState;
    /// <summary>
    /// Update acts only on NormalState and Attack. PreAttack and DelayAttack are left through
    /// delayed callbacks, and Dead stops all further updates.
    /// </summary>
    private enum EnemyState
    {
        NormalState = 0,
        PreAttack = 1,
        Attack = 2,
        DelayAttack = 3,
        Hit = 4,
        Dead = 5
    }
    private string oldAnimationName;

    [SerializeField]
    private Transform point1;
    [SerializeField]
    private Transform point2;
    [SerializeField]
    private Transform point3;
    [SerializeField]
    private Transform point4;
    [SerializeField]
    private Transform playerPos;
    [SerializeField]
    private float timeDelayAttack;

    private Vector3 pointCurrent;
    private Vector3 oldPos;

    /// <summary>
    /// Upcoming patrol targets; pointCurrent is the one currently being flown to.
    /// </summary>
    Queue<Vector3> PointQueue;

    private bool isStartDelayAttack = false;
    private bool isAttackOpen = false;
    private bool isAttackEnd = false;
    private Vector3[] arrayPoint;
    [SerializeField]
    private float _timePushBack = 1;

    bool _isStillPushBack = false;

    private const string attackOpen = "Attack_Open";
    private const string attackEnd = "Attack_End";


    protected override IEnumerator Start()
    {
        HandleEvent();
        // Positions are captured once, so moving the point transforms later does not change the
        // route.
        arrayPoint = new Vector3[4] {
            point1.position,
            point2.position,
            point3.position,
            point4.position,
        };
        PointQueue = new Queue<Vector3>(4);
        SetQueuePoint();
        // Leaves three points queued; OnNormalState refills the queue.
        pointCurrent = PointQueue.Dequeue();
        enemyState = EnemyState.NormalState;
        playerPos = PlayerController.Instance.transform;
        oldPos = transform.position;
        yield return base.Start();
    }

    protected override void Update()
    {
        if (enemyState == EnemyState.Dead)	
        {	
            return;	
        }	
        base.Update();
        // Zero HP switches to Dead here, and the early return above then skips even base.Update on
        // later frames.
        if (_currentHp == 0) {
            enemyState = EnemyState.Dead;
          } else
        if (enemyState == EnemyState.NormalState)
        {
            OnNormalState();
            Detect();
        }
        else if (enemyState == EnemyState.Attack)
        {
            OnAttack();
        }
        if (IsTargetInSight)
        {
            FaceFollowPlayer();
        }
    }

    private void SetQueuePoint()
    {

        // A random pick is kept only if it is not already queued, which gives a random order of
        // the four points. For example, indices 2,2,0,3,1 enqueue point3, point1, point4, point2.
        while (PointQueue.Count < 4)
        {
            Vector3 p1 = arrayPoint[Random.Range(0, 4)];
            if (!PointQueue.Contains(p1))
            {
                PointQueue.Enqueue(p1);
            }
        }
    }

    private void OnNormalState()
    {
        SetAnimation("Idle_01", true);
        MoveTo(pointCurrent, NormalSpeed);
        // Touching ground also counts as arriving, so an obstructed target is skipped.
        if (Vector2.Distance(transform.position, pointCurrent) <= 0.1f || isFaceGround)
        {
            pointCurrent = PointQueue.Dequeue();
            // Refills only once a dequeue empties the queue. Starting from three after Start, the
            // third arrival empties it and reshuffles, so Dequeue never meets an empty queue.
            if (PointQueue.Count == 0)
            {
                SetQueuePoint();
            }
        }
        if (isTakingDamage)	
        {	
            FaceFollowPlayer();	
        }

    }
    private void OnPreAttack()
    {
        SetAnimation("Idle_11", false);
        // The duration is read after the clip is requested, so the switch to Attack waits one
        // Idle_11 length. oldPos is taken then, as the return point for the dive.
        DOVirtual.DelayedCall(_animation.getCurrentAnimDuration(), () =>
        {
            enemyState = EnemyState.Attack;
            oldPos = transform.position;
        });
    }

    private void OnAttack()
    {
        if (!_animation.AnimationName.Equals("Attack_01"))
        {
            SetAnimation("Attack_01", false);
        }

        // isAttackOpen is raised by the Attack_Open clip event. The dive chases the player's live
        // position each frame and ends within 0.1 units.
        if (isAttackOpen)
        {
            MoveTo(playerPos.position, FastSpeed);
            if (Vector2.Distance(transform.position, playerPos.position) <= 0.1f)
            {
                isAttackOpen = false;
                isAttackEnd = true;
            }
        }

        if (isAttackEnd)
        {
            OnAttackEnd();
        }
    }

    private void OnAttackEnd()
    {
        // Facing is left unchanged while backing off, so the enemy keeps looking the way it dived.
        MoveTo(oldPos, FastSpeed, false);
        if (Vector2.Distance(transform.position, oldPos) <= 0.1f)
        {
            isStartDelayAttack = true;
            isAttackEnd = false;
            enemyState = EnemyState.DelayAttack;
            SetAnimation("Idle_01", true);
            // After the wait, the box check is repeated. A hit chains another attack from the
            // current spot, which becomes the new return point.
            DOVirtual.DelayedCall(timeDelayAttack, () =>
            {
                isStartDelayAttack = false;
                IsTargetInSight = CheckPlayerInSight(SightgRange);
                enemyState = IsTargetInSight ? EnemyState.Attack : EnemyState.NormalState;
                if (enemyState == EnemyState.Attack)
                {
                    SetAnimation("Attack_01", false);
                }
                oldPos = transform.position;
            });
        }
    }

    private void Detect()
    {
        IsTargetInSight = CheckPlayerInSight(SightgRange);
        if (IsTargetInSight)
        {
            enemyState = EnemyState.PreAttack;
            OnPreAttack();
        }
    }

    private void MoveTo(Vector3 target, float speed, bool faceToTarget = true)
    {
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (faceToTarget)
        {
            // The skeleton is flipped when the target is at or left of the enemy's x.
            _animation.skeleton.flipX = transform.position.x >= target.x;
        }

    }

    private void SetAnimation(string animationName, bool isLoop)
    {
        if (isTakingDamage)
        {
            return;
        }
        if (_animation.state.GetCurrent(0).Animation.name != animationName)
        {
            _animation.SetAnimation(animationName, 1f, isLoop);
        }
        oldAnimationName = animationName;
    }

    /// <summary>
    /// Being unfrozen mid-attack abandons the dive and starts the return flight.
    /// </summary>
    public override void UnfreezeMotion()
    {
        base.UnfreezeMotion();
        if (enemyState == EnemyState.Attack)
        {
            isAttackOpen = false;
            isAttackEnd = true;
        }
    }
    protected override void BackToDefaultAnimation()
    {
        if (isDead)
        {
            return;
        }
        _animation.SetAnimation(oldAnimationName, 1f, true);
    }

    protected override void TakeHitEffect(bool changeVelo = true)	
    {	
        StartCoroutine(CountDownPushBack());	
        base.TakeHitEffect(changeVelo);	
    }	
    protected override void TakeHitEffect(bool knockAirborne, int knockTile)	
    {	
        StartCoroutine(CountDownPushBack());	
        base.TakeHitEffect(knockAirborne, knockTile);	
    }

    private IEnumerator CountDownPushBack()
    {
        _isStillPushBack = true;
        // Faces the player at both the start and the end of push-back, since the position can
        // change while being pushed.
        _animation.Skeleton.flipX = playerPos.position.x < transform.position.x;
        yield return new WaitForSeconds(_timePushBack);
        // Velocity is cleared only after _timePushBack seconds, ending the knockback.
        _rigidbody.velocity = Vector2.zero;
        _isStillPushBack = false;
        _animation.Skeleton.flipX = playerPos.position.x < transform.position.x;
    }

    protected override bool CheckPlayerInSight(float range)
    {
        Vector2 size = Vector2.one;
        size.y = _numberTileDownCheckPlayer;
        // Width comes from SightgRange, not range. For example, SightgRange 5 and 6 tiles give a
        // 10 by 6 box centred 3 units below, spanning from the enemy's height down 6 units and 5
        // units to each side.
        size.x = 2 * SightgRange;
        Vector3 position = transform.position;
        position.y -= size.y / 2;
        // Zero distance with a zero direction makes the cast an overlap test of the box against
        // the character mask.
        _hit = Physics2D.BoxCast(position, size, 0, new Vector2(), 0, (int)GameManager.Instance._characterMask);
        return _hit.collider != null;
    }

    private void HandleEvent()
    {
        _animation.state.Event += delegate (Spine.TrackEntry entry, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                // Attack_Open starts the dive; Attack_End forces the return even if the player was
                // never reached.
                case attackOpen:
                    isAttackOpen = true;
                    break;
                case attackEnd:
                    isAttackOpen = false;
                    isAttackEnd = true;
                    break;
            }
        };
    }
}
