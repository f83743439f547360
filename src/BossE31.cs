/*
 * Runs a boss enemy that waits dormant until something wakes it, then charges at the player with a
 * jump attack. SetupActive swaps the two looks: while dormant the sprite and its collider are on
 * and the main collider is a trigger; once woken the Spine mesh shows and the main collider turns
 * solid. Enabling the object (if activeAwake is set), mini mode at Start, damage, a
 * Character-layer touch or a child Enemy31Active trigger can each call ActiveBase. ActiveEnemy
 * then plays Prepare and faces the player, and only after that sets _isActive, which lets Update
 * drive DoMove every frame.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;

public class Enemy31 : Enemy
{
    [Header("Anim")]
    [SpineAnimation]
    public string Prepare;
    [SpineAnimation]
    public string JumpPrepare;
    [SpineAnimation]
    public string JumpLand;

    [Header("Shower")]
    [SerializeField]
    private MeshRenderer _meshRender;
    [SerializeField]
    private SpriteRenderer _spriteRender;
    [SerializeField]
    private Collider2D _colliderSprite;
    [SerializeField]
    private Collider2D _colliderMain;

    [Header("Modified")]
    [SerializeField]
    private bool activeAwake;

    /// <summary>
    /// Gate for DoMove in Update; set at the end of ActiveEnemy or by UnfreezeMotion.
    /// </summary>
    public bool _isActive;

    /// <summary>
    /// Speed change per second during the jump attack, in the same units as NormalSpeed and
    /// FastSpeed.
    /// </summary>
    public float _acceleration;

    public bool _isAttack;
    /// <summary>
    /// True while the jump attack ramps speed up and false while it ramps down.
    /// </summary>
    private bool _isIncrease;
    public float _timeAttackAndDown = 1f;

    protected override void OnEnable()
    {
        base.OnEnable();
        _isAttack = false;
        _isActive = false;
        SetupActive(false);
        if (activeAwake)
        {
            ActiveBase();
        }
    }

    protected override IEnumerator Start()
    {
        yield return base.Start();
        if (GameManager.Instance.gameMode == GameMode.MiniMode)
        {
            ActiveBase();
        }
        yield return null;
    }

    protected override void Update()
    {
        base.Update();
        if (!_isActive)
        {
            return;
        }
        DoMove();
    }

    protected override void DoMove()
    {
        if (GameManager.Instance.gameState == GameState.Pausing || GameManager.Instance.gameState == GameState.GameOver || GameManager.Instance.gameState == GameState.Prepare || !_animation || isDead || isTakingDamage || !isOnGround)
        {
            return;
        }
        if (!_isAttack)
        {
            _animation.SetAnimation("Run_01", 1f, true);
            if (isTaunting)
            {
                // flipX is true when the boss is at or right of the player, so it faces and runs
                // left.
                _animation.skeleton.flipX = !(transform.position.x < PlayerController.Instance.transform.position.x);
            }
            CurrentSpeed = _animation.skeleton.flipX ? -NormalSpeed : NormalSpeed;
            isMoving = true;
            // DoMeleeAttack sets _isAttack before its first yield, so only one attack starts even
            // though this check runs every frame.
            if (Mathf.Abs(PlayerController.Instance.transform.position.x - transform.position.x) < (SightgRange * 1.28f))
            {
                StartCoroutine(DoMeleeAttack());
            }
        }
        else
        {
            // The magnitude is taken because the sign only holds the facing, which is reapplied
            // below.
            float newSpeed = Mathf.Abs(CurrentSpeed);
            newSpeed += _acceleration * Time.deltaTime * (_isIncrease ? 1 : -1);
            // With NormalSpeed 2, FastSpeed 6 and _acceleration 4, speed rises by 4 each second
            // and reaches 6 after one second, then falls back to 2 and stays clamped there.
            newSpeed = Mathf.Clamp(newSpeed, NormalSpeed, FastSpeed);

            CurrentSpeed = _animation.skeleton.flipX ? -newSpeed : newSpeed;
        }
        
        transform.localPosition += Vector3.right * Time.deltaTime * CurrentSpeed;
    }

    protected override IEnumerator DoMeleeAttack()
    {
        if (HasTauntingState)
        {
            isTaunting = true;
            Invoke("ResetTauntingState", tauntingTimeOut);
        }

        _isAttack = true;
        _isIncrease = true;
        _animation.SetAnimation(JumpPrepare);
        // Speed ramps up through the prepare animation plus _timeAttackAndDown, then down through
        // another _timeAttackAndDown plus the landing animation.
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());

        yield return new WaitForSeconds(_timeAttackAndDown);
        _animation.SetAnimation(JumpLand);
        _isIncrease = false;
        yield return new WaitForSeconds(_timeAttackAndDown);
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        _isAttack = false;
    }

    public override void TakeDamage(float dmg, DamageTextType dmgText = DamageTextType.Normal, bool hasEf = false)
    {
        base.TakeDamage(dmg, dmgText, hasEf);
        ActiveBase();
    }
    protected override void TakeDamage(WeaponInfor weapon, bool hasDebuff, float dmgPercent = 1)
    {
        // Weapon hits wake the boss except in the DEFEND mini mode; hits through the float
        // overload above always wake it.
        if (GameManager.Instance.gameMode != GameMode.MiniMode ||
        (GameManager.Instance.gameMode == GameMode.MiniMode && Menu.Instance.MinimodePanel.currentMode != MiniModeType.DEFEND))
        {
            ActiveBase();
        }
        base.TakeDamage(weapon, hasDebuff, dmgPercent);
    }

    public virtual void ActiveBase()
    {
        if (!_isActive)
        {
            StartCoroutine(ActiveEnemy());
        }
    }

    private IEnumerator ActiveEnemy()
    {
        SetupActive(true);
        _animation.SetAnimation(Prepare, 1, false);
        if(_animation == null || _animation.skeleton == null ||
            transform == null || PlayerController.Instance == null)
        {
            yield break;
        }
        // Faces the player once before Prepare finishes, using the same rule as DoMove.
        _animation.skeleton.flipX = !(transform.position.x < PlayerController.Instance.transform.position.x);
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        _isActive = true;

        if (HasTauntingState)
        {
            isTaunting = true;
            Invoke("ResetTauntingState", tauntingTimeOut);
        }
    }

    public void SetupActive(bool isActive)
    {
        _colliderSprite.enabled = !isActive;
        _colliderMain.isTrigger = !isActive;
        _spriteRender.enabled = !isActive;
        _meshRender.enabled = isActive;
    }

    public override void UnfreezeMotion()
    {
        base.UnfreezeMotion();
        // Lets the boss move again after unfreezing, even if it was never woken.
        _isActive = true;
    }

    protected override void OnTriggerEnter2D(Collider2D coll)
    {
        base.OnTriggerEnter2D(coll);
        // Only colliders whose parent object sits on the Character layer wake the boss.
        if (coll.transform.parent != null &&
        coll.transform.parent.gameObject.layer == LayerMask.NameToLayer("Character"))
        {
            ActiveBase();
        }
    }
}
/// <summary>
/// Child trigger that wakes its parent Enemy31 whenever any collider leaves it.
/// </summary>
public class Enemy31Active : MonoBehaviour
{
    public Enemy31 _base;

    private void Start()
    {
        if (!_base)
        {
            // Falls back to the nearest Enemy31 up the hierarchy when none is set in the
            // inspector.
            _base = GetComponentInParent<Enemy31>();
        }
    }

    private void OnTriggerExit2D(Collider2D hit)
    {
        _base.ActiveBase();
    }
}
