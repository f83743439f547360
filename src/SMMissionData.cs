/*
 * Level missions of one map, starting with one entry, with their stars summed per mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class SMMissionData
{
	public List<SMLevelMission> ListLevelMission = new List<SMLevelMission>();

	public bool ShowUI = true;

	public SMMissionData()
	{
		this.ListLevelMission.Add(new SMLevelMission());
	}

	public void CloneMisson(SMMissionData data)
	{
	}

	public int GetTotalStars(EnemyMode mode)
	{
		return this.ListLevelMission.Sum((SMLevelMission mission) => mission.GetStars(mode));
	}

	/// <summary>
	/// Each level is counted in its own CurrentEnemyMode rather than a shared mode.
	/// </summary>
	public int GetStarsCurrentEMode()
	{
		return this.ListLevelMission.Sum((SMLevelMission mission) => mission.GetStars(mission.CurrentEnemyMode));
	}
}
