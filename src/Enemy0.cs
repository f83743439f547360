/*
 * Sets up an enemy that runs the shared Awake and Start setup, records its spawn position and does
 * nothing each frame. On death it hands out materials and coins, then fades out before being
 * recycled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sydelio.Common;
using UniRx;
using UnityEngine;

public class Enemy0 : Enemy
{
	public SpriteRenderer SpriteRen;
	protected override void Awake()
	{
		base.Awake();
		startPos = transform.position;
	}

	protected override IEnumerator Start()
	{
		yield return base.Start();
	}

	/// <summary>
	/// The base Update is not called.
	/// </summary>
	protected override void Update()
	{
	}

	protected override void GoDie(bool immediately = false, bool dropMaterial = true, bool dropCoin = true, WeaponInfor weaponInfo = null)
	{
		StopAllCoroutines();
		isDead = true;
		Debug.Log("--------Enemy Die");
		EventDispatcher.Dispatch(EventKey.OnEnemyDie, this);
		_hpBar.Hide();
		// An immediate death skips every drop and the fade.
		if (immediately)
		{
			gameObject.Recycle();
			return;
		}

		if (dropMaterial)
		{
			DropItemSystem.Instance.DropMaterials(transform.position, DropInfo);
		}

		if (dropCoin)
		{
			// The coin bonus is the sum of all BonusCoinPassive values, which are cleared next so
			// they are not counted again.
			DropItemSystem.Instance.SpawnCoin(this, BonusCoinPassive.Values.Sum(), UseNewCoinValue, NewCoinValue);
		}
		BonusCoinPassive.Clear();

		SpriteRen.DOFade(0f, 0.3f).OnComplete(() =>
		{
			gameObject.SetActive(false);
			gameObject.Recycle();
		});
	}

	protected override void OnTriggerEnter2D(Collider2D coll)
	{
		base.OnTriggerEnter2D(coll);
	}
}
