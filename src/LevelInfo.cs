/*
 * Serializable level entry with map and level numbers, unlock state and enemy ids.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LevelInfo
{
	public int map;

	public int level;

	public string Name;

	public bool Unlocked;

	public int StartAmount;

	public List<string> MapEnemies = new List<string>();
}
