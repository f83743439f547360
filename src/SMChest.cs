/*
 * Serializable chest definition with display texts, type, a cost with an IsGemCost flag, and
 * separate amount, turn and amount-list fields for S, A and B materials.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SMChest
{
	public int Id;

	public bool SpecialChest;

	public string Name;

	public string Description;

	public string ItemTypes;

	public string ImageName;

	public SMChestType Type;

	public int Cost;

	public bool IsGemCost;

	public int SMaterialAmount;

	public int AMaterialAmount;

	public int BMaterialAmount;

	public int SMatTurns;

	public int AMatTurns;

	public int BMatTurns;

	public List<int> ListSMatAmount = new List<int>();

	public List<int> ListAMatAmount = new List<int>();

	public List<int> ListBMatAmount = new List<int>();
}
