/*
 * Character entry whose damage comes from the levelInfo entry matching currentLevel.
 */
using System;
using UnityEngine;

[Serializable]
public class SMCharacterInfo : SkinBaseInfo
{
	public bool IsShow;

	public bool IsHideInfo;

	public SMEventType EventType;

	public int Cost;

	public SMCurreny currency;

	public bool IsDefaultCharacter;

	public int currentLevel;

	public CharacterLevelInfo[] levelInfo;

	/// <summary>
	/// Returns 0 and logs an error when no entry's level matches. For example, with entries
	/// numbered 1 to 3 by OnValidate, currentLevel 2 gives the second entry's damage, and
	/// currentLevel 0 matches none.
	/// </summary>
	public int GetDamage()
	{
		if (this.currentLevel < 0 || this.currentLevel > this.levelInfo.Length)
		{
			return 0;
		}
		CharacterLevelInfo characterLevelInfo = Array.Find<CharacterLevelInfo>(this.levelInfo, delegate(CharacterLevelInfo i)
		{
			int level = i.level;
			int currentLevel = this.currentLevel;
			return level == currentLevel;
		});
		if (characterLevelInfo == null)
		{
			Debug.LogError("Null currentLevel : " + this.currentLevel);
			return 0;
		}
		return characterLevelInfo.damage;
	}

	/// <summary>
	/// Copies only IsOwn from the other character.
	/// </summary>
	public void Clone(SMCharacterInfo character)
	{
		this.IsOwn = character.IsOwn;
	}

	private void OnValidate()
	{
		for (int i = 0; i < this.levelInfo.Length; i++)
		{
			this.levelInfo[i].level = i + 1;
		}
	}
}
