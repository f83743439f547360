/*
 * Pack with extra display and reward data; characterID defaults to -1 and bonusChest to Normal.
 */
using System;
using UnityEngine;

[Serializable]
public class LimitedPackInfo : BasePackInfo
{
	public Sprite mainIcon;

	public Vector2 anchorPos;

	public float scale;

	public MaterialResource material;

	public int materialValue;

	public bool hasBonusChest;

	public int characterID = -1;

	public SMChestType bonusChest = SMChestType.Normal;
}
