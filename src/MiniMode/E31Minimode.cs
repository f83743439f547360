/*
 * Drives an Enemy31 variant that melee-attacks the hero or the map's defend target. The base
 * class's OnEnable and Start are replaced by empty bodies, so none of their setup runs and
 * _targetType keeps whatever value it holds. Update gates each frame on game state, health and
 * ground contact, then DoAction picks an attack, a move or a switch to the defend target.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;

namespace MiniMode
{
	public class E31Minimode : Enemy31
	{
		/// <summary>
		/// Spine attack animation chosen in the inspector and played by DoMeleeAttack.
		/// </summary>
		[SerializeField, SpineAnimation] private string _attackAnim;
		protected override void OnEnable() { }
		protected override IEnumerator Start()
		{
			yield break;
		}
	
		protected override void Update()
		{
			if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead || isTakingDamage)
				return;

			//Check on ground
			isOnGround = CheckOnGround();
			if (!isOnGround)
				return;

			//Check face wall
			if (!disableCheckFace)
				isFaceGround = CheckFaceWall();

			//Check glitch
			if (_glitching)
				StartCoroutine(DoGlitching());

			//Do action
			DoAction();
		}

		protected override void DoMove()
		{
			if (isDead || isTakingDamage || !isOnGround || isAttacking)
				return;

			FaceFollowTarget();
			_animation.AnimationName = "Run_01";

			isMoving = true;
			// Moves +x when the skeleton is unflipped and -x when flipped, so NormalSpeed 3 over a
			// 0.02 s frame gives 0.06 units.
			transform.localPosition += Vector3.right * Time.deltaTime * (!_animation.skeleton.flipX ? NormalSpeed : -NormalSpeed);
		}

		protected override IEnumerator DoMeleeAttack()
		{
			FaceFollowTarget();
			isAttacking = true;
			_animation.SetAnimation(_attackAnim, 1f, false, true);
			// Attack and idle phases of 0.6 s each keep isAttacking set for 1.2 s, which blocks
			// new attacks from DoAction.
			yield return new WaitForSeconds(0.6f);
			_animation.SetAnimation("Idle_01", 1f, true);
			yield return new WaitForSeconds(0.6f);
			isAttacking = false;
		}

		/// <summary>
		/// E31 Do Action
		/// </summary>
		private void DoAction()
		{
			if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead || isTakingDamage || !isOnGround)
				return;

			if (_targetType.Equals(SMTargetType.GRUMMY_BEAR))
			{
				// Ranges are scaled by 1.28 before the comparison.
				IsTargetInSight = Vector2.Distance(transform.position, GameManager.Instance.MapData.DefendTarget.position) <= SightgRange * 1.28f;
				IsTargetInAttackSight = Vector2.Distance(transform.position, GameManager.Instance.MapData.DefendTarget.position) <= AttackSightgRange * 1.28f;
				if (IsTargetInAttackSight)
				{
					if (!isAttacking)
						StartCoroutine(DoMeleeAttack());
				}
				else
					MoveToGrumpy(false);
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
							StartCoroutine(DoMeleeAttack());
					}
					else
						DoMove();
				}
				else
				{
					_targetType = SMTargetType.GRUMMY_BEAR;
				}
			}
		}
	}
}
