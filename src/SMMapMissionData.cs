/*
 * Asset holding mission data per map. The constructor pre-fills seven SMMissionData entries, each
 * starting with one level mission, and GetTotalStars sums their stars for a mode.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "SMMapMissionData", menuName = "GameData/MapMissionData", order = 2)]
public class SMMapMissionData : ScriptableObject
{
	public List<SMMissionData> ListMissionData = new List<SMMissionData>();

	public bool ShowUI = true;

	public SMMapMissionData()
	{
		this.ListMissionData.Add(new SMMissionData());
		this.ListMissionData.Add(new SMMissionData());
		this.ListMissionData.Add(new SMMissionData());
		this.ListMissionData.Add(new SMMissionData());
		this.ListMissionData.Add(new SMMissionData());
		this.ListMissionData.Add(new SMMissionData());
		this.ListMissionData.Add(new SMMissionData());
	}

	/// <summary>
	/// Fields present in the JSON overwrite this instance, so a list in the JSON replaces the
	/// pre-filled one.
	/// </summary>
	public void FromJson(string json)
	{
		JsonUtility.FromJsonOverwrite(json, this);
	}

	public int GetTotalStars(EnemyMode mode)
	{
		return this.ListMissionData.Sum((SMMissionData data) => data.GetTotalStars(mode));
	}
}
