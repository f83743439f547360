/*
 * Owned weapon with a level, a selected skin and the owned skin ids. The constructor records the
 * initial skin as owned but does not select it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SMWeapon
{
	public int n_Id;

	public int currentLevel;

	public int currentSkin;

	public List<int> skins;

	public SMWeapon(int id, int level, int skinID = 1)
	{
		this.n_Id = id;
		this.currentLevel = level;
		this.SaveSkin(skinID);
	}

	public bool SaveCurrentSkin(int currentSkin)
	{
		if (!this.skins.Contains(currentSkin))
		{
			return false;
		}
		this.currentSkin = currentSkin;
		return true;
	}

	/// <summary>
	/// Creates the list on first use; returns false when the skin is already owned.
	/// </summary>
	public bool SaveSkin(int skinID)
	{
		if (this.skins == null)
		{
			this.skins = new List<int>();
		}
		if (!this.skins.Contains(skinID))
		{
			this.skins.Add(skinID);
			return true;
		}
		return false;
	}
}
