/*
 * Asset with the map list and a list of ids. UpdateEnemies rebuilds each level's MapEnemies from
 * map assets found by map and level position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "SMMapSelectionData", menuName = "GameData/MapSelectionData", order = 2)]
public class SMMapSelectionData : ScriptableObject
{
	public List<SMMapData> ListMap = new List<SMMapData>();

	public List<string> MageStatueID = new List<string>();

	public void FromJson(string json)
	{
		JsonUtility.FromJsonOverwrite(json, this);
	}

	/// <summary>
	/// For example, map 2 level 3 loads "Data/MapData/level2-3". The list is cleared first. Each
	/// area's enemies, and any boss other than E0 or None, then add "e" plus the digits of their
	/// id, skipping duplicates.
	/// </summary>
	public void UpdateEnemies()
	{
		foreach (SMMapData smmapData in this.ListMap)
		{
			foreach (LevelInfo levelInfo in smmapData.LevelInfomation)
			{
				string name = string.Concat(new object[]
				{
					"level",
					this.ListMap.IndexOf(smmapData) + 1,
					"-",
					smmapData.LevelInfomation.IndexOf(levelInfo) + 1
				});
				string path = "Data/MapData/" + name;
				MapInformation mapInformation = Resources.Load<MapInformation>(path);
				levelInfo.MapEnemies.Clear();
				using (List<AreaInfo>.Enumerator enumerator3 = mapInformation.Sections.GetEnumerator())
				{
					while (enumerator3.MoveNext())
					{
						AreaInfo areaInfo = enumerator3.Current;
						foreach (EnemyMapInfo enemyMapInfo in areaInfo.Enemies)
						{
							string item = "e" + this.GetNum(enemyMapInfo.Id.ToString());
							if (!levelInfo.MapEnemies.Contains(item))
							{
								levelInfo.MapEnemies.Add(item);
							}
						}
						if (areaInfo.Boss.Id != EnemyTypeID.E0 && areaInfo.Boss.Id != EnemyTypeID.None && !levelInfo.MapEnemies.Contains("e" + this.GetNum(areaInfo.Boss.Id.ToString())))
						{
							levelInfo.MapEnemies.Add("e" + this.GetNum(areaInfo.Boss.Id.ToString()));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Keeps only digit characters and reads them as a decimal number. "E12" skips E and gives 12,
	/// and a string with no digits gives 0.
	/// </summary>
	private int GetNum(string s)
	{
		int num = 0;
		foreach (char c in s)
		{
			int num2 = (int)(c - '0');
			if (num2 <= 9 && num2 >= 0)
			{
				num = num * 10 + num2;
			}
		}
		return num;
	}
}
