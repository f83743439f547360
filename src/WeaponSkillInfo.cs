/*
 * Serializable weapon skill: ids, name, effect text, value type and note.
 */
using System;

[Serializable]
public class WeaponSkillInfo
{
	public string Id;

	public string WeaponId;

	public string Name;

	public string EffectDescription;

	public UpgradeValueType Value;

	public string Note;
}
