/*
 * Editor-creatable asset type with no fields of its own.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SMLoadMapData", menuName = "MapData/SMLoadMapData", order = 1)]
public class SMLoadMapData : ScriptableObject
{
}
