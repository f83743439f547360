/*
 * Serializable description of one section of a map. It holds a name, an optional boss, a border
 * stored as a Vector4, and lists of enemies, decorations, grasses, barrels, chests, action grounds
 * and mini-mode spawn points. Every list starts empty rather than null when an instance is
 * constructed.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AreaInfo {
	public string Name;
	public EnemyMapInfo Boss;
	public Vector4 MapBorder;
	public List<EnemyMapInfo> Enemies = new List<EnemyMapInfo>();
	public List<MapBasicObjectInfo> DecoBackObjects = new List<MapBasicObjectInfo>();
	public List<MapBasicObjectInfo> Grasses = new List<MapBasicObjectInfo>();
	public List<BarrelInfo> Barrels = new List<BarrelInfo>();
	public List<ChestInfo> Chests = new List<ChestInfo>();
	public List<MapBasicObjectInfo> ActionGrounds = new List<MapBasicObjectInfo>();
	public List<Vector2> MiniModeSpawners = new List<Vector2>();
}
