/*
 * Holds owned weapons as SMWeapon entries matched by n_Id and stores the whole object as JSON in
 * PrefData. AddNewWeapon and UpdateWeapon save after each change. The InitWithId overloads only
 * append entries, without clearing or saving.
 */
using System;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

[Serializable]
public class OwnedWeaponData
{
	public List<SMWeapon> Weapons;

	public OwnedWeaponData()
	{
		this.Weapons = new List<SMWeapon>();
	}

	public void InitWithId(int id1, int level1, int id2, int level2)
	{
		SMWeapon item = new SMWeapon(id1, level1, 1);
		this.Weapons.Add(item);
		SMWeapon item2 = new SMWeapon(id2, level2, 1);
		this.Weapons.Add(item2);
	}

	public void InitWithId(int id1, int level1 = 0)
	{
		SMWeapon item = new SMWeapon(id1, level1, 1);
		this.Weapons.Add(item);
	}

	public void SaveData()
	{
		PrefData.OwnedWeaponData = JsonUtility.ToJson(this);
	}

	/// <summary>
	/// An Id that is already owned returns early, so no events fire for it; a new weapon starts at
	/// level 0.
	/// </summary>
	public void AddNewWeapon(int id, int skinID = 1)
	{
		if (this.GetWeapon(id) != null)
		{
			return;
		}
		EventDispatcher.Dispatch(EventKey.OnUpgradeWeapon, null);
		EventDispatcher.Dispatch(EventKey.OnUpdateAchievement, null);
		SMWeapon item = new SMWeapon(id, 0, skinID);
		this.Weapons.Add(item);
		this.SaveData();
	}

	/// <summary>
	/// The level only rises. With currentLevel 3, a call with level 2 leaves it at 3 but still
	/// records skinID as owned and saves.
	/// </summary>
	public void UpdateWeapon(int id, int level, int skinID = 1)
	{
		SMWeapon weapon = this.Weapons.Find((SMWeapon w) => w.n_Id == id);
		if (weapon == null)
		{
			Utilities.Log("Cannot find weapon " + id);
			return;
		}
		if (weapon.currentLevel < level)
		{
			weapon.currentLevel = level;
			EventDispatcher.Dispatch(EventKey.OnUpgradeWeapon, null);
			Tracking.LogWeapon(weapon.n_Id.ToString(), level);
		}
		weapon.SaveSkin(skinID);
		EventDispatcher.Dispatch(EventKey.OnUpdateAchievement, null);
		this.SaveData();
	}

	public SMWeapon GetWeapon(int id)
	{
		return this.Weapons.Find((SMWeapon x) => x.n_Id == id);
	}
}
