/*
 * Runs an Enemy9 variant whose Start calls Reset itself, hides the health bar and picks the first
 * target by game mode. Update then gates on game state and ground contact. DoAction attacks in
 * range, chases the player with Run_01 at FastSpeed, or makes for the defend target once the
 * player is out of sight.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;

namespace MiniMode
{
    public class E9Minimode : Enemy9
    {
        [SerializeField, SpineAnimation] private string _attackAnim;

        /// <summary>
        /// Replaces base Start without calling it, so Reset and the health-bar setup happen here
        /// instead.
        /// </summary>
        protected override IEnumerator Start()
        {
            Reset();
            _hpBar.setCurrentHP(_currentHp, _maxHP);
            // The bar is filled to the current HP but kept hidden.
            _hpBar.gameObject.SetActive(false);
            // MiniMode enemies begin by going for the defend target; in any other mode they go
            // straight for the player.
            _targetType = GameManager.Instance.gameMode == GameMode.MiniMode
                ? SMTargetType.GRUMMY_BEAR
                : SMTargetType.CHARACTER;
            // Waits one frame before the coroutine ends.
            yield return null;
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
            // Because isAttacking blocks movement, DoMove does nothing through the whole 1.2 s
            // attack cycle.
            if (isDead || isTakingDamage || !isOnGround || isAttacking)
            {
                return;
            }

            FaceFollowTarget();
            _animation.AnimationName = "Run_01";
            isMoving = true;
            // The enemy moves left when flipX is set; for example, FastSpeed 2 over a 0.05 s frame
            // moves 0.1 units.
            transform.localPosition += Vector3.right * Time.deltaTime *
                                       (_animation.skeleton.flipX ? -FastSpeed : FastSpeed);
        }

        protected override IEnumerator DoMeleeAttack()
        {
            // The attack clip plays once, then Idle_01 loops, and isAttacking clears only after
            // both 0.6 s waits.
            isAttacking = true;
            _animation.SetAnimation(_attackAnim, 1f, false, true);
            yield return new WaitForSeconds(0.6f);
            _animation.SetAnimation("Idle_01", 1f, true);
            yield return new WaitForSeconds(0.6f);
            isAttacking = false;
        }

        private void DoAction()
        {
            if (GameManager.Instance.gameState != GameState.Playing || _animation == null || isDead || isTakingDamage || !isOnGround)
            {
                return;
            }

            if (_targetType.Equals(SMTargetType.GRUMMY_BEAR))
            {
                // Sight ranges are multiplied by 1.28 before the distance test.
                IsTargetInSight = Vector2.Distance(transform.position,
                    GameManager.Instance.MapData.DefendTarget.position) <= SightgRange * 1.28f;
                IsTargetInAttackSight = Vector2.Distance(transform.position,
                    GameManager.Instance.MapData.DefendTarget.position) <= AttackSightgRange * 1.28f;
                if (IsTargetInAttackSight)
                {
                    if (!isAttacking)
                    {
                        StartCoroutine(DoMeleeAttack());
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
                            StartCoroutine(DoMeleeAttack());
                        }
                    }
                    else
                    {
                        // When the player is in sight but beyond attack range, the enemy chases.
                        DoMove();
                    }
                }
                else
                {
                    // Losing the player switches the enemy to the defend target, which is checked
                    // from the next frame.
                    _targetType = SMTargetType.GRUMMY_BEAR;
                }
            }
        }
    }
}
