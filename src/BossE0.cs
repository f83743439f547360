/*
 * Drives a boss that jumps into place and, once the game is playing and the player is in sight,
 * runs an attack cycle made of coroutines that start one another. It throws, then idles until a
 * BossWeapon hit stuns it. After the stun it idles, stomps, and runs until CheckFaceGround reports
 * ground ahead, then turns, idles and throws again. Spine animation events spawn the crutch and
 * shake the camera. Update moves the boss while it is RUNNING, and _jumped blocks all of Update
 * until the entry sequence ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;

public class BossE0 : Boss
{
    [SerializeField] private GameObject crutchPrefab = null;
    [SerializeField] private Transform weaponSpawnTrans = null;


    [SpineEvent()]
    public const string HIT_ACTION_01 = "Hit_Action_01";
    [SpineEvent()]
    public const string SWORD_OUT = "Sword_Out";

    [SerializeField] private Transform _jumpEndTrans = null;
    bool startAction = false;
    bool _jumped;

    public bool faceGround;

    [Header("Sound Effect")]
    [SerializeField] private AudioClip _stunSE = null;
    [SerializeField] private AudioClip _throwSE = null;
    [SerializeField] private AudioClip _runSE = null;
    [SerializeField] private AudioClip _dieSE = null;

    protected override void Start()
    {
        base.Start();
        _animation.state.Event += HandleAnimationEvent;
        FinishGate.SetActive(false);
        MenuEndGame.Instance.IngamePanel.BossHPBar.Hide();
    }

    protected override void Update()
    {
        // Nothing runs here, base.Update included, while the game is not Playing or before
        // PrepareBattle's last tween sets _jumped.
        if (GameManager.Instance.gameState != GameState.Playing || !_jumped) return;

        base.Update();

        // startAction makes this happen once. The first time the player is seen, the HP bar is
        // shown full and the first throw begins.
        if (!startAction && playerInSight)
        {
            if (MenuEndGame.Instance.IngamePanel.BossHPBar)
            {
                MenuEndGame.Instance.IngamePanel.BossHPBar.gameObject.SetActive(true);
                MenuEndGame.Instance.IngamePanel.BossHPBar.setCurrentHP(info.CurrentMode.Hp, info.CurrentMode.Hp);
            }
            startAction = true;
            StartCoroutine(doThrowCrutches());
        }

        // Turning spans two frames. While running, a positive CheckFaceGround sets faceGround, and
        // the next Update turns the boss, starts doIdleAfterRun and clears the flag so the turn
        // happens once.
        if (!faceGround)
        {
            if (State == BossState.RUNNING)
            {
                faceGround = CheckFaceGround();
            }
        }
        else
        {
            changeFaceDirection();
            StartCoroutine(doIdleAfterRun());
            faceGround = false;
        }
        if (State == BossState.RUNNING)
        {
            // Moves runSpeed units per second along x, negated when the boss faces left.
            transform.localPosition += Vector3.right * Time.deltaTime * (isFaceRight ? runSpeed : -runSpeed);
        }
    }

    public override void DoPrepare(float delay)
    {
        // A scale-Z tween lasting delay acts as a timer before the entry jump.
        transform.DOScaleZ(0, delay)
            .OnComplete(() =>
            {
                this.PrepareBattle();
            });
    }

    private void PrepareBattle()
    {
        // Jump_01 plays at once and Jump_02 after a 1 s tween. The jump lands on _jumpEndTrans
        // after 0.7 s with a 5-unit arc. One second after landing (1.7 s) idle starts and the HP
        // bar fills, and 3.3 s later (5.0 s in total) _jumped is set.
        this.SetAnimation("Action_Jump_01", 1f, false);
        transform.DOScaleZ(0f, 1f)
                .OnComplete(() =>
                {
                    this.SetAnimation("Action_Jump_02", 1f, false);
                });

        transform.DOJump(_jumpEndTrans.position, 5f, 1, 0.7f)
            .OnComplete(() =>
            {
                transform.DOScaleZ(1f, 1f)
                    .OnComplete(() =>
                    {
                        this.SetAnimation("Action_01_Idle", 1f, true);
                        MenuEndGame.Instance.IngamePanel.BossHPBar.FillHP(3f);
                        transform.DOScaleZ(1f, 3.3f).OnComplete(() => { _jumped = true; });
                    });
            });
    }

    protected override void GoDie(bool immediately = false, bool drop = true, WeaponInfor weaponInfo = null)
    {
        // Opens the exit gate and plays the death sound before the base death handling runs.
        FinishGate.SetActive(true);
        if (_audioSource) _audioSource.PlaySE(_dieSE);
        base.GoDie(immediately, drop);
    }

    void HandleAnimationEvent(TrackEntry entry, Spine.Event e)
    {
        String eventName = e.Data.Name;
        switch (eventName)
        {
            case HIT_ACTION_01:
                handleHitAction1();
                break;
            case SWORD_OUT:
                handleSwordOut();
                break;
            // Step arrives as a plain event name from the animation and shakes the camera.
            case "Step":
                GameManager.Instance.ShakeCamera(1);
                break;
        }
    }

    private void handleSwordOut()
    {

        // The crutch is spawned at weaponSpawnTrans, parented to the boss and given the boss's
        // current facing, which BossCrutch uses to pick its left or right velocities.
        var weap = crutchPrefab.Spawn(weaponSpawnTrans.position);
        weap.transform.parent = transform;
        var crutch = weap.GetComponent<BossCrutch>();
        crutch.goRight = isFaceRight;
        crutch.owner = this;
    }

    void handleHitAction1()
    {
        beHitFromCrutches();
    }

    IEnumerator doThrowCrutches()//send one crutch
    {
        SetAnimation("Action_01", false);
        SetState(BossState.ATTACKING);
        if (_audioSource) _audioSource.PlaySE(_throwSE);
        // Waits for the throw animation to finish, then settles into idle; nothing further is
        // chained until a hit starts the stun.
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        StartCoroutine(doIdleAfterThrowing());
    }

    IEnumerator doIdleAfterThrowing()
    {
        SetAnimation("Action_01_Idle", 1f, true);
        SetState(BossState.IDLE);
        yield return null;
    }

    IEnumerator beHitFromCrutches()
    {
        if (_audioSource) _audioSource.PlaySE(_stunSE);
        SetAnimation(HIT_ACTION_01, false);
        SetState(BossState.HIT);
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        StartCoroutine(doIdleAfterBeHit());
    }

    IEnumerator doStomping()
    {
        SetAnimation("Action_02", false);
        SetState(BossState.ATTACKING);
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        StartCoroutine(doIdleAfterStomping());
    }

    IEnumerator doIdleAfterStomping()
    {
        SetAnimation("Action_02_Idle", true);
        SetState(BossState.IDLE);
        // After the stomp, 2.5 s of idle come before the run.
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(doRunAhead());
    }

    //run until face ground
    IEnumerator doRunAhead()
    {
        // The run sound loops until doIdleAfterRun stops it. The 2 s wait ends nothing, because
        // leaving RUNNING is driven by the ground check in Update.
        if (_audioSource) _audioSource.PlaySE(_runSE, true);
        SetAnimation("Action_03", true);
        SetState(BossState.RUNNING);
        yield return new WaitForSeconds(2f);
    }

    IEnumerator doIdleAfterRun()
    {
        if (_audioSource) _audioSource.StopSELoop();
        SetAnimation("Action_03_Idle", true);
        SetState(BossState.IDLE);
        // Waits a random 3 to 6 s before throwing again, which closes the cycle.
        yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 6f));
        StartCoroutine(doThrowCrutches());
    }
    IEnumerator beHit()
    {
        SetAnimation("Hit_01", false);
        SetState(BossState.HIT);
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
    }

    IEnumerator doIdleAfterBeHit()
    {
        SetAnimation("Idle_Action_01", true);
        SetState(BossState.IDLE);
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(doIdle());
    }

    IEnumerator doIdle()
    {
        // Random.Range with int bounds excludes the upper bound, so Idle_01 and Idle_02 are picked
        // with equal odds, followed by 2 to 4 s of idle before the stomp.
        SetAnimation(UnityEngine.Random.Range(0, 2) > 0 ? "Idle_02" : "Idle_01", true);
        SetState(BossState.IDLE);
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
        StartCoroutine(doStomping());
    }

    protected override void changeFaceDirection()
    {
        base.changeFaceDirection();
    }

    protected override void TriggerSword()
    {
        // The sword only triggers while the boss is running, so contact during throws or idles
        // does nothing here.
        if (State != BossState.RUNNING) return;
        base.TriggerSword();
    }

    protected override void TriggerSwordEffectSkill()
    {
        if (State != BossState.RUNNING) return;
        base.TriggerSwordEffectSkill();

    }

    protected override void OnTriggerEnter2D(Collider2D coll)
    {
        base.OnTriggerEnter2D(coll);
        // After the base handling, a collider tagged BossWeapon starts the stun chain, which leads
        // back into idle and stomping.
        if (coll.gameObject.CompareTag("BossWeapon"))
        {
            StartCoroutine(beHitFromCrutches());
        }
    }
}
