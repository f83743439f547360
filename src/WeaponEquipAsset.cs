/*
 * Serialized weapon data: a string Id for lookup, a numeric n_ID for sprite lookup, and hooks
 * mapping template attachments onto sword slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum SlotInfo
{
    slot_R_1,
    slot_R_2,
    slot_R_3,
    slot_L_1,
    slot_L_2
}

[Serializable]
[CreateAssetMenu(fileName = "WeaponEquipAsset", menuName = "GameData/WeaponEquipAsset", order = 2)]
public class WeaponEquipAsset : ScriptableObject
{
    public string Id;
    public int n_ID;
    public List<EquipHook> hooks;
}

[Serializable]
public class EquipHook
{
    public SlotInfo Slot;
    public bool IsBonus;
    public string templateAttachment;
}
