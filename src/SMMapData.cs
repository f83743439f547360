/*
 * Serializable map entry with a star requirement, unlock state and its levels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SMMapData
{
	public int Map;

	public string Name;

	public int RequiredStar;

	public bool Unlocked;

	public bool IsComingSoon;

	public List<LevelInfo> LevelInfomation;

	/// <summary>
	/// Copies only unlock flags over data's level count, so this list needs at least as many
	/// levels.
	/// </summary>
	public void CloneWithoutBg(SMMapData data)
	{
		this.Unlocked = data.Unlocked;
		for (int i = 0; i < data.LevelInfomation.Count; i++)
		{
			this.LevelInfomation[i].Unlocked = data.LevelInfomation[i].Unlocked;
		}
	}

	/// <summary>
	/// Returns 8 whatever the levels hold.
	/// </summary>
	public int GetTotalStar()
	{
		return 8;
	}
}
