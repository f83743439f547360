/*
 * Runs the one player character of a 2D Unity platformer. It reads keyboard and on-screen button
 * input, moves and jumps a Rigidbody2D with casts against the ground mask, and plays Spine clips
 * whose events time the attack hit boxes, projectiles, blinks and dashes. Damage arrives from
 * collisions, triggers and a per-frame overlap cast, is reduced by block percentages, and ends in
 * a hit blink or in GoDie. Materials, coins and mini-mode items build up until a finish gate or
 * SaveItemsAndCoins hands them to the data layer. Init must supply the GameManager before Start's
 * Reset runs, because Reset builds the skin, the attack names and the max-HP delegate that the
 * rest of the class reads.
 */
#region Using Directives

using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using Firebase.Analytics;
using Sydelio;
using Sydelio.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#endregion

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// True while slot 1 was the last slot used. DoSwordSlot1 and DoSwordSlot2 swap the two passive
    /// indicators only when this flips, and Reset sets it back to true unless it is reviving.
    /// </summary>
    private bool preAtk1 = true;
    #region Singleton

    /// <summary>
    /// Assigned in Awake, so it points at whichever controller woke last. Other classes reach the
    /// player through it.
    /// </summary>
    public static PlayerController Instance { get; private set; }

    #endregion Singleton

    #region Attributes

    /// <summary>
    /// Set for a fixed time by LockControl and cleared by Reset.
    /// </summary>
    [Header("Checking state flags")] public bool IsLockControl;

    /// <summary>
    /// Set and cleared by the on-screen buttons. UpdateMovement treats it like holding D or the
    /// right arrow.
    /// </summary>
    [SerializeField]
    private bool _isMovingRight;
    /// <summary>
    /// Set and cleared by the on-screen buttons. UpdateMovement treats it like holding A or the
    /// left arrow, and left wins when both directions are active.
    /// </summary>
    [SerializeField]
    private bool _isMovingLeft;
    /// <summary>
    /// True from DoJump until FixedUpdate sees the body falling while grounded.
    /// </summary>
    [SerializeField]
    private bool _isJumping;
    /// <summary>
    /// Recharged on every frame the ground check succeeds, and spent by one air jump in DoJump.
    /// </summary>
    [SerializeField]
    private bool _canJumpOnAir;
    /// <summary>
    /// Recomputed every Update by CheckPlayerOnGround. DoJump also writes it directly, both to
    /// force an air-jump retry and to mark take-off.
    /// </summary>
    [SerializeField]
    public bool _isGrounded;
    /// <summary>
    /// Raised by AnimationByHandAction and lowered by EndAttack or the Action_Out event. While it
    /// is set, movement, new attacks and dashes are refused.
    /// </summary>
    [SerializeField]
    private bool _isAttacking;
    /// <summary>
    /// Blocks stacked hits. Each TakeDamageEffect sets it, and TakeDamageAfter clears it about 1.1
    /// s later.
    /// </summary>
    [SerializeField]
    private bool _isTakingDamage;
    /// <summary>
    /// Set once in GoDie. After that, SetAnimation refuses every clip except Dead_01, and Update,
    /// FixedUpdate and the collision handlers stop.
    /// </summary>
    [SerializeField]
    public bool _isDead;
    /// <summary>
    /// Toggled by animation events. The sword hit box is active only while this and _isAttacking
    /// are both true.
    /// </summary>
    [SerializeField]
    private bool _isShowBox;
    /// <summary>
    /// Refreshed each Update by CheckPlayerFaceWall. A solid ground hit ahead only blocks movement
    /// when this is true for the current facing.
    /// </summary>
    [SerializeField]
    private bool _isFaceWall;
    /// <summary>
    /// Cleared for 0.4 s by LimitMovement after an enemy hit, so DoMoveLeft and DoMoveRight refuse
    /// input during the knockback.
    /// </summary>
    [SerializeField]
    private bool _canMove = true;
    /// <summary>
    /// When true, UpdateMovement clamps x to one unit inside minXPos and MaxXPos. Both GoTo
    /// overloads switch it off because a teleport can leave that range.
    /// </summary>
    private bool _limitPosition;

    /// <summary>
    /// Which sword the last attack used. It picks the weapon data that effects copy and the skin
    /// used for the boomerang sprite.
    /// </summary>
    [SerializeField]
    private bool _isUsingSwordSlot1 = true;

    [Header("Animation Spine")]
    public GameObject[] _skinAnimation;

    /// <summary>
    /// Gravity scale while rising, and the scale restored whenever the ground check succeeds or the
    /// Jump_Out event fires. JumpDownGravity is set by the S2_03 clip's events to drop faster.
    /// </summary>
    [Header("Jump Properties")]
    public float JumpUpGravity = 1f;
    public float JumpDownGravity = 6f;
    /// <summary>
    /// Spawned by showJumpDownEffect when the ground check finds the player coming from a state
    /// other than running or idling.
    /// </summary>
    public GameObject JumpDownEffect;
    public Transform JumpEffectTrans;
    public GameObject JumpUpEffect;

    /// <summary>
    /// While true, Update calls ResetComboState to count the combo window down. Each attack turns
    /// it on.
    /// </summary>
    [Header("Combo time Properties")]
    public bool ActivateTimerToReset;
    /// <summary>
    /// Seconds left before the combo resets. Reset sets both this and origTimer to 0.7, so the
    /// starting value here is replaced.
    /// </summary>
    public float currentComboTimer = 1.3f;
    /// <summary>
    /// Length of the combo window. Each hit refills currentComboTimer to this value.
    /// </summary>
    public float origTimer;

    /// <summary>
    /// Read from DataManager on every access, so a change made there is seen at once.
    /// OnSetRealMaxHP installs its max-HP delegate on this object.
    /// </summary>
    public PlayerInfo _playerInfo
    {
        get { return DataManager.instance.UserCharData._playerInfo; }
    }

    public CharacterInfor charInfor
    {
        get { return DataManager.instance.GetCharacter(PrefData.CurrentCharacter); }
    }

    /// <summary>
    /// Combo length of the slot 1 sword, set per sword id by SetAnimationNameFollowSkin. The combo
    /// counter wraps back to 1 when it passes this value.
    /// </summary>
    [SerializeField]
    private int _slot1MaxAttackNo;

    [SerializeField]
    private int _slot2MaxAttackNo;

    /// <summary>
    /// Index of the last combo hit played, or 0 when no combo is running. Both slots share it, and
    /// AnimationByHandAction zeroes it when the slot changes.
    /// </summary>
    public int CurrentComboState;

    /// <summary>
    /// Scratch hit result reused by the movement casts and by CheckDamageFromEnemy.
    /// </summary>
    private RaycastHit2D _hit;
    private RaycastHit2D[] _hits;

    private Vector2 _rayCastPosition;

    /// <summary>
    /// Collider size taken once in Awake. The movement casts use it, so a later resize of the
    /// collider is not seen by them.
    /// </summary>
    private Vector2 _boundsize;

    /// <summary>
    /// Holds the last EndAttack coroutine that was started. It is only written here, never stopped
    /// by name.
    /// </summary>
    private Coroutine _playAttackCoroutine;

    /// <summary>
    /// Raw downward hits from the latest FindBlinkPoints pass.
    /// </summary>
    [Header("Blink Properties")] private RaycastHit2D[] hits;

    /// <summary>
    /// The chosen blink target. Vector3.zero stands for no target, and HandleActionBlink then skips
    /// the teleport.
    /// </summary>
    private Vector3 bestpoint;

    /// <summary>
    /// Candidate landing points from FindBlinkPoints. HandleActionBlink consumes them and clears
    /// the list.
    /// </summary>
    private List<Vector3> bestpoints = new List<Vector3>();

    // Number times looking for blink point
    private int _scanBlinkTimes;

    /// <summary>
    /// Coarse movement state. The ground check sets IDLING, moves set RUNNING, DoJump sets
    /// JUMPINGUP and FixedUpdate sets JUMPINGDOWN while falling.
    /// </summary>
    [Space(10)]
    public PlayerActionState playerState;

    /// <summary>
    /// Backing value for CurrentHP. Write through the property so the HP events fire.
    /// </summary>
    [SerializeField]
    private float _currentHP;

    /// <summary>
    /// Signed horizontal speed of the last move, positive to the right. With no direction held,
    /// UpdateMovement uses it for one coasting step and then zeroes it.
    /// </summary>
    private float _currentSpeed;

    /// <summary>
    /// Sword hit box. SetupCharacterSkin finds it on the spawned skin under the name
    /// R_Hand_Sword_Box.
    /// </summary>
    public GameObject rightSwordBox;
    /// <summary>
    /// Found on the skin as Push_Box. The S21 dash turns it on, and the immortality coroutine turns
    /// it off 0.5 s after starting.
    /// </summary>
    public GameObject PushEnemyCollider;

    /// <summary>
    /// Dust shown while running on the ground. It is hidden whenever the player is airborne or not
    /// in the RUNNING state.
    /// </summary>
    public GameObject runEffect;

    /// <summary>
    /// Spawn position for the S7 and S14 projectiles.
    /// </summary>
    [Header("Skill spawn point")]
    public Transform skillSpawnPoint;

    /// <summary>
    /// Materials picked up this run, one entry per id with its Count. It is cleared on a full Reset
    /// and after being handed to OwnedMaterials.
    /// </summary>
    [HideInInspector]
    public List<MaterialInfor> collectedDropItems;

    [Range(0f, 10f)]
    public float rangeForCollectItems = 3f;

    /// <summary>
    /// Horizontal knockback speed on a hit, away from the source. The vertical part is a fixed 10.
    /// </summary>
    [Range(0f, 10f)]
    public float rangeWhenTakeDamaged = 5f;

    /// <summary>
    /// Weapon data fetched in GetSwordData. The S21 and S22 effects copy whichever slot is active
    /// into their DamageInfo.
    /// </summary>
    public WeaponInfor sword1Data;
    public WeaponInfor sword2Data;

    // Block damage (SwordPassive(owner enemy AmazingBoard),Boss =0,pack=1)
    private Dictionary<Enum, List<int>> BlockDmgEnemyPercent = new Dictionary<Enum, List<int>>();
    private float timeSetStyle = 6f; // từ giây thứ 6 nếu chứ chuyển trạng thái sẽ chuyển sang đứng chờ

    /// <summary>
    /// Effect prefabs found by name in GetSwordActionEffect, using the pattern EF_S{id}{suffix}.
    /// </summary>
    [Header("Sword Effect")]
    [SerializeField]
    private GameObject[] SwordActionEF;

    /// <summary>
    /// Animator prefabs found by name in GetSwordAnimator, using the pattern S{id}.
    /// </summary>
    [SerializeField]
    private GameObject[] SwordAnimator;

    /// <summary>
    /// Animator spawned for the slot 1 sword. Attack code fires triggers on it named after the
    /// attack clip.
    /// </summary>
    [Header("Sword EF Prefabs")]
    [SerializeField]
    private Animator _sword1Anim;

    [SerializeField]
    private Animator _sword2Anim;

    /// <summary>
    /// Spawned as Pet on every OnEnable and destroyed on OnDisable.
    /// </summary>
    [SerializeField] private PetBase PetPrefab;
    private PetBase Pet;

    /// <summary>
    /// The live S10 running effect. SwordS10EffectSkill spawns a new one only while this is null.
    /// </summary>
    [SpaceAttribute(5)]
    public GameObject RunningSwordEf;

    /// <summary>
    /// Set when the player passes a ChangeArea or AutoTranferArea gate, and cleared by Reset.
    /// </summary>
    [Header("Mission Params")]
    public bool EnteredDoor;

    /// <summary>
    /// One AudioSource serves both the run loop and the one-shot sounds. The run sound is
    /// recognised by comparing the loaded clip.
    /// </summary>
    [Header("Audio Params")]
    private AudioSource _audioSource;

    /// <summary>
    /// When true, every TakeDamage overload and the enemy-weapon triggers are ignored.
    /// </summary>
    [Space(5)]
    public bool IsImortal;

    /// <summary>
    /// Parent transform for the spawned pet.
    /// </summary>
    [SerializeField]
    private Transform charContainer;

    /// <summary>
    /// Created on the first S20 hit and re-shown on later ones.
    /// </summary>
    private SwordGuardEffect s20GuardEffect;
    /// <summary>
    /// Supplied by Init. Most methods dereference it without a null check.
    /// </summary>
    private GameManager gameManager;
    public Spine.Unity.SkeletonAnimation _animation;
    private Transform _transform;
    public PlayerHPBar _hpBar;
    public Transform _colliderTranform;
    public Collider2D _thisCollider;
    /// <summary>
    /// Bounds written by SetLimitPosition. Until then they hold their default of 0.
    /// </summary>
    private float minXPos;
    private float MaxXPos;
    private Material _skinMaterial;
    private const float _tileDistance = 5f;
    private const float _tileHeight = 5f;
    public WeaponAttachmentController _weaponController;
    /// <summary>
    /// Player position at the moment HP reached zero.
    /// </summary>
    public Vector3 posDie;
    /// <summary>
    /// Seconds spent idle. SetStyleIdle grows it, and any move or attack resets it.
    /// </summary>
    private float timeRunStyle;
    private float lastJump;
    /// <summary>
    /// The enemy last reported through OnAttacking. It is shared with the pet as the pet's target.
    /// </summary>
    private Enemy currentEnemyBeAttacked;
    /// <summary>
    /// Coins picked up this run, indexed by (int)CoinType over five slots. Each count is multiplied
    /// by CoinGemSystem.CoinValues to get the total.
    /// </summary>
    private int[] ArrayCoinCount = new int[5];

    /// <summary>
    /// Stays null until the first death with the Rise passive. Reset clears it only on a full
    /// reset, so the counter survives a revive.
    /// </summary>
    private RiseUpCount riseUpCount;

    /// <summary>
    /// A reference wrapper sent with the Reborn event, so a listener can change count and this
    /// class sees the change.
    /// </summary>
    public class RiseUpCount
    {
        public int count = 0;
    }

    #endregion Attributes

    #region MonoBehaviour Callbacks       

    /// <summary>
    /// Adds the run's mini-mode item count to the season target for the active mode: RESOUCE goes
    /// to TARGET1, MATRIX to TARGET2 and any other mode to TARGET3. It then shows the mini result
    /// panel.
    /// </summary>
    private void FinishGateMiniMode()
    {
        var modeType = Menu.Instance.MinimodePanel.currentMode;
        switch (modeType)
        {
            case MiniModeType.RESOUCE:
                PrefData.AddCurrentSeasonAmount(SeasonKey.TARGET1_AMOUNT, currentCollectValue);
                break;
            case MiniModeType.MATRIX:
                PrefData.AddCurrentSeasonAmount(SeasonKey.TARGET2_AMOUNT, currentCollectValue);
                break;
            default:
                PrefData.AddCurrentSeasonAmount(SeasonKey.TARGET3_AMOUNT, currentCollectValue);
                break;
        }
        PrefData.MiniModeClearTimes++;
        StartCoroutine(DoEndMiniGame());
    }

    /// <summary>
    /// Settles a cleared story map in this order: mission progress, the no-collect check, saving
    /// materials, the rewards panel, saving coins, the clear counters and the no-hit and no-kill
    /// checks, then the win panel.
    /// </summary>
    private void FinishGateStoryMode()
    {
        gameManager.UpdateMissionData();
        MenuEndGame.Instance.GameWinPanel.UpdateMissions();
        // The no-collect mission needs both an empty material list and no coins in any of the five
        // slots.
        if (collectedDropItems.Count == 0)
        {
            if (ArrayCoinCount.All(i => i <= 0))
            {
                PrefData.StoryNoCollectClearTimes++;
                EventDispatcher.Dispatch(EventKey.ClearMapNoCollectItem);
            }
        }
        DataManager.instance.OwnedMaterials.AddItems(collectedDropItems, SMScene.Ingame);
        // The rewards are read here, before the material list is cleared and the coin array
        // replaced a few lines below, since those are the reward source.
        MenuEndGame.Instance.GameWinPanel.UpdateRewards(collectedDropItems, GetIntCoinTotal());
        collectedDropItems.Clear();
        CoinGemSystem.CollectCoins(ArrayCoinCount, gameManager.GetCurrentLevelName());
        ArrayCoinCount = new[] { 0, 0, 0, 0, 0 };
        PrefData.StoryClearTimes++;
        // GameStats counters are read here before DoEndGame saves them. The next full Reset clears
        // them.
        if (GameStats.instance.playerBeHitTimes <= 0)
        {
            PrefData.StoryNoTakingDamageClearTimes++;
            EventDispatcher.Dispatch(EventKey.NoTackingDameMission);
        }
        // An empty enemy stat collection counts as killing nothing.
        if (GameStats.instance.GetEnemyStat().Count == 0)
        {
            PrefData.StoryNoKillingClearTimes++;
            EventDispatcher.Dispatch(EventKey.NoKillingMission);
        }
        StartCoroutine(DoEndGame());
    }

    private void FinishGateTutorial()
    {
        // Switches to tutorial mode and goes home, then moves the tutorial UI to the step where
        // the new-player reward is claimed.
        Global.Instance.SetGameMode(GameMode.Tutorial);
        GameManager.Instance.GoHome(false);
        Singleton<TutorialControlUI>.Instance.SetStep(TutorialStep.ClaimNewBie);
    }

    public void GoGate(LevelGate gate)
    {
        // A null or destroyed gate is ignored. Any gate type other than the three handled below
        // throws.
        if (!gate) return;
        #region Bonus

        switch (gate.Type)
        {
            case GateType.Finish:
                // The gate is hidden first so its trigger cannot fire again while the result is
                // settled.
                gate.gameObject.SetActive(false);
                ComeInFinishGate();
                // Stops the pet from attacking once the level has ended.
                if (Pet != null && Instance != null)
                {
                    Pet.AllowAtk = false;
                }
                break;

            case GateType.ChangeArea:
                EnteredDoor = true;
                // Without a linked next gate, the door only sets EnteredDoor and the player does
                // not move.
                if (gate._nextGate)
                {
                    // The two-transform overload is used here so that MATRIX mini mode can swap
                    // which area is active.
                    GoTo(gate.transform, gate._nextGate.transform);
                }
                break;

            case GateType.AutoTranferArea:
                EnteredDoor = true;
                if (gate._nextGate)
                {
                    // Auto-transfer gates only need the target position, so no areas are switched.
                    GoTo(gate._nextGate.transform.position);
                }
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        #endregion Bonus
    }

    private void ComeInFinishGate()
    {
        // The InResult flag makes this run once per result. A second finish gate, the end of the
        // story dialog, or an earlier death all find it set and return.
        if (GameManager.Instance.GetInResult()) return;

        GameManager.Instance.SetInResult(true);
        switch (GameManager.Instance.gameMode)
        {
            case GameMode.Tutorial:
                FinishGateTutorial();
                break;

            case GameMode.MiniMode:
                FinishGateMiniMode();
                break;

            default:
                FinishGateStoryMode();
                break;
        }
    }

    public void FinshStoryMap()
    {
        ComeInFinishGate();
    }

    /// <summary>
    /// Saves stats, waits 0.1 s of scaled time, then shows the win panel. While Time.timeScale is 0
    /// the wait would not end.
    /// </summary>
    private IEnumerator DoEndGame()
    {
        GameStats.instance.SaveStats();
        yield return new WaitForSeconds(0.1f);
        MenuEndGame.Instance.ShowGameWinPanel();
    }

    private IEnumerator DoEndMiniGame()
    {
        GameStats.instance.SaveStats();
        yield return new WaitForSeconds(0.1f);
        MenuEndGame.Instance.ShowMiniResultPanel(MiniResultPanel.ShowType.Complete);
    }

    #endregion MonoBehaviour Callbacks
    public IEnumerator GoDie()
    {
        // This event is sent on every call, even when the guard below skips the rest.
        EventDispatcher.Dispatch(EventKey.OnBeforeInGameLose);
        if (gameManager.gameState != GameState.GameOver && !_isDead)
        {
            if (gameManager.GetInResult()) yield break;
            // Claiming the result flag here stops a finish gate from also settling the map.
            gameManager.SetInResult(true);
            _isDead = true;
            Global.Instance.SetGameState(GameState.GameOver);
            PlayDeadSe();
            // Camera follow is switched off so the view stays where the player died.
            ProCamera2D.Instance.FollowHorizontal = false;
            ProCamera2D.Instance.FollowVertical = false;

            // SetAnimation still lets Dead_01 through, even though _isDead was set just above.
            SetAnimation("Dead_01", false);
            // Leaves 0.8 s for the death clip before the revive offer or the game-over screen.
            yield return new WaitForSeconds(0.8f);

            // With the Rise passive, a count of 0 offers a revive through the Reborn event, and
            // any other count goes straight to game over. Without the passive, the game is always
            // over.
            if (Singleton<PassiveManager>.Instance.HasPassiveChar(CharacterPassiveType.Rise))
            {
                if (riseUpCount == null)
                {
                    riseUpCount = new RiseUpCount();
                }

                if (riseUpCount.count == 0)
                {
                    // OnReviveSuccess sets the count back to 0 once a revive completes.
                    EventDispatcher.AddListener(EventKey.ReviveSucces, OnReviveSuccess);
                    EventDispatcher.Dispatch(EventKey.Reborn, riseUpCount);
                }
                else
                {
                    gameManager.ShowGameOver();
                }
            }
            else
            {
                gameManager.ShowGameOver();
            }
        }
    }

    private void OnReviveSuccess()
    {
        riseUpCount.count = 0;
    }

    /// <summary>
    /// Hands collected materials and coins to the data layer without ending the map. Both stores
    /// are then emptied, so a later save or finish does not count them twice.
    /// </summary>
    public void SaveItemsAndCoins()
    {
        if (collectedDropItems.Count > 0)
        {
            DataManager.instance.OwnedMaterials.AddItems(collectedDropItems, SMScene.Ingame);
            collectedDropItems.Clear();
        }
        CoinGemSystem.CollectCoins(ArrayCoinCount, gameManager.GetCurrentLevelName());
        ArrayCoinCount = new[] { 0, 0, 0, 0, 0 };
    }
    /// <summary>
    /// Go to destination pos
    /// </summary>
    /// <param name="pos">(Target)Destination pos</param>
    private void GoTo(Vector3 pos)
    {
        // IsUIBusy stays true and the body stays frozen for the whole transition. Both are
        // released only in the last tween's callback.
        gameManager.IsUIBusy = true;

        _limitPosition = false;
        ProCamera2DTransitionsFX.Instance.TransitionExit();
        Freeze(true);
        // Each step runs in the previous tween's OnComplete. The chain is a 0.3 s z tween, an
        // instant move to 0.3 below the target's y, a camera reset, and a 0.5 s z-scale tween
        // before the fade-in.
        transform.DOMoveZ(0, 0.3f, true).OnComplete(() =>
        {
            transform.DOMove(new Vector3(pos.x, pos.y - 0.3f, pos.z), 0f, true).OnComplete(() =>
            {
                // The camera is reset before the fade-in, so it already shows the new place when
                // the screen comes back.
                ProCamera2D.Instance.Reset(true, false);
                transform.DOScaleZ(1f, 0.5f).OnComplete(() =>
               {
                   ProCamera2DTransitionsFX.Instance.TransitionEnter();
                   gameManager.IsUIBusy = false;
                   Freeze(false);
               });
            });
        });
    }

    /// <summary>
    /// Go to destination
    /// </summary>
    /// <param name="fromDes">(Start)current position</param>
    /// <param name="arrivalDes">(Target)The position will be teleport</param>
    private void GoTo(Transform fromDes, Transform arrivalDes)
    {
        // Follows the same tween chain as GoTo(Vector3), and adds area switching in MATRIX mini
        // mode plus a pet teleport.
        gameManager.IsUIBusy = true;

        _limitPosition = false;
        ProCamera2DTransitionsFX.Instance.TransitionExit();
        Freeze(true);
        transform.DOMoveZ(0, 0.3f, true).OnComplete(delegate
        {
            transform.DOMove(
                new Vector3(arrivalDes.position.x, arrivalDes.position.y - 0.3f, arrivalDes.position.z), 0f,
                true).OnComplete(() =>
                {
                    // In MATRIX mini mode each gate's grandparent acts as an area root. The
                    // arrival area is shown and the departure area hidden.
                    if (gameManager.gameMode == GameMode.MiniMode && Menu.Instance.MinimodePanel.currentMode == MiniModeType.MATRIX)
                    {
                        arrivalDes.parent.parent.gameObject.SetActive(true);
                        fromDes.parent.parent.gameObject.SetActive(false);
                    }

                    ProCamera2D.Instance.Reset(true, false);
                    transform.DOScaleZ(1f, 0.5f).OnComplete(() =>
                      {
                          ProCamera2DTransitionsFX.Instance.TransitionEnter();
                          gameManager.IsUIBusy = false;
                          Freeze(false);
                      });
                    // The pet teleports as soon as the player is placed, before the fade-in tween
                    // finishes.
                    if (Pet != null && Instance != null)
                    {
                        Pet.DoTeleport();
                    }
                });
        });
    }

    /// <summary>
    /// The item is marked collected before anything else. That stops repeated OnTriggerStay2D calls
    /// from counting it again while its collect tween plays.
    /// </summary>
    private void DoCollectDropItem(DropItem item)
    {
        if (item == null || item.isCollected) return;
        item.isCollected = true;
        switch (item.Type)
        {
            case DropItemType.MATERIAL:
                var info = item._info;
                // Materials are merged by id, comparing the stored Id as a string with the dropped
                // info's Id.
                var itemExist = collectedDropItems.Find(d => d.Id.ToString() == info.Id);
                if (itemExist!=null)
                {
                    itemExist.Count += 1;
                }
                else
                {
                    // The first pick of an id adds an entry with Count 1 and also shows it on the
                    // item HUD. Later picks only raise Count.
                    info.Count = 1;
                    collectedDropItems.Add(info);
                    if (ItemCollector.instance != null)
                    {
                        ItemCollector.instance.AddDropItem(info);
                    }
                }
                PlayPickItemSe();
                break;

            case DropItemType.COIN:
                CoinItem coinItem = item.gameObject.GetComponent<CoinItem>();
                // Only bronze, silver and gold send OnPickCoinUp, with the coin type and an amount
                // of 1. Every coin type is still counted in ArrayCoinCount below.
                switch (coinItem.CoinType)
                {
                    case CoinType.BRONZE:
                    case CoinType.SILVER:
                    case CoinType.GOLD:
                        object[] parame = new object[2] { coinItem.CoinType, 1 };
                        EventDispatcher.Dispatch(EventKey.OnPickCoinUp, parame);
                        break;
                }
                if (coinItem)
                {
                    // The CoinType value is used as the slot index, so it must stay below 5.
                    ArrayCoinCount[(int)coinItem.CoinType]++;
                    // The HUD shows the weighted coin total, not the number of coins picked up.
                    MenuEndGame.Instance.IngamePanel.CollectUI.SetValue(GetIntCoinTotal());
                }
                PlayPickCoinSe();
                break;

            // HP drops are accepted and marked collected, but nothing else changes here.
            case DropItemType.HP:
                break;

            case DropItemType.MINIMODE_ITEM:
                // Mini-mode items are only counted. FinishGateMiniMode adds the count to a season
                // target.
                currentCollectValue++;
                MenuEndGame.Instance.IngamePanel.CollectUI.SetValue(currentCollectValue);
                PlayPickItemSe();
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
        // collectMe runs only when a 0.2 s tween on the item ends.
        item.transform.DOScaleZ(1f, 0.2f).OnComplete(item.collectMe);
    }

    private void SetupCharacter(int id, GameObject obj = null)
    {
        // Only id 7 does anything. In that case obj must be non-null and must have a child named
        // Fire once the bone hierarchy is spawned.
        switch (id)
        {
            case 7:         //Lửa
                obj.AddComponent<Spine.Unity.SkeletonUtility>().SpawnHierarchy(Spine.Unity.SkeletonUtilityBone.Mode.Follow);
                Transform eShield = obj.transform.Find("Fire").transform;
                Global.Instance.PrefabCache.EffectFire.Spawn(eShield);
                break;
        }
    }

    public void SetImmortal(bool immortal)
    {
        // Switching on also hides the push box. Switching off restores the saved ImmortalMode
        // setting instead of forcing false.
        if (immortal)
        {
            IsImortal = true;
            if (PushEnemyCollider && PushEnemyCollider.activeSelf)
            {
                PushEnemyCollider.SetActive(false);
            }
        }
        else
        {
            IsImortal = PrefData.ImmortalMode;
        }
    }

    public void SetImmortal(float second, bool hasEf = false)
    {
        MakeImmortal(second, hasEf);
    }

    #region Immortal Attribute
    /// <summary>
    /// Seconds of immortality still owed. Each call adds to it, so overlapping grants stack.
    /// </summary>
    [SerializeField]
    private float immortalTimeRemain = 0f;
    private IEnumerator onImmortal;
    private GameObject immortalEf;
    /// <summary>
    /// Adds the time and restarts the countdown coroutine, so only one countdown runs at a time.
    /// </summary>
    private void MakeImmortal(float second, bool hasEf)
    {
        immortalTimeRemain += second;
        if (onImmortal != null)
        {
            StopCoroutine(onImmortal);
        }
        onImmortal = MakeImmortal(hasEf);
        StartCoroutine(onImmortal);
    }

    /// <summary>
    /// Tints the skeleton to 70% alpha, sets IsImortal, waits 0.5 s, then counts down until 0.5 or
    /// less remains. For a fresh 1 s grant, the first 0.5 s is not subtracted, and about 0.5 s of
    /// frames bring the value down to 0.5, so the total is about 1 s. The leftover 0.5 stays in the
    /// field for the next grant.
    /// </summary>
    private IEnumerator MakeImmortal(bool hasEf)
    {
        // Any previous effect is destroyed, so a restart does not leave two of them.
        if (immortalEf)
        {
            Destroy(immortalEf);
        }
        if (hasEf)
            immortalEf = Global.Instance.PrefabCache.ImmortalEf.Spawn(transform, new Vector3(0f, 1.2f, 0f), Quaternion.identity);
        // Turn on immortal mode
        Color savedColor = new Color(1f, 1f, 1f, 0.7f);
        _animation.skeleton.SetColor(savedColor);
        IsImortal = true;
        yield return Yielder.Get(0.5f);
        // The push box is hidden at this point, so an S21 dash keeps it for only the first 0.5 s.
        if (PushEnemyCollider && PushEnemyCollider.activeSelf)
        {
            PushEnemyCollider.SetActive(false);
        }
        while (immortalTimeRemain - 0.5f > 0)
        {
            yield return null;
            immortalTimeRemain -= Time.deltaTime;
        }
        Destroy(immortalEf);
        IsImortal = false;
        _animation.skeleton.SetColor(Color.white);
    }
    #endregion

    /// <summary>
    /// Refused while Action_Out_02 is playing, and after death for any clip except Dead_01. A
    /// caller that reads AnimationName right afterwards, such as GetSwordCooldownTime, then sees
    /// the old name.
    /// </summary>
    private void SetAnimation(string aniName, bool loop = true, float timeScale = 1f)
    {
        if (_animation.AnimationName == "Action_Out_02" || (_isDead && aniName != "Dead_01")) return;
        _animation.timeScale = timeScale;
        _animation.loop = loop;
        _animation.AnimationName = aniName;
    }

    private void SetAnimationFlipX(bool flip)
    {
        if (_animation.skeleton.flipX != flip)
        {
            _animation.skeleton.flipX = flip;
        }
    }

    private void ChangeSkin(string skinName)
    {
    }

    /// <summary>
    /// Replaces the skeleton with the prefab for the current character and skin, then reads again
    /// every part that lives on it. The new object is named C{character}_{skin}, for example C3_1.
    /// </summary>
    private void SetupCharacterSkin()
    {
        if (_animation)
        {
            // DestroyImmediate removes the old skeleton within this frame, before the new one is
            // spawned under the same parent.
            DestroyImmediate(_animation.gameObject);
        }
        var currentSkinId = DataManager.instance.GetCharacter(PrefData.CurrentCharacter).CurrentSkinId;
        var character = Global.Instance.PrefabCache.GetCharacterIngame(PrefData.CurrentCharacter, currentSkinId).Spawn(transform);
        character.transform.localScale = Vector3.one;
        character.name = $"C{PrefData.CurrentCharacter}_{currentSkinId}";
        _animation = character.GetComponent<Spine.Unity.SkeletonAnimation>();
        _skinMaterial = _animation.GetComponent<MeshRenderer>().material;
        _weaponController = _animation.GetComponent<WeaponAttachmentController>();
        // Both lookups throw if the skin prefab lacks these named children.
        rightSwordBox = character.transform.Find("R_Hand_Sword_Box").gameObject;
        PushEnemyCollider = character.transform.Find("Push_Box").gameObject;
    }

    /// <summary>
    /// Writes each slot's attack clip names into the shared static AnimationDefined and sets each
    /// slot's combo length. Names a case does not write keep their earlier values, and an id with
    /// no case changes neither the length nor the names.
    /// </summary>
    private void SetAnimationNameFollowSkin(int sword1, int sword2)
    {//Set max attack and animation follow id
        // Sword ids map to Action_S{id}_NN clips, with exceptions: id 14 uses its _02 clip, and
        // ids 18 and 19 use HL clips.
        switch (sword1)
        {
            /// <summary>
            /// Tam kiem
            /// </summary>
            case 1:
                _slot1MaxAttackNo = 2;
                AnimationDefined.SLOT1ATTACK1 = "Action_S1_1";
                AnimationDefined.SLOT1ATTACK2 = "Action_S1_2";
                break;

            /// <summary>
            /// Than Ho co
            /// </summary>
            case 2:
                _slot1MaxAttackNo = 3;
                AnimationDefined.SLOT1ATTACK1 = "Action_S2_01";
                AnimationDefined.SLOT1ATTACK2 = "Action_S2_02";
                AnimationDefined.SLOT1ATTACK3 = "Action_S2_03";
                break;

            /// <summary>
            /// Than Kiem
            /// </summary>
            case 3:
                _slot1MaxAttackNo = 1;
                AnimationDefined.SLOT1ATTACK1 = "Action_S3_02";
                AnimationDefined.SLOT1ATTACK1CRIT = "Action_S3_02";
                break;

            case 4:
                _slot1MaxAttackNo = 1;
                AnimationDefined.SLOT1ATTACK1 = "Action_S4_01";
                break;

            case 5:
                _slot1MaxAttackNo = 1;
                AnimationDefined.SLOT1ATTACK1 = "Action_S5_01";
                // Slot 1 id 5 sets the shared attack-1 particle name. Slot 2 id 1 below writes the
                // same field and runs second, so it wins when both apply.
                ParticleDefined.ATTACK1_PARTICLE = ("Action_S5_01");
                break;

            case 6:
                _slot1MaxAttackNo = 2;
                AnimationDefined.SLOT1ATTACK1 = "Action_S6_01";
                AnimationDefined.SLOT1ATTACK2 = "Action_S6_02";
                break;

            case 7:
                _slot1MaxAttackNo = 1;
                AnimationDefined.SLOT1ATTACK1 = "Action_S7_01";
                break;

            case 8:
                _slot1MaxAttackNo = 1;
                AnimationDefined.SLOT1ATTACK1 = "Action_S8_01";
                break;

            case 9:
                _slot1MaxAttackNo = 1;
                AnimationDefined.SLOT1ATTACK1 = "Action_S9_01";
                break;

            case 10:
                _slot1MaxAttackNo = 1;
                AnimationDefined.SLOT1ATTACK1 = "Action_S10_01";
                break;

            case 11:
                _slot1MaxAttackNo = 3;
                AnimationDefined.SLOT1ATTACK1 = "Action_S11_01";
                AnimationDefined.SLOT1ATTACK2 = "Action_S11_02";
                AnimationDefined.SLOT1ATTACK3 = "Action_S11_03";
                break;

            case 12:
                _slot1MaxAttackNo = 2;
                AnimationDefined.SLOT1ATTACK1 = "Action_S12_01";
                AnimationDefined.SLOT1ATTACK2 = "Action_S12_02";
                break;

            case 13:
                _slot1MaxAttackNo = 1;
                AnimationDefined.SLOT1ATTACK1 = "Action_S13_01";
                break;

            case 14:
                _slot1MaxAttackNo = 1;
                AnimationDefined.SLOT1ATTACK1 = "Action_S14_02"; //S14_02
                break;

            case 15:
                _slot1MaxAttackNo = 1;
                AnimationDefined.SLOT1ATTACK1 = "Action_S15_01";
                break;

            case 16:
                _slot1MaxAttackNo = 1;
                AnimationDefined.SLOT1ATTACK1 = "Action_S16_01";
                break;

            case 17:
                _slot1MaxAttackNo = 2;
                AnimationDefined.SLOT1ATTACK1 = "Action_S17_01";
                AnimationDefined.SLOT1ATTACK2 = "Action_S17_02";
                break;

            case 18:
                _slot1MaxAttackNo = 1;
                AnimationDefined.SLOT1ATTACK1 = "Action_HL1_02";
                AnimationDefined.SLOT1ATTACK2 = "Action_HL1_02";
                break;

            case 19:
                _slot1MaxAttackNo = 1;
                AnimationDefined.SLOT1ATTACK1 = "Action_HL2_01";
                break;

            case 20:
                _slot1MaxAttackNo = 2;
                AnimationDefined.SLOT1ATTACK1 = "Action_S20_01";
                AnimationDefined.SLOT1ATTACK2 = "Action_S20_02";
                break;

            case 21:
                _slot1MaxAttackNo = 2;
                AnimationDefined.SLOT1ATTACK1 = "Action_S21_01";
                AnimationDefined.SLOT1ATTACK2 = "Action_S21_02";
                break;

            case 22:
                _slot1MaxAttackNo = 2;
                AnimationDefined.SLOT1ATTACK1 = "Action_S22_01";
                AnimationDefined.SLOT1ATTACK2 = "Action_S22_02";
                break;
        }

        // Mirrors the slot 1 table with SLOT2 names. Id 20 has a one-hit combo here, and id 4 also
        // writes a second name.
        switch (sword2)
        {
            case 1:
                _slot2MaxAttackNo = 2;
                AnimationDefined.SLOT2ATTACK1 = "Action_S1_1";
                AnimationDefined.SLOT2ATTACK2 = "Action_S1_2";
                ParticleDefined.ATTACK1_PARTICLE = ("Action_S1_01");
                break;

            case 2:
                _slot2MaxAttackNo = 3;
                AnimationDefined.SLOT2ATTACK1 = "Action_S2_01";
                AnimationDefined.SLOT2ATTACK2 = "Action_S2_02";
                AnimationDefined.SLOT2ATTACK3 = "Action_S2_03";
                break;

            case 3:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_S3_02";
                AnimationDefined.SLOT2ATTACK1CRIT = "Action_S3_02";
                break;

            case 4:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_S4_01";
                AnimationDefined.SLOT2ATTACK2 = "Action_S4_02";
                break;

            case 5:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_S5_01";
                break;

            case 6:
                _slot2MaxAttackNo = 2;
                AnimationDefined.SLOT2ATTACK1 = "Action_S6_01";
                AnimationDefined.SLOT2ATTACK2 = "Action_S6_02";
                break;

            case 7:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_S7_01";
                break;

            case 8:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_S8_01";
                break;

            case 9:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_S9_01";
                break;

            case 10:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_S10_01";
                break;

            case 11:
                _slot2MaxAttackNo = 3;
                AnimationDefined.SLOT2ATTACK1 = "Action_S11_01";
                AnimationDefined.SLOT2ATTACK2 = "Action_S11_02";
                AnimationDefined.SLOT2ATTACK3 = "Action_S11_03";
                break;

            case 12:
                _slot2MaxAttackNo = 2;
                AnimationDefined.SLOT2ATTACK1 = "Action_S12_01";
                AnimationDefined.SLOT2ATTACK2 = "Action_S12_02";
                break;

            case 13:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_S13_01";
                break;

            case 14:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_S14_02";
                break;

            case 15:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_S15_01";
                break;

            case 16:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_S16_01";
                break;

            case 17:
                _slot2MaxAttackNo = 2;
                AnimationDefined.SLOT2ATTACK1 = "Action_S17_01";
                AnimationDefined.SLOT2ATTACK2 = "Action_S17_02";
                break;

            case 18:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_HL1_02";
                AnimationDefined.SLOT2ATTACK2 = "Action_HL1_02";
                break;

            case 19:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_HL2_01";
                break;

            case 20:
                _slot2MaxAttackNo = 1;
                AnimationDefined.SLOT2ATTACK1 = "Action_S20_01";
                break;

            case 21:
                _slot2MaxAttackNo = 2;
                AnimationDefined.SLOT2ATTACK1 = "Action_S21_01";
                AnimationDefined.SLOT2ATTACK2 = "Action_S21_02";
                break;

            case 22:
                _slot2MaxAttackNo = 2;
                AnimationDefined.SLOT2ATTACK1 = "Action_S22_01";
                AnimationDefined.SLOT2ATTACK2 = "Action_S22_02";
                break;
        }
    }
    // Attack with left hand sword. Use the attack attribute.
    public void DoAttack1()
    {
        // Refused while an attack is running, outside the Playing state, or while the slot 1
        // button is cooling down.
        if (_isAttacking || gameManager.gameState != GameState.Playing
            || gameManager.ButtonController.IsSlot1CoolDown()) return;
        AnimationByHandAction();
    }

    // Attack with right hand sword. Use the attack attribute.
    public void DoAttack2()
    {
        // The same guard as DoAttack1, using the slot 2 cooldown.
        if (_isAttacking || gameManager.gameState != GameState.Playing
            || gameManager.ButtonController.IsSlot2CoolDown()) return;
        AnimationByHandAction(false);
    }

    public bool IsAttacking()
    {
        return _isAttacking;
    }

    /// <summary>
    /// Set up animation for hand attack action, state 1 is first hit combo 
    /// </summary>
    private void AnimationByHandAction(bool swordSlot1 = true)
    {
        // _isAttacking is raised here for both slots. Switching slot zeroes the combo, so the
        // other sword starts at its first hit.
        if (_isAttacking) return;

        _isAttacking = true;
        if (_isUsingSwordSlot1 != swordSlot1)
        {
            CurrentComboState = 0;
        }
        _isUsingSwordSlot1 = swordSlot1;

        if (swordSlot1)
        {
            // s1Stack and s2Stack count consecutive uses of one slot, and using the other slot
            // zeroes the count. HandleBoxShotAction fires the S14 projectile when the count
            // reaches 3, 6 and so on.
            s1Stack++;
            s2Stack = 0;
            DoSwordSlot1();

        }
        else
        {
            s1Stack = 0;
            s2Stack++;
            DoSwordSlot2();
        }
    }

    int s1Stack = 0;
    int s2Stack = 0;

    /// <summary>
    /// Advances the combo, plays the matching hit, starts the button cooldown and schedules
    /// EndAttack. With _slot1MaxAttackNo at 2, presses give states 1 and 2, then 3 wraps to 1. If
    /// ResetComboState runs out in between, the next press starts at 1 again.
    /// </summary>
    private void DoSwordSlot1()
    {
        var id = PrefData.CurrentSword1;
        _weaponController.ShowSlot(true);
        _isUsingSwordSlot1 = true;
        CurrentComboState++;
        // Each hit refills the combo window, so the next hit has the full origTimer to arrive.
        currentComboTimer = origTimer;

        if (CurrentComboState > _slot1MaxAttackNo)
        {
            CurrentComboState = 1;
        }

        ActivateTimerToReset = true;
        PlaySwordSe(id, CurrentComboState);

        switch (CurrentComboState)
        {
            case 1:
                SetAnimation(AnimationDefined.SLOT1ATTACK1, false);
                if (_sword1Anim)
                {
                    if (id == 14)
                    {
                        // The trigger name for sword 14 depends on the character, and character 0
                        // uses a different spelling.
                        _sword1Anim.SetTrigger(PrefData.CurrentCharacter != 0 ? "Action_S14_01" : "Action_S14_1");
                    }
                    else
                    {
                        _sword1Anim.SetTrigger(AnimationDefined.SLOT1ATTACK1);
                    }
                }
                // S10 gets a fixed 2 s button cooldown. Other first hits use GetSwordCooldownTime,
                // which reads the clip just set.
                var coolDownTime = AnimationDefined.SLOT1ATTACK1 != "Action_S10_01" ? GetSwordCooldownTime() : 2f;
                // S15 makes the player immortal for about 1 s and scans for a blink target. The
                // teleport itself happens later, on the Action_Blink event.
                if (AnimationDefined.SLOT1ATTACK1 == "Action_S15_01")
                {
                    MakeImmortal(1f, false);
                    FindBlinkPoints();
                }
                gameManager.ButtonController.StartButtonAttack1CoolDown(coolDownTime);
                // _isAttacking clears once the current clip's duration has passed.
                _playAttackCoroutine = StartCoroutine(EndAttack(_animation.getCurrentAnimDuration()));
                break;

            case 2:
                SetAnimation(AnimationDefined.SLOT1ATTACK2, false);
                if (_sword1Anim)
                {
                    _sword1Anim.SetTrigger(AnimationDefined.SLOT1ATTACK2);
                }
                var coolDown2 = GetSwordCooldownTime();
                gameManager.ButtonController.StartButtonAttack1CoolDown(coolDown2);
                // The second hit ends the attack after coolDown2. For most clips that equals the
                // clip's duration.
                _playAttackCoroutine = StartCoroutine(EndAttack(coolDown2));
                break;

            case 3:
                if (CurrentComboState >= 3)
                {
                    if (_sword1Anim)
                    {
                        _sword1Anim.SetTrigger(AnimationDefined.SLOT1ATTACK3);
                    }
                    SetAnimation(AnimationDefined.SLOT1ATTACK3, false);
                    var coolDown3 = GetSwordCooldownTime();
                    gameManager.ButtonController.StartButtonAttack1CoolDown(coolDown3);
                    _playAttackCoroutine = StartCoroutine(EndAttack(_animation.getCurrentAnimDuration()));
                }
                break;
        }
        // Any attack resets the idle timer and lets an active pet attack.
        timeRunStyle = 0;
        if (Pet != null && Pet.Active && !Pet.AllowAtk)
        {
            Pet.AllowAtk = true;
        }
        // Tells PassiveManager which slot's passive applies. DoSwordSlot2 sets it to false.
        Singleton<PassiveManager>.Instance.IsDoingPassive1 = true;
        if (!preAtk1)
        {
            preAtk1 = true;
            GameManager.Instance.ButtonController.PackPassiveWea1.Show();
            GameManager.Instance.ButtonController.PackPassiveWea2.Hide();
        }
    }

    /// <summary>
    /// The same flow as DoSwordSlot1 for the second sword. Here S15 is handled before the clip is
    /// set, and every hit ends after the clip's duration.
    /// </summary>
    private void DoSwordSlot2()
    {
        var id = PrefData.CurrentSword2;
        _weaponController.ShowSlot(false);
        _isAttacking = true;
        _isUsingSwordSlot1 = false;
        CurrentComboState++;
        currentComboTimer = origTimer;

        if (CurrentComboState > _slot2MaxAttackNo)
        {
            CurrentComboState = 1;
        }

        ActivateTimerToReset = true;
        PlaySwordSe(id, CurrentComboState);

        switch (CurrentComboState)
        {
            case 1:
                if (AnimationDefined.SLOT2ATTACK1 == "Action_S15_01")
                {
                    MakeImmortal(1f, false);
                    FindBlinkPoints();
                }
                SetAnimation(AnimationDefined.SLOT2ATTACK1, false);
                if (_sword2Anim)
                {
                    if (id == 14)
                    {
                        _sword2Anim.SetTrigger(PrefData.CurrentCharacter != 0 ? "Action_S14_01" : "Action_S14_1");
                    }
                    else
                    {
                        _sword2Anim.SetTrigger(AnimationDefined.SLOT2ATTACK1);
                    }
                }

                var coolDownTime = AnimationDefined.SLOT2ATTACK1 != "Action_S10_01" ? GetSwordCooldownTime() : 2f;
                Utilities.Log($"{AnimationDefined.SLOT2ATTACK1}CoolDown time: {coolDownTime}");
                gameManager.ButtonController.StartButtonAttack2CoolDown(coolDownTime);
                _playAttackCoroutine = StartCoroutine(EndAttack(_animation.getCurrentAnimDuration()));
                break;

            case 2:
                SetAnimation(AnimationDefined.SLOT2ATTACK2, false);
                if (_sword2Anim)
                {
                    _sword2Anim.SetTrigger(AnimationDefined.SLOT2ATTACK2);
                }
                var coolDown2 = GetSwordCooldownTime();
                Utilities.Log($"{AnimationDefined.SLOT2ATTACK2}CoolDown time: {coolDown2}");
                gameManager.ButtonController.StartButtonAttack2CoolDown(coolDown2);
                _playAttackCoroutine = StartCoroutine(EndAttack(_animation.getCurrentAnimDuration()));
                break;

            case 3:
                SetAnimation(AnimationDefined.SLOT2ATTACK3, false);
                if (_sword2Anim)
                {
                    _sword2Anim.SetTrigger(AnimationDefined.SLOT2ATTACK3);
                }
                var coolDown3 = GetSwordCooldownTime();
                Utilities.Log($"{AnimationDefined.SLOT2ATTACK3}CoolDown time: {coolDown3}");
                gameManager.ButtonController.StartButtonAttack2CoolDown(coolDown3);
                _playAttackCoroutine = StartCoroutine(EndAttack(_animation.getCurrentAnimDuration()));
                break;
        }
        timeRunStyle = 0;
        if (Pet != null && Pet.Active && !Pet.AllowAtk)
        {
            Pet.AllowAtk = true;
        }
        Singleton<PassiveManager>.Instance.IsDoingPassive1 = false;
        if (preAtk1)
        {
            preAtk1 = false;
            GameManager.Instance.ButtonController.PackPassiveWea1.Hide();
            GameManager.Instance.ButtonController.PackPassiveWea2.Show();
        }
    }

    /// <summary>
    /// S20 hits cool down for 8 s, and S21_01 or S22_01 for 0.2 s. Any other clip cools down for as
    /// long as it plays.
    /// </summary>
    private float GetSwordCooldownTime()
    {
        var nameAnimtion = _animation.AnimationName;
        switch (nameAnimtion)
        {
            case "Action_S20_02":
            case "Action_S20_01":
                return 8.0f;

            case "Action_S21_01":
            case "Action_S22_01":
                return 0.2f;

            default:
                return _animation.getCurrentAnimDuration();
        }
    }

    /// <summary>
    /// Looks for ground ahead to blink onto. Pass n casts 6.4 down from 4.4 above the player,
    /// starting (5 - n) * 1.28 ahead in the facing direction: 6.4, 5.12, 3.84, then 2.56 for passes
    /// 0 to 3. Scanning stops at the first pass that finds a point.
    /// </summary>
    private void FindBlinkPoints()
    {
        bestpoints.Clear();
        while (bestpoints.Count == 0)
        {
            // _scanBlinkTimes is reset only in HandleActionBlink. A scan that runs again without
            // that event starts at a later pass, or makes no pass at all.
            if (_scanBlinkTimes > 3) break;
            var start = new Vector3(
              transform.localScale.x > 0
                ? transform.position.x + ((5 - _scanBlinkTimes) * 1.28f)
                : transform.position.x - ((5 - _scanBlinkTimes) * 1.28f),
              transform.position.y + 1.2f + (2.5f * 1.28f), 0);
            hits = Physics2D.RaycastAll(start, Vector2.down, 6.4f,
              gameManager._groundMask);
            foreach (var hit in hits)
            {
                Utilities.Log(hit.collider.bounds.center);
                // Hits within 0.1 of the collider's bottom edge are dropped, so only points on its
                // upper part are kept.
                if (hit.point.y <=
                    hit.collider.bounds.center.y - hit.collider.bounds.size.y / 2 + 0.1f) continue;
                bestpoints.Add(hit.point);
            }

            _scanBlinkTimes++;
        }
    }

    private IEnumerator EndAttack(float duration)
    {
        // If the object is inactive when this starts, nothing waits and _isAttacking is left
        // unchanged.
        if (gameObject.activeInHierarchy)
        {
            yield return new WaitForSeconds(duration);
            _isAttacking = false;
        }
    }

    /// <summary>
    /// Only waits 0.1 s and changes no state.
    /// </summary>
    private static IEnumerator DelayActtackable()
    {
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// The clip names are always refreshed. Weapon attachments are set up only when the skin has a
    /// WeaponAttachmentController; otherwise ChangeSkin is called with slot 1's sword skin.
    /// </summary>
    public void UpdateSwordSkin()
    {
        var id = PrefData.CurrentSword1;
        var id2 = PrefData.CurrentSword2;
        var id3 = PrefData.CurrentSword1;
        if (_weaponController)
        {
            SetAnimationNameFollowSkin(id, id2);
            _weaponController.SetUpWeapon(id, id2);
        }
        else
        {
            SetAnimationNameFollowSkin(id, id2);
            ChangeSkin(Utilities.GetSwordSkin(id3));
        }
    }

    /// <summary>
    /// Recycles the sword animators from before and spawns new ones for the current swords at the
    /// player's origin, scaled to one.
    /// </summary>
    void SetupSwordAnimatorEF()
    {
        if (_sword1Anim != null)
        {
            _sword1Anim.gameObject.Recycle();
        }
        if (_sword2Anim != null)
        {
            _sword2Anim.gameObject.Recycle();
        }
        var animSword1 = GetSwordAnimator(PrefData.CurrentSword1);
        if (animSword1 != null)
        {
            GameObject swordAnim = animSword1.Spawn(transform, Vector3.zero);
            swordAnim.transform.localScale = Vector3.one;
            _sword1Anim = swordAnim.GetComponent<Animator>();
        }
        // In Atlantic mode the slot 2 animator is not spawned.
        if (Global.Instance.GameMode == GameMode.Atlantic)
            return;
        var animSword2 = GetSwordAnimator(PrefData.CurrentSword2);
        if (animSword2 != null)
        {
            GameObject swordAnim = animSword2.Spawn(transform, Vector3.zero);
            swordAnim.transform.localScale = Vector3.one;
            _sword2Anim = swordAnim.GetComponent<Animator>();
        }
    }

    private GameObject GetSwordAnimator(int swordID)
    {
        // Finds the prefab named exactly S{id}, such as S12, or returns null if there is none.
        return Array.Find(SwordAnimator, delegate (GameObject i) { return i.name.Equals(string.Format("S{0}", swordID)); });
    }

    private GameObject GetSwordActionEffect(int swordID, string bonus = "")
    {
        // Spawns the prefab named EF_S{id}{bonus}, such as EF_S22b for id 22 with bonus b. If none
        // matches, it logs an error and returns null.
        var ef = Array.Find(SwordActionEF, delegate (GameObject i) { return i.name.Equals(string.Format("EF_S{0}{1}", swordID, bonus)); });
        if (ef != null)
        {
            return ef.Spawn();
        }

        Debug.LogError(string.Format("S{0} EF not found", swordID));
        return null;
    }

    void SwordS7EffectSkill()
    {
        GameObject cuteeye = GetSwordActionEffect(7);
        if (cuteeye == null) return;
        cuteeye.transform.position = skillSpawnPoint.position;
        // The effect goes right when localScale.x is positive.
        cuteeye.GetComponent<SwordEFBase>().GoRight = _transform.localScale.x > 0;
    }

    void SwordS14EffectSkill()
    {
        GameObject empeterrorObj = GetSwordActionEffect(14);
        if (empeterrorObj == null) return;
        // Starts the moving effect from skillSpawnPoint in the facing direction.
        empeterrorObj.GetComponent<MoveEffect>().Init(_transform.localScale.x > 0, skillSpawnPoint.position, -1f);
    }

    void SwordS10EffectSkill()
    {
        // Only one running effect exists at a time. It starts at the camera's x and the player's
        // y, and faces the way the player faces.
        if (RunningSwordEf != null)
            return;
        var shadowRunEf = GetSwordActionEffect(10);
        if (shadowRunEf == null) return;
        shadowRunEf.transform.position = new Vector3(gameManager.MainCamera.transform.position.x, Instance.transform.position.y, 0);
        shadowRunEf.transform.localScale = transform.localScale;
        RunningSwordEf = shadowRunEf;
    }

    void SwordS20EffectSkill()
    {
        // The guard effect is parented to the skeleton once and reused through Show on later hits.
        if (s20GuardEffect == null)
        {
            GameObject guardEffect = GetSwordActionEffect(20);
            if (guardEffect == null) return;
            guardEffect.transform.SetParent(_animation.transform);
            guardEffect.transform.localPosition = Vector3.zero;
            s20GuardEffect = guardEffect.GetComponent<SwordGuardEffect>();
        }
        s20GuardEffect.Show();
    }

    void SwordS21EffectSkill()
    {
        // The slash spawns 4 units ahead in the facing direction and takes the active slot's
        // weapon data for its damage.
        var x = transform.localScale.x > 0 ? 4f : -4;
        var slashingEf = GetSwordActionEffect(21);
        if (slashingEf == null) return;
        slashingEf.transform.position = new Vector3(transform.position.x + x, transform.position.y, 0);
        slashingEf.transform.localScale = transform.localScale;
        var damageCompt = slashingEf.GetComponent<DamageInfo>();
        if (damageCompt)
        {
            damageCompt.SetInfo(UsingSwordSlot1 ? sword1Data : sword2Data);
        }
    }

    void SwordS22EffectSkill()
    {
        // Spawned on the player with the player's facing, carrying the active slot's weapon data.
        var ef = GetSwordActionEffect(22);
        if (ef == null) return;
        ef.transform.position = transform.position;
        ef.transform.localScale = transform.localScale;
        var damageCompt = ef.GetComponent<DamageInfo>();
        if (damageCompt)
        {
            damageCompt.SetInfo(UsingSwordSlot1 ? sword1Data : sword2Data);
        }
    }

    void SwordS22DashEffect()
    {
        // Attached as a child at local (-1, 0.37), so it follows the player through the dash.
        var ef = GetSwordActionEffect(22, "b");
        if (ef == null) return;
        ef.transform.SetParent(transform);
        ef.transform.localPosition = new Vector3(-1, 0.37f, 0);
        ef.transform.localScale = Vector3.one;
    }

    public WeaponInfor GetCharacterSword()
    {
        return UsingSwordSlot1 ? sword1Data : sword2Data;
    }

    public bool HasBuffDebuff()
    {
        // True only while the current clip is Action_S20_01 or Action_S22_02.
        return _animation.AnimationName == "Action_S20_01" ||
          _animation.AnimationName == "Action_S22_02";
    }

    public void GetSwordData()
    {
        sword1Data = DataManager.instance.GetWeaponData(1);
        sword2Data = DataManager.instance.GetWeaponData(2);
    }

    public bool UsingSwordSlot1
    {
        get { return _isUsingSwordSlot1; }
    }

    /// <summary>
    /// The setter sends OnHPChange only when the value changes. OnHPBelow60 and OnHPBelow10 are
    /// sent on every assignment while the percentage is under those marks, including a repeat of
    /// the same value.
    /// </summary>
    public float CurrentHP
    {
        get { return _currentHP; }
        private set
        {
            var oldHp = _currentHP;
            _currentHP = value;
            if (oldHp != _currentHP)
            {
                EventDispatcher.Dispatch(EventKey.OnHPChange, CurrentHpPercent);
            }
            if (CurrentHpPercent < 0.6f)
            {
                EventDispatcher.Dispatch(EventKey.OnHPBelow60);
            }
            if (CurrentHpPercent < 0.1f)
            {
                EventDispatcher.Dispatch(EventKey.OnHPBelow10);
            }
        }
    }

    public void SetCurrentHP(float value)
    {
        CurrentHP = value;
    }

    /// <summary>
    /// Clamps HP into the range 0 to max before dividing, so the result stays between 0 and 1. For
    /// example, 50 of 200 gives 0.25, and -10 gives 0.
    /// </summary>
    public float CurrentHpPercent
    {
        get
        {
            var curHp = Mathf.Clamp(CurrentHP, 0f, _playerInfo.GetMaxHP1());
            return curHp / _playerInfo.GetMaxHP1();
        }
    }

    public Rigidbody2D PlayerRigidbody { get; private set; }

    /// <summary>
    /// Mini-mode items picked up this run, zeroed on a full Reset.
    /// </summary>
    public int currentCollectValue { get; private set; }

    /// <summary>
    /// Caches components and the collider size, and falls back to the object tagged PlayerHPBar
    /// when no bar is assigned.
    /// </summary>
    protected void Awake()
    {
        Instance = this;
        _transform = GetComponent<Transform>();
        PlayerRigidbody = GetComponent<Rigidbody2D>();
        _audioSource = GetComponent<AudioSource>();
        _boundsize = _thisCollider.bounds.size;
        if (!_hpBar)
        {
            var obj = GameObject.FindGameObjectWithTag("PlayerHPBar");
            if (obj)
            {
                _hpBar = obj.GetComponent<PlayerHPBar>();
            }
        }
    }


    private void OnEnable()
    {
        // A fresh pet is spawned under charContainer each time the player is enabled. OnDisable
        // destroys it, so enable and disable must stay paired.
        Pet = PetPrefab.Spawn(charContainer, Vector3.zero);
        Pet.Player = this.transform;
        Pet.gameObject.SetActive(true);
        // EndAttackEvent carries the enemy as a plain object, and OnEndAttackEvent casts it to
        // Enemy.
        EventDispatcher.AddListener(EventKey.EndAttackEvent, OnEndAttackEvent);
    }

    private void OnDisable()
    {
        if (Pet != null)
        {
            Destroy(Pet.gameObject);
            Pet.gameObject.SetActive(false);
        }
        EventDispatcher.RemoveListener(EventKey.EndAttackEvent, OnEndAttackEvent);
    }

    private void OnEndAttackEvent(object enemy)
    {
        OnEndAttacking((Enemy)enemy);
    }

    protected void Start()
    {
        // Runs the full Reset, which already needs the gameManager from Init.
        Reset();
    }

    public void Init(GameManager gameManager)
    {
        this.gameManager = gameManager;
    }

    protected void Update()
    {
        // Dialog clicks are read before the state check, so they work while gameplay is paused.
        // Everything after this runs only in Playing, with a live skeleton and a player who is not
        // dead.
        CheckTabSCreenWhenInConversation();
        if (gameManager.gameState != GameState.Playing || _isDead || !_animation) return;

        // The wall and ground flags are refreshed before movement, so UpdateMovement and DoJump
        // see this frame's values.
        _isFaceWall = CheckPlayerFaceWall();
        _isGrounded = CheckPlayerOnGround();

        if (ActivateTimerToReset)
        {
            ResetComboState();
        }

        if (rightSwordBox)
        {
            // The sword hit box is live only between the box events of an attack clip.
            rightSwordBox.gameObject.SetActive(_isShowBox && _isAttacking);
        }

        UpdateMovement();
        CheckDamageFromEnemy();

        // The run loop stops when A or D is released or the player is airborne. Button releases
        // stop it in ButtonLeftUp and ButtonRightUp.
        if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D) || !_isGrounded)
        {
            if (_audioSource.clip == SoundManager.instance.p_Run.Clip && _audioSource.isPlaying)
            {
                _audioSource.Stop();
            }
        }
    }

    private void FixedUpdate()
    {
        // Ends a jump. Once the body stops rising, a grounded player lands and clears _isJumping;
        // otherwise the state becomes JUMPINGDOWN.
        if (gameManager.gameState == GameState.Pausing ||
            gameManager.gameState == GameState.GameOver ||
            gameManager.gameState == GameState.Menu ||
            _isDead ||
            !_animation) return;

        if (_isJumping)
        {
            if (PlayerRigidbody.velocity.y <= 0)
            {
                if (_isGrounded)
                {
                    if (_isJumping)
                    {
                        EventDispatcher.Dispatch(EventKey.OnPlayerLand);
                    }
                    _isJumping = false;
                }
                else
                {
                    PlayerJumpDown();
                }
            }
        }

        if (!_isGrounded)
        {
            runEffect.SetActive(false);
        }
    }

    void ResetComboState()
    {
        // Counts the combo window down by frame time. When it runs out, the Y freeze is lifted,
        // the combo returns to 0, the countdown stops and the timer is refilled.
        currentComboTimer -= Time.deltaTime;

        if (currentComboTimer <= 0)
        {
            UnfreezeYPos();

            CurrentComboState = 0;

            ActivateTimerToReset = false;

            currentComboTimer = origTimer;
        }
    }

    /// <summary>
    /// Reset all properties of Player. Use Start to reset player.
    /// </summary>
    public void Reset(bool revive = false, int hpPercent = 100)
    {
        // A revive keeps the Rise counter, the passive slot, collected items, coins and stats. A
        // full reset clears all of them.
        if (!revive)
        {
            riseUpCount = null;
            preAtk1 = true;
        }
        // The max-HP delegate must be installed before anything below reads GetMaxHP1.
        OnSetRealMaxHP();
        // Stops the previous life's coroutines, including immortality, the damage blink and
        // control lock. The flags those coroutines would have cleared are set directly on the
        // lines below.
        StopAllCoroutines();
        IsImortal = false;
        EnteredDoor = false;

        IsLockControl = false;
        _isAttacking = false;
        _isTakingDamage = false;
        _canMove = true;

        GetSwordData();
        // The order matters. The skin supplies _animation and _weaponController, which
        // UpdateSwordSkin and RegisterTrackingEvents then use.
        SetupCharacterSkin();
        UpdateSwordSkin();
        SetupSwordAnimatorEF();
        // Subscribes to the new skeleton's events. The old skeleton was destroyed in
        // SetupCharacterSkin.
        RegisterTrackingEvents();

        CurrentHP = _playerInfo.GetMaxHP1();
        UpdateHPBar();

        _isDead = false;

        if (revive)
        {
            MakeImmortal(3f, false);
            // Revive HP is the percentage of max rounded up, set after the 3 s immortality has
            // started. Max 200 at 50 gives 100, and max 201 at 50 gives 101.
            CurrentHP = Mathf.CeilToInt(_playerInfo.GetMaxHP1() * (hpPercent / 100f));
            UpdateHPBar();
        }
        else
        {
            if (GameStats.instance)
            {
                GameStats.instance.ClearStats();
            }
            collectedDropItems.Clear();
            ArrayCoinCount = new[] { 0, 0, 0, 0, 0 };
            currentCollectValue = 0;
        }

        // The player always faces right after a reset.
        if (_transform.localScale.x < 0)
        {
            _transform.localScale = new Vector3(1, 1, 1);
        }

        rightSwordBox.SetActive(false);
        gameManager.ResetCameraPosition();
        // From here on the combo window is 0.7 s, and origTimer keeps that length for refills.
        currentComboTimer = 0.7f;
        origTimer = currentComboTimer;
    }

    public void LockControl(float time)
    {
        // Overlapping locks are not merged, so the first one to finish clears IsLockControl.
        StartCoroutine(OnLockControl(time));
    }

    private IEnumerator OnLockControl(float time)
    {
        IsLockControl = true;
        yield return new WaitForSeconds(time);
        IsLockControl = false;
    }

    public void SetLimitPosition(bool turnOn, float minX = 0, float maxX = 100f)
    {
        // The bounds are stored even when the limit is turned off. DoMoveRight and DoMoveLeft read
        // them regardless of the flag.
        _limitPosition = turnOn;
        minXPos = minX;
        MaxXPos = maxX;
    }

    private void FreezeYPos()
    {
        PlayerRigidbody.constraints = RigidbodyConstraints2D.FreezePositionY;
    }

    private void Freeze(bool freeze)
    {
        // Freezing every axis holds the body still during a teleport. Releasing the freeze keeps
        // only rotation frozen.
        PlayerRigidbody.constraints = freeze ? RigidbodyConstraints2D.FreezeAll : RigidbodyConstraints2D.FreezeRotation;
    }

    private void UnfreezeYPos()
    {
        PlayerRigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    public void ButtonLeftOnDown()
    {
        if (!_isMovingLeft)
        {
            _isMovingLeft = true;
        }
    }

    public void ButtonLeftUp()
    {
        if (_isMovingLeft)
        {
            _isMovingLeft = false;
        }
        // Stops the source only when the run clip is loaded and playing.
        if (_audioSource.clip == SoundManager.instance.p_Run.Clip && _audioSource.isPlaying)
        {
            _audioSource.Stop();
        }
    }

    public void ButtonRightOnDown()
    {
        _isMovingRight = true;
    }

    public void ButtonRightUp()
    {
        _isMovingRight = false;
        if (_audioSource.clip == SoundManager.instance.p_Run.Clip && _audioSource.isPlaying)
        {
            _audioSource.Stop();
        }
    }

    public void ButtonJumpOnDown()
    {
        DoJump();
    }

    public void ButtonJumpUp()
    {
    }

    public int MaxNumAttackLeft()
    {
        return _slot1MaxAttackNo;
    }

    public int MaxNumAttackRight()
    {
        return _slot2MaxAttackNo;
    }

    public int GetCurrentValue()
    {
        return currentCollectValue;
    }

    public string GetCoinInformation()
    {
        // Builds five lines, one per coin slot in index order, each with that slot's count.
        var infor = string.Empty;

        infor += $"青铜: {ArrayCoinCount[0]}\n";
        infor += $"白银: {ArrayCoinCount[1]}\n";
        infor += $"黄金: {ArrayCoinCount[2]}\n";
        infor += $"铂金: {ArrayCoinCount[3]}\n";
        infor += $"水晶: {ArrayCoinCount[4]}\n";

        return infor;
    }

    public string GetCoinTotal()
    {
        // Weighted sum of the counts. For example, counts {2, 1, 0, 0, 0} give 2 * CoinValues[0] +
        // CoinValues[1].
        return ArrayCoinCount.Select((t, i) => t * CoinGemSystem.CoinValues[i]).Sum().ToString();
    }

    public int GetIntCoinTotal()
    {
        return ArrayCoinCount.Select((t, i) => t * CoinGemSystem.CoinValues[i]).Sum();
    }

    public string GetMaterialInformation()
    {
        // One line per material, written as Name: Count.
        return collectedDropItems.Aggregate(string.Empty, (current, mat) => current + $"{mat.Name}: {mat.Count}\n");
    }

    #region Animation

    private void RegisterTrackingEvents()
    {
        // Called from each Reset. Because the skeleton is recreated there, each skeleton gets one
        // subscription.
        _animation.state.Event += HandleAnimationEvent;
    }

    private void HandleAnimationEvent(Spine.TrackEntry entry, Spine.Event e)
    {
        // Spine events in the attack and jump clips set when hit boxes, projectiles, blinks, short
        // jumps and dashes happen. The flag here is true when localScale.x is positive and is
        // passed on as the right argument.
        var facingLeft = transform.localScale.x > 0;
        switch (e.Data.Name)
        {
            case "Action_Dame":
                HandleActionDamage();
                break;

            case "Action_Out":
                HandleActionOut();
                break;

            case "Sword_Ef_Out":
                HandleSwordOut(entry.animation.Name, facingLeft);
                break;

            case "Box_Shot_Action":
                HandleBoxShotAction();
                break;

            case "Action_Blink":
                HandleActionBlink();
                break;

            case "Box_Shot_Out":
                HandleBoxShotOut();
                break;

            case "Jump_Action":
                HandleJumpAction();
                break;

            case "Jump_Max":
                HandleJumpMax();
                break;

            case "Jump_Out":
                HandleJumpOut();
                break;

            case "Dash_Begin":
                // Dash_Begin shows the push box for Action_S21_01 and the S22 dash effect for
                // other clips. Immortality lasts for the clip's duration.
                DoDash(entry.animation.Name.Equals("Action_S21_01"), entry.animation.Duration);
                break;
        }
    }

    private void HandleSwordOut(string animationName, bool right = true)
    {
        // Spawns the projectile for S6, S9, S13, S14 and S16 at a per-sword offset, with x
        // mirrored by facing. S13 starts at (2.6, 1.45), S14 at (1.6, 0.95) and S16 at (0.6, 0.65)
        // from the player.
        switch (animationName)
        {
            case "Action_S6_01":
                HandleActionBoomerangAttack();
                break;
            case "Action_S9_01":
                HandleActionS9Attack();
                break;
            case "Action_S13_01":
                Utilities.Log($"ACTION_S13_OUT");
                var weaponEf = GetSwordActionEffect(13);
                if (weaponEf != null)
                {
                    var effectCompt = weaponEf.GetComponent<MoveEffect>();
                    var GoRight = right;
                    var position = transform.position;
                    effectCompt.Init(GoRight, position + new Vector3(right ? 2.6f : -2.6f, 1.45f, 0), -1);
                }
                break;

            case "Action_S14_02":
                Utilities.Log($"ACTION_S14_OUT");
                var weaponEf2 = GetSwordActionEffect(14);
                if (weaponEf2 != null)
                {
                    var effectCompt = weaponEf2.GetComponent<MoveEffect>();
                    var GoRight = right;
                    var position = transform.position;
                    effectCompt.Init(GoRight, position + new Vector3(right ? 1.6f : -1.6f, 0.95f, 0), -1);
                }
                break;

            case "Action_S16_01":
                Utilities.Log($"ACTION_S16_OUT");
                var weaponEf3 = GetSwordActionEffect(16);
                if (weaponEf3 != null)
                {
                    var effectCompt = weaponEf3.GetComponent<MoveEffect>();
                    var GoRight = right;
                    var position = transform.position;
                    effectCompt.Init(GoRight, position + new Vector3(right ? 0.6f : -0.6f, 0.65f, 0), -1);
                }
                break;
        }
    }

    private void HandleActionS9Attack()
    {
        var ef = GetSwordActionEffect(9);
        if (ef == null) return;
        Vector3 pos;
        // The S9 effect is placed 4.4 ahead in the facing direction and 0.45 up.
        pos = new Vector3(transform.localScale.x > 0 ? transform.position.x + (4.4f) : transform.position.x - (4.4f), transform.position.y + 0.45f, transform.position.z);
        ef.GetComponent<S9Effect>().Init(pos, 2f, null, transform.localScale.x > 0, false);
        ef.SetActive(true);
    }

    private void HandleActionBlink()
    {
        // Resets the scan counter, picks the candidate nearest the player, and teleports one unit
        // above it. The candidates are cleared afterwards.
        _scanBlinkTimes = 0;
        if (bestpoints.Count > 0)
        {
            bestpoint = bestpoints.Count == 1
              ? bestpoints[0]
              : (from p in bestpoints
                 orderby Vector3.Distance(transform.position, p)
                 select p).First();
        }
        // Vector3.zero doubles as "no point", so with no candidates nothing moves.
        if (bestpoint == Vector3.zero) return;
        transform.position = bestpoint + Vector3.up;
        bestpoint = Vector3.zero;
        bestpoints.Clear();
    }

    private void HandleActionBoomerangAttack()
    {
        var ef = GetSwordActionEffect(6);
        if (ef == null)
        {
            Debug.LogError("S6 EF not found");
            return;
        }
        var data = DataManager.instance;
        // The sprite comes from the active slot's sword id and skin. Skin 5 on the active slot
        // passes 0.77 as the last Init value; any other skin passes 0.
        var swordId = !_isUsingSwordSlot1 ? PrefData.CurrentSword2 : PrefData.CurrentSword1;
        var id = !_isUsingSwordSlot1 ? data.CurrentSword2.CurrentSkinId : data.CurrentSword1.CurrentSkinId;
        var isLightningBoomerangs = (_isUsingSwordSlot1 && data.CurrentSword1.CurrentSkinId == 5) ||
                                    (!_isUsingSwordSlot1 && data.CurrentSword2.CurrentSkinId == 5);
        var eBoomerang = Global.Instance.SpriteCache.GetSwordSprite(swordId, id);
        ef.GetComponent<Boomerang>().Init(eBoomerang,
          transform.position + Vector3.up * 0.75f, transform,
          transform.localScale.x > 0, !isLightningBoomerangs ? 0 : 0.77f);
    }

    public void BoomerangComback()
    {
        // EndAttack(0) starts before _isAttacking is set, so the coroutine is suspended at its
        // wait when the flag goes true, and clears the flag once that zero-second wait ends.
        if (!this.gameObject.activeSelf) return;
        _playAttackCoroutine = StartCoroutine(EndAttack(0));
        _isAttacking = true;
    }

    private void HandleActionDamage()
    {
        // Action_Dame turns the sword hit box on for most clips. S10 swaps it for its running
        // effect, and S2_03 starts the fall of its leap.
        switch (_animation.AnimationName)
        {
            case "Action_S10_01":
                _isShowBox = false;
                SwordS10EffectSkill();
                break;

            case "Action_S2_03":
                PlayerRigidbody.gravityScale = JumpDownGravity;
                UnfreezeYPos();
                break;

            default:
                _isShowBox = true;
                break;
        }
    }

    private void HandleActionOut()
    {
        // Clears _isAttacking, so the next attack can start before EndAttack's timer ends.
        if (_isAttacking)
        {
            StartCoroutine(DelayActtackable());
        }
        _isAttacking = false;
    }

    private void HandleBoxShotAction()
    {
        // Box_Shot_Action spawns the skill effects for S7, S20, S21, S22 and the third S14 press.
        // Any other clip shows the sword hit box.
        switch (_animation.AnimationName)
        {
            case "Action_S7_01":
                _isShowBox = false;
                SwordS7EffectSkill();
                break;

            case "Action_S20_01":
                _isShowBox = false;
                SwordS20EffectSkill();
                break;

            case "Action_S21_02":
                SwordS21EffectSkill();
                break;

            case "Action_S22_02":
                _isShowBox = false;
                SwordS22EffectSkill();
                break;

            case "Action_S14_02":
                Debug.Log(CurrentComboState);
                // Fires when slot 1 has s1Stack at 3, 6, 9 and so on, or slot 2 has s2Stack at a
                // multiple of 3. Other presses leave _isShowBox as it was.
                if (UsingSwordSlot1 && s1Stack > 0 && s1Stack % 3 == 0
                    || !UsingSwordSlot1 && s2Stack > 0 && s2Stack % 3 == 0)
                {
                    _isShowBox = false;
                    SwordS14EffectSkill();
                }
                break;

            default:
                _isShowBox = true;
                break;
        }
    }

    private void HandleBoxShotOut()
    {
        _isShowBox = false;
    }

    private void HandleJumpAction()
    {
        // Gives S2_03 an upward speed of 25 and S4_01 one of 18. DoShortJump ignores both unless
        // the player is grounded and not jumping.
        if (_animation.AnimationName == "Action_S2_03")
        {
            DoShortJump(25f);
        }
        else if (_animation.AnimationName == "Action_S4_01")
        {
            DoShortJump(18f);
        }
    }

    // Jump finished
    private void HandleJumpOut()
    {
        PlayerRigidbody.gravityScale = JumpUpGravity;
    }

    private void HandleJumpMax()
    {
        // At the peak, Y is unfrozen and gravity rises: JumpDownGravity for S2_03, 15 for S4_01.
        switch (_animation.AnimationName)
        {
            case "Action_S2_03":
                UnfreezeYPos();
                PlayerRigidbody.gravityScale = JumpDownGravity;
                break;

            case "Action_S4_01":
                UnfreezeYPos();
                PlayerRigidbody.gravityScale = 15;
                break;
        }
    }

    #endregion Animation

    public void UpdateBlockDmg(Enum en, params int[] value)
    {
        // Stores or replaces the percent list for one passive key. One value is a flat percent;
        // two values are a condition value and a percent, as GetBlockDmg reads them.
        if (BlockDmgEnemyPercent.ContainsKey(en))
        {
            BlockDmgEnemyPercent[en] = value.ToList();
        }
        else
            BlockDmgEnemyPercent.Add(en, value.ToList());
    }

    private int GetBlockDmg()
    {
        // Adds the flat percents, plus the second value of each two-value entry whose first value
        // passes Utilities.GetDecision, then clamps the sum to 0 to 100. For example, entries
        // {10}, {20} and a passing {50, 30} give 60, and 100 damage becomes ceil(100 * 0.4) = 40.
        int percentPackDmg = 0, percentBossDmg = 0;
        foreach (var item in BlockDmgEnemyPercent)
        {
            var count = item.Value.Count;
            if (count == 1)
            {
                percentPackDmg += item.Value[0];
            }
            else if (count == 2)
            {
                percentBossDmg += Utilities.GetDecision(item.Value[0]) ? item.Value[1] : 0;
            }
        }
        var finalPerBlock = percentPackDmg + percentBossDmg;
        finalPerBlock = Mathf.Clamp(finalPerBlock, 0, 100);
        // A shield effect shows whenever a two-value entry applied. It shrinks after 0.8 s and is
        // then recycled.
        if (percentBossDmg > 0)
        {
            var shield = Global.Instance.PrefabCache.ShieldEf.Spawn(transform, Vector3.zero + Vector3.up * 1.3f);
            DOVirtual.DelayedCall(0.8f, () =>
            {
                shield.transform.DOScale(Vector3.one * 0.2f, 0.1f).OnComplete(() =>
                {
                    shield.Recycle();
                });
            });
        }
        return finalPerBlock;
    }

    private void OnSetRealMaxHP()
    {
        // Installs a delegate, so every GetMaxHP1 call computes max HP fresh from the current
        // character, both swords, the HP bonus and the pet extra. Each call also writes the
        // character's HP into maxHP.
        _playerInfo.GetMaxHP1 = () =>
        {
            var charInfo = DataManager.instance.GetCharacter(PrefData.CurrentCharacter);
            var sword1Info = DataManager.instance.GetWeapon(PrefData.CurrentSword1);
            var sword2Info = DataManager.instance.GetWeapon(PrefData.CurrentSword2);
            var charHp = charInfo == null ? 0 : charInfo.CurrentLevelInfor.HP;
            var sword1Hp = sword1Info == null || sword1Info.GetCurrentLevelInfor() == null ? 0 : sword1Info.GetCurrentLevelInfor().ExtraHP;
            var sword2Hp = sword2Info == null || sword2Info.GetCurrentLevelInfor() == null ? 0 : sword2Info.GetCurrentLevelInfor().ExtraHP;
            _playerInfo.maxHP = charHp;
            var resultMaxHp = _playerInfo.GetMaxHPBonus() + charHp + sword1Hp + sword2Hp + PrefData.HpExtraPet;
            return resultMaxHp;
        };
    }

    public float GetHPPercent()
    {
        // Unlike CurrentHpPercent, this returns 0 to 100 and is not clamped.
        return (100 * CurrentHP) / _playerInfo.GetMaxHP1();
    }

    public void DoHealHP(int amount)
    {
        // Zero or negative amounts are ignored, so no heal text appears for them.
        if (amount <= 0) return;
        Vector3 position =
          new Vector3(transform.position.x - 0.5f, transform.position.y + 3, transform.position.z);
        var effectText = Global.Instance.PrefabCache.PlayerHealTextEffect.Spawn(gameManager.TextEffectAreaTran, position);
        effectText.GetComponent<TextDamage>().init(amount, 0, new Vector3(1, 1, 1), false);
        effectText.name = "Player damaged text";
        // The sum may exceed max. UpdateHPBar then caps it.
        CurrentHP += amount;
        UpdateHPBar();
    }

    private void UpdateHPBar()
    {
        // Caps HP at max before drawing the bar. Without a bar it returns first, so no cap is
        // applied.
        if (_hpBar == null) return;
        CurrentHP = Mathf.Min(CurrentHP, _playerInfo.GetMaxHP1());
        _hpBar.setCurrentHP(CurrentHP, _playerInfo.GetMaxHP1());
    }

    public void IncreaseMaxHP()
    {
        StartCoroutine(DoIncreaseMaxHP());
    }

    private IEnumerator DoIncreaseMaxHP()
    {
        // Plays the S10 clip for a second with control locked, then counts the pickup and adds 10
        // HP, capped at max by UpdateHPBar.
        SetAnimation("Action_S10_01", true);
        LockControl(1f);
        yield return new WaitForSeconds(1f);
        PrefData.PlayerMaxHPTimes++;
        CurrentHP += 10f;
        UpdateHPBar();
    }

    public void TakeDamage(Enemy enemyInfo)
    {
        // Ignores hits while one is already being processed, from enemy type E0, from frozen
        // enemies, or while immortal. Otherwise it lets the pet attack and starts the damage
        // coroutine.
        if (_isTakingDamage || !enemyInfo || enemyInfo.id == EnemyTypeID.E0 || enemyInfo.IsFreezed || IsImortal) return;
        if (Pet != null && Pet.Active && !Pet.AllowAtk)
        {
            Pet.AllowAtk = true;
        }
        StartCoroutine(TakeDamageEffect(enemyInfo));
    }

    public void TakeDamage(DamageTrap trap)
    {
        if (_isTakingDamage || !trap || IsImortal) return;
        if (Pet != null && Pet.Active && !Pet.AllowAtk)
        {
            Pet.AllowAtk = true;
        }
        StartCoroutine(TakeDamageEffect(trap));
    }

    public void TakeDamage(int damage)
    {
        if (_isTakingDamage || IsImortal) return;
        if (Pet != null && Pet.Active && !Pet.AllowAtk)
        {
            Pet.AllowAtk = true;
        }
        StartCoroutine(TakeDamageEffect(damage));
    }

    public void TakeDamage(Boss boss)
    {
        // Unlike the other overloads, this one does not wake the pet.
        if (_isTakingDamage || !boss || IsImortal) return;
        StartCoroutine(TakeDamageEffect(boss));
    }

    protected IEnumerator TakeDamageAfter()
    {
        // Runs after HP has been lowered. At zero or below, it clamps HP to 0 and starts GoDie;
        // otherwise it plays the hit clip. In both cases the skeleton blinks 6 times at 0.1 s
        // each, and _isTakingDamage clears 0.5 s later, about 1.1 s after the hit.
        if (CurrentHP <= 0)
        {
            CurrentHP = 0;
            UpdateHPBar();
            posDie = transform.position;
            StartCoroutine(GoDie());
            yield return null;
        }
        else
        {
            PlayHitSe();
            SetAnimation("Hit", false);
            UpdateHPBar();
        }

        //Blink the character when it gets damage
        Color hitEffect = new Color(1f, 1f, 1f, 0f);

        for (int i = 0; i < 6; ++i)
        {
            _animation.skeleton.SetColor(hitEffect);
            yield return new WaitForSeconds(0.05f);
            _animation.skeleton.SetColor(Color.white);
            yield return new WaitForSeconds(0.05f);
        }
        // This hit count feeds the no-damage mission checked in FinishGateStoryMode.
        GameStats.instance.playerBeHitTimes++;
        yield return new WaitForSeconds(0.5f);
        _isTakingDamage = false;
    }

    protected IEnumerator TakeDamageEffect(Enemy enemyInfo)
    {
        if (_isTakingDamage) yield break;
        _isTakingDamage = true;
        var enemyDamageEntity = enemyInfo.enemyInfo.CurrentMode.Damage;
        // Knocks the player away from the enemy's side and limits movement for 0.4 s, even when
        // the enemy deals no damage.
        PlayerRigidbody.velocity = new Vector2
        (enemyInfo.transform.position.x > transform.position.x ? -rangeWhenTakeDamaged : rangeWhenTakeDamaged, 10);
        StartCoroutine(LimitMovement());
        if (enemyInfo.enemyInfo.CurrentMode.Damage > 0)
        {
            // Damage is scaled by the block percent and rounded up. For example, 25 damage with
            // 30% block gives ceil(17.5) = 18.
            var decreaseDmg = (int)Mathf.Ceil(enemyDamageEntity * (1f - (float)GetBlockDmg() / 100));
            CurrentHP -= decreaseDmg;

            Vector3 position =
              new Vector3(transform.position.x - 0.5f, transform.position.y + 3, transform.position.z);
            var effectText = Global.Instance.PrefabCache.PlayerDamageTextEffect.Spawn(gameManager.TextEffectAreaTran, position);
            effectText.GetComponent<TextDamage>().init(decreaseDmg, 0, new Vector3(2, 2, 1), false);
            effectText.name = "Player damaged text";
            yield return StartCoroutine(TakeDamageAfter());
        }
        else
        {
            // Zero or negative damage releases the guard at once, with no blink or text.
            _isTakingDamage = false;
            yield return null;
        }
    }

    protected IEnumerator TakeDamageEffect(int damage)
    {
        if (_isTakingDamage) yield break;
        _isTakingDamage = true;
        var enemyDamageEntity = damage;
        // No source position is known here, so the knockback goes opposite the facing direction.
        PlayerRigidbody.velocity = new Vector2
        (transform.localScale.x > 0 ? -rangeWhenTakeDamaged : rangeWhenTakeDamaged, 10);
        StartCoroutine(LimitMovement());
        var decreaseDmg = (int)Mathf.Ceil(enemyDamageEntity * (1f - (float)GetBlockDmg() / 100));
        CurrentHP -= decreaseDmg;

        Vector3 position =
          new Vector3(transform.position.x - 0.5f, transform.position.y + 3, transform.position.z);
        var effectText = Global.Instance.PrefabCache.PlayerDamageTextEffect.Spawn(gameManager.TextEffectAreaTran, position);
        effectText.GetComponent<TextDamage>().init(decreaseDmg, 0, new Vector3(2, 2, 1), false);
        effectText.name = "Player damaged text";
        yield return StartCoroutine(TakeDamageAfter());
    }

    protected IEnumerator TakeDamageEffect(DamageTrap trap)
    {
        if (_isTakingDamage || IsImortal) yield break;
        _isTakingDamage = true;
        PlayerRigidbody.velocity = new Vector2
        (trap.transform.position.x > transform.position.x ? -rangeWhenTakeDamaged : rangeWhenTakeDamaged, 10);
        // Traps use only the AmazingBoard entry of the block table, never the totals from
        // GetBlockDmg. The knockback here does not limit movement.
        var amazingBoardPercent = BlockDmgEnemyPercent.Keys.ToList().Find(x => (WeaponPassiveType)x == WeaponPassiveType.AmazingBoard);
        var percent = 0;
        if (amazingBoardPercent != null)
        {
            var percentData = BlockDmgEnemyPercent[amazingBoardPercent];
            percent = Utilities.GetDecision(percentData[0]) ? percentData[1] : 0;
        }

        var decreaseDmg = (int)Mathf.Ceil(trap.Damage * (1f - (float)percent / 100));
        CurrentHP -= decreaseDmg;

        Vector3 position =
          new Vector3(transform.position.x - 0.5f, transform.position.y + 3, transform.position.z);
        var effectText = Global.Instance.PrefabCache.PlayerDamageTextEffect.Spawn(gameManager.TextEffectAreaTran, position);
        effectText.GetComponent<TextDamage>().init(decreaseDmg, 0, new Vector3(2, 2, 1), false);
        effectText.name = "Player damaged text";
        yield return StartCoroutine(TakeDamageAfter());
    }

    protected IEnumerator TakeDamageEffect(Boss boss)
    {
        if (_isTakingDamage) yield break;
        _isTakingDamage = true;
        PlayerRigidbody.velocity = new Vector2
        (boss.transform.position.x > transform.position.x ? -rangeWhenTakeDamaged : rangeWhenTakeDamaged, 10);
        // Boss hits use the block table like enemy hits, but skip LimitMovement.
        var decreaseDmg = (int)Mathf.Ceil(boss.info.CurrentMode.Damage * (1f - (float)GetBlockDmg() / 100));
        CurrentHP -= decreaseDmg;

        Vector3 position =
          new Vector3(transform.position.x - 0.5f, transform.position.y + 3, transform.position.z);
        var effectText = Global.Instance.PrefabCache.PlayerDamageTextEffect.Spawn(gameManager.TextEffectAreaTran, position);
        effectText.GetComponent<TextDamage>().init(decreaseDmg, 0, new Vector3(2, 2, 1), false);
        effectText.name = "Player damaged text";

        yield return StartCoroutine(TakeDamageAfter());
    }

    private IEnumerator LimitMovement()
    {
        _canMove = false;
        yield return new WaitForSeconds(0.4f);
        _canMove = true;
    }

    private void UpdateMovement()
    {
        // Left input wins over right. With no direction held, the last speed carries the player
        // one frame further when the cast ahead finds no solid hit. The speed is then zeroed, and
        // idle style applies on the ground.
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)
                                    || _isMovingLeft)
        {
            DoMoveLeft();
            timeRunStyle = 0;
            if (Pet != null)
            {
                if (!Pet.AllowAtk)
                {
                    Pet.AllowAtk = true;
                }
                if (Pet.State != PetBase.StateAnim.MLeft)
                {
                    Pet.State = PetBase.StateAnim.MLeft;
                }
            }
        }
        else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)
                                         || _isMovingRight)
        {
            DoMoveRight();
            timeRunStyle = 0;
            if (Pet != null)
            {
                if (!Pet.AllowAtk)
                {
                    Pet.AllowAtk = true;
                }
                if (Pet.State != PetBase.StateAnim.MRight)
                {
                    Pet.State = PetBase.StateAnim.MRight;
                }
            }
        }
        else
        {
            if (_currentSpeed > 0.1f)
            {
                _rayCastPosition = _colliderTranform.position;
                _rayCastPosition.y += _boundsize.y * 0.5f;
                // The coasting cast looks two collider widths to the right.
                _hit = Physics2D.BoxCast(_rayCastPosition, new Vector2(0.01f, _boundsize.y), 0, Vector2.right, _boundsize.x * 2f,
                  gameManager._groundMask);
                if ((_hit.collider == null) || ((_hit.collider != null) && _hit.collider.isTrigger))
                {
                    _transform.localPosition += Vector3.right * Time.deltaTime * _currentSpeed;
                }
            }
            else if (_currentSpeed < -0.1f)
            {
                // Coasting left stops at the camera's left edge plus one collider width.
                if (_transform.position.x > gameManager.MainCamera.transform.position.x - gameManager.camWidth + _boundsize.x)
                {
                    _rayCastPosition = _colliderTranform.position;
                    _rayCastPosition.y += _boundsize.y * 0.5f;
                    _hit = Physics2D.BoxCast(_rayCastPosition, new Vector2(0.01f, _boundsize.y), 0, Vector2.left, _boundsize.x * 2f,
                      gameManager._groundMask);
                    if ((_hit.collider == null) || ((_hit.collider != null) && _hit.collider.isTrigger))
                    {
                        _transform.localPosition += Vector3.right * Time.deltaTime * _currentSpeed;
                    }
                }
                else
                {
                    _currentSpeed = 0f;
                }
            }
            else
            {
                _currentSpeed = 0f;
            }
            // The speed is zeroed either way. Only a grounded player who is not attacking plays
            // the idle clips.
            if (_isGrounded && !_isAttacking)
            {
                _currentSpeed = 0f;
                SetStyleIdle();
            }
            else
            {
                _currentSpeed = 0f;
            }
        }

        // The clamp keeps x one unit inside the limits. The new vector also resets z to 0.
        if (_limitPosition)
        {
            if (transform.position.x < minXPos + 1f)
            {
                transform.position = new Vector3(minXPos + 1f, transform.position.y);
            }
            else if (transform.position.x > MaxXPos - 1f)
            {
                transform.position = new Vector3(MaxXPos - 1f, transform.position.y);
            }
        }

        if (playerState != PlayerActionState.RUNNING && runEffect.activeSelf && _isGrounded)
        {
            runEffect.SetActive(false);
        }
    }

    private void SetStyleIdle()
    {
        // After 6 s idle, Idle_02 plays at 1.1 speed; before that, Idle_01 plays. Jumping or
        // attacking pauses the timer.
        if (!_isJumping && !_isAttacking)
        {
            timeRunStyle += Time.deltaTime;
            if (timeRunStyle >= timeSetStyle)
            {
                SetAnimation("Idle_02", true, 1.1f);
            }
            else
            {
                SetAnimation("Idle_01");
            }
        }
    }

    public void DoMoveRight()
    {
        // Turns to face right and plays the run clip unless jumping or attacking. It moves by
        // moveSpeed times frame time when the cast ahead is clear, hits a trigger, or hits ground
        // that is not a faced wall.
        if (_isAttacking || GameManager.Instance.gameState != GameState.Playing || !_canMove) return;
        var faceWall = _isFaceWall && transform.localScale.x > 0;

        if (_transform.localScale.x < 0)
        {
            _transform.localScale = new Vector3(1, 1, 1);
        }

        _rayCastPosition = _colliderTranform.position;
        _rayCastPosition.y += _boundsize.y * 0.5f;
        // The cast reaches just past half the collider, plus this frame's step at the last speed.
        _hit = Physics2D.BoxCast(_rayCastPosition, new Vector2(0.01f, _boundsize.y), 0, Vector2.right, _boundsize.x * 0.51f + _currentSpeed * Time.deltaTime,
          GameManager.Instance._groundMask);
        if (!_isJumping && !_isAttacking && playerState != PlayerActionState.JUMPINGDOWN)
        {
            playerState = PlayerActionState.RUNNING;
            SetAnimation("Run_01", true, 1.1f);
            if (!runEffect.activeSelf && _isGrounded)
            {
                runEffect.SetActive(true);
            }
        }
        if ((_hit.collider == null) || ((_hit.collider != null) && _hit.collider.isTrigger) || ((_hit.collider != null) && GameManager.Instance._groundMask.Contains(_hit.collider.gameObject.layer) && !faceWall))
        {
            // A positive localRotation.z quaternion component flips the sign of the speed.
            _currentSpeed = base.transform.localRotation.z <= 0.0 ? _playerInfo.moveSpeed : -_playerInfo.moveSpeed;
            // Moves only while x stays below MaxXPos - 1, and MaxXPos is written only by
            // SetLimitPosition.
            if (base.transform.position.x < MaxXPos - 1f)
                base.transform.localPosition += Vector3.right * Time.deltaTime * _currentSpeed;
        }

        PlayRunSe();
    }

    public void DoMoveLeft()
    {
        // Mirrors DoMoveRight with two extra limits: the collider must be right of the camera's
        // left edge plus one width, and x must be above minXPos + 1. The run clip is also refused
        // in JUMPINGUP.
        if (_isAttacking || GameManager.Instance.gameState != GameState.Playing || !_canMove) return;
        var faceWall = _isFaceWall && transform.localScale.x < 0;

        if (_transform.localScale.x > 0)
        {
            _transform.localScale = new Vector3(-1, 1, 1);
        }

        _rayCastPosition = _colliderTranform.position;
        _rayCastPosition.y += _boundsize.y * 0.5f;
        // When _currentSpeed is negative from a previous left move, subtracting it lengthens the
        // cast by one step.
        _hit = Physics2D.BoxCast(_rayCastPosition, new Vector2(0.01f, _boundsize.y), 0, Vector2.left, _boundsize.x * 0.51f - _currentSpeed * Time.deltaTime,
          GameManager.Instance._groundMask);
        if (playerState != PlayerActionState.JUMPINGUP && playerState != PlayerActionState.JUMPINGDOWN && !_isJumping && !_isAttacking)
        {
            playerState = PlayerActionState.RUNNING;
            SetAnimationFlipX(false);
            SetAnimation("Run_01", true, 1.1f);
            if (!runEffect.activeSelf && _isGrounded)
            {
                runEffect.SetActive(true);
            }
        }

        if ((_hit.collider == null) || ((_hit.collider != null) && _hit.collider.isTrigger) || ((_hit.collider != null) && GameManager.Instance._groundMask.Contains(_hit.collider.gameObject.layer) && !faceWall))
        {
            if (_colliderTranform.position.x > GameManager.Instance.MainCamera.transform.position.x - GameManager.Instance.camWidth + _boundsize.x)
            {
                _currentSpeed = base.transform.localRotation.z <= 0.0 ? -_playerInfo.moveSpeed : _playerInfo.moveSpeed;
                if (base.transform.position.x > minXPos + 1f)
                    _transform.localPosition += Vector3.right * Time.deltaTime * _currentSpeed;
            }
        }
        PlayRunSe();
    }

    public void DoJump()
    {
        if (GameManager.Instance.gameState != GameState.Playing) return;
        var hasDoubleJumpPassive = Singleton<PassiveManager>.Instance.HasPassiveChar(CharacterPassiveType.DoubleJump);
        // An air jump spends _canJumpOnAir, forces _isGrounded and retries. The retry passes only
        // when not attacking and either not already jumping or holding the DoubleJump passive. For
        // example, walking off a ledge and pressing jump once still jumps from the air.
        if (!_isGrounded || _isAttacking || ((_isJumping || playerState == PlayerActionState.JUMPINGDOWN) && !hasDoubleJumpPassive))
        {
            if (!_canJumpOnAir) return;
            _canJumpOnAir = false;
            _isGrounded = true;
            DoJump();
            GameStats.instance.playerAirJumpTimes++;
            return;
        }

        lastJump = Time.time;
        playerState = PlayerActionState.JUMPINGUP;
        // MultipleJump is sent for a jump started while _isJumping is still set, and PlayerJump
        // for the first jump.
        if (_isJumping)
        {
            EventDispatcher.Dispatch(EventKey.MultipleJump);
        }
        else
        {
            EventDispatcher.Dispatch(EventKey.PlayerJump);
        }
        _isJumping = true;
        PlayerRigidbody.gravityScale = JumpUpGravity;
        _isGrounded = false;

        if (!_isAttacking && playerState != PlayerActionState.JUMPINGDOWN)
        {
            showJumpUpEffect();
            SetAnimation("Jump_01", false);
        }
        GameStats.instance.playerJumpTimes++;
        // Upward speed becomes the character's jumpHeight, and horizontal speed is kept.
        PlayerRigidbody.velocity = new Vector2(PlayerRigidbody.velocity.x, _playerInfo.jumpHeight);
        _audioSource.PlaySE(SoundManager.instance.p_Jump);
    }

    public void DoShortJump(float yVelocity)
    {
        if (!_isJumping && _isGrounded)
        {
            PlayerRigidbody.velocity = new Vector2(PlayerRigidbody.velocity.x, yVelocity);
        }
    }

    private void PlayerJumpDown()
    {
        playerState = PlayerActionState.JUMPINGDOWN;
    }

    private void DoDash(bool showPushBox = false, float imortalDuration = 1f)
    {
        // Works only on the ground. It pushes the body at 15 units per second in the facing
        // direction and grants immortality for the clip's length, showing the effect only if the
        // player was already immortal.
        if (_isJumping || !_isGrounded)
        {
            return;
        }
        if (showPushBox)
        {
            if (PushEnemyCollider)
            {
                PushEnemyCollider.SetActive(true);
            }
        }
        else
        {
            SwordS22DashEffect();
        }
        PlayerRigidbody.velocity = new Vector2(transform.localScale.x > 0 ? 15 : -15, PlayerRigidbody.velocity.y);
        MakeImmortal(imortalDuration, IsImortal);
    }

    private void PlayerLanding()
    {
        playerState = PlayerActionState.LANDING;
        SetAnimation("Jump_11", false);
        Utilities.Log("Player landing!");
    }

    private void showJumpUpEffect()
    {
        Vector3 position =
          new Vector3(_transform.position.x, _transform.position.y + 0.3f, _transform.position.z);
        JumpUpEffect.Spawn(position);
    }

    private void showJumpDownEffect()
    {
        Vector3 position =
          new Vector3(_transform.position.x, _transform.position.y + 0.1f, _transform.position.z);
        JumpDownEffect.Spawn(position);
    }

    private void UpdateSeVolume()
    {
        // Leaves the volume unchanged when sound effects are off.
        if (!SoundManager.instance.SoundEffectEnable)
        {
            return;
        }
        _audioSource.volume = SoundManager.instance.SoundEffectVolume;
    }

    private void PlayDeadSe()
    {
        _audioSource.PlaySE(SoundManager.instance.p_Dead);
    }

    private void PlayHitSe()
    {
        _audioSource.PlaySE(SoundManager.instance.p_Hit);
    }

    private void PlayJumpSe()
    {
        _audioSource.PlaySE(SoundManager.instance.p_Jump);
    }

    private void PlayPickItemSe()
    {
        SoundManager.instance.PlayCollectItemSE();
    }

    private void PlayPickCoinSe()
    {
        SoundManager.instance.PlayCollectCoinSE();
    }

    private void PlayRunSe()
    {
        // Does nothing while the source is already playing anything, so the loop is not restarted
        // every frame. Otherwise it loads the run clip, looped, at effect volume times the clip's
        // own volume.
        if (!SoundManager.instance.SoundEffectEnable)
        {
            return;
        }
        if (_audioSource.isPlaying)
        {
            return;
        }
        UpdateSeVolume();
        _audioSource.Stop();
        _audioSource.loop = true;
        _audioSource.clip = SoundManager.instance.p_Run.Clip;
        _audioSource.volume = SoundManager.instance.SoundEffectVolume *
                              SoundManager.instance.p_Run.Volume;
        _audioSource.Play();
    }

    private void PlaySwordSe(int id, int comboState)
    {
        if (!SoundManager.instance.SoundEffectEnable)
        {
            return;
        }
        UpdateSeVolume();
        // Chooses a clip by sword id and combo hit. Id 1 picks at random from S1, ids 2 and 11
        // have three hit clips, and 6, 12 and 17 have two. Ids without a case, such as 19 to 22,
        // keep S1[0].
        AudioClipInfor clip = SoundManager.instance.S1[0];
        switch (id)
        {
            case 1: // Tam Kiếm
                clip = SoundManager.instance.S1[UnityEngine.Random.Range(0, SoundManager.instance.S1.Length)];
                break;

            case 2: // Thanh Hồ Cô
                if (comboState == 1)
                {
                    clip = SoundManager.instance.S2_01;
                }
                else if (comboState == 2)
                {
                    clip = SoundManager.instance.S2_02;
                }
                else
                {
                    clip = SoundManager.instance.S2_03;
                }
                break;

            case 3:
                clip = SoundManager.instance.S3_01;
                break;

            case 4:
                clip = SoundManager.instance.S4_01;
                break;

            case 5:
                clip = SoundManager.instance.S5_01;
                break;

            case 6:
                clip = comboState == 1 ? SoundManager.instance.S6_01 : SoundManager.instance.S6_02;
                break;

            case 7:
                clip = SoundManager.instance.S7_01;
                break;

            case 8:
                clip = SoundManager.instance.S8_01;
                break;

            case 9:
                clip = SoundManager.instance.S9_01;
                break;

            case 10:
                clip = SoundManager.instance.S10_01;
                break;

            case 11:
                if (comboState == 1)
                {
                    clip = SoundManager.instance.S11_01;
                }
                else if (comboState == 2)
                {
                    clip = SoundManager.instance.S11_02;
                }
                else
                {
                    clip = SoundManager.instance.S11_03;
                }
                break;

            case 12:
                clip = comboState == 1 ? SoundManager.instance.S12_01 : SoundManager.instance.S12_02;
                break;

            case 13:
                clip = SoundManager.instance.S13_01;
                break;

            case 14:
                clip = SoundManager.instance.S14_01;
                break;

            case 15:
                clip = SoundManager.instance.S15_01;
                break;

            case 16:
                clip = SoundManager.instance.S16_01;
                break;

            case 17:
                clip = comboState == 1 ? SoundManager.instance.S17_01 : SoundManager.instance.S17_02;
                break;

            case 18:
                clip = SoundManager.instance.S18_01;
                break;
        }
        _audioSource.PlaySE(clip);
    }

    public void OnAttacking(Enemy enemy)
    {
        // Shares the attacked enemy with an active pet as its target.
        currentEnemyBeAttacked = enemy;
        if (Pet != null && Pet.Active)
        {
            Pet.EBeAttacked = currentEnemyBeAttacked;
        }
    }

    public void OnEndAttacking(Enemy enemy)
    {
        // Clears the target only if the ending enemy is the current one, so an older enemy's end
        // event does not drop a newer target.
        if (enemy == currentEnemyBeAttacked)
        {
            currentEnemyBeAttacked = null;
            if (Pet != null)
            {
                Pet.EBeAttacked = null;
            }
        }
    }

    #region Check Collitions Methods

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (gameManager.gameState != GameState.Playing || _isDead || !_animation) return;
        // Solid contact with a Trap tag or layer costs 20 damage. An EnemyWeapon contact uses the
        // damage of its E17Bullet owner.
        if (coll.gameObject.CompareTag("Trap") || coll.gameObject.CompareLayer("Trap"))
        {
            TakeDamage(20);
        }
        else if (coll.gameObject.CompareTag("EnemyWeapon"))
        {
            var e17Bullet = coll.gameObject.GetComponent<E17Bullet>();
            if (e17Bullet != null)
            {
                TakeDamage(e17Bullet.Owner.enemyInfo.CurrentMode.Damage);
            }
            else
            {
                Utilities.Log("E17Bullet null");
            }
        }
    }

    private void OnCollisionStay2D(Collision2D coll)
    {
        if (gameManager.gameState != GameState.Playing || _isDead || !_animation || _isTakingDamage) return;
        // Touching a Trap-tagged collider repeats the 20 damage each time the previous hit's guard
        // clears.
        if (coll.gameObject.CompareTag("Trap"))
        {
            TakeDamage(20);
        }
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        // Leaving moving ground while grounded unparents the player.
        if (coll.gameObject.CompareTag("MovingGround") && _isGrounded)
        {
            transform.parent = null;
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D coll)
    {
        // Nothing here runs while a hit is being processed, including gates and story checkpoints.
        // Gates act only for Finish and AutoTranferArea, and the remaining triggers apply only
        // when the player is not immortal.
        if (gameManager.gameState != GameState.Playing || _isDead || !_animation || _isTakingDamage) return;

        OnTriggerEnterCheckStory(coll.transform);

        if (coll.gameObject.CompareLayer("Gate"))
        {
            var gate = coll.gameObject.GetComponent<LevelGate>();
            if (gate == null) return;
            if (gate.Type == GateType.Finish || gate.Type == GateType.AutoTranferArea)
            {
                GoGate(gate);
            }
        }
        else if (coll.CompareTag("BossZone"))
        {
            // The boss map's zone at its boss (MapInfo.Boss): the boss gets ready once the player walks in.
            coll.gameObject.SetActive(false);
            // Hiding the zone keeps it from firing again. The boss object may carry either Boss or
            // Enemy, and either one gets 1 s to prepare.
            var boss = gameManager.MapData.Boss;
            if (boss.GetComponent<Boss>()) boss.GetComponent<Boss>().DoPrepare(1f);
            else boss.GetComponent<Enemy>().DoPrepare(1f);
        }
        else if (!IsImortal)
        {
            if (coll.gameObject.CompareLayer("EnemyWeapon"))
            {
                var eWeapon = coll.GetComponent<EnemyWeaponDamage>();
                if (eWeapon != null)
                {
                    TakeDamage(eWeapon.Damage);
                }
                else
                {
                    Utilities.Log("EnemyWeaponDamage null");
                }
            }
            else
            {
                switch (coll.gameObject.tag)
                {
                    case "HPItem":
                        {
                            HPItem hpItem = coll.gameObject.GetComponent<HPItem>();
                            if (hpItem)
                            {
                                DoHealHP(hpItem.HP);
                            }
                            hpItem.collectMe();
                        }
                        break;

                    // Only collected here; HP does not change.
                    case "MAX_HP_ITEM":
                        coll.gameObject.GetComponent<HPItem>().collectMe();
                        break;

                    case "Boss":
                        {
                            // Boss colliders sit on a child object, so the Boss component is read
                            // from the parent.
                            Boss boss = coll.gameObject.transform.parent.GetComponent<Boss>();
                            if (boss && boss.State != BossState.DEAD)
                            {
                                TakeDamage(boss);
                            }
                        }
                        break;

                    case "BossWeapon":
                        {
                            var ShootingRod = coll.gameObject.transform.parent.gameObject.GetComponent<BossCrutch>();
                            if (ShootingRod.owner.State != BossState.DEAD)
                            {
                                TakeDamage(ShootingRod.owner);
                            }
                        }
                        break;

                    case "BossAreaSkill":
                        {
                            var box = coll.gameObject.GetComponent<BoundingBoxInfo>();
                            if (box)
                            {
                                TakeDamage(box.bossInfo);
                            }
                        }
                        break;

                    case "EnemyWeapon":
                        var enemyShoot = coll.GetComponent<E17Bullet>();
                        if (enemyShoot != null)
                        {
                            TakeDamage(enemyShoot.Owner.enemyInfo.CurrentMode.Damage);
                        }
                        else
                        {
                            Utilities.Log("E17Bullet null");
                        }

                        break;
                }
            }
        }
    }

    public virtual void OnTriggerExit2D(Collider2D coll)
    {
        // Leaving a story checkpoint is handled by OnTriggerExitCheckStory.
        OnTriggerExitCheckStory(coll.transform);
    }

    public virtual void OnTriggerStay2D(Collider2D coll)
    {
        // Also runs the story check, which catches a checkpoint entered while a hit blocked
        // OnTriggerEnter2D. Drop items are collected while overlapping, once they are not falling
        // and not yet collected.
        if (gameManager.gameState != GameState.Playing || _isDead || !_animation) return;

        OnTriggerEnterCheckStory(coll.transform);

        if (coll.gameObject.CompareLayer("DropItem"))
        {
            if (coll.gameObject.CompareTag("MaterialItem") || coll.gameObject.CompareTag("Coin"))
            {
                DropItem drop = coll.GetComponent<DropItem>();
                if (drop != null)
                {
                    if (!drop.isCollected && !drop.isFalling)
                    {
                        DoCollectDropItem(drop);
                    }
                }
            }
            else if (coll.gameObject.CompareTag("BanhItem"))
            {
                DropItem drop = coll.GetComponent<DropItem>();
                if (drop != null)
                {
                    if (!drop.isCollected && !drop.isFalling)
                    {
                        DoCollectDropItem(drop);
                    }
                }
            }
        }
        else if (coll.gameObject.CompareLayer("Trap") || coll.gameObject.CompareTag("Trap"))
        {
            // Only Trap-layer objects tagged DamageTrap get past this check, since a Trap-tagged
            // object fails it.
            if (!coll.gameObject.CompareTag("DamageTrap")) return;
            if (_isTakingDamage) return;
            DamageTrap trap = coll.gameObject.GetComponent<DamageTrap>();
            if (trap == null) return;
            TakeDamage(trap);
        }
    }

    private bool CheckDamageFromEnemy()
    {
        // A zero-direction box cast of 0.01 acts as an overlap test over the player's body, raised
        // 1 unit and 0.5 shorter, against the enemy damage mask. Only the first hit is used. Solid
        // hits are sorted by their parent's tag, EnemyBullet-layer triggers by an E15 or
        // EnemyWeapon tag, and other triggers by their own tag.
        if (IsImortal || gameManager.gameState != GameState.Playing || _isTakingDamage) return false;
        _hit = Physics2D.BoxCast(new Vector3(_colliderTranform.position.x, _colliderTranform.position.y + 1, _colliderTranform.position.z),
          new Vector3(_thisCollider.bounds.size.x, _thisCollider.bounds.size.y - 0.5f, 1f),
          0, new Vector2(0, 0), 0.01f, gameManager._enemyDamageMask);

        if (_hit.collider != null)
        {
            if (!_hit.collider.isTrigger)
            {
                switch (_hit.collider.transform.parent.tag)
                {
                    case "Enemy":
                        var enemyCom = _hit.collider.transform.parent.gameObject.GetComponent<Enemy>();
                        if (enemyCom.OpenColliderDamage && !enemyCom.IsDead())
                        {
                            TakeDamage(enemyCom);
                        }
                        break;

                    case "Boss":
                        var boss = _hit.collider.transform.parent.gameObject.GetComponent<Boss>();
                        if (boss)
                        {
                            if (boss.State != BossState.DEAD)
                            {
                                TakeDamage(boss);
                            }
                        }
                        else
                        {
                            var bossCompt = _hit.collider.transform.parent.gameObject.GetComponent<Boss>();
                            TakeDamage(bossCompt);
                        }
                        break;

                    case "EnemyWeapon":
                        var eWeapon = _hit.collider.GetComponent<EnemyWeaponDamage>();
                        if (eWeapon != null)
                        {
                            TakeDamage(eWeapon.Damage);
                        }
                        else
                        {
                            Utilities.Log("EnemyWeaponDamage null");
                        }
                        // Returns true only for weapon and bullet hits. Enemy and boss contacts
                        // fall through to false even when they deal damage.
                        return true;

                    case "EnemyBullet":
                        var bullet = _hit.collider.GetComponent<Bullet>();
                        if (bullet != null)
                        {
                            if (bullet.ownerBoss != null)
                            {
                                TakeDamage(bullet.ownerBoss.info.CurrentMode.BossDamage);
                            }
                            else if (bullet.ownerEnemy != null)
                            {
                                TakeDamage(bullet.ownerEnemy.enemyInfo.CurrentMode.Damage);
                            }
                        }
                        else
                        {
                            var boom = _hit.collider.transform.parent.GetComponent<E1XBall>();
                            if (!boom) return false;
                            TakeDamage(boom.Boss.enemyInfo.CurrentMode.Damage);
                        }
                        return true;
                }
            }
            else if (_hit.collider.transform.gameObject.layer == LayerMask.NameToLayer("EnemyBullet"))
            {
                if (_hit.collider.transform.gameObject.tag == "E15" || _hit.collider.transform.gameObject.tag == "EnemyWeapon")
                {
                    var eWeapon = _hit.collider.transform.GetComponent<EnemyWeaponDamage>();
                    TakeDamage(eWeapon.Damage);
                }
                else
                {
                    var bullet = _hit.collider.transform.parent.GetComponent<Bullet>();
                    if (bullet == null)
                    {
                        bullet = _hit.collider.transform.GetComponent<Bullet>();
                    }
                    // A bullet with no enemy owner is treated as a boss bullet, and InpactOnPlayer
                    // is called after the damage.
                    if (bullet.ownerEnemy != null)
                    {
                        TakeDamage(bullet.ownerEnemy);
                    }
                    else
                    {
                        TakeDamage(bullet.ownerBoss);
                    }
                    bullet.InpactOnPlayer();
                }
            }
            else
            {
                switch (_hit.collider.transform.gameObject.tag)
                {
                    case "Enemy":
                        var enemyBox = _hit.collider.GetComponent<BoundingBoxInfo>();
                        if (enemyBox != null && enemyBox.rootParent != null)
                        {
                            if (enemyBox.rootParent.OpenColliderDamage && !enemyBox.rootParent.IsDead())
                            {
                                TakeDamage(enemyBox.rootParent);
                            }
                            Utilities.Log("info " + enemyBox.name, gameObject);
                        }
                        break;

                    case "Boss":
                        var boss = _hit.collider.gameObject.gameObject.GetComponent<BoundingBoxInfo>();
                        if (boss != null && boss.bossInfo != null)
                        {
                            if (!boss.bossInfo.IsDead)
                            {
                                TakeDamage(boss.bossInfo);
                            }
                            Utilities.Log("info " + boss.name, gameObject);
                        }
                        break;

                    case "EnemyWeapon":
                        var eWeapon = _hit.collider.GetComponent<EnemyWeaponDamage>();
                        if (eWeapon != null)
                        {
                            TakeDamage(eWeapon.Damage);
                        }
                        else
                        {
                            Utilities.Log("EnemyWeaponDamage null");
                        }
                        return true;
                }
            }
        }
        return false;
    }

    private bool CheckPlayerOnGround()
    {
        // Casts a strip 0.02 high and 0.5 narrower than the collider, 0.1 downward. The first
        // solid hit parents the player to moving ground, shows the landing effect if the state was
        // not running or idling, sets IDLING, restores rise gravity and recharges the air jump.
        // With no solid hit, the player is unparented.
        _hits = Physics2D.BoxCastAll(_colliderTranform.position, new Vector2(_thisCollider.bounds.size.x - 0.5f, 0.02f), 0, Vector2.down, 0.1f, gameManager._groundMask);

        foreach (RaycastHit2D hit in _hits)
        {
            if (hit.collider != null)
            {
                if (hit.collider.isTrigger) continue;
                if (hit.collider.tag == "MovingGround")
                {
                    if (transform.parent != hit.collider.gameObject)
                    {
                        transform.parent = hit.collider.gameObject.transform;
                    }
                }
                else if (transform.parent != null)
                {
                    transform.parent = null;
                }
                if (playerState != PlayerActionState.RUNNING && playerState != PlayerActionState.IDLING)
                {
                    showJumpDownEffect();
                }
                playerState = PlayerActionState.IDLING;
                PlayerRigidbody.gravityScale = JumpUpGravity;
                _canJumpOnAir = true;
                return true;
            }
        }
        transform.parent = null;
        return false;
    }

    private bool CheckPlayerFaceWall()
    {
        // Without a GameManager, this reports a wall.
        if (!gameManager)
        {
            return true;
        }
        else
        {
            // A 0.8-long ray from 0.3 above the pivot in the facing direction. Any solid ground
            // hit counts as a wall.
            _hits = Physics2D.RaycastAll(new Vector2(transform.position.x, transform.position.y + 0.3f),
              transform.localScale.x > 0 ? Vector2.right : Vector2.left, 0.8f, gameManager._groundMask);

            return _hits.Any(hit => !hit.collider.isTrigger);
        }
    }

    private bool CheckPlayerLanding()
    {
        _hits = Physics2D.BoxCastAll(_colliderTranform.position, new Vector2(_boundsize.x - 0.2f, 0.1f), 0, Vector2.down, 0.1f, gameManager._groundMask);

        // No hits, or only trigger hits, count as not landed.
        if (_hits.Where(t => t.collider != null).All(t => t.collider.isTrigger)) return false;
        PlayerLanding();
        return true;
    }

    #endregion Check Collitions Methods

    #region  Story

    /// <summary>
    /// While true, Update forwards clicks to the dialog. It is set on entering or leaving a
    /// checkpoint and cleared only after the map's last dialog.
    /// </summary>
    private bool isInConversation = false;
    private CanvasBossAppear bossAppear;
    private SingleATalk talks;
    /// <summary>
    /// The name given to a checkpoint once used, so its trigger is skipped afterwards.
    /// </summary>
    private const string pastConverLabel = "PastConversation";
    /// <summary>
    /// Position in the conversation: the dialog comes from the checkpoint's name, the talk is
    /// counted within that dialog, and the line within the talk's #-separated text.
    /// </summary>
    private int indexDialog;
    private int indexTalk;
    private int indexLine;
    private string imgCharacter;
    private string imgBoss;
    /// <summary>
    /// Index into ConversationStory.Conversations, taken from the clicked zone minus one.
    /// </summary>
    private int indexMap;
    private bool isCharFirstTalk;

    private void CheckTabSCreenWhenInConversation()
    {
        // Each mouse press shows the next line. With talks {"a#b", "c"}: press 1 shows b, press 2
        // moves to talk 1 and shows c, press 3 sets indexTalk to 2 and shows nothing, and press 4
        // finds indexTalk equal to the count and closes the dialog.
        if (!isInConversation) return;
        if (talks == null) return;

        if (Input.GetMouseButtonDown(0))
        {
            indexLine++;
            int indexlenght = talks.Talks.Count; // Take the lenght of ssingle talks to check if its out of range
            if (indexTalk == indexlenght) // Check if the talks is over.
            {
                bossAppear.Hide();
                // Closing the last dialog of the map's conversation ends the story map through
                // FinshStoryMap. Earlier dialogs only close.
                if (indexDialog == (DataManager.instance.ConversationStory.Conversations[indexMap].Contents.Count) - 1) // Check if the  all of conservation is over then close all
                {
                    isInConversation = false;
                    Time.timeScale = 1f;
                    SetImmortal(false);
                    FinshStoryMap();
                }

                talks = null;
            }
            else
            {//Go to next talk
                // Finishing a talk restores time scale and immortality, so from the second talk on
                // the game runs while lines are shown.
                if (indexLine == talks.Talks[indexTalk].Split('#').Length)
                {
                    indexTalk++;
                    Time.timeScale = 1f;
                    SetImmortal(false);
                    indexLine = 0;
                    if (indexTalk > talks.Talks.Count - 1) return;
                }
                NextDialog(indexDialog, indexTalk, indexLine, imgCharacter, imgBoss, isCharFirstTalk);
            }
        }
    }

    private void OnTriggerEnterCheckStory(Transform other)
    {
        // The checkpoint's name holds its 1-based dialog number, so a checkpoint named 2 opens
        // dialog index 1. Time stops and the player is made immortal while the talk runs.
        if (other.CompareTag("CheckPointStory") && other.name != pastConverLabel)
        {
            isInConversation = true;
            SetImmortal(true);
            Time.timeScale = 0f;
            indexMap = (int)Global.Instance.zoneClicked - 1;
            indexDialog = int.Parse(other.name) - 1;
            indexTalk = 0;
            indexLine = 0;
            imgCharacter = DataManager.instance.UserCharData.GetCharacter(PrefData.CurrentCharacter).ListSkin[0].ImageName;
            var conversation = DataManager.instance.ConversationStory.Conversations[indexMap];
            // Whichever conversation side is not Character supplies the other portrait.
            // isCharFirstTalk records whether the player speaks first.
            imgBoss = conversation.Character1 == "Character" ? conversation.Character2 : conversation.Character1;
            isCharFirstTalk = conversation.Character1 == "Character";
            NextDialog(indexDialog, indexTalk, indexLine, imgCharacter, imgBoss, isCharFirstTalk);
            // Renaming marks the checkpoint used, so a later trigger enter or stay skips it.
            other.name = pastConverLabel; // To avoid enter trigger multiple times
        }
    }

    private void OnTriggerExitCheckStory(Transform other)
    {
        // Leaving any checkpoint sets this flag, but clicks still do nothing without a current
        // talk.
        if (other.CompareTag("CheckPointStory"))
        {
            isInConversation = true;
        }
    }

    private void NextDialog(int indexDialog, int indexTalk, int indexLine, string imgCharacter, string imgBoss, bool isCharFistTalk)
    {
        Debug.Log($"Is Char first talk {isCharFistTalk}");
        Debug.LogFormat("ImgCharacter {0} ImgBoss {1}", imgCharacter, imgBoss);

        // The parameters shadow the fields of the same names, so clearing imgBoss below affects
        // only this call.
        talks = DataManager.instance.ConversationStory.Conversations[indexMap].Contents[indexDialog];

        // A dialog with a single talk drops the second portrait.
        if (talks.Talks.Count == 1)
        {
            imgBoss = string.Empty;
        }

        if (bossAppear == null)
        {
            // The dialog canvas is created once and reused.
            bossAppear = GameManager.Instance.SpawnBossCanvas();
        }

        bossAppear.isBoss = false;
        var list = talks.Talks[indexTalk].Split('#');
        // The side flag is true when indexTalk, plus 1 if the player speaks first, is odd. With
        // the player first, talk 0 gives true and talk 1 gives false.
        bossAppear.SetUpDialog(imgCharacter, imgBoss, list[indexLine], (indexTalk + (!isCharFistTalk ? 0 : 1)) % 2 == 1);
    }

    #endregion Story
}
