/*
 * Runs a two-phase boss enemy whose actions are timed by the lengths of the Spine animations they
 * start. Start sets up the boss and hides it, DoPrepare shows it, and after a delay `_startAction`
 * lets Update act. While no coroutine holds isBusy, Update first checks for HP-threshold stuns,
 * then the one-time switch to phase 2 below 50% HP, then attacks or walks toward the player.
 * attackCount is shared across calls so that every second basic attack ends in a dash or a jump.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class E41Hallo : Boss
{
    [Header("Animation Name")]
    [SerializeField, SpineAnimation] private string attack1;
    [SerializeField, SpineAnimation] private string attack2;
    [SerializeField, SpineAnimation] private string attack3;
    [SerializeField, SpineAnimation] private string preAttack2;
    [SerializeField, SpineAnimation] private string preAttack3;

    [SerializeField, SpineAnimation] private string idle0;
    [SerializeField, SpineAnimation] private string idle1;
    [SerializeField, SpineAnimation] private string idle2;
    [SerializeField, SpineAnimation] private string idle3;
    [SerializeField, SpineAnimation] private string move;
    [SerializeField, SpineAnimation] private string jump;
    [SerializeField, SpineAnimation] private string jumpFinish;
    [SerializeField, SpineAnimation] private string stun;

    /// <summary>
    /// Hitbox for the dash part of attack2. It is switched on only for that window and switched off
    /// again on game over.
    /// </summary>
    [SerializeField] private GameObject atk2Box;

    [Header("Ingame Variables")]
    private float jumpDistance = 12f;
    private float jumpHeight = 3f;
    private float moveSpeed = 4f;
    private Vector2 jumpVelocity = new Vector2(1000f, 200f);
    private float attack1Range = 4f;
    private float attack3Range = 1f;
    /// <summary>
    /// Number of attack1 rounds per cycle. With 2, the first call does attack1, and the second call
    /// does attack1 and then the dash in the same coroutine, resetting the count to 0.
    /// </summary>
    private int attackCountMax = 2;

    /// <summary>
    /// HP percentages that each cause one stun when HP falls to or below them. Entries are removed
    /// as they fire, and values set in the inspector replace this initializer.
    /// </summary>
    [SerializeField] private List<int> hpStunPercent = new List<int> { 85, 70, 55 };

    private Transform target;
    private bool isBusy;
    private int attackCount;
    private bool phase1;
    private Vector2 size;
    /// <summary>
    /// X limits for jump landings, set inward from the map walls by the sprite width. They fall
    /// back to -8 and 8 when there is no map manager.
    /// </summary>
    private float leftWall, rightWall;

    #region UNITY FUNCTIONS

    protected override void Start()
    {
        base.Start();

        if (PlayerController.Instance != null)
        {
            target = PlayerController.Instance.transform;
        }

        _animation.state.Event += HandleAnimationEvent;

        attackCount = 0;
        phase1 = true;
        SetAnimation(idle0);
        // SetWall reads size, so this line must run before it.
        size = _animation.GetComponent<Renderer>().bounds.size;
        SetWall();

        // Raises the boss by jumpHeight above where it was placed.
        transform.position += Vector3.up * jumpHeight;

        atk2Box.SetActive(false);
        // Keeps the boss hidden after setup until DoPrepare turns it on.
        this.gameObject.SetActive(false);
    }

    private void SetWall()
    {
        if (!GameManager.Instance || !GameManager.Instance.CurrentMapManager)
        {
            leftWall = -8;
            rightWall = 8;
            return;
        }

        MapManager mapManager = GameManager.Instance.CurrentMapManager;
        if (mapManager.leftWall)
        {
            leftWall = mapManager.leftWall.position.x + size.x;
        }
        if (mapManager.rightWall)
        {
            rightWall = mapManager.rightWall.position.x - size.x;
        }
    }

    public override void DoPrepare(float delay)
    {
        this.gameObject.SetActive(true);

        FaceFollowPlayer();

        var idleEntry = SetAnimation(idle0, false);

        StartCoroutine(IEPrepare(delay));

        base.DoPrepare(delay);
    }

    /// <summary>
    /// Update does nothing until this sets `_startAction` once the delay has passed.
    /// </summary>
    private IEnumerator IEPrepare(float delay)
    {
        yield return new WaitForSeconds(delay);
        //get ready
        SetAnimation(idle1);
        _startAction = true;
    }

    /// <summary>
    /// The game-over branch stops coroutines without clearing isBusy, so clearing it here lets
    /// Update act again.
    /// </summary>
    public override void OnRevivalSuccess()
    {
        _startAction = true;
        isBusy = false;
    }

    protected override void Update()
    {
        if (isDead)
        {
            return;
        }

        // A jump may have been stopped while the collider was off, so the collider and hitbox are
        // restored. Clearing `_startAction` makes this block run only once.
        if (GameManager.Instance.gameState == GameState.GameOver && _startAction)
        {
            StopAllCoroutines();
            _collider.enabled = true;
            atk2Box.SetActive(false);
            SetAnimation(idle1);
            _startAction = false;
        }

        if (!_startAction || isBusy || PlayerController.Instance.IsImortal)
        {
            return;
        }

        if (target == null)
        {
            return;
        }

        // Checked before the phase change and attacks, so crossing a threshold comes first.
        if (BeStun())
        {
            return;
        }

        // Both conditions need phase1, and ChangePhase clears it, so this branch runs once.
        // IEChangePhase then holds isBusy.
        if (phase1 && GetHPPercent < 50)
        {
            FaceFollowPlayer();
            Roar();
            ChangePhase();
        }
        else if (TargetInAttackRange)
        {
            FaceFollowPlayer();
            // StartCoroutine runs the attack coroutine up to its first yield at once, so isBusy is
            // set before the next frame's Update.
            Attack();
        }
        else
        {
            MoveToTarget();
        }
    }

    #endregion

    bool BeHitting => PlayerController.Instance.playerState == PlayerActionState.ATTACKING;
    bool TargetInGround => PlayerController.Instance._isGrounded;
    /// <summary>
    /// Compares horizontal distance only.
    /// </summary>
    bool TargetInAttackRange => Mathf.Abs(transform.position.x - target.position.x) <= attack1Range;
    bool TargetInClosestDistance => Mathf.Abs(transform.position.x - target.position.x) <= attack3Range;
    /// <summary>
    /// +1 when the player is to the right, used as the sign of the dash force.
    /// </summary>
    int FlipValue => (target.position.x > transform.position.x) ? 1 : -1;

    protected override TrackEntry SetDieAnimation()
    {
        return SetAnimation(dieAnimationName);
    }

    /// <summary>
    /// Calls to this inside attack sequences let a stun interrupt them, because BeStun stops all
    /// coroutines, the caller included. Otherwise it waits one frame.
    /// </summary>
    protected IEnumerator IEFaceFollowPlayer()
    {
        FaceFollowPlayer();

        if (BeStun()) { yield break; }

        yield return null;
    }

    void MoveToTarget()
    {
        SetAnimation(move);
        FaceFollowPlayer();
        // Moves along the full vector to the player, y included, at moveSpeed units per second
        // (about 0.067 per frame at 60 fps).
        transform.position += (target.position - transform.position).normalized * moveSpeed * Time.deltaTime;
    }

    void ChangePhase()
    {
        phase1 = !phase1;
        StartCoroutine(IEChangePhase());
    }

    /// <summary>
    /// Takes the first threshold at or above the current HP percent. At 60% with {85,70,55}, 85
    /// fires and is removed. After that stun ends, 70 fires next, so one big HP drop gives
    /// back-to-back stuns, one per threshold passed.
    /// </summary>
    bool BeStun()
    {
        bool beStun = false;
        int hpPercent = GetHPPercent;

        for (int i = 0; i < hpStunPercent.Count; i++)
        {
            if (hpStunPercent[i] >= hpPercent)
            {
                beStun = true;
                hpStunPercent.RemoveAt(i);
                break;
            }
        }

        if (beStun)
        {
            StopAllCoroutines();
            StartCoroutine(IEStun());
            return true;
        }

        return false;
    }

    void Attack()
    {
        if (isBusy)
        {
            return;
        }

        // Picks the phase 2 routine once ChangePhase has cleared phase1.
        StartCoroutine((!phase1) ? IEDoAttackPhase2() : IEDoAttackPhase1());
    }

    void Roar()
    {

    }

    void AddFire()
    {

    }

    void AddFireEverythings()
    {

    }

    void HandleAnimationEvent(TrackEntry entry, Spine.Event e)
    {
         
    }

    IEnumerator IEDoAttackPhase1()
    {
        isBusy = true;

        if (attackCount < attackCountMax)
        {
            attackCount++;
            yield return IEFaceFollowPlayer();
            var data1 = SetAnimation(attack1, false);
            yield return new WaitForSeconds(data1.animation.duration);
            var data2 = SetAnimation(idle1, true);
            yield return IEFaceFollowPlayer();
            yield return new WaitForSeconds(data2.animation.duration);
        }

        if (attackCount == attackCountMax)
        {
            attackCount = 0;
            var data1 = SetAnimation(idle2, false);
            yield return new WaitForSeconds(data1.animation.duration);
            yield return IEFaceFollowPlayer();
            var data2 = SetAnimation(preAttack2, false);
            yield return new WaitForSeconds(data2.animation.duration);
            var data3 = SetAnimation(attack2, false);
            float tmpDuration = data3.animation.duration;
            // Waits the first fifth of attack2, pushes the boss toward the player, then keeps the
            // hitbox on for the other four fifths.
            yield return new WaitForSeconds(tmpDuration / 5);
            _rigidbody.AddForce(new Vector2(FlipValue * jumpDistance * 2500, 0));
            atk2Box.SetActive(true);
            yield return new WaitForSeconds(tmpDuration * 4 / 5);
            atk2Box.SetActive(false);
            var data4 = SetAnimation(idle1, true);
            yield return IEFaceFollowPlayer();
            yield return new WaitForSeconds(data4.animation.duration);
        }

        // Adds a close-range attack3 when the player is within attack3Range (1 unit).
        if (TargetInClosestDistance)
        {
            yield return IEFaceFollowPlayer();
            var data5 = SetAnimation(preAttack3, false);
            yield return new WaitForSeconds(data5.animation.duration);
            var data6 = SetAnimation(attack3, false);
            yield return new WaitForSeconds(data6.animation.duration);
            yield return IEFaceFollowPlayer();
        }

        isBusy = false;
    }

    IEnumerator IEDoAttackPhase2()
    {
        isBusy = true;

        if (attackCount < attackCountMax)
        {
            attackCount++;
            AddFire();
            yield return IEFaceFollowPlayer();
            var data1 = SetAnimation(attack1, false);
            yield return new WaitForSeconds(data1.animation.duration);
            var data2 = SetAnimation(idle3, true);
            yield return IEFaceFollowPlayer();
            yield return new WaitForSeconds(data2.animation.duration);
            // Jumps over the player when they are attacking at the end of a basic attack.
            if (BeHitting)
            {
                yield return IEJumpOver();
            }
        }

        if (attackCount == attackCountMax)
        {
            attackCount = 0;
            yield return IEJumpOver();
        }

        // When the player is not close, the boss jumps toward them only if they are on the ground.
        if (TargetInClosestDistance)
        {
            yield return IEFaceFollowPlayer();
            var data3 = SetAnimation(attack3, false);
            yield return new WaitForSeconds(data3.animation.duration);

            Roar();
        }
        else if (TargetInGround)
        {
            yield return IEJumpOver();
        }

        isBusy = false;
    }

    /// <summary>
    /// Sets isBusy but never clears it. The phase 2 routine that calls it clears it at the end. The
    /// collider is turned off after one jump-clip length and the boss is moved after a second one.
    /// Example: at x = 5 facing right with rightWall 6.5, pos.x = min(17, 6.5) = 6.5. Each jump
    /// adds jumpHeight to the current y.
    /// </summary>
    IEnumerator IEJumpOver()
    {
        isBusy = true;

        FaceFollowPlayer();

        Vector3 pos = transform.position;

        var data1 = SetAnimation(jump, false);
        yield return new WaitForSeconds(data1.animation.duration);
        _collider.enabled = false;
        yield return new WaitForSeconds(data1.animation.duration);

        pos.y += jumpHeight;
        if (_animation.skeleton.flipX)
        {
            pos.x = Mathf.Max(transform.position.x - jumpDistance, leftWall);
        }
        else
        {
            pos.x = Mathf.Min(transform.position.x + jumpDistance, rightWall);
        }
        transform.position = pos;

        _collider.enabled = true;
        var data2 = SetAnimation(jumpFinish, false);
        yield return IEFaceFollowPlayer();

        yield return new WaitForSeconds(data2.animation.duration);


        var data3 = SetAnimation(idle1, false);
        yield return new WaitForSeconds(data3.animation.duration);

        var data4 = SetAnimation(preAttack2, false);
        yield return new WaitForSeconds(data4.animation.duration);
        var data5 = SetAnimation(attack2, false);
        float duration = data5.animation.duration;
        yield return new WaitForSeconds(duration / 5);
        // Same dash as in phase 1, but it ends in idle3.
        _rigidbody.AddForce(new Vector2(FlipValue * jumpDistance * 2500, 0));
        atk2Box.SetActive(true);
        yield return new WaitForSeconds(duration * 4 / 5);
        atk2Box.SetActive(false);
        var data6 = SetAnimation(idle3, true);
        yield return IEFaceFollowPlayer();
        yield return new WaitForSeconds(data6.animation.duration);
    }

    /// <summary>
    /// Plays attack3 three times, each followed by looping idle3, while holding isBusy.
    /// </summary>
    IEnumerator IEChangePhase()
    {
        isBusy = true;

        //ready
        int remaining = 3;
        while (remaining > 0)
        {
            remaining--;
            AddFireEverythings();
            FaceFollowPlayer();
            var data = SetAnimation(attack3, false);
            yield return new WaitForSeconds(data.animation.duration);
            SetAnimation(idle3, true);
            FaceFollowPlayer();
        }

        isBusy = false;
    }

    IEnumerator IEStun()
    {
        isBusy = true;
        var data = SetAnimation(stun, true);
        // Waits one length of the stun clip, then returns to idle1 and frees Update.
        yield return new WaitForSeconds(data.animation.duration);
        data = SetAnimation(idle1, true);
        isBusy = false;
    }
}
