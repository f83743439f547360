/*
 * Editor-creatable asset holding the list of weapon skill definitions.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SMWeaponSkillData", menuName = "GameData/SMWeaponSkillData", order = 1)]
public class SMWeaponSkillData : ScriptableObject
{
	public List<WeaponSkillInfo> ListInfo = new List<WeaponSkillInfo>();
}
