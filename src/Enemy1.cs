/*
 * Sets up an enemy that records its spawn position on Awake and, each frame, runs the shared
 * Update followed by the shared movement.
 */
using System.Collections;
using UniRx;
using UnityEngine;

public class Enemy1 : Enemy
{
	protected override void Awake()
	{
		base.Awake();
		startPos = transform.position;
	}

	protected override IEnumerator Start()
	{
		yield return base.Start();
	}

	protected override void Update()
	{
		base.Update();
		DoMove();
	}

	protected override void DoMove()
	{
		base.DoMove();
	}

	
	protected override void OnTriggerEnter2D(Collider2D coll)
	{
		base.OnTriggerEnter2D(coll);
	}
}
