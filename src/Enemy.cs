/*
 * Drives a 2D enemy built on a Spine skeleton. It loads its hit points from game data, senses
 * ground, walls, ledges and the player with physics casts each frame, takes hits from sword, skill
 * and ground-damage colliders, and dies with drops and a fade-out. Awake gathers components and
 * stats and adjusts drop rates for difficulty, Start waits out any freeze before refilling HP, and
 * Update refreshes the sensing flags that the movement helpers read. Contacts pass through
 * TriggerSword or TriggerSwordEffectSkill into a TakeDamage overload, which lowers _currentHp,
 * refreshes the HP bar and calls OnDie, and GoDie then drops materials and coins and recycles the
 * object. Skeleton flipX is the facing state: when it is true the enemy moves toward negative x.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sydelio.Common;
using Spine;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The members are virtual so subclasses can replace movement, attacks and death; the base attack
/// and prepare routines end at once.
/// </summary>
public class Enemy : MonoBehaviour
{

    [SerializeField]
    protected SMTargetType _targetType;

    public EnemyTypeID id;

    public EnemyType Type;

    public EnemyInfor enemyInfo;

    #region Components

    [Space(10)]
    protected SkeletonAnimation _animation;

    [SerializeField]
    protected bool hasTakeHitAnim = true;

    protected bool canDoAttack = true;

    /// <summary>
    /// Collider bounds size cached in Awake; CheckOnGround takes its box width from the x
    /// component.
    /// </summary>
    protected Vector2 _boundsize;

    protected Collider2D _collider;

    protected Transform _colliderTranform;

    [SerializeField]
    public bool OpenColliderDamage = true;

    protected RaycastHit2D[] _hits;

    protected RaycastHit2D _hit;

    protected AudioSource _audioSource;

    protected HPBar _hpBar;

    #endregion

    protected Rigidbody2D _rigidbody;

    [Space(10)]
    [SerializeField]
    protected float _currentHp;

    [SerializeField]
    public float _maxHP;
    
    #region Checking Flags

    [Header("Checking Flags")]
    [SerializeField]
    protected bool disableCheckFace;

    [SerializeField]
    protected bool hasAttackSight;

    [SerializeField]
    protected bool isFaceGround;

    [SerializeField]
    protected bool isFaceAir;

    [SerializeField]
    protected bool isDead;

    [SerializeField]
    protected bool isTakingDamage;

    [SerializeField]
    protected bool isMoving;

    [SerializeField]
    protected bool isRunning;

    [SerializeField]
    protected bool isOnGround;

    [SerializeField]
    protected bool isAttacking;

    [SerializeField]
    protected bool isBusy;

    [SerializeField]
    protected bool isTaunting;

    [SerializeField]
    protected bool ignoreDmgWhenAttack;

    /// <summary>
    /// Both sight flags are rewritten by Update each frame while the game is playing.
    /// </summary>
    public bool IsTargetInSight;

    public bool IsTargetInAttackSight;

    #endregion

    [Header("Be Hit push Settings")]
    public bool BePushWhenHit = true;

    [Range(0, 50)]
    [SerializeField]
    private float _velocityXHit = 1.5f;

    #region Movement Settings

    [Space(10)]
    [Range(0f, 20f)]
    public float MovingRange = 5f;

    [Range(0f, 50f)]
    public float SightgRange = 5f;

    [Range(0f, 50f)]
    public float AttackSightgRange = 3f;

    [Range(0f, 15f)]
    [SerializeField]
    protected float NormalSpeed = 1;

    [Range(0f, 30f)]
    [SerializeField]
    protected float FastSpeed = 3f;

    [SerializeField]
    protected float CurrentSpeed = 0f;

    protected bool HighSpeedMode;

    [Range(0f, 30f)]
    [SerializeField]
    protected float outTauntingRangeX = 3f;

    [Range(0f, 30f)]
    [SerializeField]
    protected float outTauntingRangeY = 3f;

    #endregion

    #region Taunting state settings

    [Header("Taunting State Settings")]
    [SerializeField]
    protected bool HasTauntingState;

    [Range(0f, 10f)]
    [SerializeField]
    protected float tauntingTimeOut = 3f;

    #endregion

    #region Coin setting

    [Header("Coin Settings")]
    [SerializeField]
    protected bool useNewCoinValue = false;

    public bool UseNewCoinValue
    {
        get
        {
            return useNewCoinValue;
        }

        set
        {
            useNewCoinValue = value;
        }
    }

    [SerializeField]
    protected int newCoinValue;

    public int NewCoinValue
    {
        get
        {
            return newCoinValue;
        }

        set
        {
            newCoinValue = value;
        }
    }


    /// <summary>
    /// Stores or replaces the count under the key, so a repeated key overwrites instead of adding.
    /// GoDie sums all values into the coin spawn and then clears the map.
    /// </summary>
    public void UpdateBonusCoin(Enum en, int count)
    {
        if (BonusCoinPassive.ContainsKey(en))
        {
            BonusCoinPassive[en] = count;
        }
        else
        {
            BonusCoinPassive.Add(en, count);
        }
    }

    /// <summary>
    /// Same keyed store for material bonuses. GoDie applies each value in turn as a percentage of
    /// every drop quantity, then clears the map.
    /// </summary>
    public void UpdateBonusMa(Enum en, int count)
    {
        if (BonusMaPassive.ContainsKey(en))
        {
            BonusMaPassive[en] = count;
        }
        else
        {
            BonusMaPassive.Add(en, count);
        }
    }




    /// <summary>
    /// Both maps last for one life only: GoDie empties them, so bonuses must be set again before
    /// the next death.
    /// </summary>
    protected Dictionary<Enum, int> BonusCoinPassive = new Dictionary<Enum, int>();
    protected Dictionary<Enum, int> BonusMaPassive = new Dictionary<Enum, int>();

    #endregion
    #region Drop Settings

    /// <summary>
    /// Percentage points that ApplyBonusDropRate adds to drop rates. The S and A classes gain on
    /// Hard and Hell, and the B class loses.
    /// </summary>
    [Header("Drop Settings")]

    private int bonusSHard = 10;

    [Header("Drop Settings")]
    private int bonusSHell = 15;

    private int bonusAHard = 10;

    private int bonusAHell = 25;

    private int bonusBHard = -15;

    private int bonusBHell = -25;

    public List<MaterialDropInfo> DropInfo;

    protected Vector3 startPos;

    /// <summary>
    /// Timescale and animation name saved by FreezeMotion and restored by UnfreezeMotion.
    /// </summary>
    protected float _oldTimeScale = 1f;

    protected string _currentAnim = string.Empty;

    #endregion

    #region Sound Settings

    [Header("Sound effect Settings")]
    [SerializeField]
    protected AudioClip _dieSE;

    [SerializeField]
    protected AudioClip _attackSE;

    #endregion

    #region Condition Settings
    /// <summary>
    /// Optional links, used only when assigned. When the death fade ends, the door state is
    /// applied, InActiveObjOnDie is deactivated, Gate is shown again after being hidden in Start,
    /// and each spawner owner gets RemoveEnemy.
    /// </summary>
    [Header("Condition Settings - use when need")]
    [SerializeField]
    private StateDoorInfo _stateDoor;
    public GameObject InActiveObjOnDie;
    public EnemyWaveSpawner SpawnerOwner;
    public MinimodeEnemySpawner MiniSpawnerOwner;
    public LevelGate Gate;
    #endregion
    /// <summary>
    /// Material taken from the skeleton's renderer in GetNeededComponents; DoGlitching tweens its
    /// _Black property.
    /// </summary>
    private Material _skinMaterial;
    /// <summary>
    /// Handle of the running GettingDamage. Each new hit stops it before starting a fresh one, so
    /// only the latest hit's routine finishes.
    /// </summary>
    private Coroutine _gettingDamageRoutine;
    /// <summary>
    /// Set by each hit. While it is true, Update starts DoGlitching, which clears it after the
    /// flash.
    /// </summary>
    protected bool _glitching = false;
    /// <summary>
    /// Set by FreezeMotion and cleared by UnfreezeMotion; Start, GettingDamage and DoGlitching wait
    /// on it before going on.
    /// </summary>
    public bool IsFreezed
    {
        get
        {
            return _isFreezed;
        }

        set
        {
            _isFreezed = value;

        }
    }
    protected bool _isFreezed;
    /// <summary>
    /// Constraints in force before FreezeMotion switched to FreezeAll; UnfreezeMotion puts them
    /// back.
    /// </summary>
    protected RigidbodyConstraints2D _oldConstraints = RigidbodyConstraints2D.None;

    #region Monobehaviour Methods
    /// <summary>
    /// Changes each DropInfo entry's DropRates in place for the current difficulty. Easy leaves
    /// them as they are; otherwise the material's class picks the Hard or Hell bonus, and other
    /// classes add 0. The sum is clamped to 0..100: on Hard an A material at 40 becomes 50, and on
    /// Hell a B material at 20 gives -5 and ends at 0. Awake calls this, so it runs once per Awake.
    /// </summary>
    void ApplyBonusDropRate()
    {
        var mode = Global.Instance.EnemyMode;
        if (mode == EnemyMode.Easy)
        {
            return;
        }

        foreach (var item in DropInfo)
        {
            // The material's class is looked up by its id in the base data.
            var matType = DataManager.instance.MaterialBaseData.GetItem(item.MaterialId).MatType;
            var bonus = 0;
            switch (matType)
            {
                case MaterialType.S:
                    bonus = mode == EnemyMode.Hard ? bonusSHard : mode == EnemyMode.Hell ? bonusSHell : 0;

                    break;
                case MaterialType.A:
                    bonus = mode == EnemyMode.Hard ? bonusAHard : mode == EnemyMode.Hell ? bonusAHell : 0;
                    break;
                case MaterialType.B:
                    bonus = mode == EnemyMode.Hard ? bonusBHard : mode == EnemyMode.Hell ? bonusBHell : 0;
                    break;
            }

            item.DropRates = Mathf.Clamp(item.DropRates + bonus, 0, 100);
        }
    }

    /// <summary>
    /// Unity runs Awake before OnEnable on the same object, so _rigidbody is already set here. Each
    /// enable sets the constraints to rotation only, which also undoes a FreezeAll left by
    /// FreezeMotion. It then clears a leftover attack flag and syncs the HP bar's visibility.
    /// </summary>
    protected virtual void OnEnable()
    {
        _rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
        isAttacking = false;
        UpdateHeathBarState();
    }

    protected virtual void Awake()
    {
        // Reuses an existing AudioSource or adds one, so hit and death sounds have a source.
        if (!GetComponent<AudioSource>())
        {
            _audioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        }
        else
        {
            _audioSource = GetComponent<AudioSource>() as AudioSource;
        }
        startPos = transform.position;

        // Stats are loaded before components. The HP bar code below needs the HP read here, and
        // the bounds read needs _collider.
        GetEnemyData();
        GetNeededComponents();

        // Enemies with id E15 use the shared boss HP bar from the in-game panel and give it their
        // name. Others look for a child named HealthBar; if it is absent, _hpBar stays null.
        if (id != EnemyTypeID.E15)
        {
            Transform hpBar = transform.Find("HealthBar");
            if (hpBar)
            {
                _hpBar = hpBar.GetComponent<HPBar>();
            }
        }
        else
        {
            _hpBar = MenuEndGame.Instance.IngamePanel.BossHPBar;
            _hpBar.GetComponent<BossHPBar>().setName(enemyInfo.Name);
        }
        UpdateHeathBarState();

        _boundsize = _collider.bounds.size;
        ApplyBonusDropRate();
    }

    /// <summary>
    /// Runs as a coroutine. It waits until the enemy is not frozen, refills HP, pushes it to the
    /// bar and then hides the bar, so a fresh enemy shows no bar until hit. It also picks the
    /// target type and hides an assigned Gate, which GoDie shows again.
    /// </summary>
    protected virtual IEnumerator Start()
    {
        yield return new WaitUntil(() => !(IsFreezed));
        Reset();
        _hpBar.setCurrentHP(_currentHp, _maxHP);

        _hpBar.gameObject.SetActive(false);
        _targetType = GameManager.Instance.gameMode == GameMode.MiniMode ? SMTargetType.CHARACTER : SMTargetType.GRUMMY_BEAR;
        if (Gate != null)
        {
            Gate.Hide();
        }
        yield return null;
    }

    /// <summary>
    /// Senses only while the game is playing and the enemy is animated and alive. The wall check
    /// runs before the ledge check because CheckFaceAir reads this frame's isFaceGround. Both sight
    /// flags come from rays cast along the facing direction.
    /// </summary>
    protected virtual void Update()
    {
        if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead) return;
        isOnGround = CheckOnGround();
        if (!disableCheckFace)
        {
            isFaceGround = CheckFaceWall();
            isFaceAir = CheckFaceAir();
        }
        IsTargetInSight = CheckPlayerInSight(SightgRange);
        if (hasAttackSight)
        {
            IsTargetInAttackSight = CheckPlayerInSight(AttackSightgRange);
        }
        if (_glitching)
        {
            StartCoroutine(DoGlitching());
        }
    }

    /// <summary>
    /// Acts on the other collider's layer: Ground marks the enemy grounded, Rock turns it, Trap
    /// kills it with drops, and GroundDamage deals the damage held by the DamageInfo on the
    /// collider's parent.
    /// </summary>
    protected virtual void OnCollisionEnter2D(Collision2D coll)
    {
        if (isDead)
            return;

        if (coll.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            isOnGround = true;
        }
        else if (coll.gameObject.layer == LayerMask.NameToLayer("Rock"))
        {
            ChangeFaceDirection();
        }
        else if (coll.gameObject.layer == LayerMask.NameToLayer("Trap"))
        {
            GoDie();
        }
        else if (coll.gameObject.layer == LayerMask.NameToLayer("GroundDamage") && coll.transform.parent != null)
        {
            var weaponInfo = coll.transform.parent.GetComponent<DamageInfo>();

            if (weaponInfo)
            {
                TriggerSword(weaponInfo.GetDamage());
            }
            else
            {
                Utilities.Log("weaponInfo == null");
            }
        }
    }

    /// <summary>
    /// Clears the grounded flag on leaving ground; Update's box cast also rewrites isOnGround every
    /// frame.
    /// </summary>
    protected virtual void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            isOnGround = false;
        }
    }

    /// <summary>
    /// Handles trigger contacts. A sword hit deals damage and reports the attack to the player.
    /// Fire skills and sword-effect skills go to TriggerSwordEffectSkill with the collider's
    /// parent, and Rock turns the enemy. Trap or DeadZone kill immediately, which recycles the
    /// enemy with no drops or coins.
    /// </summary>
    protected virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if (isDead)
            return;
        if (coll.gameObject.layer == LayerMask.NameToLayer("Sword"))
        {
            TriggerSword();
            PlayerController.Instance.OnAttacking(this);
        }
        else if (coll.gameObject.layer == LayerMask.NameToLayer("SkillItems"))
        {
            if (coll.CompareTag("FireSkill"))
            {
                TriggerSwordEffectSkill(coll.transform.parent);
            }
        }
        else if (coll.gameObject.layer == LayerMask.NameToLayer("SwordEffectSkill"))
        {
            TriggerSwordEffectSkill(coll.transform.parent);
        }
        else if (coll.gameObject.layer == LayerMask.NameToLayer("Rock"))
        {
            ChangeFaceDirection();
        }
        else if (coll.gameObject.layer == LayerMask.NameToLayer("Trap"))
        {
            GoDie(true);
        }
        else if (coll.gameObject.layer == LayerMask.NameToLayer("DeadZone"))
        {
            GoDie(true);
        }
    }

    /// <summary>
    /// Leaving a fire skill or sword-effect area tells the player the attack on this enemy has
    /// ended. This matches the OnAttacking calls made when those areas are entered.
    /// </summary>
    protected virtual void OnTriggerExit2D(Collider2D coll)
    {
        if (isDead)
            return;
        if (coll.gameObject.layer == LayerMask.NameToLayer("SkillItems"))
        {
            if (coll.CompareTag("FireSkill"))
            {
                PlayerController.Instance.OnEndAttacking(this);
            }
        }
        else
            if (coll.gameObject.layer == LayerMask.NameToLayer("SwordEffectSkill"))
        {
            PlayerController.Instance.OnEndAttacking(this);
        }
    }
    #endregion

    #region Initialization Methods

    /// <summary>
    /// Hit points come from data by id. E0 gets a fixed 15 and skips loading enemyInfo. In
    /// SpecialMode the Ease mode stats are used; otherwise the info's current mode is used.
    /// Minibosses take BossHP and other types take Hp, for both the current and the maximum value.
    /// </summary>
    protected virtual void GetEnemyData()
    {
        if (id == EnemyTypeID.E0)
        {
            _currentHp = 15;
            _maxHP = 15;
            return;
        }
        else
        {
            enemyInfo = DataManager.instance.GetEnemyInfor(id);
            EnemyInforMode _currentMode;
            if (Global.Instance.GameMode == GameMode.SpecialMode)
            {
                _currentMode = enemyInfo.GetMode(EnemyMode.Ease);
            }
            else
            {
                _currentMode = enemyInfo.CurrentMode;
            }

            _currentHp = Type == EnemyType.MINIBOSS ? _currentMode.BossHP : _currentMode.Hp;
            _maxHP = Type == EnemyType.MINIBOSS ? _currentMode.BossHP : _currentMode.Hp;
        }
    }

    /// <summary>
    /// True only when a main camera exists and the enemy is within 12.5 units of it horizontally
    /// and 7.5 units vertically. For example, an enemy 13 units to the right of the camera is not
    /// active.
    /// </summary>
    protected virtual bool CheckCanActive()
    {
        if (!GameManager.Instance.MainCamera)
            return false;

        return Mathf.Abs(transform.position.x - GameManager.Instance.MainCamera.transform.position.x) < 12.5f
               && Mathf.Abs(transform.position.y - GameManager.Instance.MainCamera.transform.position.y) < 7.5f;
    }

    /// <summary>
    /// Finds the children named Animation and Collider and this object's Rigidbody2D, keeping any
    /// reference that is already set. The skin material is fetched together with the animation.
    /// </summary>
    protected virtual void GetNeededComponents()
    {
        if (!_animation)
        {
            _animation = transform.Find("Animation").GetComponent<SkeletonAnimation>();
            _skinMaterial = _animation.GetComponent<MeshRenderer>().material;
        }

        if (!_colliderTranform)
        {
            _colliderTranform = transform.Find("Collider").GetComponent<Transform>();
        }

        if (!_collider)
        {
            _collider = transform.Find("Collider").GetComponent<Collider2D>();
        }

        if (!_rigidbody)
        {
            _rigidbody = GetComponent<Rigidbody2D>();
        }
    }

    #endregion

    #region Touching Effect Methods

    /// <summary>
    /// Puts the enemy into the hit state. It clears the attack flags, marks the enemy busy, flags
    /// the glitch flash for the next Update, and plays Hit_01 once unless the id is E0.
    /// </summary>
    protected virtual void TakeDamageAnimation()
    {
        StopCoroutine(DoRangeAttack());
        StopCoroutine(DoMeleeAttack());
        canDoAttack = true;
        isAttacking = false;
        isBusy = true;
        _glitching = true;

        if (!id.Equals(EnemyTypeID.E0))
        {
            SetAnimation("Hit_01", 1, false);
        }
    }

    /// <summary>
    /// Weapon hit path. The damage dealt is the weapon damage from StatsCharacterManager times
    /// dmgPercent, while the popup shows the separate per-part damage and crit arrays. A hit starts
    /// a taunt when the enemy supports it, restarts GettingDamage, updates the bar and may apply a
    /// freeze. At zero HP the value is clamped to 0, a kill event carries the weapon id, and OnDie
    /// runs. A call made when HP is already 0 goes straight to that branch.
    /// </summary>
    protected virtual void TakeDamage(WeaponInfor weapon, bool HasDebuff, float dmgPercent = 1f)
    {
        if (GameManager.Instance.gameMode.Equals(GameMode.MiniMode) && _targetType.Equals(SMTargetType.GRUMMY_BEAR))
        {
            _targetType = SMTargetType.CHARACTER;
        }

        if (HasTauntingState)
        {
            isTaunting = true;
            Invoke("ResetTauntingState", tauntingTimeOut);
        }
        if (_currentHp > 0)
        {
            isAttacking = false;
            isTakingDamage = true;
            if (_gettingDamageRoutine != null) StopCoroutine(_gettingDamageRoutine);
            StopCoroutine(DoMeleeAttack());

            var dmg = Singleton<StatsCharacterManager>.Instance.GetDmgWeapon(weapon, true) * dmgPercent;

            var dmgList = Singleton<StatsCharacterManager>.Instance.GetArrayDmgAndCritWeapon(weapon);
            var damageArrays = dmgList.Item1;
            var damageTypes = dmgList.Item2;


            TextDamageController.instance.ShowDamage(damageArrays, damageTypes, transform,
                Type == EnemyType.MINIBOSS ? new Vector3(2.4f, 2.4f, 1f) : new Vector3(2f, 2f, 1f));

            // Counts a one-hit kill only when HP is still full (within 0.1) and this hit removes
            // all of it, for example max 100, current 100, damage 120.
            if (Math.Abs(_currentHp - _maxHP) < 0.1f && _currentHp <= dmg)
            {
                GameStats.instance.Add1Hit();
            }

            _currentHp -= dmg;
            UpdateHeathBarState();
            _gettingDamageRoutine = StartCoroutine(GettingDamage());

            _hpBar.setCurrentHP(_currentHp, _maxHP);

            // Only FREEZE buffs are applied here, and only when the caller passes HasDebuff.
            if (weapon.BuffInfor != null && weapon.BuffInfor.Type == BuffDebuffType.FREEZE)
            {
                if (HasDebuff) TakeDebuff(weapon.BuffInfor);
            }
            // Shake level 0 is used for a hit and level 1 for the kill below.
            GameManager.Instance.ShakeCamera(0);


            EventDispatcher.Dispatch(EventID.ON_ENEMY_DAMAGED_FROM_PLAYER);

            if (enemyInfo.ID == "15")
            {
                EventDispatcher.Dispatch(EventID.ON_BOSS_DAMAGED, new object[] { this, Time.time, weapon.n_Id });
            }
        }

        if (_currentHp <= 0)
        {
            GameManager.Instance.ShakeCamera(1);
            _currentHp = 0;
            EventDispatcher.Dispatch(EventID.ON_ENEMY_DEAD_FROM_PLAYER_NEW_SWORD, weapon.n_Id);

            OnDie(weapon);
        }
    }

    /// <summary>
    /// Raw damage path, used for example by DoOneHit. dmg is subtracted as given and shown as one
    /// popup of type dmgText. hasEf adds the hit effects without knockback velocity. The kill event
    /// carries the id of the player's current sword, and OnDie gets no weapon, so the id-17 bonus
    /// coins are never dropped through this path.
    /// </summary>
    public virtual void TakeDamage(float dmg, DamageTextType dmgText = DamageTextType.Normal, bool hasEf = false)
    {
        var _gameMode = GameManager.Instance.gameMode;
        if (_gameMode.Equals(GameMode.MiniMode) && _targetType.Equals(SMTargetType.GRUMMY_BEAR))
        {
            _targetType = SMTargetType.CHARACTER;
        }
        if (HasTauntingState)
        {
            isTaunting = true;
            Invoke("ResetTauntingState", tauntingTimeOut);
        }
        if (_currentHp > 0)
        {
            isAttacking = false;
            isTakingDamage = true;
            if (_gettingDamageRoutine != null) StopCoroutine(_gettingDamageRoutine);
            if (Math.Abs(_currentHp - _maxHP) < 0.1f && _currentHp <= dmg)
            {
                GameStats.instance.Add1Hit();
            }
            _currentHp -= dmg;
            _hpBar.setCurrentHP(_currentHp, _maxHP);
            UpdateHeathBarState();

            TextDamageController.instance.ShowDamage(new float[] { dmg }, new DamageTextType[] { dmgText }, transform,
                Type == EnemyType.MINIBOSS ? new Vector3(2.4f, 2.4f, 1f) : new Vector3(2f, 2f, 1f));
            _gettingDamageRoutine = StartCoroutine(GettingDamage());
            if (hasEf)
            {
                TakeHitEffect(false);
                if (GameManager.Instance.gameMode.Equals(GameMode.MiniMode) && _targetType.Equals(SMTargetType.GRUMMY_BEAR))
                {
                    _targetType = SMTargetType.CHARACTER;
                }
                StopCoroutine(GettingDamage());
                StopCoroutine(DoMeleeAttack());
            }

            if (enemyInfo.ID == "15")
            {
                EventDispatcher.Dispatch(EventID.ON_BOSS_DAMAGED, new object[] { this, Time.time, null });
            }
        }

        if (_currentHp <= 0)
        {
            GameManager.Instance.ShakeCamera(1);
            _currentHp = 0;
            EventDispatcher.Dispatch(EventID.ON_ENEMY_DEAD_FROM_PLAYER_NEW_SWORD, PlayerController.Instance.GetCharacterSword().n_Id);
            OnDie(null);
        }
    }

    /// <summary>
    /// Guards against dying twice. GoDie runs with materials and coins enabled and receives the
    /// weapon.
    /// </summary>
    protected virtual void OnDie(WeaponInfor weapon)
    {
        if (!isDead)
        {
        GoDie(false, true, true, weapon);
    }
    }

    /// <summary>
    /// Unless changeVelo is false, sets the horizontal speed to -_velocityXHit when the player's
    /// scale x is positive and to +_velocityXHit otherwise. It then spawns hit and blood effects
    /// half a unit left of and one unit above the enemy, and plays a random hit sound if sound
    /// effects are on.
    /// </summary>
    protected virtual void TakeHitEffect(bool changeVelo = true)
    {
        if (changeVelo)
        {
            _rigidbody.velocity = new Vector2(PlayerController.Instance.transform.localScale.x > 0 ? -_velocityXHit : _velocityXHit, 0);
        }

        var charLocalPos = new Vector3(transform.position.x - 0.5f, transform.position.y + 1f, transform.position.z);
        EffectManager.Instance.ShowHitEffect(charLocalPos);
        EffectManager.Instance.ShowHitBloodEffect(charLocalPos, new Vector3(PlayerController.Instance.transform.localScale.x > 0 ? -1 : 1, 1, 1));

        if (!SoundManager.instance.SoundEffectEnable)
            return;

        _audioSource.PlaySE(SoundManager.instance.GetRandomHit());
    }

    /// <summary>
    /// Same effects, but the velocity change is an optional upward launch of knockTile tiles
    /// instead of the sideways push.
    /// </summary>
    protected virtual void TakeHitEffect(bool knockAirborne, int knockTile)
    {
        if (knockAirborne)
        {
            BeKnockAirBorne(knockTile);
        }
        var charLocalPos = new Vector3(transform.position.x - 0.5f, transform.position.y + 1f, transform.position.z);
        EffectManager.Instance.ShowHitEffect(charLocalPos);
        EffectManager.Instance.ShowHitBloodEffect(charLocalPos, new Vector3(PlayerController.Instance.transform.localScale.x > 0 ? -1 : 1, 1, 1));

        if (!SoundManager.instance.SoundEffectEnable)
            return;

        _audioSource.PlaySE(SoundManager.instance.GetRandomHit());
    }

    /// <summary>
    /// Sets the velocity straight up at 1.28 units per tile, so 3 tiles give 3.84, and removes any
    /// horizontal speed.
    /// </summary>
    protected virtual void BeKnockAirBorne(int tile)
    {
        
        _rigidbody.velocity = new Vector2(0, tile * 1.28f);
    }

    /// <summary>
    /// Jumps the enemy over 0.5 s to a random point within 0.2 units of the target on each axis,
    /// with jump power 1 and a single jump.
    /// </summary>
    protected virtual void BeThirstingPull(Transform target)
    {
        var shift = new Vector3(Random.Range(target.position.x - 0.2f, target.position.x + 0.2f), Random.Range(target.position.y - 0.2f, target.position.y + 0.2f), 0);
        transform.DOJump(shift, 1, 1, 0.5f);
    }

    /// <summary>
    /// Spawns the effect at offset (1, 0.8) from the enemy with normal scale, or at (-1, 0.8)
    /// mirrored when the player's scale x is negative. By the same sign, it sets the velocity to
    /// (-5, 2) or (5, 2).
    /// </summary>
    protected virtual void BePushEffect()
    {
        var pos = transform.position + new Vector3(1f, 0.8f, 0);
        var scale = Vector3.one;
        if (PlayerController.Instance.transform.localScale.x < 0)
        {
            pos = transform.position - new Vector3(1f, -0.8f, 0);
            scale = new Vector3(-1, 1, 1);
        }

        var go = Global.Instance.PrefabCache.S18EnemyEffect.Spawn(pos);
        go.transform.localScale = scale;

        _rigidbody.velocity = new Vector2(PlayerController.Instance.transform.localScale.x > 0 ? -5 : 5, 2);
    }

    /// <summary>
    /// The bar shows only while the enemy is damaged and alive: 40 of 100 shows it, while full HP
    /// or 0 hides it. A null bar is skipped.
    /// </summary>
    protected void UpdateHeathBarState()
    {
        if (!_hpBar)
            return;

        _hpBar.gameObject.SetActive(_currentHp < _maxHP && _currentHp > 0);
    }

    #endregion

    #region Debug Methods

    /// <summary>
    /// Returns to the looping Run_01 after a hit unless the enemy is dead.
    /// </summary>
    protected virtual void BackToDefaultAnimation()
    {
        if (isDead)
            return;
        SetAnimation("Run_01");
    }

    /// <summary>
    /// Flips the facing and ends any taunt, so DoMove stops turning the enemy toward the player.
    /// </summary>
    protected virtual void ChangeFaceDirection()
    {
        _animation.skeleton.flipX = !_animation.skeleton.flipX;
        isTaunting = false;
    }

    /// <summary>
    /// Faces left when the enemy is at or to the right of the player, otherwise right, and ends
    /// taunting.
    /// </summary>
    protected virtual void FaceFollowPlayer()
    {
        _animation.skeleton.flipX = transform.position.x >= PlayerController.Instance.transform.position.x;
        isTaunting = false;
    }

    /// <summary>
    /// In GRUMMY_BEAR mode faces the map's defend target, otherwise the player; unlike
    /// FaceFollowPlayer it leaves isTaunting alone.
    /// </summary>
    protected virtual void FaceFollowTarget()
    {
        if (_targetType == SMTargetType.GRUMMY_BEAR)
        {
            _animation.skeleton.flipX = transform.position.x >=
                                      GameManager.Instance.MapData.DefendTarget.position.x;
        }
        else
        {
            _animation.skeleton.flipX = transform.position.x >=
                                      PlayerController.Instance.transform.position.x;
        }
    }

    #endregion

    #region Flag Checking Methods

    /// <summary>
    /// The enemy is grounded when a thin box cast 0.1 down from the collider transform hits any
    /// non-trigger on the ground mask. The box is the cached width times the y scale wide and 0.1
    /// high. No hits give false, and a missing GameManager gives true.
    /// </summary>
    protected virtual bool CheckOnGround()
    {
        if (!GameManager.Instance)
        {
            return true;
        }
        _hits = Physics2D.BoxCastAll(_colliderTranform.position, new Vector2(_boundsize.x * transform.localScale.y, 0.1f),
            0, Vector2.down, 0.1f, GameManager.Instance._groundMask);
        return _hits.Where(t => t.collider != null).Any(t => !t.collider.isTrigger);
    }

    /// <summary>
    /// Casts a ray from 0.3 above the pivot in the facing direction, half the collider width plus
    /// 0.2 long. If every hit is a trigger, which includes the case of no hits, there is no wall;
    /// otherwise the enemy turns here and the method returns true. A missing GameManager gives
    /// true.
    /// </summary>
    protected virtual bool CheckFaceWall()
    {
        if (!GameManager.Instance)
        {
            return true;
        }

        _hits = Physics2D.RaycastAll(new Vector2(transform.position.x, transform.position.y + 0.3f),
            _animation.skeleton.flipX ? Vector2.left : Vector2.right, (_collider.bounds.size.x / 2) + 0.2f,
            GameManager.Instance._groundMask);

        if (_hits.All(hit => hit.collider.isTrigger))
            return false;


        ChangeFaceDirection();

        return true;

    }

    /// <summary>
    /// Ledge check: a 0.2 box starting 0.5 ahead of the collider is cast forward, and anything
    /// solid on the ground mask returns false. The method also returns false while the enemy is in
    /// the air. Otherwise it reports a drop and turns the enemy, unless CheckFaceWall already
    /// turned it this frame.
    /// </summary>
    protected virtual bool CheckFaceAir()
    {
        if (!GameManager.Instance)
        {
            return true;
        }

        var pos = _colliderTranform.position;

        _hits = Physics2D.BoxCastAll(new Vector3(_animation.skeleton.flipX ? pos.x - 0.5f : pos.x + 0.5f, pos.y, pos.z),
            new Vector2(0.2f, 0.2f), 0f,
            _animation.skeleton.flipX ? Vector2.left : Vector2.right,
            (_collider.bounds.size.x / 2) + 0.2f, GameManager.Instance._groundMask);

        if (_hits.Where(t => t.collider != null).Any(t => !t.collider.isTrigger))
            return false;
        if (!isOnGround)
            return false;

        if (!isFaceGround)
            ChangeFaceDirection();

        return true;
    }

    /// <summary>
    /// Casts a single ray from one unit above the pivot in the facing direction, with the range in
    /// tiles scaled by 1.28. Any hit on the character mask counts, and layers outside that mask do
    /// not block the ray.
    /// </summary>
    protected virtual bool CheckPlayerInSight(float range)
    {
        _hit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + 1f),
            _animation.skeleton.flipX ? Vector2.left : Vector2.right,
            range * 1.28f, GameManager.Instance._characterMask);
        return _hit.collider != null;
    }

    /// <summary>
    /// Horizontal distance is checked in both directions, but vertically only how far the target is
    /// above the enemy. With yRange 3, a target 4 units above fails, while a target any distance
    /// below passes. Returns false when no player exists, even if the target passed in is another
    /// object.
    /// </summary>
    protected virtual bool CheckPlayerInTauntingSight(float xRange, float yRange, Transform target)
    {
        if (!PlayerController.Instance)
            return false;

        return Mathf.Abs(transform.position.x - target.position.x) <= xRange
              && target.position.y - transform.position.y <= yRange;
    }

    #endregion

    #region Coroutines
    /// <summary>
    /// Hit reaction. It waits out any freeze, then either plays Hit_01 and waits for its duration
    /// or only sets the hit flags. It then clears isTakingDamage and goes back to Run_01. For id E0
    /// it ends at once and leaves isTakingDamage as the hit set it.
    /// </summary>
    protected virtual IEnumerator GettingDamage()
    {
        yield return new WaitUntil(() => !(IsFreezed));
        if (id == EnemyTypeID.E0)
        {
            yield break;
        }
        else
        {
            if (hasTakeHitAnim)
            {
                TakeDamageAnimation();
                yield return new WaitUntil(() => !IsFreezed);
                yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
            }
            else
            {
                StopCoroutine(DoRangeAttack());
                StopCoroutine(DoMeleeAttack());
                canDoAttack = true;
                isAttacking = false;
                isBusy = true;
                _glitching = true;
            }
        }

        isTakingDamage = false;
        BackToDefaultAnimation();
    }

    /// <summary>
    /// Melee sword hit. It sends the hit event with the current sword's id, using the boss variant
    /// for info ID "15", then applies effects, the hit animation and weapon damage. Sword id 13
    /// uses the launch overload with the weapon's tile value, and BePushWhenHit then decides the
    /// launch instead of the push.
    /// </summary>
    protected virtual void TriggerSword()
    {
        if (ignoreDmgWhenAttack && isAttacking)
            return;

        var weapon = PlayerController.Instance.GetCharacterSword();
        EventDispatcher.Dispatch(enemyInfo.ID == "15" ? EventID.ON_BOSS_TAKE_DAMAGE_PLAYER : EventID.ON_ENEMY_TAKE_DAMAGE_PLAYER, new object[] { this, Time.time, weapon.n_Id });

        if (weapon.n_Id == 13)
        {
            TakeHitEffect(BePushWhenHit, weapon.GetTile());
        }
        else
        {
            TakeHitEffect(BePushWhenHit);
        }

        TakeDamageAnimation();
        TakeDamage(weapon, PlayerController.Instance.HasBuffDebuff());
    }

    /// <summary>
    /// Same flow as the overload above, but with a weapon passed in, as the ground-damage contact
    /// does.
    /// </summary>
    protected virtual void TriggerSword(WeaponInfor info)
    {
        if (ignoreDmgWhenAttack && isAttacking)
            return;

        EventDispatcher.Dispatch(enemyInfo.ID == "15" ? EventID.ON_BOSS_TAKE_DAMAGE_PLAYER : EventID.ON_ENEMY_TAKE_DAMAGE_PLAYER, new object[] { this, Time.time, info.n_Id });

        if (info.n_Id == 13)
        {
            TakeHitEffect(BePushWhenHit, info.GetTile());
        }
        else
        {
            TakeHitEffect(BePushWhenHit);
        }

        TakeDamageAnimation();
        TakeDamage(info, PlayerController.Instance.HasBuffDebuff());
    }

    /// <summary>
    /// Skill hit with the current sword, chosen by sword id. Id 9 only pulls the enemy to the
    /// target and deals no damage. Id 20 does nothing when its maximum damage is 0, id 14 deals 80
    /// % damage, and all others deal full damage. The damaging cases also tell the player it is
    /// attacking this enemy, which OnTriggerExit2D later ends.
    /// </summary>
    protected virtual void TriggerSwordEffectSkill(Transform target = null)
    {
        if (ignoreDmgWhenAttack && isAttacking)
            return;

        var weapon = PlayerController.Instance.GetCharacterSword();
        EventDispatcher.Dispatch(enemyInfo.ID == "15" ? EventID.ON_BOSS_TAKE_DAMAGE_PLAYER : EventID.ON_ENEMY_TAKE_DAMAGE_PLAYER, new object[] { this, Time.time, weapon.n_Id });
        switch (weapon.n_Id)
        {
            case 9:
                if (target != null)
                {
                    BeThirstingPull(target);
                }

                break;
            case 20:
                if (weapon.GetDamageMax() == 0) return;
                isTakingDamage = true;
                TakeHitEffect(BePushWhenHit);
                TakeDamage(weapon, PlayerController.Instance.HasBuffDebuff(), 1);
                PlayerController.Instance.OnAttacking(this);
                break;
            case 14:
                isTakingDamage = true;
                TakeHitEffect(BePushWhenHit);
                TakeDamage(weapon, PlayerController.Instance.HasBuffDebuff(), 0.8f);
                PlayerController.Instance.OnAttacking(this);
                break;
            default:
                isTakingDamage = true;
                TakeHitEffect(BePushWhenHit);
                TakeDamage(weapon, PlayerController.Instance.HasBuffDebuff());
                PlayerController.Instance.OnAttacking(this);
                break;

        }
    }

    /// <summary>
    /// Adds one debuff component per handled type, or reuses the existing one, and passes the new
    /// values through SetInfor. Types listed without handling do nothing, and values outside the
    /// listed ones throw.
    /// </summary>
    public virtual void TakeDebuff(BuffDebuffInfor info)
    {
        switch (info.Type)
        {
            case BuffDebuffType.FREEZE:
                var freeze = GetComponent<FreezeDebuff>();
                if (!freeze)
                {
                    freeze = gameObject.AddComponent<FreezeDebuff>();
                    freeze.SetInfor(info.Duration);
                }
                else
                {
                    freeze.SetInfor(info.Duration);
                }
                break;
            case BuffDebuffType.BURN:
                var burn = GetComponent<BurnDebuff>();
                if (!burn)
                {
                    burn = gameObject.AddComponent<BurnDebuff>();
                    burn.SetInfor(info.Duration, info.Rate, info.BValue);
                }
                else
                {
                    burn.SetInfor(info.Duration, info.Rate, info.BValue);
                }
                break;
            case BuffDebuffType.BLEEDING:
                var bleeding = GetComponent<BleedingDebuff>();
                if (!bleeding)
                {
                    bleeding = gameObject.AddComponent<BleedingDebuff>();
                    bleeding.SetInfor(info.Duration, info.Rate, info.BValue);
                }
                else
                {
                    bleeding.SetInfor(info.Duration, info.Rate, info.BValue);
                }
                break;
            case BuffDebuffType.SLOW:
                break;
            case BuffDebuffType.STUN:
                break;
            case BuffDebuffType.SHIELD:
                break;
            case BuffDebuffType.HEAL:
                break;
            case BuffDebuffType.SPEED:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Holds the enemy still. It saves the animation timescale, name and constraints, replays the
    /// animation at timescale 0, locks the body and disables this component, which stops Update.
    /// Calls must alternate with UnfreezeMotion, since a second call would save the frozen values
    /// as the ones to restore.
    /// </summary>
    public virtual void FreezeMotion()
    {
        IsFreezed = true;
        _oldTimeScale = _animation.timeScale;

        _currentAnim = _animation.AnimationName;
        SetAnimation(_currentAnim, 0);
        _oldConstraints = _rigidbody.constraints;
        _rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
        this.enabled = false;
    }
    /// <summary>
    /// Restores what FreezeMotion saved, then ends any hit state and switches to Run_01 unless the
    /// enemy is dead.
    /// </summary>
    public virtual void UnfreezeMotion()
    {
        this.enabled = true;
        IsFreezed = false;
        _rigidbody.constraints = _oldConstraints;
        SetAnimation(_currentAnim, _oldTimeScale);
        isTakingDamage = false;
        BackToDefaultAnimation();

    }

    /// <summary>
    /// Patrol step, taken only in the Playing state and only while the enemy is alive, grounded and
    /// not in a hit. It plays Run_01, faces the player while taunting, and moves NormalSpeed units
    /// per second toward the facing side.
    /// </summary>
    protected virtual void DoMove()
    {
        if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead || isTakingDamage || !isOnGround)
        {
            return;
        }

        SetAnimation("Run_01", 1, true);

        if (isTaunting)
        {
            _animation.skeleton.flipX = !(transform.position.x < PlayerController.Instance.transform.position.x);
        }

        CurrentSpeed = !_animation.skeleton.flipX ? NormalSpeed : -1 * NormalSpeed;
        isMoving = true;

        transform.localPosition += Vector3.right * Time.deltaTime * CurrentSpeed;
    }

    /// <summary>
    /// Chase step: it turns toward the current target first, then moves at NormalSpeed with Run_01,
    /// or at FastSpeed with Run_02 when fastSpeed is set.
    /// </summary>
    protected virtual void MoveToGrumpy(bool fastSpeed = false)
    {
        if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead || isTakingDamage || !isOnGround)
        {
            return;
        }
        SetAnimation(!fastSpeed ? "Run_01" : "Run_02", 1, true);
        FaceFollowTarget();

        if (fastSpeed)
        {
            CurrentSpeed = !_animation.skeleton.flipX ? FastSpeed : -1 * FastSpeed;
        }
        else
        {
            CurrentSpeed = !_animation.skeleton.flipX ? NormalSpeed : -1 * NormalSpeed;
        }
        isMoving = true;

        transform.localPosition += Vector3.right * Time.deltaTime * (CurrentSpeed);
    }

    /// <summary>
    /// Moves at the signed speed given, whatever the facing. It blocks only on Pausing, GameOver or
    /// None, so other game states also allow movement.
    /// </summary>
    protected virtual void DoMove(float speed)
    {
        if (GameManager.Instance.gameState == GameState.Pausing || GameManager.Instance.gameState == GameState.GameOver || GameManager.Instance.gameState == GameState.None || !_animation || isDead || isTakingDamage || !isOnGround)
        {
            return;
        }

        SetAnimation("Run_01", 1, true);

        if (isTaunting)
            _animation.skeleton.flipX = !(transform.position.x < PlayerController.Instance.transform.position.x);

        CurrentSpeed = speed;
        isMoving = true;

        transform.localPosition += Vector3.right * Time.deltaTime * (CurrentSpeed);
    }

    /// <summary>
    /// Runs toward the target at FastSpeed and sets the animation name directly on the skeleton.
    /// Unlike the other movement helpers it skips the game state check, and it stops while the
    /// enemy is attacking.
    /// </summary>
    protected virtual void DoMove2()
    {
        if (isDead || isTakingDamage || !isOnGround || isAttacking)
            return;

        FaceFollowTarget();
        _animation.AnimationName = "Run_02";
        isMoving = true;

        transform.localPosition += Vector3.right * Time.deltaTime * (!_animation.skeleton.flipX ? FastSpeed : -FastSpeed);
    }

    /// <summary>
    /// Empty attack and prepare routines for subclasses to override.
    /// </summary>
    protected virtual IEnumerator DoMeleeAttack()
    {
        yield return null;

    }

    protected virtual IEnumerator DoRangeAttack()
    {
        yield return null;
    }

    protected virtual IEnumerator PrepareBattle(float delay)
    {
        yield break;
    }

    /// <summary>
    /// Death sequence. It stops coroutines, plays Dead, marks the enemy dead (after which
    /// SetAnimation changes nothing), counts kills of normal enemies and hides the bar. With
    /// immediately set, the object is recycled at once and none of the rest runs. Otherwise drops,
    /// coins, stats and the death sound follow, and a fade ends with the level links and recycling.
    /// </summary>
    protected virtual void GoDie(bool immediately = false, bool dropMaterial = true, bool dropCoin = true, WeaponInfor weaponInfo = null)
    {
        StopAllCoroutines();
        SetAnimation("Dead", 1, false);
        isDead = true;
        if (Type == EnemyType.NORMAL)
        {
            EventDispatcher.Dispatch<int>(EventID.ON_NUMBER_ENEMY_KILLED, this);
        }

        _hpBar.Hide();

        if (immediately)
        {
            gameObject.Recycle();
            return;
        }
        // NewCoinValue is chosen when UseNewCoinValue is set, otherwise the info's current-mode
        // coin value.
        var data = new object[] { this, !UseNewCoinValue ? enemyInfo.CurrentMode.CoinValue : NewCoinValue };
        EventDispatcher.Dispatch(EventKey.OnEnemyDie, this);
        if (dropMaterial)
        {
            // Each quantity is scaled by every material bonus in turn, read as a percentage: 10
            // with bonuses 150 and 200 becomes 15, then 30. The materials are then dropped, and
            // the saved list restores the quantities so the bonus affects only this drop.
            var baseQuantities = DropInfo.Select(d => d.Quantity).ToList();
            foreach (var item in DropInfo)
            {
                foreach (var itemBonus in BonusMaPassive)
                {
                    item.Quantity = item.Quantity * itemBonus.Value / 100;
                }
            }
            DropMaterials();
            for (var i = 0; i < DropInfo.Count; i++)
            {
                DropInfo[i].Quantity = baseQuantities[i];
            }
        }
        BonusMaPassive.Clear();

        if (dropCoin && DropItemSystem.Instance != null)
        {
            DropItemSystem.Instance.SpawnCoin(this, BonusCoinPassive.Values.Sum(), UseNewCoinValue, NewCoinValue);
        }
        BonusCoinPassive.Clear();

        // Sword id 17 also spawns bonus coins through a coroutine started after StopAllCoroutines
        // above.
        if (weaponInfo != null && weaponInfo.n_Id == 17)
        {
            StartCoroutine(DropBonusCoins(weaponInfo));

        }

        GameStats.instance.AddEnemy(enemyInfo);

        _audioSource.PlaySE(_dieSE, false);

        if (enemyInfo.SID == "E6")
            _rigidbody.gravityScale = 2;

        // Tweens the material to opaque white over the current animation's duration, then fades
        // its alpha to 0 in 0.3 s. The null check stops the second fade if the animation object is
        // gone by then.
        _animation.GetComponent<MeshRenderer>().material.DOColor(new Color(1, 1, 1, 1), "_Color", _animation.getCurrentAnimDuration())
            .OnComplete(() =>
            {
                if (_animation == null)
                {
                    return;
                }
                _animation.GetComponent<MeshRenderer>().material.DOColor(new Color(1, 1, 1, 0), "_Color", .3f)
                .OnComplete(() =>
                {

                    if (InActiveObjOnDie != null)
                    {
                        InActiveObjOnDie.SetActive(false);
                    }

                    if (_stateDoor != null && _stateDoor.StateDoor != null)
                    {
                        _stateDoor.StateDoor.DoState(_stateDoor.State);
                    }

                    if (Gate != null)
                    {
                        Gate.Show();
                    }


                    if (SpawnerOwner != null)
                    {
                        SpawnerOwner.RemoveEnemy(this);

                    }

                    if (MiniSpawnerOwner != null)
                    {
                        MiniSpawnerOwner.RemoveEnemy(this);

                    }
                    if (gameObject != null)
                    {
                        gameObject.SetActive(false);
                        gameObject.Recycle();
                    }
                });
            });
    }

    /// <summary>
    /// Passes the position and the current DropInfo, including any bonus scaling, to the drop
    /// system.
    /// </summary>
    protected virtual void DropMaterials()
    {
        DropItemSystem.Instance.DropMaterials(transform.position, DropInfo);
    }

    /// <summary>
    /// Short flash of the skin's _Black color: toward white over 0.1 s, then after 0.15 s back to
    /// black. The flag is then cleared so Update stops starting it again.
    /// </summary>
    protected IEnumerator DoGlitching()
    {
        yield return new WaitUntil(() => !IsFreezed);
        _skinMaterial.DOColor(new Color(1, 1, 1, 1), "_Black", 0.1f).SetLoops(1, LoopType.Yoyo);
        yield return new WaitForSeconds(0.15f);
        _skinMaterial.DOColor(Color.black, "_Black", 0.1f).SetLoops(1, LoopType.Yoyo);

        _glitching = false;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Called by the Invoke that each hit schedules when taunting is enabled.
    /// </summary>
    protected void ResetTauntingState()
    {
        isTaunting = false;
    }

    #endregion

    #region Support Methods

    /// <summary>
    /// Central animation setter; it does nothing once the enemy is dead, so the Dead animation
    /// started by GoDie stays.
    /// </summary>
    protected virtual void SetAnimation(string anim, float timeScale = 1, bool loop = true)
    {
        if (isDead) return;
        _animation.SetAnimation(anim, timeScale, loop, false);
    }

    /// <summary>
    /// Refills HP to the maximum and records the current position as startPos; Start calls it after
    /// any freeze ends.
    /// </summary>
    public virtual void Reset()
    {
        startPos = transform.position;
        _currentHp = _maxHP;
        if (_hpBar != null)
        {
            _hpBar.setCurrentHP(_currentHp, _maxHP);
        }
    }

    /// <summary>
    /// true faces left; this also ends taunting.
    /// </summary>
    public virtual void SetFaceDirection(bool left)
    {
        _animation.skeleton.flipX = left;
        isTaunting = false;
    }

    /// <summary>
    /// HP as a percentage of the maximum, for example 30 of 120 gives 25.
    /// </summary>
    public float GetHPPercent()
    {
        return (100 * _currentHp) / _maxHP;
    }


    /// <summary>
    /// Based on positions, not on skeleton facing: true when the player is at or to the left of the
    /// enemy.
    /// </summary>
    public bool IsFacingLeft()
    {
        return !(PlayerController.Instance.transform.position.x > transform.position.x);
    }

    /// <summary>
    /// Turns toward the player only when needed; equal x positions leave the facing unchanged.
    /// </summary>
    public void SetDirectionFollowPlayer()
    {
        if (transform.position.x > PlayerController.Instance.transform.position.x && !_animation.skeleton.FlipX)
        {
            _animation.skeleton.FlipX = true;
        }
        else
        {
            if (transform.position.x < PlayerController.Instance.transform.position.x && _animation.skeleton.FlipX)
            {

                _animation.skeleton.FlipX = false;
            }
        }
    }

    public bool IsDead()
    {
        return isDead;
    }

    /// <summary>
    /// Starts the PrepareBattle coroutine; the base version ends at once.
    /// </summary>
    public virtual void DoPrepare(float delay)
    {
        StartCoroutine(PrepareBattle(delay));
    }

    #endregion

    /// <summary>
    /// Deals exactly the remaining HP through the raw damage path, which brings HP to 0 and kills
    /// the enemy with drops.
    /// </summary>
    public void DoOneHit()
    {
        TakeDamage(_currentHp);
    }

    /// <summary>
    /// Waits 0.2 s, then spawns at this transform the bonus coins that the weapon's GetBonusCoin(0)
    /// returns.
    /// </summary>
    private IEnumerator DropBonusCoins(WeaponInfor weaponInfo)
    {
        yield return new WaitForSeconds(.2f);
        DropItemSystem.Instance.SpawnBonusCoin(transform, weaponInfo.GetBonusCoin(0));
    }
}
