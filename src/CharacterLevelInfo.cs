/*
 * Serializable pair of a level number and its damage value.
 */
using System;

[Serializable]
[Obsolete]
public class CharacterLevelInfo
{
	public int level;

	public int damage;
}
