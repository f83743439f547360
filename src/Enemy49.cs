/*
 * Drives a ground enemy that sits idle and harmless until the player lands on it. It then rises
 * and releases a damaging smoke cloud for a number of rounds before sinking back. Contact damage
 * is switched by swapping enemyInfo between the starting info and a copy with zero damage. A stomp
 * sets timeAttack to 3 and starts IEChangeAction, which arms isAttackPlayer. Update then calls
 * Attack, which runs IEAttackAction. AfterAttack counts the rounds down and either re-arms or
 * calls ReturnToNormal. Coroutines and DOTween calls targeted at this object carry all timing.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class Enemy49 : Enemy
{
    [SerializeField] float attackRange;
    [SerializeField] GameObject smokeLoopEff;
    [SerializeField] GameObject smokeEndEff;

    [SerializeField] float attackRate;

    [SerializeField] E49Smoke smokeAttack;

    /// <summary>
    /// These hold the live smoke instances, so a new attack, death or disable can destroy the
    /// previous one.
    /// </summary>
    GameObject smokeLoopEffect;
    GameObject smokeEndEffect;

    float timeCount;
    /// <summary>
    /// Remaining attack rounds. Each AfterAttack cycle subtracts one, and the enemy returns to
    /// normal when it reaches 0.
    /// </summary>
    float timeAttack;
    /// <summary>
    /// Saved on freeze and restored on unfreeze, so freezing does not lose the round count.
    /// </summary>
    float oldTimeAttack;

    PlayerController playerControl;

    /// <summary>
    /// The smoke damage hitbox. It is unparented and enabled while smoke is out, then reattached
    /// and disabled.
    /// </summary>
    [SerializeField] GameObject colliderSmoke;

    /// <summary>
    /// One-shot trigger. Update calls Attack while it is true and rounds remain, and Attack clears
    /// it at once.
    /// </summary>
    bool isAttackPlayer;
    /// <summary>
    /// True while risen. It makes BackToDefaultAnimation use Idle_11 instead of Idle_01.
    /// </summary>
    bool isForm2;

    public enum State
    {
        None,
        OnIdle,
        OnHit,
        OnAttack,
        OnDown,
        OnDie,
        OnExcited,
        OnNormal
    }
    public State state;

    /// <summary>
    /// infoEnemyStart keeps a reference to the original info with real damage. infoEnemyTempt is a
    /// same-ID copy with zero damage but the same coin value.
    /// </summary>
    EnemyInfor infoEnemyStart;
    EnemyInfor infoEnemyTempt;
    protected override IEnumerator Start()
    {
        #region Lưu giá trị bắt đầu
        playerControl = PlayerController.Instance;
        state = State.OnIdle;
        Idle();
        infoEnemyStart = enemyInfo;
        infoEnemyTempt = new EnemyInfor(infoEnemyStart.ID, infoEnemyStart.Name);
        infoEnemyTempt.CurrentMode.Damage = 0;
        infoEnemyTempt.CurrentMode.CoinValue = infoEnemyStart.CurrentMode.CoinValue;
        timeAttack = 0;
        colliderSmoke.SetActive(false);
        // The smoke hitbox takes its damage from the original info here, before setDamage(false)
        // swaps in the zero-damage copy.
        colliderSmoke.GetComponent<EnemyWeaponDamage>().Damage = enemyInfo.CurrentMode.Damage;
        setDamage(false);
        isAttackPlayer = false;
        isForm2 = false;
        #endregion
        yield return base.Start();
        yield return new WaitForSeconds(1f);
    }
    protected override void Update()
    {
        base.Update();
        if (timeAttack > 0 && isAttackPlayer)
        {
            Attack();
        }
    }
    /// <summary>
    /// Called after state is set. OnIdle plays the idle loop, and OnExcited starts the rising
    /// sequence.
    /// </summary>
    void Idle()
    {
        if (state.Equals(State.OnIdle))
        {
            SetAnimation("Idle_01", true);
        }
        else if (state.Equals(State.OnExcited))
        {
            StartCoroutine(IEChangeAction());
        }
    }
    /// <summary>
    /// Ignored once dead, outside Playing, or when inactive. Clearing isAttackPlayer means each
    /// arming produces exactly one smoke round.
    /// </summary>
    void Attack()
    {
        if (state.Equals(State.OnDie)) return;
        if (GameManager.Instance.gameState != GameState.Playing || !gameObject.activeInHierarchy) return;
        state = State.OnAttack;
        isAttackPlayer = false;
        StartCoroutine(IEAttackAction());
    }

    #region Xử lý các hành động trong attack

    void Down(GameObject smokeEndEffect)
    {
        // Plays Dow once and marks the state OnNormal. It also starts a coroutine that destroys
        // the given end effect after Dow's duration.
        CommonAction("Dow", false, true, IEReturnToNormal(smokeEndEffect), State.OnNormal);
    }

    /// <summary>
    /// The default true restores the real-damage info, and false switches to the zero-damage copy.
    /// </summary>
    void setDamage(bool reset = true)
    {
        enemyInfo = reset ? infoEnemyStart : infoEnemyTempt;
    }
    #endregion
    #region xử lý điều kiện die
    /// <summary>
    /// Die runs first, so the OnDie state blocks triggers and coroutines stop before base handling.
    /// Damage is zeroed afterwards.
    /// </summary>
    protected override void GoDie(bool immediately = false, bool dropMaterial = true, bool dropCoin = true, WeaponInfor weaponInfo = null)
    {
        Die();
        DOTween.Kill(this, false);
        base.GoDie(immediately, dropMaterial, dropCoin, weaponInfo);
        setDamage(false);
    }


    void Die()
    {
        state = State.OnDie;
        StopAllCoroutines();
        if (smokeLoopEffect != null) Destroy(smokeLoopEffect);
        if (smokeEndEffect != null) Destroy(smokeEndEffect);
    }
    #endregion
    /// <summary>
    /// Does nothing if the enemy is already in onState, so repeated calls neither restart the
    /// animation nor start the coroutine again.
    /// </summary>
    public void CommonAction(string animation, bool isRepeat, bool isCoroutine, IEnumerator coroutine, State onState)
    {
        if (state.Equals(onState)) return;
        SetAnimation(animation, isRepeat);
        state = onState;
        if (isCoroutine)
        {
            StartCoroutine(coroutine);
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (state.Equals(State.OnDie)) return;
        if (collision.attachedRigidbody == null) return;
        // A stomp is any contact while the player is jumping down, unless it comes from the Sword
        // layer.
        if (PlayerController.Instance.playerState.Equals(PlayerActionState.JUMPINGDOWN) && collision.gameObject.layer != LayerMask.NameToLayer("Sword"))
        {
            timeCount = 3;
            //neu dang bi tan cong ma bi giam
            if (!state.Equals(State.OnIdle)) return;
            // Sets three attack rounds. Idle then sees OnExcited and starts the rising sequence.
            state = State.OnExcited;
            timeAttack = 3;
            Idle();
        }
        else if ((collision.attachedRigidbody.tag.Equals("RightSword")) && !state.Equals(State.OnIdle) && enemyInfo.CurrentMode.Damage > 0)
        {
            // Sword hits count only when the enemy is not idle and deals damage. They go to base
            // hit handling, and at least two rounds remain afterwards.
            timeCount = 3;
            base.OnTriggerEnter2D(collision);
            if (timeAttack < 2) timeAttack = 2;
            if (!state.Equals(State.OnIdle)) return;
            state = State.OnExcited;
            Idle();
        }

    }

    #region IEnumerators
    IEnumerator IEChangeAction()
    {
        if (state.Equals(State.OnExcited))
        {
            SetAnimation("Up", false);
            isForm2 = true;
            yield return new WaitForSeconds(_animation.skeleton.data.FindAnimation("Up").duration);
            // Real damage returns only after Up has finished, so the rising animation itself does
            // not hurt.
            setDamage();
            SetAnimation("Attack_01", false);
            // After 0.8 seconds, ignoring time scale, Update is allowed to start the first round.
            // SetLink kills the call if the GameObject is destroyed.
            DOVirtual.DelayedCall(0.8f, () =>
            {
                isAttackPlayer = true;
            }, true).SetTarget(this).SetLink(gameObject);
        }
    }

    IEnumerator IEAttackAction()
    {
        WaitForSeconds delay = new WaitForSeconds(attackRate);
        // While frozen, nothing is spawned, and the state stays OnAttack until unfreezing restarts
        // the round.
        if (!IsFreezed)
        {
            #region Hiệu ứng khói 
            if (smokeLoopEffect != null) Destroy(smokeLoopEffect);
            smokeLoopEffect = Instantiate(smokeLoopEff, new Vector2(transform.position.x, transform.position.y + 2), Quaternion.Euler(new Vector3(0, 0, 0)));
            smokeLoopEffect.transform.localScale = Vector3.one * 1.5f;
            // Unparenting leaves the smoke hitbox at its world spot while the cloud lasts.
            colliderSmoke.transform.parent = null;
            colliderSmoke.SetActive(true);
            #endregion
            yield return delay;
            // Skipped if the state changed during the wait, for example to OnDie.
            if (state.Equals(State.OnAttack))
            {
                Destroy(smokeLoopEffect);
                smokeEndEffect = Instantiate(smokeEndEff, new Vector2(transform.position.x, transform.position.y + 2), Quaternion.identity);
                smokeEndEffect.transform.localScale = Vector3.one * 1.5f;
                Down(smokeEndEffect);
                AfterAttack();
            }
        }
    }
    #endregion

    /// <summary>
    /// Example: with timeAttack 3, the rounds after each 2.5-second pause leave 2, then 1, then 0.
    /// The last one calls ReturnToNormal, so a stomp gives three smoke rounds.
    /// </summary>
    void AfterAttack()
    {
        SetAnimation("Idle_11", true);
        DOVirtual.DelayedCall(1f, () =>
        {
            colliderSmoke.transform.parent = gameObject.transform;
            colliderSmoke.SetActive(false);
        }, true).SetTarget(this).SetLink(gameObject);
        DOVirtual.DelayedCall(2.5f, () =>
        {
            // Pending tweens do nothing once HP is gone.
            if (_currentHp > 0)
            {
                timeAttack--;
                if (timeAttack > 0)
                {
                    SetAnimation("Attack_01", false);
                    DOVirtual.DelayedCall(0.8f, () =>
                    {
                        isAttackPlayer = true;
                    }, true).SetTarget(this).SetLink(gameObject);
                }
                else
                {
                    isForm2 = false;
                    ReturnToNormal();
                }
            }
        }, true).SetTarget(this).SetLink(gameObject);
    }

    /// <summary>
    /// Damage goes back to zero and the state to OnIdle before the Dow animation ends. Idle plays
    /// the idle loop once Dow's duration has passed.
    /// </summary>
    void ReturnToNormal()
    {
        setDamage(false);
        SetAnimation("Dow", true);
        state = State.OnIdle;
        float time = _animation.skeleton.data.FindAnimation("Dow").duration;
        DOVirtual.DelayedCall(time, () =>
        {
            Idle();
        }, true).SetTarget(this).SetLink(gameObject);
    }

    /// <summary>
    /// Destroys the passed instance, which may differ from the smokeEndEffect field if a new round
    /// has since replaced it.
    /// </summary>
    IEnumerator IEReturnToNormal(GameObject smokeEndEffect)
    {
        float time = _animation.skeleton.data.FindAnimation("Dow").duration;
        yield return new WaitForSeconds(time);
        Destroy(smokeEndEffect);
    }

    /// <summary>
    /// Stopping coroutines means pending effect destruction will not run, so the end effect is
    /// destroyed here directly.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
        if (smokeEndEffect != null) Destroy(smokeEndEffect);
    }

    void SetAnimation(string animationName, bool isLoop)
    {
        // No animation change happens while the hit reaction plays.
        if (isTakingDamage)
        {
            return;
        }

        // Only switches when track 0's current animation has a different name, so a looping
        // animation is not restarted.
        if (_animation.state.GetCurrent(0).Animation.name != animationName)
        {
            _animation.SetAnimation(animationName, 1, isLoop, false);
        }
    }

    protected override void BackToDefaultAnimation()
    {
        if (isDead)
        {
            return;
        }

        if (isForm2)
        {
            _animation.SetAnimation("Idle_11", loop: true);
        }
        else
        {
            _animation.SetAnimation("Idle_01", loop: true);
        }
    }

    public override void FreezeMotion()
    {
        oldTimeAttack = timeAttack;
        base.FreezeMotion();
    }

    /// <summary>
    /// Restores the saved round count. Any raised state restarts a round through Attack, which
    /// immediately replaces the OnHit value with OnAttack.
    /// </summary>
    public override void UnfreezeMotion()
    {
        base.UnfreezeMotion();
        enabled = true;
        IsFreezed = false;
        timeAttack = oldTimeAttack;
        if (!state.Equals(State.OnIdle) && !state.Equals(State.OnDie))
        {
            state = State.OnHit;
            Attack();
        }
    }
}
