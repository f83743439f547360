/*
 * Drives an Enemy16 variant that attacks in melee and closes distance only by jumping. Start
 * chooses the first target from the game mode, and Update gates each frame on game state, health
 * and ground contact. DoAction compares the distance to the current target with scaled ranges to
 * pick an attack, a jump or a target switch.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;

namespace MiniMode
{
	public class E16Minimode : Enemy16
	{
		/// <summary>
		/// Spine animation played for the melee attack, chosen in the inspector.
		/// </summary>
		[SerializeField, SpineAnimation] private string _attackAnim;
	
		/// <summary>
		/// Start method of Enemy 16: choose the initial target by game mode
		/// </summary>
		protected override IEnumerator Start()
		{
			_targetType = GameManager.Instance.gameMode == GameMode.MiniMode ? SMTargetType.GRUMMY_BEAR : SMTargetType.HERO;
			yield return base.Start();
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

		protected override IEnumerator DoMeleeAttack()
		{
			isAttacking = true;
			_animation.SetAnimation(_attackAnim, 1f, false, true);
			// isAttacking stays set for 1.2 s in total (0.6 s attack, 0.6 s idle), which spaces
			// out attacks because DoAction only starts one while it is false.
			yield return new WaitForSeconds(0.6f);
			_animation.SetAnimation("Idle_01", 1f, true);
			yield return new WaitForSeconds(0.6f);
			isAttacking = false;
		}

		/// <summary>
		/// E16-Minimode Do Action
		/// </summary>
		private void DoAction()
		{
			if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead || isTakingDamage || !isOnGround)
				return;

			if (_targetType.Equals(SMTargetType.GRUMMY_BEAR))
			{
				// Distances are checked against ranges scaled by 1.28, so an AttackSightgRange of
				// 2 allows 2.56 units.
				IsTargetInSight = Vector2.Distance(transform.position, GameManager.Instance.MapData.DefendTarget.position) <= SightgRange * 1.28f;
				IsTargetInAttackSight = Vector2.Distance(transform.position, GameManager.Instance.MapData.DefendTarget.position) <= AttackSightgRange * 1.28f;
				if (IsTargetInAttackSight)
				{
					if (!isAttacking)
						StartCoroutine(DoMeleeAttack());
				}
			else if (!isAttacking)
				{
					// Out of attack range it only jumps when _canJump is set; otherwise it stays
					// where it is this frame.
					if(_canJump) DoJump();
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
							StartCoroutine(DoMeleeAttack());
					}
					else if (!isAttacking)
					{
						if(_canJump) DoJump();
					}
				}
				else
				{
					// Once the hero leaves sight, the enemy switches to the defend target.
					_targetType = SMTargetType.GRUMMY_BEAR;
				}
			}
		}
	}
}
