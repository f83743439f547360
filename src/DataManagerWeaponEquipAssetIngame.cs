/*
 * Exposes an Inspector-assigned array of weapon equip assets on DataManager.
 */
using UnityEngine;

public partial class DataManager
{
    [Header("Weapon Equip Asset Ingame")]
    public WeaponEquipAsset[] WeaponEquipAssetData;
}
