/*
 * Runs a shielded melee enemy built on Enemy35. Update gates on game state and ground contact,
 * then DoAction attacks, chases or heads for the defend target, and it stores the melee coroutines
 * so TakeDamage can cancel them. While the target is in sight, the enemy moves with its shield
 * animation at FastSpeed and incoming damage is divided by _damageDecreaseTime. Its hitbox
 * _damageBox is switched on by a Spine animation event and off again 0.4 s later.
 */
using System.Collections;
using MiniMode;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace MiniMode
{
    public class E35Minimode : Enemy35
    {
        [SerializeField] private BoxCollider2D _damageBox;
        /// <summary>
        /// Handles of the running damage and melee coroutines, kept so a new hit can stop them
        /// before starting its own.
        /// </summary>
        private Coroutine _damageRoutine;
        private Coroutine _meleeRoutine;

        protected override IEnumerator Start()
        {
            // Subscribes to Spine animation events so the attack animation's Box_Shot_Action event
            // can enable the damage box.
            _animation.state.Event += HandleAnimationEvent;
            yield return base.Start();
        }

        protected override void Update()
        {
            if (GameManager.Instance.gameState != GameState.Playing || _animation == null || isDead || isTakingDamage)
            {
                return;
            }

            isOnGround = CheckOnGround();
            if (!isOnGround) return;

            if (!disableCheckFace)
            {
                isFaceGround = CheckFaceWall();
            }

            if (_glitching)
            {
                StartCoroutine(DoGlitching());
            }

            DoAction();
        }

        protected override void DoMove()
        {
            if (GameManager.Instance.gameState != GameState.Playing || _animation == null || isDead || isTakingDamage || !isOnGround)
            {
                return;
            }

            FaceFollowTarget();
            _animation.SetAnimation(IsTargetInSight ? _animMoveShield : "Run_01", 1f, true, false);
            // Out of sight it walks at NormalSpeed with Run_01; in sight it uses FastSpeed, and
            // the speed is made negative when flipX faces left.
            var runSpeed = !IsTargetInSight ? NormalSpeed : FastSpeed;
            CurrentSpeed = _animation.skeleton.flipX ? -runSpeed : runSpeed;
            isMoving = true;
            transform.localPosition += Vector3.right * Time.deltaTime * CurrentSpeed;
        }

        protected override void TakeDamage(WeaponInfor weapon, bool hasDebuff, float dmgPercent = 1f)
        {
            var gameMode = GameManager.Instance.gameMode;
            // Being hit while heading for the defend target in MiniMode turns the enemy on the
            // player instead.
            if (gameMode.Equals(GameMode.MiniMode) && _targetType.Equals(SMTargetType.GRUMMY_BEAR))
            {
                _targetType = SMTargetType.CHARACTER;
            }

            var dmg = StatsCharacterManager.Instance.GetDmgWeapon(weapon, true);
            var allDmgAndCrit = StatsCharacterManager.Instance.GetArrayDmgAndCritWeapon(weapon);
            var allDmg = allDmgAndCrit.Item1;
            var typeDmg = allDmgAndCrit.Item2;
            // The shield cuts both the total and each displayed hit, so 100 damage with a
            // _damageDecreaseTime of 2 becomes 50.
            if (IsTargetInSight)
            {
                for (var i = 0; i < allDmg.Length; i++)
                {
                    allDmg[i] /= _damageDecreaseTime;
                }

                dmg /= _damageDecreaseTime;
            }

            // Clears isAttacking and stops both coroutines so the hit interrupts any swing, and
            // DoAction can start a fresh attack once the damage state ends.
            isAttacking = false;
            isTakingDamage = true;
            if (_damageRoutine != null) StopCoroutine(_damageRoutine);
            if (_meleeRoutine != null) StopCoroutine(_meleeRoutine);
            // Counts a one-hit kill only when HP is within 0.1 of full and this single hit is at
            // least the remaining HP.
            if (Mathf.Abs(_currentHp - _maxHP) < 0.1f && _currentHp <= dmg)
            {
                GameStats.instance.Add1Hit();
            }

            _currentHp -= dmg;
            UpdateHeathBarState();
            _hpBar.setCurrentHP(_currentHp, _maxHP);
            // Damage text is drawn larger for MINIBOSS, at a scale of 2.4 instead of 2.
            TextDamageController.instance.ShowDamage(allDmg, typeDmg, transform,
                Type == EnemyType.MINIBOSS ? new Vector3(2.4f, 2.4f, 1) : new Vector3(2f, 2f, 1));
            _damageRoutine = StartCoroutine(GettingDamage());
            if (_meleeRoutine != null) StopCoroutine(_meleeRoutine);
            // Lethal hits clamp HP to zero and use the stronger camera shake before GoDie; other
            // hits use shake level 0.
            if (_currentHp <= 0)
            {
                GameManager.Instance.ShakeCamera(1);
                _currentHp = 0;
                GoDie(false, true, true, weapon);
            }
            else GameManager.Instance.ShakeCamera(0);
        }


        private void DoAction()
        {
            if (GameManager.Instance.gameState != GameState.Playing || _animation == null || isDead || isTakingDamage || !isOnGround)
            {
                return;
            }

            if (_targetType.Equals(SMTargetType.GRUMMY_BEAR))
            {
                IsTargetInSight = Vector2.Distance(transform.position,
                    GameManager.Instance.MapData.DefendTarget.position) <= SightgRange * 1.28f;
                IsTargetInAttackSight = Vector2.Distance(transform.position,
                    GameManager.Instance.MapData.DefendTarget.position) <= AttackSightgRange * 1.28f;
                if (IsTargetInAttackSight)
                {
                    if (!isAttacking)
                    {
                        // The handle is stored so TakeDamage can cut the attack short.
                        _meleeRoutine = StartCoroutine(DoMeleeAttack());
                    }
                }
                else
                {
                    MoveToGrumpy(true);
                }
            }
            else
            {
                IsTargetInSight =
                    Vector2.Distance(transform.position, PlayerController.Instance.transform.position) <=
                    SightgRange * 1.28f;
                IsTargetInAttackSight = Vector2.Distance(transform.position,
                                            PlayerController.Instance.transform.position) <= AttackSightgRange * 1.28f;
                if (IsTargetInSight)
                {
                    if (IsTargetInAttackSight)
                    {
                        if (!isAttacking)
                        {
                            _meleeRoutine = StartCoroutine(DoMeleeAttack());
                        }
                    }
                    else
                    {
                        DoMove();
                    }
                }
                else
                {
                    _targetType = SMTargetType.GRUMMY_BEAR;
                }
            }
        }
        
        private void HandleAnimationEvent(TrackEntry entry, Spine.Event e)
        {
            // Events are matched by name, and any other Spine event is ignored.
            if (e.Data.Name.Equals("Box_Shot_Action"))
            {
                HanldeBoxAction();
            }
        }

        private void HanldeBoxAction()
        {
            // The box is mirrored on x to match facing, so a left-facing enemy hits to its left.
            _damageBox.transform.localScale = new Vector3(_animation.skeleton.flipX ? -1 : 1, 1, 1);
            _damageBox.enabled = true;
            // HideBoxAction disables the box after 0.4 s, which limits the damage window of each
            // swing.
            Invoke(nameof(HideBoxAction), 0.4f);
        }

        private void HideBoxAction()
        {
            _damageBox.enabled = false;
        }
    }
}
