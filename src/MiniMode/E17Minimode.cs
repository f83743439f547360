/*
 * Drives an Enemy17 variant with a melee attack against either the hero or the map's defend
 * target, and it has no Start override of its own. Update gates each frame on game state, health
 * and ground contact before DoAction picks an attack, a move or a switch to the defend target.
 */
using System.Collections;
using UnityEngine;

namespace MiniMode
{
	public class E17Minimode : Enemy17
	{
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

		protected override IEnumerator DoMeleeAttack()
		{
			// Turns toward the target before the attack, then holds isAttacking for 1.2 s so
			// DoAction cannot start another one meanwhile.
			FaceFollowTarget();
			isAttacking = true;
			_animation.SetAnimation(Attack02, 1f, false, true);
			yield return new WaitForSeconds(0.6f);
			_animation.SetAnimation("Idle_01", 1f, true);
			yield return new WaitForSeconds(0.6f);
			isAttacking = false;
		}

		/// <summary>
		/// E17-Minimode Do Action
		/// </summary>
		private void DoAction()
		{
			if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead || isTakingDamage || !isOnGround)
				return;

			if (_targetType.Equals(SMTargetType.GRUMMY_BEAR))
			{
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
					// Within sight but outside attack range, it walks with the inherited DoMove.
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
					// Losing the hero makes the defend target the target from then on.
					_targetType = SMTargetType.GRUMMY_BEAR;
				}
			}
		}
	}
}
