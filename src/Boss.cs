/*
 * Base of the bosses that are not Enemy objects (BossE0, BossE20, BossE40, E41Hallo, E42Hallo):
 * HP by mode, damage from swords, and at zero HP death, drops and the finish gate.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sydelio.Common;
using Spine;
using Spine.Unity;
using UnityEngine;

public class Boss : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the latest boss to wake replaces any earlier one.
    /// </summary>
    public static Boss instance;

    public EnemyTypeID id;

    public EnemyInfor info;

    public List<MaterialDropInfo> DropInfo;

    public GameObject FinishGate;

    [SerializeField, SpineAnimation]
    protected string moveAnimationName = "Run_01";

    [SerializeField, SpineAnimation]
    protected string dieAnimationName = "Dead";

    [SerializeField]
    protected float runSpeed = 3f;

    [Range(0f, 50f)]
    [SerializeField]
    protected float sightRange = 5f;

    [SerializeField]
    protected float _currentHp;

    [SerializeField]
    protected float _maxHp;

    protected SkeletonAnimation _animation;

    protected AudioSource _audioSource;

    protected Rigidbody2D _rigidbody;

    protected Collider2D _collider;

    private Material _skinMaterial;

    protected bool isDead;

    protected bool _startAction;

    protected bool _glitching;

    protected bool playerInSight;

    protected bool isFaceRight;

    public BossState State { get; private set; }

    public bool IsDead
    {
        get { return isDead; }
    }

    public int GetHPPercent
    {
        // Integer percent, truncated: 255 of 1000 HP gives 25.
        get { return (int)(100 * _currentHp / _maxHp); }
    }

    protected virtual void Awake()
    {
        instance = this;
        _audioSource = GetComponent<AudioSource>();
        if (!_audioSource)
        {
            _audioSource = gameObject.AddComponent<AudioSource>();
        }
        // Requires child objects named Animation, with a SkeletonAnimation and a MeshRenderer, and
        // Collider, with a Collider2D.
        _animation = transform.Find("Animation").GetComponent<SkeletonAnimation>();
        // Reading .material gives this boss its own material instance, so the flash in DoGlitching
        // tints only this boss.
        _skinMaterial = _animation.GetComponent<MeshRenderer>().material;
        _collider = transform.Find("Collider").GetComponent<Collider2D>();
        _rigidbody = GetComponent<Rigidbody2D>();
        // info comes from the id set in the inspector; Start needs it to set HP.
        info = DataManager.instance.GetEnemyInfor(id);
    }

    protected virtual void Start()
    {
        // Special mode always takes the Ease mode's HP; every other mode takes info.CurrentMode.
        var mode = Global.Instance.GameMode == GameMode.SpecialMode ? info.GetMode(EnemyMode.Ease) : info.CurrentMode;
        _maxHp = mode.Hp;
        _currentHp = _maxHp;
        isFaceRight = !_animation.skeleton.flipX;
        // The gate stays hidden until GoDie shows it.
        FinishGate.SetActive(false);
        SetState(BossState.IDLE);
    }

    protected virtual void Update()
    {
        if (GameManager.Instance.gameState != GameState.Playing || isDead) return;

        // sightRange is scaled by 1.28, so the default of 5 reaches 6.4 world units.
        playerInSight = Vector2.Distance(transform.position, PlayerController.Instance.transform.position) <= sightRange * 1.28f;

        // TakeDamage raises _glitching, and DoGlitching clears it on its first line, so each hit
        // starts a single flash.
        if (_glitching)
        {
            StartCoroutine(DoGlitching());
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D coll)
    {
        // Hits after death are ignored, so HP, drops and stats are not handled twice.
        if (isDead)
            return;
        if (coll.gameObject.layer == LayerMask.NameToLayer("Sword"))
        {
            TriggerSword();
        }
        else if (coll.gameObject.layer == LayerMask.NameToLayer("SwordEffectSkill"))
        {
            TriggerSwordEffectSkill();
        }
    }

    public virtual void DoPrepare(float delay)
    {
        // The bar is shown and named here; TakeDamage updates it and GoDie hides it.
        var hpBar = MenuEndGame.Instance.IngamePanel.BossHPBar;
        hpBar.gameObject.SetActive(true);
        hpBar.setName(info.Name);
    }

    public virtual void OnRevivalSuccess()
    {
        _startAction = true;
    }

    protected virtual void DoMove()
    {
        isFaceRight = !_animation.skeleton.flipX;
        SetAnimation(moveAnimationName);
        SetState(BossState.RUNNING);
        // Moves runSpeed units per second toward the side the skeleton faces, with a negative step
        // when facing left.
        transform.localPosition += Vector3.right * Time.deltaTime * (isFaceRight ? runSpeed : -runSpeed);
    }

    protected virtual void TriggerSword()
    {
        TakeDamage(PlayerController.Instance.GetCharacterSword());
    }

    protected virtual void TriggerSwordEffectSkill()
    {
        TakeDamage(PlayerController.Instance.GetCharacterSword());
    }

    protected virtual void TakeDamage(WeaponInfor weapon)
    {
        // dmg drives the HP loss; the pair from GetArrayDmgAndCritWeapon feeds only the floating
        // damage numbers.
        var dmg = Singleton<StatsCharacterManager>.Instance.GetDmgWeapon(weapon, true);
        var dmgList = Singleton<StatsCharacterManager>.Instance.GetArrayDmgAndCritWeapon(weapon);
        TextDamageController.instance.ShowDamage(dmgList.Item1, dmgList.Item2, transform, new Vector3(2.4f, 2.4f, 1f));
        EffectManager.Instance.ShowHitEffect(new Vector3(transform.position.x - 0.5f, transform.position.y + 1f, transform.position.z));
        _audioSource.PlaySE(SoundManager.instance.GetRandomHit());

        // HP is clamped at 0, e.g. 30 HP and a 50 hit leave 0, which takes the death branch.
        _currentHp = Mathf.Max(_currentHp - dmg, 0f);
        MenuEndGame.Instance.IngamePanel.BossHPBar.setCurrentHP(_currentHp, _maxHp);
        _glitching = true;

        if (_currentHp > 0)
        {
            GameManager.Instance.ShakeCamera(0);
        }
        else
        {
            GameManager.Instance.ShakeCamera(1);
            // The weapon is passed on so GoDie can check it for bonus coins.
            GoDie(false, true, weapon);
        }
    }

    protected virtual void changeFaceDirection()
    {
        isFaceRight = !isFaceRight;
        _animation.skeleton.flipX = !isFaceRight;
    }

    protected void FaceFollowPlayer()
    {
        isFaceRight = PlayerController.Instance.transform.position.x > transform.position.x;
        _animation.skeleton.flipX = !isFaceRight;
    }

    protected bool CheckFaceGround()
    {
        var hits = Physics2D.RaycastAll(new Vector2(transform.position.x, transform.position.y + 0.3f),
            isFaceRight ? Vector2.right : Vector2.left, (_collider.bounds.size.x / 2) + 0.2f,
            GameManager.Instance._groundMask);
        return hits.Any(hit => !hit.collider.isTrigger);
    }

    protected virtual void GoDie(bool immediately = false, bool drop = true, WeaponInfor weaponInfo = null)
    {
        // isDead guards against a second call, so drops, the death event and the stats count
        // happen once.
        if (isDead) return;
        isDead = true;
        _startAction = false;
        // Coroutines and tweens on the transform stop here, so no move or attack carries on after
        // death.
        StopAllCoroutines();
        transform.DOKill();
        SetState(BossState.DEAD);
        MenuEndGame.Instance.IngamePanel.BossHPBar.Hide();
        EventDispatcher.Dispatch(EventKey.OnBossDie, this);
        FinishGate.SetActive(true);

        if (drop)
        {
            DropItemSystem.Instance.DropMaterials(this);
            DropItemSystem.Instance.SpawnCoin(this, 0);
        }

        // Only a weapon with n_Id 17 adds bonus coins, in the amount from its GetBonusCoin(0).
        if (weaponInfo != null && weaponInfo.n_Id == 17)
        {
            DropItemSystem.Instance.SpawnBonusCoin(transform, weaponInfo.GetBonusCoin(0));
        }

        GameStats.instance.AddEnemy(info);

        // immediately deactivates the boss instead of playing the death animation; the drops, gate
        // and stats above still happen.
        if (immediately)
        {
            gameObject.SetActive(false);
            return;
        }

        SetDieAnimation();
    }

    protected virtual TrackEntry SetDieAnimation()
    {
        return SetAnimation(dieAnimationName, false);
    }

    protected TrackEntry SetAnimation(string animationName, bool loop = true)
    {
        return _animation.SetAnimation(animationName, 1f, loop);
    }

    protected TrackEntry SetAnimation(string animationName, float timeScale, bool loop)
    {
        return _animation.SetAnimation(animationName, timeScale, loop);
    }

    protected void SetState(BossState state)
    {
        State = state;
    }

    protected IEnumerator DoGlitching()
    {
        _glitching = false;
        // Tweens the shader's _Black colour to white, then after 0.15 s back to black, giving a
        // short flash.
        _skinMaterial.DOColor(new Color(1, 1, 1, 1), "_Black", 0.1f).SetLoops(1, LoopType.Yoyo);
        yield return new WaitForSeconds(0.15f);
        _skinMaterial.DOColor(Color.black, "_Black", 0.1f).SetLoops(1, LoopType.Yoyo);
    }
}
