using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class E7_Madpine : E7Halo
{
	/// <summary>
	/// Start method of Enemy 7 boss: initialize health and clear drops
	/// </summary>
	protected override IEnumerator Start()
	{
		_maxHP = 10f;
		_currentHp = 10f;
		yield return base.Start();
		//Clear all drop item
		if (DropInfo.Count > 0)
			DropInfo.Clear();
	}
	protected override void OnDie(WeaponInfor weapon)
	{
		GoDie(false, true, false, weapon);

		//Drop Item
		DropItemSystem.Instance.SpawnCandy(this, false, 1);
	}
	protected override void Update()
	{
		base.Update();

		if (transform.position.y < -50)
		{
			GoDie(false, false, false, null);

			//Drop Item
			DropItemSystem.Instance.SpawnCandy(this, false, 1);
		}
	}
}
