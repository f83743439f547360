/*
 * Mission with per-mode target and progress counts kept in two arrays indexed by the EnemyMode
 * value. Each constructor fills both arrays with three zeros. The description text, quantity text
 * and star sprite all use IsCompletedMission, so changing that rule changes all of them.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class SMMission
{
	public int Id;

	public int Zone;

	public int Level;

	public string Name;

	public string Description;

	public SMMissionType Type;

	public int CompletedCount;

	/// <summary>
	/// Indexed by (int)EnemyMode; a mode value of 3 or more needs more than the three slots the
	/// constructors create.
	/// </summary>
	[SerializeField]
	private int[] TargetAmounts;

	[SerializeField]
	private int[] CurrentAmounts;

	public string TargetId;

	public int SelectedTarget;

	public SMMission()
	{
		this.Id = 0;
		this.Level = 0;
		this.Zone = 1;
		this.Type = SMMissionType.Discovery;
		this.ResetTargets();
		this.ResetCurrents();
		this.TargetId = "E1";
		this.SelectedTarget = 0;
		this.CompletedCount = 0;
	}

	public SMMission(int level)
	{
		this.Id = 0;
		this.Zone = 1;
		this.Level = level;
		this.Name = "Name";
		this.Description = "Description";
		this.Type = SMMissionType.Discovery;
		this.ResetTargets();
		this.ResetCurrents();
		this.TargetId = "E1";
		this.SelectedTarget = 0;
	}

	public SMMission(int level, int id)
	{
		this.Id = 0;
		this.Zone = 1;
		this.Level = level;
		this.Name = "Name";
		this.Description = "Description";
		this.Type = SMMissionType.Discovery;
		this.ResetTargets();
		this.ResetCurrents();
		this.TargetId = "E1";
		this.SelectedTarget = 0;
	}

	/// <summary>
	/// Allocates three zeros when the array is null or empty; otherwise it zeros the existing array
	/// and keeps its length.
	/// </summary>
	private void ResetTargets()
	{
		if (this.TargetAmounts == null || this.TargetAmounts.Length == 0)
		{
			this.TargetAmounts = Enumerable.Repeat<int>(0, 3).ToArray<int>();
		}
		else
		{
			for (int i = 0; i < this.TargetAmounts.Length; i++)
			{
				this.TargetAmounts[i] = 0;
			}
		}
	}

	private void ResetCurrents()
	{
		if (this.CurrentAmounts == null || this.CurrentAmounts.Length == 0)
		{
			this.CurrentAmounts = Enumerable.Repeat<int>(0, 3).ToArray<int>();
		}
		else
		{
			for (int i = 0; i < this.CurrentAmounts.Length; i++)
			{
				this.CurrentAmounts[i] = 0;
			}
		}
	}

	public int GetTargetAmount(EnemyMode mode)
	{
		return this.TargetAmounts[(int)mode];
	}

	public void SetTargetAmount(EnemyMode mode, int amount)
	{
		this.TargetAmounts[(int)mode] = amount;
	}

	public int GetCurrentAmount(EnemyMode mode)
	{
		return this.CurrentAmounts[(int)mode];
	}

	public void SetCurrentAmount(EnemyMode mode, int amount)
	{
		this.CurrentAmounts[(int)mode] = amount;
	}

	/// <summary>
	/// Copies Zone, Level and a separate copy of CurrentAmounts, leaving Type and targets as they
	/// are. A null or empty source array leaves the current progress untouched.
	/// </summary>
	public void CloneTheSameTypeData(SMMission mission)
	{
		this.Zone = mission.Zone;
		this.Level = mission.Level;
		if (mission.CurrentAmounts != null && mission.CurrentAmounts.Length > 0)
		{
			int num = mission.CurrentAmounts.Length;
			this.CurrentAmounts = new int[num];
			Array.Copy(mission.CurrentAmounts, this.CurrentAmounts, num);
		}
	}

	public void Reset()
	{
		this.ResetCurrents();
	}

	/// <summary>
	/// A Discovery mission completes at one, whatever its target; other types need current plus
	/// tempAddCount to reach the target. For example, target 5, current 3 and tempAddCount 2 gives
	/// true, and a target of 0 is complete from the start.
	/// </summary>
	public bool IsCompletedMission(EnemyMode mode, int tempAddCount = 0)
	{
		if (this.Type == SMMissionType.Discovery)
		{
			return this.CurrentAmounts[(int)mode] + tempAddCount >= 1;
		}
		return this.CurrentAmounts[(int)mode] + tempAddCount >= this.TargetAmounts[(int)mode];
	}

	/// <summary>
	/// Picks one label for Kill, one for Discovery and a third for every other type. The label is
	/// orange when complete and white otherwise.
	/// </summary>
	public string GetDescription(EnemyMode mode)
	{
		string text = (this.Type == SMMissionType.Kill) ? "消灭" : ((this.Type == SMMissionType.Discovery) ? "发现" : "收集");
		if (this.IsCompletedMission(mode, 0))
		{
			return "<color=\"orange\">" + text + "</color>";
		}
		return "<color=\"white\">" + text + "</color>";
	}

	/// <summary>
	/// With progress set, the text reads current/target, for example 3/5; otherwise it shows only
	/// the target.
	/// </summary>
	public string GetQuantity(EnemyMode mode, bool progress = true)
	{
		string text = this.TargetAmounts[(int)mode].ToString();
		if (progress)
		{
			text = this.CurrentAmounts[(int)mode].ToString() + "/" + text;
		}
		if (this.IsCompletedMission(mode, 0))
		{
			return "<color=\"orange\">" + text + "</color>";
		}
		return "<color=\"white\">" + text + "</color>";
	}

	/// <summary>
	/// Kill missions look up TargetId as an enemy icon; all other types look it up as a drop-item
	/// icon.
	/// </summary>
	public Sprite GetTargetIcon()
	{
		if (this.Type == SMMissionType.Kill)
		{
			return Global.Instance.SpriteCache.GetEnemyIcon(this.TargetId);
		}
		return Global.Instance.SpriteCache.GetDropItemIcon(this.TargetId);
	}

	public Sprite GetStar(EnemyMode mode)
	{
		if (this.IsCompletedMission(mode, 0))
		{
			return Global.Instance.SpriteCache.GetCommonSprite("star_active");
		}
		return Global.Instance.SpriteCache.GetCommonSprite("star_inactive");
	}
}
