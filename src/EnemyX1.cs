/*
 * Drives an enemy that, while neither hidden nor idling, turns to face a target in sight and
 * moves. When the target is in attack range, it runs a jump attack that plays an effect, launches
 * a rolling ball and then hides. Show brings it back at a given position with an appear animation
 * followed by a 1.5 second idle. An animation event freezes its body at the peak of the jump.
 */
using System;
using System.Collections;
using Spine;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

public class EnemyX1 : Enemy
{
	[SerializeField] private ParticleSystem _effect;
	[SerializeField] private GameObject _ballPrefab;

	/// <summary>
	/// The ball is spawned on the first roll and reused on every later roll.
	/// </summary>
	private E1XBall _ball;

	private bool _isHiding;
	private bool _isIdle;

	protected override void Awake()
	{
		base.Awake();
		startPos = transform.position;
	}

	protected override IEnumerator Start()
	{
		RegisterTrackingEvents();
		yield return base.Start();
	}

	protected override void Update()
	{
		// Hiding or idling stops all behaviour, the base Update included.
		if (_isHiding || _isIdle) return;

		base.Update();

		if (IsTargetInSight)
		{
			_animation.skeleton.flipX = IsFacingLeft();

			if (IsTargetInAttackSight)
			{
				if (!isAttacking && !isTakingDamage) StartCoroutine(DoMeleeAttack());
			}
			else
			{
				DoMove();
			}
		}
		else
		{
			if (!isAttacking && !isTakingDamage) DoMove();
		}
	}

	protected override void TakeDamage(WeaponInfor weapon, bool HasDebuff, float dmgPercent = 1)
	{
		// While hidden, all damage is ignored.
		if (_isHiding) return;

		base.TakeDamage(weapon, HasDebuff, dmgPercent);
	}

	protected override IEnumerator DoMeleeAttack()
	{
		isAttacking = true;
		_animation.SetAnimation("Attack_01", 1f, false, false);
		var dur = _animation.getCurrentAnimDuration();
		// Keeps the horizontal speed and sets an upward speed of 8 to start the jump.
		_rigidbody.velocity = new Vector2(_rigidbody.velocity.x, 8f);
		yield return new WaitForSeconds(0.1f);
		_effect.gameObject.SetActive(true);
		_effect.Play();
		yield return new WaitForSeconds(0.2f);
		StartRoll();
		// Waits out the rest of the attack clip, since 0.3 seconds have already passed. A 1.0
		// second clip, for example, hides after 0.7 more seconds.
		yield return new WaitForSeconds(dur - 0.3f);
		Hide();
	}

	protected IEnumerator DoIdle()
	{
		_isIdle = true;
		_animation.SetAnimation("Idle_01", 1f, true, false);
		yield return new WaitForSeconds(1.5f);
		_isIdle = false;
	}

	private IEnumerator Appear(Vector3 pos)
	{
		transform.position = pos;
		_animation.SetAnimation("Attack_11", 1f, false, false);
		yield return new WaitForSeconds(0.7f);
		_hpBar.gameObject.SetActive(true);
		// Damage is accepted again only from here, after the 0.7 second appear animation.
		_isHiding = false;
		StartCoroutine(DoIdle());
	}

	public void Show(Vector3 pos)
	{
		gameObject.SetActive(true);
		ChangeFaceDirection();
		StartCoroutine(Appear(pos));
	}

	public void Hide()
	{
		_effect.gameObject.SetActive(false);
		_effect.Pause();
		_isHiding = true;
		gameObject.SetActive(false);
		_hpBar.Hide();
	}

	private void StartRoll()
	{
		if (!_ball)
		{
			var go = _ballPrefab.Spawn(new Vector3(_animation.transform.position.x,
				_animation.transform.position.y + 2.52f, 0));
			var ball = go.GetComponent<E1XBall>();
			ball.Boss = this;
			ball.FreezePosition();
			// The ball rolls toward the side the skeleton faces, so it is the opposite of flipX.
			ball.StartRolling(!_animation.skeleton.flipX);
			_ball = ball;
		}
		else
		{
			_ball.transform.position = new Vector3(_animation.transform.position.x,
				_animation.transform.position.y + 2.52f, 0);
			_ball.Boss = this;
			_ball.FreezePosition();
			_ball.StartRolling(!_animation.skeleton.flipX);
		}
	}

	/// <summary>
	/// Called from the Jump_Max animation event. It freezes the body in place at the top of the
	/// jump.
	/// </summary>
	private void JumpMax()
	{
		_rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
	}

	private void RegisterTrackingEvents()
	{
		_animation.state.Event += HandleAnimationEvent;
	}

	void HandleAnimationEvent(Spine.TrackEntry entry, Spine.Event e)
	{
		switch (e.Data.Name)
		{
			case "Jump_Max":

				JumpMax();
				break;
		}
	}

	/// <summary>
	/// Only the quantity range of the first DropInfo entry is used.
	/// </summary>
	protected override void DropMaterials()
	{
		DropItemSystem.Instance.DropEventXMaterial(transform.position, "m44-1",
			UnityEngine.Random.Range(DropInfo[0].QuantityMin, DropInfo[0].Quantity));
	}
}
