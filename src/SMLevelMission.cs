/*
 * Per-level group of missions, one star per mission completed in a mode; a new instance starts
 * with one default mission.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class SMLevelMission
{
	public int level;

	public int zone;

	public List<SMMission> ListMission = new List<SMMission>
	{
		new SMMission()
	};

	public EnemyMode CurrentEnemyMode;

	/// <summary>
	/// Checks Hell and then Hard for three stars, and otherwise falls back to Ease. For example,
	/// Hell 2 and Hard 3 gives Hard.
	/// </summary>
	public EnemyMode GetModeMaxAchievement()
	{
		int stars = this.GetStars(EnemyMode.Ease);
		int stars2 = this.GetStars(EnemyMode.Hard);
		int stars3 = this.GetStars(EnemyMode.Hell);
		if (stars3 == 3)
		{
			return EnemyMode.Hell;
		}
		if (stars2 == 3)
		{
			return EnemyMode.Hard;
		}
		return EnemyMode.Ease;
	}

	public int GetStars(EnemyMode mode)
	{
		return this.ListMission.Count((SMMission mission) => mission.IsCompletedMission(mode, 0));
	}

	public int GetStarsCurrentEMode()
	{
		return this.ListMission.Count((SMMission mission) => mission.IsCompletedMission(this.CurrentEnemyMode, 0));
	}

	/// <summary>
	/// Requires at least three missions and compares only the first three, by current against
	/// target, without the Discovery rule.
	/// </summary>
	public bool IsCompletedMode(EnemyMode mode)
	{
		return this.ListMission.Count >= 3 && this.ListMission[0].GetCurrentAmount(mode) >= this.ListMission[0].GetTargetAmount(mode) && this.ListMission[1].GetCurrentAmount(mode) >= this.ListMission[1].GetTargetAmount(mode) && this.ListMission[2].GetCurrentAmount(mode) >= this.ListMission[2].GetTargetAmount(mode);
	}
}
