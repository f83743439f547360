/*
 * Adapts Enemy4 to the same target-choosing loop as the other variants, with an attack animation
 * chosen per prefab and a longer melee cycle. Update checks ground, wall and air ahead before
 * DoAction runs, and each attack locks the enemy for about 2.83 s.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;

namespace MiniMode
{
    public class E4Minimode : Enemy4
    {
        /// <summary>
        /// Name of the attack clip, chosen in the inspector from the Spine skeleton's animations.
        /// </summary>
        [SerializeField, SpineAnimation] private string _attackAnim;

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
                // Also samples whether the path ahead is open air, which the other variants here
                // do not do.
                isFaceAir = CheckFaceAir();
            }
            
            if (_glitching)
            {
                StartCoroutine(DoGlitching());
            }

            DoAction();
        }

        protected void DoAction()
        {
            if (GameManager.Instance.gameState != GameState.Playing || _animation == null || isDead || isTakingDamage || !isOnGround)
            {
                return;
            }
            
            if (_targetType.Equals(SMTargetType.GRUMMY_BEAR))
            {
                IsTargetInSight = Vector2.Distance(transform.position, GameManager.Instance.MapData.DefendTarget.position) <= SightgRange * 1.28f;
                IsTargetInAttackSight = Vector2.Distance(transform.position, GameManager.Instance.MapData.DefendTarget.position) <= AttackSightgRange * 1.28f;
                if (IsTargetInAttackSight)
                {
                    if (!isAttacking)
                    {
                        StartCoroutine(DoMeleeAttack());
                    }
                }
                else
                {
                    // Unlike the sibling variants, this passes false to MoveToGrumpy.
                    MoveToGrumpy(false);
                }
            }
            else
            {
                IsTargetInSight = Vector2.Distance(transform.position, PlayerController.Instance.transform.position) <= SightgRange * 1.28f;
                IsTargetInAttackSight = Vector2.Distance(transform.position, PlayerController.Instance.transform.position) <= AttackSightgRange * 1.28f;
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
                        // DoMove is not overridden here, so chasing uses Enemy4's own movement.
                        DoMove();
                    }
                }
                else
                {
                    // Out of sight, the enemy switches to the defend target and does not return to
                    // the player within this class.
                    _targetType = SMTargetType.GRUMMY_BEAR;
                }
            }
        }
        
        protected override IEnumerator DoMeleeAttack()
        {
            // Turns toward the target before swinging, so the attack aims at where the target is
            // now.
            FaceFollowTarget();
            isAttacking = true;
            _animation.SetAnimation(_attackAnim, 1f, false, true);
            // The attack clip gets 1.33 s, then Run_01 plays for 1.5 s while isAttacking stays
            // set, so DoAction starts no new attack for 2.83 s in total.
            yield return new WaitForSeconds(1.33f);
            _animation.SetAnimation("Run_01", 1f, true);
            yield return new WaitForSeconds(1.5f);
            isAttacking = false;
        }
    }
}
