/*
 * Drives an Enemy32 variant that fires range attacks at the hero or the map's defend target and
 * otherwise walks with the inherited DoMove. Update gates each frame on game state, health and
 * ground contact before DoAction chooses.
 */
using UnityEngine;

namespace MiniMode
{
	public class E32Minimode : Enemy32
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

		private void DoAction()
		{
			if (GameManager.Instance.gameState != GameState.Playing || !_animation || isDead || isTakingDamage || !isOnGround)
				return;

			if (_targetType.Equals(SMTargetType.GRUMMY_BEAR))
			{
				// Ranges are scaled by 1.28, so a SightgRange of 4 covers 5.12 units.
				IsTargetInSight = Vector2.Distance(transform.position, GameManager.Instance.MapData.DefendTarget.position) <= SightgRange * 1.28f;
				IsTargetInAttackSight = Vector2.Distance(transform.position, GameManager.Instance.MapData.DefendTarget.position) <= AttackSightgRange * 1.28f;
				// Even in range, while _wasAttacked is true it moves instead of attacking.
				if (IsTargetInAttackSight && _wasAttacked == false)
				{
					if (!isAttacking)
						StartCoroutine(DoRangeAttack());
				}
				else
					DoMove();
			}
			else
			{
				IsTargetInSight = Vector2.Distance(transform.position, PlayerController.Instance.transform.position) <= SightgRange * 1.28f;
				IsTargetInAttackSight = Vector2.Distance(transform.position, PlayerController.Instance.transform.position) <= AttackSightgRange * 1.28f;
				if (IsTargetInSight)
				{
					if (IsTargetInAttackSight && _wasAttacked == false)
					{
						if (!isAttacking)
							StartCoroutine(DoRangeAttack());
					}
					else
						DoMove();
				}
				else
				{
					// Out of sight of the hero, it switches to the defend target.
					_targetType = SMTargetType.GRUMMY_BEAR;
				}
			}
		}
	}
}
