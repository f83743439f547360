/*
 * Asset listing chest definitions. GetChests returns a new array of the chests with the given
 * type, which is empty when none match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "SMChestData", menuName = "GameData/ChestData", order = 2)]
public class SMChestData : ScriptableObject
{
	public List<SMChest> ListChest = new List<SMChest>();

	public SMChest[] GetChests(SMChestType type)
	{
		return this.ListChest.FindAll((SMChest c) => c.Type == type).ToArray<SMChest>();
	}
}
