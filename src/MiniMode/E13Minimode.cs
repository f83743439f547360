/*
 * Drives an Enemy13 variant that pursues either the player or the map's defend target. Start picks
 * the first target from the game mode. Each Update runs only while playing, alive, unhurt and
 * grounded. DoAction then compares the distance to the target with scaled ranges to fire a range
 * attack or to move.
 */
using System.Collections;
using UnityEngine;

namespace MiniMode
{
	public class E13Minimode : Enemy13
	{
		/// <summary>
		/// Start method of Enemy 13: choose the initial target by game mode
		/// </summary>
		protected override IEnumerator Start()
		{
			// MiniMode starts on the defend target, and any other mode starts on the hero.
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

		protected override void DoMove()
		{
			if (isDead || isTakingDamage || !isOnGround || isAttacking)
				return;

			FaceFollowTarget();
			_animation.AnimationName = "Run_01";

			isMoving = true;
			// The sign follows the skeleton flip: for example, NormalSpeed 2 over a 0.02 s frame
			// moves +0.04 units, or -0.04 when flipped.
			transform.localPosition += Vector3.right * Time.deltaTime * (!_animation.skeleton.flipX ? NormalSpeed : -NormalSpeed);
		}

		/// <summary>
		/// E13-Minimode Do Action
		/// </summary>
		private void DoAction()
		{
			if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead || isTakingDamage || !isOnGround)
				return;

			if (_targetType.Equals(SMTargetType.GRUMMY_BEAR))
			{
				// Ranges are scaled by 1.28, so a SightgRange of 5 reaches 6.4 units.
				IsTargetInSight = Vector2.Distance(transform.position, GameManager.Instance.MapData.DefendTarget.position) <= SightgRange * 1.28f;
				IsTargetInAttackSight = Vector2.Distance(transform.position, GameManager.Instance.MapData.DefendTarget.position) <= AttackSightgRange * 1.28f;
				// Out of attack range it walks toward the defend target, and in range but
				// mid-attack it does nothing.
				if (IsTargetInAttackSight)
				{
					if (!isAttacking)
						_enemy13RangeAttackRoutine = StartCoroutine(DoRangeAttack());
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
							_enemy13RangeAttackRoutine = StartCoroutine(DoRangeAttack());
					}
					else
						DoMove();
				}
				else
				{
					// Losing sight of the hero switches to the defend target, and nothing here
					// switches back.
					_targetType = SMTargetType.GRUMMY_BEAR;
				}
			}
		}
	}
}
